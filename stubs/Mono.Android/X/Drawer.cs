// Stand-in for AndroidX.DrawerLayout, Material's NavigationView, AppCompat's ActionBarDrawerToggle and
// DrawerArrowDrawable: the navigation drawer with its header and menu, opened and closed from the toolbar.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;

namespace AndroidX.DrawerLayout.Widget
{
    /// <summary>The first child is the content; the children after it are drawers, shown only while open.</summary>
    public class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context) : base(context) { }

        public interface IDrawerListener
        {
            void OnDrawerClosed(View drawerView);
            void OnDrawerOpened(View drawerView);
            void OnDrawerSlide(View drawerView, float slideOffset);
            void OnDrawerStateChanged(int newState);
        }

        readonly List<IDrawerListener> _listeners = new();
        View _open;

        public void AddDrawerListener(IDrawerListener listener) { if (listener != null) _listeners.Add(listener); }

        /// <summary>
        /// Any child after the first counts as a drawer in this stub, whatever its layout gravity,
        /// whereas the real DrawerLayout picks drawers by their layout_gravity (start or end), not
        /// by child order.
        /// </summary>
        internal bool IsDrawer(View v) => v != null && v.Parent == this && Children.Skip(1).Contains(v);
        internal View StartDrawer => Children.Skip(1).FirstOrDefault();

        public bool IsDrawerOpen(View drawer)
        {
            if (!IsDrawer(drawer)) throw new Java.Lang.IllegalArgumentException("View " + drawer + " is not a drawer");
            return _open == drawer;
        }

        public void OpenDrawer(View drawer)
        {
            if (!IsDrawer(drawer)) throw new Java.Lang.IllegalArgumentException("View " + drawer + " is not a sliding drawer");
            if (_open == drawer) return;
            if (_open != null) CloseDrawers();
            _open = drawer;
            // This stub opens at once: each listener gets a single slide offset of 1 and only
            // state 0 (idle). The real OpenDrawer animates by default, reporting many slide
            // offsets and passing through the settling state before idle.
            foreach (var l in _listeners.ToList()) { l.OnDrawerSlide(drawer, 1f); l.OnDrawerOpened(drawer); l.OnDrawerStateChanged(0); }
        }

        public void CloseDrawers()
        {
            if (_open == null) return;
            var drawer = _open;
            _open = null;
            foreach (var l in _listeners.ToList()) { l.OnDrawerSlide(drawer, 0f); l.OnDrawerClosed(drawer); l.OnDrawerStateChanged(0); }
        }

        internal override IEnumerable<View> DeviceChildren => Children.Where(c => !IsDrawer(c) || c == _open);
        internal override void DeviceState(List<string> s)
        {
            base.DeviceState(s);
            if (_open != null) s.Add("drawer open");
        }
        internal override bool DeviceBack()
        {
            if (_open == null) return false;
            CloseDrawers();
            return true;
        }
    }
}

namespace Google.Android.Material.Navigation
{
    /// <summary>The drawer's header (app:headerLayout) and menu (app:menu); `menu ID` picks an item while the drawer shows it.</summary>
    public class NavigationView : FrameLayout
    {
        public NavigationView(Context context) : base(context) { }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem) { Handled = handled; MenuItem = menuItem; }
            public bool Handled { get; set; }
            public IMenuItem MenuItem { get; }
        }

        readonly List<View> _headers = new();
        readonly global::Android.Views.Menu _menu = new();
        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public View GetHeaderView(int index) => index >= 0 && index < _headers.Count ? _headers[index] : null;

        protected internal override void OnInflateAttribute(string name, string value)
        {
            switch (name)
            {
                case "app:headerLayout":
                    var header = LayoutInflater.From(Context).Inflate(Host.RefId(value), this, false);
                    _headers.Add(header);
                    AddView(header);
                    break;
                case "app:menu": new MenuInflater(Context).Inflate(Host.RefId(value), _menu); break;
                default: base.OnInflateAttribute(name, value); break;
            }
        }

        internal override IEnumerable<string> DeviceLines()
        {
            if (_menu.Items.Any(i => i.Visible)) yield return "drawer menu: " + _menu.Describe();
        }

        internal override bool DeviceMenu(int itemId)
        {
            if (_menu.FindItem(itemId) is not IMenuItem item || !item.IsVisible || !item.IsEnabled) return false;
            NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs(true, item));
            return true;
        }
    }
}

namespace AndroidX.AppCompat.Graphics.Drawable
{
    /// <summary>The hamburger icon that turns into an arrow as the drawer opens (Progress 0..1).</summary>
    public class DrawerArrowDrawable : Android.Graphics.Drawables.Drawable
    {
        public DrawerArrowDrawable(Context context) { }
        public float Progress { get; set; }
    }
}

namespace AndroidX.AppCompat.App
{
    using AndroidX.AppCompat.Graphics.Drawable;
    using DrawerLayout = global::AndroidX.DrawerLayout.Widget.DrawerLayout;

    /// <summary>Takes over the toolbar's navigation button: it opens the drawer, or closes it when open, and its icon follows the drawer.</summary>
    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        readonly DrawerLayout _drawer;
        readonly AndroidX.AppCompat.Widget.Toolbar _toolbar;
        readonly DrawerArrowDrawable _arrow;

        /// <summary>
        /// The two content-description resource ids are ignored in this stub. The real toggle uses
        /// them to describe the navigation button as the drawer opens and closes. With a null
        /// toolbar, the real toggle drives the activity's action bar instead, while this stub wires
        /// up no button at all.
        /// </summary>
        public ActionBarDrawerToggle(Android.App.Activity activity, DrawerLayout drawerLayout, AndroidX.AppCompat.Widget.Toolbar toolbar,
            int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            _drawer = drawerLayout;
            _toolbar = toolbar;
            _arrow = new DrawerArrowDrawable(activity);
            if (toolbar != null) toolbar.NavigationClick += (s, e) => Toggle();
        }

        void Toggle()
        {
            var drawer = _drawer.StartDrawer;
            if (drawer == null) return;
            if (_drawer.IsDrawerOpen(drawer)) _drawer.CloseDrawers(); else _drawer.OpenDrawer(drawer);
        }

        public void SyncState()
        {
            var drawer = _drawer.StartDrawer;
            _arrow.Progress = drawer != null && _drawer.IsDrawerOpen(drawer) ? 1f : 0f;
            if (_toolbar != null) _toolbar.NavigationIcon = _arrow;
        }

        public void OnDrawerOpened(View drawerView) => _arrow.Progress = 1f;
        public void OnDrawerClosed(View drawerView) => _arrow.Progress = 0f;
        public void OnDrawerSlide(View drawerView, float slideOffset) => _arrow.Progress = Math.Clamp(slideOffset, 0f, 1f);
        public void OnDrawerStateChanged(int newState) { }
    }
}
