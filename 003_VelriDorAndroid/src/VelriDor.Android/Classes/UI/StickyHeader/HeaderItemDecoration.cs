/*
 * Draws a sticky section header over the top of a RecyclerView. On each draw pass it asks the
 * IStickyHeader listener which header belongs to the first visible item. It inflates and binds a
 * fresh view for that header, measures and lays it out to the list's width, then finds the row
 * lying under the header's bottom edge. If that row is itself a header, the sticky header is drawn
 * shifted up so the incoming header pushes it off; otherwise it is drawn at the top.
 */
using System;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using JetBrains.Annotations;
using static AndroidX.RecyclerView.Widget.RecyclerView;

namespace VelriDor.Android.Classes.UI.StickyHeader
{
    public class HeaderItemDecoration : ItemDecoration
    {
        private readonly IStickyHeader listener;

        public HeaderItemDecoration([NotNull] IStickyHeader listener)
        {
            this.listener = listener ?? throw new ArgumentNullException(nameof(listener));
        }

        public override void OnDrawOver(Canvas c, RecyclerView parent, State state)
        {
            base.OnDrawOver(c, parent, state);

            // Child 0 is the topmost attached row; its adapter position decides which header is
            // current.
            var topChild = ((ViewGroup)parent).GetChildAt(0);
            if (topChild == null)
            {
                return;
            }

            var topChildPosition = parent.GetChildAdapterPosition(topChild);

            // A row without an adapter position gives no header, so nothing is drawn in that
            // frame.
            if (topChildPosition == RecyclerView.NoPosition)
            {
                return;
            }

            var currentHeader = GetHeaderViewForItem(topChildPosition, parent);
            FixLayoutSize(parent, currentHeader);
            var contactPoint = currentHeader.Bottom;
            var childInContact = GetChildInContact(parent,contactPoint);
            if (childInContact == null)
            {
                return;
            }

            if (listener.IsHeader(parent.GetChildAdapterPosition(childInContact)))
            {
                MoveHeader(c, currentHeader, childInContact);
                return;
            }

            DrawHeader(c, currentHeader);
        }

        private View GetHeaderViewForItem(int itemPosition, ViewGroup parent)
        {
            var headerPosition = listener.GetHeaderPositionForItem(itemPosition);
            var layoutResId = listener.GetHeaderLayout(headerPosition);
            // A new header view is inflated and bound on every draw call; it is not cached.
            var header = LayoutInflater.From(parent.Context)?.Inflate(layoutResId, parent, false);
            listener.BindHeaderData(header, headerPosition);
            return header;
        }

        private static void DrawHeader(Canvas c, View header)
        {
            c.Save();
            c.Translate(0, 0);
            header.Draw(c);
            c.Restore();
        }

        private static void MoveHeader(Canvas c, View currentHeader, View nextHeader)
        {
            c.Save();
            // Example: with the next header's top at 30 and the current header 80 tall, the header
            // is drawn at y = -50, so only its bottom 30 pixels show above the next header.
            c.Translate(0, nextHeader.Top - currentHeader.Height);
            currentHeader.Draw(c);
            c.Restore();
        }

        private static View GetChildInContact(ViewGroup parent,int contactPoint) 
        {
            View childInContact = null;
            // Returns the first child whose top is at or above the contact point and whose bottom
            // is below it, which is the row the header's bottom edge falls in.
            for (int i = 0; i < parent.ChildCount; i++) 
            {
                var child = parent.GetChildAt(i);

                if (child!=null&& 
                    child.Bottom > contactPoint && 
                    child.Top <= contactPoint)
                {
                    childInContact = child;
                    break;
                }
            }
            return childInContact;
        }

        /**
         * Properly measures and layouts the top sticky header.
         * @param parent ViewGroup: RecyclerView in this case.
         */
        private void FixLayoutSize(View parent, View view)
        {
            // Specs for parent (RecyclerView)
            var widthSpec = View.MeasureSpec.MakeMeasureSpec(parent.Width, MeasureSpecMode.Exactly);
            // The height is unspecified, so the header takes the height its own content asks for.
            var heightSpec = View.MeasureSpec.MakeMeasureSpec(parent.Height, MeasureSpecMode.Unspecified);

            // Specs for children (headers)
            if(view.LayoutParameters != null)
            {
                var childWidthSpec = ViewGroup.GetChildMeasureSpec(widthSpec, parent.PaddingLeft + parent.PaddingRight, view.LayoutParameters.Width);
                var childHeightSpec = ViewGroup.GetChildMeasureSpec(heightSpec, parent.PaddingTop + parent.PaddingBottom, view.LayoutParameters.Height);

                view.Measure(childWidthSpec, childHeightSpec);
            }           

            // The header is laid out at the origin; DrawHeader and MoveHeader position it by
            // translating the canvas instead.
            view.Layout(0, 0, view.MeasuredWidth, view.MeasuredHeight);
        }
    }
}
