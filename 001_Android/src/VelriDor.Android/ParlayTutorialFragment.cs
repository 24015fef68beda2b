/*
 * Shows the tutorial as one image that moves to the next page on each tap and pops this fragment
 * off the back stack after the last page.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace VelriDor.Android
{
    /// <summary>ParlayIQ's tutorial: its three pages in turn, then back to ParlayIQ.</summary>
    public class ParlayTutorialFragment : Fragment
    {
        static readonly int[] pages = { Resource.Drawable.iq_tutorial_1, Resource.Drawable.iq_tutorial_2, Resource.Drawable.iq_tutorial_3 };
        /// <summary>
        /// Starts at 0 for each new fragment and stays as it is if the view is inflated again.
        /// </summary>
        int page;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_parlay_tutorial, container, false);
            var image = view.FindViewById<ImageView>(Resource.Id.tutorial_image);
            image.SetImageResource(pages[page]);
            image.Click += delegate
            {
                // After a tap on the third page, ++page gives 3, which is not below the page
                // count, so the fragment pops instead of indexing past the array.
                if (++page < pages.Length)
                {
                    image.SetImageResource(pages[page]);
                }
                else
                {
                    Activity.SupportFragmentManager.PopBackStack();
                }
            };
            return view;
        }
    }
}
