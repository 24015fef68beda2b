/*
 * Shows the premium picks for one game as a vertical list. NewInstance sets the picks and game on
 * the new fragment and also writes them into its arguments as JSON. OnCreate reads them back from
 * the arguments only when the game field is empty, as it is when the system rebuilds the fragment
 * with the default constructor. OnViewCreated then gives the game and picks to the list adapter.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using System.Collections.Generic;
using Newtonsoft.Json;
 
using SharedParlayIQ;

namespace VelriDor.Android
{
    public class ParlayPickDetailFragment : AndroidX.Fragment.App.Fragment
    {
	    private RecyclerView recyclerView;
	    private SAOGame game;

	    private List<SAOPremiumPick> premiumPicks = new List<SAOPremiumPick>();

	    public static ParlayPickDetailFragment NewInstance(List<SAOPremiumPick> premiumPicks, SAOGame game)
	    {
		    var args = new Bundle();
		    // Uses the same serializer settings that OnCreate uses to read the value back.
		    args.PutString("PREMIUM_PICKS", JsonConvert.SerializeObject(premiumPicks, Utils.DefaultSerializerSettings));
		    args.PutString("GAME_DETAIL", JsonConvert.SerializeObject(game, Utils.DefaultSerializerSettings));
		    return new ParlayPickDetailFragment()
		    {
			    premiumPicks = premiumPicks,
			    game = game,
			    Arguments = args
		    };
	    }

	    public override void OnCreate(Bundle savedInstanceState)
	    {
		    base.OnCreate(savedInstanceState);
		    // If NewInstance was given a null game, this branch also runs on first creation and
		    // replaces the picks with what was stored in the arguments.
		    if (game == null)
		    {
			    // A missing argument becomes "[]", which gives an empty list, and "null" gives a
			    // null game.
			    premiumPicks = JsonConvert.DeserializeObject<List<SAOPremiumPick>>(Arguments?.GetString("PREMIUM_PICKS") ?? "[]", Utils.DefaultSerializerSettings);
			    game = JsonConvert.DeserializeObject<SAOGame>(Arguments?.GetString("GAME_DETAIL") ?? "null", Utils.DefaultSerializerSettings);
		    }
	    }

	    public override void OnAttach(Context context)
	    {
		    base.OnAttach(context);
	    }

	    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	    {
		    return inflater.Inflate(Resource.Layout.fragment_parlay_picks_detail, container, false);
	    }

	    public override void OnViewCreated(View view, Bundle savedInstanceState)
	    {
		    base.OnViewCreated(view, savedInstanceState);
		    recyclerView = view.FindViewById<RecyclerView>(Resource.Id.expert_picks_recycler);
		    var adapter = new ParlayPickDetailAdapter(Activity, game);
		    recyclerView.SetAdapter(adapter);
		    recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
		    // The picks are handed over after the adapter and layout manager are attached.
		    adapter.SetPicks(premiumPicks);
	    }
    }
}
