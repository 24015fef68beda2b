/*
 * Reads games, picks, props and single events from server paths built from a sport's lower-cased
 * hashtag, such as "sports/nfl/extended". When a sport is null, the preferred sport of DataManager
 * stands in. GetGames and GetPremium block on .Result, while the other methods return tasks. A
 * pushed game goes through both GetEventData overloads: the string one finds the sport and the
 * game in "events"/"all", then hands them to the other, which refetches that game's day and makes
 * sure the sportsbooks are loaded before building the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JallaTra.Core.Models;
using Newtonsoft.Json;

namespace JallaTra.Core.Data
{
    public static class GamesClient
    {
        static string SportKey(ISport sport) => (sport ?? DataManager.Manager.PreferredSport)?.Hashtag?.ToLowerInvariant();

        /// <summary>
        /// Moves the instant back ten hours before taking the UTC date, so 08:00 UTC counts as the
        /// previous day, because 08:00 minus 10 hours is 22:00 on that day.
        /// </summary>
        public static string DayOf(long unixSeconds) => DateTimeOffset.FromUnixTimeSeconds(unixSeconds).UtcDateTime.AddHours(-10).ToString("yyyy-MM-dd");

        public static SAOScoresData GetGames(DateTime date, ISport sport)
        {
            sport ??= DataManager.Manager.PreferredSport;
            // .Result blocks the caller until the request ends, and a missing sport sends id 0.
            return DataManager.Manager.getSAOExtendedScores("sports/" + SportKey(sport) + "/extended", date.ToString("yyyy-MM-dd"), sport?.Id ?? 0).Result;
        }

        /// <summary>
        /// A failed request or a missing data list gives an empty list.
        /// </summary>
        public static List<SAOPremiumPick> GetPremium(ISport sport = null) =>
            DataManager.Manager.getSAOPicks("sports/" + SportKey(sport) + "/picks").Result?.data ?? new List<SAOPremiumPick>();

        public static Task<SAOPropsRootObject> GetPropsData(ISport sport) => DataManager.Manager.getSAOProps("sports/" + SportKey(sport) + "/props");

        public static async Task<SAOEventRootObject> GetEventData(ISport sport, SAOGame game)
        {
            if (game == null) return null;
            // The sport is taken from the argument first, then the game's own sport, then the
            // preferred sport.
            sport ??= DataManager.Manager.GetSport(game.sport) ?? DataManager.Manager.PreferredSport;
            var scores = await DataManager.Manager.getSAOExtendedScores("sports/" + SportKey(sport) + "/extended", DayOf(game.date), sport?.Id ?? 0).ConfigureAwait(false);
            // The server's copy of the game is used when its id matches, and the passed game is
            // used when it does not.
            var fresh = scores?.data?.FirstOrDefault(arg => arg?.id == game.id) ?? game;
            // getBooksDictionary reads allBooksList, so the books are fetched only when that list
            // is missing or empty.
            if (DataManager.Manager.allBooksList == null || DataManager.Manager.allBooksList.Count == 0)
            {
                await DataManager.Manager.getSAOBooks().ConfigureAwait(false);
            }
            return new SAOEventRootObject { data = new SAOEventData { @event = fresh, books = Utils.getBooksDictionary() } };
        }

        /// <summary>A game given as a push names it: its sport's hashtag ("nfl") and its id ("1002").</summary>
        public static async Task<SAOEventRootObject> GetEventData(string sportData, string gameData)
        {
            var sport = DataManager.Manager.GetSport(sportData);
            // An unknown hashtag or a non-numeric id such as "abc" gives null.
            if (sport == null || !long.TryParse(gameData, out long id)) return null;
            var scores = await DataManager.Manager.getSAOExtendedScores("events", "all", sport.Id).ConfigureAwait(false);
            // When no event has that id, the other overload receives null and returns null.
            return await GetEventData(sport, scores?.data?.FirstOrDefault(arg => arg?.id == id)).ConfigureAwait(false);
        }
    }
}
