/*
 * Holds possession and odds game data as LiveData for observers. On its first call, SetOddsGame
 * inserts generated pitcher plays into each possession's list of plays, and then publishes the
 * game. Pitchers are added only when the preferred sport id is 2 and the game has possessions. In
 * every other case AddPitchers returns before setting its flag, so a later call tries again. Once
 * the flag is set, later games are published without changes.
 */
using AndroidX.Lifecycle;
using Android.Graphics;
using Android;
using JallaTra.Core.Models;
using static Android.Graphics.Path;
using JallaTra.Core.Data;

namespace VelriDor.Android.Classes.UI.GameDetail.Possession
{
    public class PossessionViewModel : ViewModel
    {
        public string? home { get; set; }
        public string? away { get; set; }
        public MutableLiveData possessions = new MutableLiveData();

        public void SetPossessions(global::Android.Runtime.JavaList<Possessions> possessions)
        {
            // LiveData's SetValue has to be called on the main thread.
            this.possessions.SetValue(possessions);
        }

        public MutableLiveData oddsGame = new MutableLiveData();

        public void SetOddsGame(SingleGameOdds oddsGame)
        {
            if (this.havePitchersBeenAdded == false) {
                // The plays lists are changed in place, so observers receive the same game object
                // with the pitcher entries already inserted.
                AddPitchers(oddsGame.oddsGame);
            }
            this.oddsGame.SetValue(oddsGame);
        }

        private bool havePitchersBeenAdded = false;

        private void AddPitchers(SAOGame oddsGame) {
            // Returning before the flag is set lets a later call add pitchers if the sport changes
            // to id 2.
            if (DataManager.Manager.PreferredSport.Id != 2) {
                return;
            }
            var possessions = oddsGame?.possessions;
            if (possessions == null)
            {
                return;
            }

            /*  Get pitcher for current possession and add at beginning.
                Add the pitcher again whenever the pitcher changes.
            */
            foreach (var possession in possessions) {
                var plays = possession?.plays;
                for(var i = 0; i < plays?.Count; i ++) {
                    // At i = 0 the pitcher entry is inserted ahead of the first play. It then sits
                    // at index 0 and the original play moves to index 1, so the next comparison is
                    // between the entry and its source and finds the same pitcher. For plays
                    // A(p1), B(p1), C(p2) the result is P1, A, B, P2, C.
                    if (i == 0) {
                        var addPitcherPlay = this.CreatePitcherPlay(plays[i]);
                        if(addPitcherPlay != null) {
                            plays.Insert(i, addPitcherPlay);
                        }
                        continue;
                    }

                    if (i > 0) {
                        // A pitcher is keyed by first and last name joined together. A null name
                        // adds nothing, and the joined result is never null, so Equals below is
                        // always safe to call.
                        var previousPitcherId = plays[i - 1]?.status?.pitcher?.first_name + plays[i-1]?.status?.pitcher?.last_name;
                        var currentPitcherId = plays[i]?.status?.pitcher?.first_name + plays[i]?.status?.pitcher?.last_name;
                        // When the key changes, the new pitcher entry goes in at index i, before
                        // the play where the change happens. The loop then moves on to the play it
                        // just shifted.
                        if (!previousPitcherId.Equals(currentPitcherId)) {
                            var addPitcherPlay = this.CreatePitcherPlay(plays[i]);
                            if (addPitcherPlay != null) {
                                plays.Insert(i, addPitcherPlay);
                            }
                        }
                    }
                    
                    continue;
                }
            }

            this.havePitchersBeenAdded = true;
        }

        private SAOPlay? CreatePitcherPlay(SAOPlay? play) {
            // Plays whose pitcher has a blank or missing last name get no entry, and nothing is
            // inserted for them.
            if (!string.IsNullOrWhiteSpace(play?.status?.pitcher?.last_name)) {
                // The entry takes its status from the source play, so the next pitcher comparison
                // sees a match instead of inserting again.
                return new SAOPlay {
                        description = "Pitcher: " + play.status.pitcher.first_name + " " + play.status.pitcher.last_name,
                        players = play.players,
                        points = play.points,
                        possession = play.possession,
                        score = play.score,
                        status = play.status,
                        team = play.team,
                        type = play.type
                    };
            }
            return null;
        }
    }
}
