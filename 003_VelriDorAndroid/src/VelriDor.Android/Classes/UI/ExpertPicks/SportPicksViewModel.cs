/*
 * Fetches premium picks, keeps either the futures picks or the game picks, builds the bet-type and
 * expert choices from them, and publishes a filtered, sorted list through expertPicks.
 * SetExpertPicks must run before FilterPicks has anything to show. After that, the fragment
 * changes the filter fields and calls FilterPicks again, which always starts from the full kept
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AndroidX.Lifecycle;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Games;

namespace VelriDor.Android.Classes.UI.ExpertPicks
{
    public class SportPicksViewModel : GamesViewModel
    {
        public const string AllFilter = "All";
        public MutableLiveData isLoading = new MutableLiveData();
        public bool hasFreeTrial;
        public readonly List<string> sortParamz = new List<string> { "Newest", "Oldest", "Units" };
        public List<string> betCategories = new List<string> { AllFilter };
        public List<string> experts = new List<string> { AllFilter };
        public string betCategoryFilter = AllFilter;
        public string expertFilter = AllFilter;
        private string sortBy = "Newest";
        private List<SAOPremiumPick> sportPicks = new List<SAOPremiumPick>();

        /// <summary>
        /// A pick is a futures pick when it has no market, an event id of 0, or a bettype (or else
        /// type) containing "future" in any case. For example, bettype "Futures" with event 55
        /// counts as futures.
        /// </summary>
        public static bool IsFuturesPick(SAOPremiumPick pick) =>
            pick?.market == null || pick.market.event_id == 0
            || (pick.bettype ?? pick.type ?? "").ToLowerInvariant().Contains("future");

        public async void SetExpertPicks(bool isFutures = false)
        {
            isLoading.PostValue(new Java.Lang.Boolean(true));
            var picks = await Task.Run(FetchPremiumPick) ?? new List<SAOPremiumPick>();
            sportPicks = picks.Where(arg => arg != null && IsFuturesPick(arg) == isFutures).ToList();
            // The choices are rebuilt from the kept picks with "All" first, dropping duplicates
            // and empty names. The selected filter values are left as they were.
            betCategories = new[] { AllFilter }.Concat(sportPicks.Select(arg => arg.bettype).Where(arg => !string.IsNullOrEmpty(arg)).Distinct()).ToList();
            experts = new[] { AllFilter }.Concat(sportPicks.Select(arg => arg.user?.name).Where(arg => !string.IsNullOrEmpty(arg)).Distinct()).ToList();
            FilterPicks(null);
            isLoading.PostValue(new Java.Lang.Boolean(false));
        }

        public void FilterPicks(string sortCategory)
        {
            if (sortCategory != null) sortBy = sortCategory;
            IEnumerable<SAOPremiumPick> picks = sportPicks;
            if (!string.IsNullOrEmpty(betCategoryFilter) && betCategoryFilter != AllFilter)
                picks = picks.Where(arg => arg.bettype == betCategoryFilter);
            if (!string.IsNullOrEmpty(expertFilter) && expertFilter != AllFilter)
                picks = picks.Where(arg => arg.user?.name == expertFilter);
            // Any unknown sort name falls through to Newest. Units sorts the largest parsed weight
            // first.
            picks = sortBy switch
            {
                "Oldest" => picks.OrderBy(arg => arg.published),
                "Units" => picks.OrderByDescending(arg => Units(arg.weight)),
                _ => picks.OrderByDescending(arg => arg.published)
            };
            expertPicks.PostValue(new GameDetail.ExpertPicks { expertPicks = picks.ToList() });
        }

        /// <summary>
        /// Removes every "u" and parses the rest as an invariant number, so "2.5u" gives 2.5. A
        /// null or unparseable weight gives 0.
        /// </summary>
        private static double Units(string weight) =>
            double.TryParse((weight ?? "").Replace("u", ""), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var u) ? u : 0;
    }
}
