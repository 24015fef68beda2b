namespace VelriDor.Android.Classes.UI.Games
{
    /// <summary>
    /// Game header
    /// </summary>
    public class GameHeader : GameCategory
    {
        /// <summary>
        /// State of game
        /// </summary>
        public const string LIVE = "LIVE", FUTURE = "FUTURE", PAST = "PAST", POSTPONED = "POSTPONED";
        /// <summary>
        /// state
        /// </summary>
        public string state;
        /// <summary>
        /// Header
        /// </summary>
        /// <param name="state">state to display</param>
        public GameHeader(string state)
        {
            // Stored as given: nothing checks it against LIVE, FUTURE, PAST or POSTPONED, so any
            // string or null is kept.
            this.state = state;
        }

        /// <summary>
        /// get type
        /// </summary>
        /// <returns>type</returns>
        public override int GetItemType()
        {
            // Every header returns the same ViewTypes.Header value, whatever its state.
            return (int)ViewTypes.Header;
        }
    }
}
