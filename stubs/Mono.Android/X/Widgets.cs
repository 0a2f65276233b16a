// Stand-in for AndroidX.CardView, AndroidX.CoordinatorLayout, AndroidX.SwipeRefreshLayout and Material's
// FloatingActionButton: layouts and buttons of the support libraries, as the text device shows and taps them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace AndroidX.CardView.Widget
{
    /// <summary>A frame; a click listener makes it tappable (`tap ID`).</summary>
    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
    }
}

namespace AndroidX.CoordinatorLayout.Widget
{
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context) { }
        public new class LayoutParams : MarginLayoutParams { public LayoutParams(int width, int height) : base(width, height) { } }
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    /// <summary>`refresh ID` is the pull: the spinner shows (Refreshing) and Refresh fires; the app clears Refreshing when done.</summary>
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context) { }
        public event EventHandler Refresh;
        public bool Refreshing { get; set; }

        internal override void DeviceState(List<string> s)
        {
            base.DeviceState(s);
            if (Refreshing) s.Add("refreshing");
        }

        internal override bool DeviceRefresh()
        {
            if (!Enabled || Refreshing) return Enabled;
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}

namespace Google.Android.Material.FloatingActionButton
{
    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context) { }
    }
}
