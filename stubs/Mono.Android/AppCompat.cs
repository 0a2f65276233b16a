// Stand-in for AndroidX.AppCompat, AndroidX.Core and the FragmentActivity base of AndroidX.Fragment: the support action bar
// over a Toolbar, AppCompat dialogs and widgets, and the compat helpers for permissions and colours.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace AndroidX.Fragment.App
{
    /// <summary>Base of AppCompatActivity; the fragment part adds SupportFragmentManager to this partial class.</summary>
    public partial class FragmentActivity : Activity { }
}

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public ActionBar SupportActionBar { get; private set; }

        /// <summary>The toolbar becomes the action bar: it shows the title, and its navigation button is the home item.</summary>
        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
            if (toolbar == null) return;
            toolbar.Title ??= Title;
            toolbar.DefaultNavigation = () => OnOptionsItemSelected(new HomeItem());
        }

        sealed class HomeItem : Java.Lang.Object, IMenuItem
        {
            public int ItemId => Android.Resource.Id.Home;
            public string TitleFormatted => "home";
            public IMenuItem SetTitle(string title) => this;
            public IMenuItem SetVisible(bool visible) => this;
            public bool IsVisible => true;
            public IMenuItem SetEnabled(bool enabled) => this;
            public bool IsEnabled => true;
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        internal readonly AndroidX.AppCompat.Widget.Toolbar Toolbar;
        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { Toolbar = toolbar; }
        public string Title { get => Toolbar.Title; set => Toolbar.Title = value; }
        public string Subtitle { get => Toolbar.Subtitle; set => Toolbar.Subtitle = value; }
        string _upIcon;
        public void SetHomeAsUpIndicator(int resId) { _upIcon = Host.ResName(resId); if (Toolbar.NavVisible) Toolbar.NavIconName = _upIcon; }
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { Toolbar.NavVisible = showHomeAsUp; Toolbar.NavIconName = showHomeAsUp ? _upIcon ?? "up" : null; }
        /// <summary>
        /// Does nothing here; in AppCompat passing false hides the title on the bar.
        /// </summary>
        public void SetDisplayShowTitleEnabled(bool showTitle) { }
    }

    public class AlertDialog : Android.App.AlertDialog
    {
        internal AlertDialog(Context context) : base(context) { }

        public new class Builder : Java.Lang.Object
        {
            readonly Context _context;
            readonly AlertSpec _spec = new();
            public Builder(Context context) { _context = context; }
            public Builder SetTitle(string title) { _spec.Title = title; return this; }
            public Builder SetMessage(string message) { _spec.Message = message; return this; }
            public Builder SetView(View view) { _spec.View = view; return this; }
            public Builder SetCancelable(bool cancelable) { _spec.Cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _spec.Buttons[0] = (text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _spec.Buttons[1] = (text, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { _spec.Buttons[2] = (text, handler); return this; }
            public AlertDialog Create() { var d = new AlertDialog(_context); _spec.Apply(d); return d; }
            public AlertDialog Show() { var d = Create(); d.Show(); return d; }
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        internal string NavIconName;
        internal bool NavVisible;
        /// <summary>
        /// Both colour setters ignore their argument here; AppCompat's Toolbar recolours its title
        /// and subtitle text with them.
        /// </summary>
        public void SetTitleTextColor(int color) { }
        public void SetSubtitleTextColor(int color) { }
        public void SetNavigationIcon(int resId) { NavIconName = Host.ResName(resId); NavVisible = true; }
        Drawable _navIcon;
        public Drawable NavigationIcon { get => _navIcon; set { _navIcon = value; NavIconName = value?.Name; NavVisible = value != null; } }

        public class NavigationClickEventArgs : EventArgs { }
        EventHandler<NavigationClickEventArgs> _nav;
        /// <summary>The action bar's home dispatch; an own listener (the app's or a drawer toggle's) replaces it.</summary>
        internal Action DefaultNavigation;
        public event EventHandler<NavigationClickEventArgs> NavigationClick { add { DefaultNavigation = null; _nav += value; } remove { _nav -= value; } }
        internal bool HasNavigation => NavVisible && (_nav != null || DefaultNavigation != null);
        internal void ClickNavigation() { _nav?.Invoke(this, new NavigationClickEventArgs()); DefaultNavigation?.Invoke(); }

        protected internal override void OnInflateAttribute(string name, string value)
        {
            switch (name)
            {
                case "app:title": case "android:title": Title = Host.Text(value); break;
                case "app:subtitle": Subtitle = Host.Text(value); break;
                case "app:navigationIcon": NavIconName = value.Substring(value.IndexOf('/') + 1); NavVisible = true; break;
                default: base.OnInflateAttribute(name, value); break;
            }
        }

        internal override string DeviceText => Subtitle == null ? Title : Title + " / " + Subtitle;
        internal override void DeviceState(List<string> s) { base.DeviceState(s); if (NavVisible) s.Add("nav=" + (NavIconName ?? "icon")); }
    }

    public class AppCompatButton : Button { public AppCompatButton(Context context) : base(context) { } }
    public class AppCompatEditText : EditText { public AppCompatEditText(Context context) : base(context) { } }
    public class AppCompatTextView : TextView { public AppCompatTextView(Context context) : base(context) { } }
    public class AppCompatImageView : ImageView { public AppCompatImageView(Context context) : base(context) { } }
    public class AppCompatImageButton : ImageButton { public AppCompatImageButton(Context context) : base(context) { } }
    public class AppCompatSpinner : Spinner { public AppCompatSpinner(Context context) : base(context) { } }
    public class AppCompatCheckBox : CheckBox { public AppCompatCheckBox(Context context) : base(context) { } }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => activity.RequestPermissionsCore(permissions, requestCode);
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>
        /// The context is ignored here; Activity.Check answers from the manifest and the grants
        /// Host keeps, the same for any context.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission) => Activity.Check(permission);
        public static ColorStateList GetColorStateList(Context context, int id) =>
            new ColorStateList(Host.Color("@color/" + Host.ResName(id)) ?? throw new Android.Content.Res.ResourcesNotFoundException("Resource ID #0x" + id.ToString("x")));
    }
}
