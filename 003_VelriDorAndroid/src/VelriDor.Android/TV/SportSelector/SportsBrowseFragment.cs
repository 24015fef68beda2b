/*
 * Shows every sport from DataManager as tiles in rows of three, and logs directional key presses
 * forwarded by its activity. The esports sport is removed from DataManager before the rows are
 * built and again on each resume. KeyDown hooks the selected row so that, when an item in that row
 * is selected, the row is activated and the item's view takes focus.
 */
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Leanback.App;
using AndroidX.Leanback.Widget;
using AndroidX.Lifecycle;
using JallaTra.Core.Data;
using VelriDor.Android.TV.Helpers;
using Object = Java.Lang.Object;

namespace VelriDor.Android.TV.SportSelector
{
    public class SportsBrowseFragment : RowsSupportFragment
    {
        private Dpad dPad = new Dpad();

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            DataManager.Manager.removeSport(DataManager.Manager.ESPORTS_SPORT);
            // Rows are built only here, so the removal in OnResume does not rebuild them.
            SetupSportsRow();
        }

        public override void OnResume()
        {
            base.OnResume();
            DataManager.Manager.removeSport(DataManager.Manager.ESPORTS_SPORT);
        }

        private void SetupSportsRow()
        {
            var rowsAdapter = new ArrayObjectAdapter(new ListRowPresenter());
            var listRowAdapter = new ArrayObjectAdapter(new SportsPresenter());
            foreach (var sport in DataManager.Manager.Sports)
            {
                // A row is closed only when a fourth sport arrives, and the last row is added
                // after the loop. So seven sports give rows of 3, 3 and 1, and no sports give a
                // single empty row.
                if (listRowAdapter.Size() == 3)
                {
                    var listRow = new ListRow(listRowAdapter);
                    rowsAdapter.Add(listRow);
                    listRowAdapter = new ArrayObjectAdapter(new SportsPresenter());
                }
                // Each tile item is the sport's Id, not the sport object.
                listRowAdapter.Add(sport.Id);
            }
            rowsAdapter.Add(new ListRow(listRowAdapter));
            this.Adapter = rowsAdapter;
        }


        public void KeyDown(Keycode keyCode, KeyEvent e)
        {
            // Events from sources other than a D-pad are ignored.
            if (!Dpad.IsDpadDevice(e))
                 return;
            
            Log.Debug(Class.SimpleName, "Selected Position: " + SelectedPosition);
            var buttonPressed = dPad.getDirectionPressed(e);

            var v = GetRowViewHolder(SelectedPosition);
            // A new handler is attached on each call, and earlier handlers stay attached to the
            // row.
            v.ItemViewSelected += (sender, args) =>
            {
                Log.Debug("SportsBrowseFragment", "ItemView selected");
                v.SetActivated(true);
                var selectedView = v.SelectedItemViewHolder;
                if (selectedView == null)
                {
                    Log.Debug("SportsBrowseFragment", "selectedView is null");
                    return;
                }

                Log.Debug("SportsBrowseFragment", "selectedView not null");
                selectedView.View.RequestFocus();
            };
            // The direction branches only log which button was pressed.
            switch (buttonPressed)
            {
                case Dpad.LEFT:
                    Log.Debug(Class.SimpleName, "Left button hit");
                    break;
                case Dpad.RIGHT:
                    Log.Debug(Class.SimpleName, "Right button hit");

                    break;
                case Dpad.UP:
                    Log.Debug(Class.SimpleName, "Up button hit");
                    GetRowViewHolder(SelectedPosition);
                    break;
                case Dpad.DOWN:
                    Log.Debug(Class.SimpleName, "Down button hit");

                    break;
                case Dpad.CENTER:
                    Log.Debug(Class.SimpleName, "Center button hit");
                    break;
            }
        }
    }
}
