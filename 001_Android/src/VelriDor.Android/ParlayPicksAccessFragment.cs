/*
 * Chooses what to show for a game's parlay picks: the picks screen for users with premium access,
 * or a purchase screen for others. The parlay root and game are carried through the arguments
 * bundle in the same way, so they survive the fragment being recreated. SetUI runs on every
 * OnViewCreated and replaces whatever the child frame held before.
 */
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using JallaTra.Core.Models;
using Newtonsoft.Json;
using Xamarin.Jetbrains.Annotations;
using Java.Lang;
using SharedParlayIQ;

namespace VelriDor.Android
{
	public class ParlayPicksAccessFragment: Fragment
	{
		private ParlayViewModel viewModel;
		SAOParlayIQRoot originalRoot;
		SAOParlayIQRoot root;

		SAOGame game;

		public static ParlayPicksAccessFragment NewInstance(SAOParlayIQRoot saoParlayIqRoot, SAOGame gameId) {
			var args = new Bundle();
			args.PutString("PARLAY_ROOT", JsonConvert.SerializeObject(saoParlayIqRoot, Utils.DefaultSerializerSettings));
			args.PutString("GAME_DETAIL", JsonConvert.SerializeObject(gameId, Utils.DefaultSerializerSettings));
			return new ParlayPicksAccessFragment() {
				game = gameId,
				originalRoot = saoParlayIqRoot,
				root = saoParlayIqRoot,
				Arguments = args
			};
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if (game == null) {
				// Both fields refer to the same deserialized object after a restore.
				originalRoot = root = JsonConvert.DeserializeObject<SAOParlayIQRoot>(Arguments?.GetString("PARLAY_ROOT") ?? "null", Utils.DefaultSerializerSettings);
				game = JsonConvert.DeserializeObject<SAOGame>(Arguments?.GetString("GAME_DETAIL") ?? "null", Utils.DefaultSerializerSettings);
			}
			// The view model is scoped to the activity, so other fragments in that activity share
			// the same instance.
			viewModel = (new ViewModelProvider(RequireActivity()).Get(Class.FromType(typeof(ParlayViewModel))) as ParlayViewModel)!;
		}
		
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(global::SharedParlayIQ.Resource.Layout.fragment_parlay_picks_access, container, false);
		}
		
		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			SetUI();
		}

		public override void OnResume()
		{
			base.OnResume();
		}

		private void SetUI()
		{
			// Either check grants access: product id 1000 being known to DataManager, or a local
			// record of the monthly subscription.
			if (DataManager.Manager.hasProductWithId(1000, null) || Utils.CheckLocalSubscriptions("com.velridor.premium.core.monthly"))
			{
				// Passes originalRoot, not root.
				ChildFragmentManager.BeginTransaction().Replace(global::SharedParlayIQ.Resource.Id.premium_access_frame, ParlayPicksFragment.NewInstance(originalRoot, game)).Commit();
			} else
			{
				ChildFragmentManager.BeginTransaction().Replace(global::SharedParlayIQ.Resource.Id.premium_access_frame, new ParlayPicksPurchaseFragment()).Commit();
			}
		}
	}
}
