/*
 * Supplies the two pages behind the expert tabs: position 0 builds a picks fragment and position 1
 * a futures fragment for the stored sport, each with a fixed tab title.
 */
using System;
using AndroidX.Fragment.App;
using Java.Lang;
using JetBrains.Annotations;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using String = Java.Lang.String;

namespace VelriDor.Android.Classes.UI.ExpertPicks;

public class ExpertBetTypePager : FragmentPagerAdapter
{
    private ISport sport;

    public ExpertBetTypePager([NotNull] FragmentManager fm, ISport sport) : base(fm)
    {
        this.sport = sport;
    }

    /// <summary>
    /// This constructor leaves sport unset, so pages built through it receive a null sport.
    /// </summary>
    public ExpertBetTypePager([NotNull] FragmentManager fm, int behavior) : base(fm, behavior)
    {
    }

    public override int Count => 2;

    public override Fragment GetItem(int position)
    {
        switch (position)
        {
            case 0:
                return SportPicksFragment.NewInstance(sport);
            case 1:
                return ExpertFuturePicksFragment.NewInstance(sport);
            // Count is 2, so the blank fragment and the empty title below are reached only if a
            // caller asks outside that range.
            default:
                return new Fragment();
        }
    }

    public override ICharSequence GetPageTitleFormatted(int position)
    {
        switch (position)
        {
            case 0:
                return new String("Picks");
            case 1:
                return new String("Futures");
            default:
                return new String("");
        }
    }
}
