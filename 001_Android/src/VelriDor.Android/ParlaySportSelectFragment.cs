/*
 * Fragment that inflates the sport selection screen and finds its RecyclerView once the view
 * exists. On each resume it attaches a vertical list backed by ParlaySportSelectAdapter.
 */
using System.Net.Http;

using JallaTra.Core.Push;
using JallaTra.Core.Models;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.Fragment.App;

namespace VelriDor.Android
{
    public class ParlaySportSelectFragment : Fragment
    {
        private RecyclerView recyclerView;
        private ParlaySportSelectAdapter adapter;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(SharedParlayIQ.Resource.Layout.fragment_parlay_sport_select, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            recyclerView = view.FindViewById<RecyclerView>(SharedParlayIQ.Resource.Id.recycler);
        }

        public override void OnResume()
        {
            base.OnResume();

            // The adapter is created only on the first resume and reused afterwards, so it keeps
            // the sport list read at that time.
            if (adapter == null)
            {
                adapter = new ParlaySportSelectAdapter(Activity);
            }

            // A new LinearLayoutManager is set on every resume; this relies on OnViewCreated
            // having already assigned recyclerView.
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            recyclerView.SetAdapter(adapter);
        }
    }
}
