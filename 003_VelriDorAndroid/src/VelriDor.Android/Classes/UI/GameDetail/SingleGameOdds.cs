/*
 * Holds one game's odds as a Java object: its event data, its books, and its spread, total and
 * moneyline odds in string-keyed Java dictionaries.
 */
using Android.Runtime;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.GameDetail
{
    public class SingleGameOdds : Java.Lang.Object
    {
        private SAOGame game;

        public SAOEventData eventData { get; set; }
        public JavaDictionary<string, SAOBookObject> books { get; set; }
        /// <summary>
        /// Returns the game that was set directly; while none is set, it returns the event inside
        /// eventData. Setting null falls back to eventData again.
        /// </summary>
        public SAOGame oddsGame { get => game ?? eventData?.@event; set => game = value; }
        public JavaDictionary<string, SAOOdds> spread { get; set; } = new JavaDictionary<string, SAOOdds>();
        public JavaDictionary<string, SAOOdds> total { get; set; } = new JavaDictionary<string, SAOOdds>();
        public JavaDictionary<string, SAOOdds> moneyLine { get; set; } = new JavaDictionary<string, SAOOdds>();
    }
}
