/*
 * One score-summary entry: away and home text, plus a current-inning flag.
 */
namespace VelriDor.Android.Classes.UI.GameDetail
{
    public class ScoreSummaryItem
    {
        public string awayValue;
        public string homeValue;
        public bool currentInning;
    }
}
