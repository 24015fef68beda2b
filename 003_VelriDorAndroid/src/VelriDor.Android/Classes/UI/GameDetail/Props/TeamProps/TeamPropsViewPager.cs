/*
 * Turns a list of string keys into view-pager pages, each shown by a TeamPropsFragment built for
 * its key, with the key also used as the page title and for the item id.
 */
using System.Collections.Generic;
using Android.Runtime;

using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.ViewPager.Widget;

using Java.Lang;

namespace VelriDor.Android.Classes.UI.GameDetail.Props.TeamProps;

public class TeamPropsViewPager : FragmentPagerAdapter
{
    public List<string> propsKeys = new List<string>();
    /// <summary>
    /// A null list gives zero pages instead of throwing.
    /// </summary>
    public override int Count => propsKeys?.Count ?? 0;

    public TeamPropsViewPager(FragmentManager fm) : base(fm) { }

    public TeamPropsViewPager(FragmentManager fm, List<string> propsKeys) : base (fm)
    {
        this.propsKeys = propsKeys;
    }

    public override Fragment GetItem(int position)
    {
        return TeamPropsFragment.NewInstance(this.propsKeys[position]);
    }

    public override long GetItemId(int position)
    {
        // The id comes from the key's Java string hash, so a key keeps its id when positions
        // shift, and keys with equal hashes share an id.
        return new Java.Lang.String(this.propsKeys[position]).GetHashCode();
    }

    public override ICharSequence GetPageTitleFormatted(int position)
    {
        return new Java.Lang.String(this.propsKeys[position]);
    }
}
