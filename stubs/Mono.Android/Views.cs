// Stand-in for Mono.Android (Android.Views): views, the layout inflater, menus, action modes and key events,
// each view able to describe itself to the text device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags] public enum GravityFlags { NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterHorizontal = 1, CenterVertical = 16, Center = 17, Fill = 119 }

    [Flags]
    public enum SoftInput { StateUnspecified = 0, StateUnchanged = 1, StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4, StateAlwaysVisible = 5, AdjustResize = 16, AdjustPan = 32 }

    public enum Keycode { Back = 4, Enter = 66, Del = 67 }
    public enum KeyEventActions { Down = 0, Up = 1 }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public class Window : Java.Lang.Object
    {
        internal SoftInput SoftInputMode;
        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
    }

    sealed class WindowToken : Java.Lang.Object, IBinder { }

    public partial class View : Java.Lang.Object
    {
        public const int NoId = -1;
        public interface IOnClickListener { void OnClick(View v); }
        public interface IOnLongClickListener { bool OnLongClick(View v); }

        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
            public bool Handled { get; set; }
            public Keycode KeyCode { get; }
            public KeyEvent Event { get; }
        }

        public View(Context context) { Context = context; }

        public Context Context { get; }
        public int Id { get; set; } = NoId;
        public ViewGroup Parent { get; internal set; }
        public object Tag { get; set; }
        public ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public View RootView { get { var v = this; while (v.Parent != null) v = v.Parent; return v; } }
        /// <summary>
        /// Unlike Android, which gives null for a view not attached to a window, this always gives
        /// a token: the one kept on the root of the view's tree, made on first use, even for a
        /// detached view.
        /// </summary>
        public IBinder WindowToken => RootView._token ??= new WindowToken();
        WindowToken _token;

        // ---- background ----
        internal Color? BackgroundColor;
        internal string BackgroundName;
        public void SetBackgroundColor(Color color) { BackgroundColor = color; BackgroundName = null; }
        public void SetBackgroundResource(int resId) { BackgroundName = Host.ResName(resId); BackgroundColor = null; }

        // ---- focus ----
        static View _focused;
        internal static View Focused => _focused;
        /// <summary>
        /// In this stub, true only when this very view holds focus; on Android, HasFocus is also
        /// true when a descendant holds it.
        /// </summary>
        public bool HasFocus => _focused == this;
        public bool IsFocused => _focused == this;
        /// <summary>
        /// Any visible view takes focus here, whatever its focusable setting, enabled state or the
        /// visibility of its parents; Android refuses a view that can't take focus.
        /// </summary>
        public bool RequestFocus() { if (Visibility != ViewStates.Visible) return false; _focused = this; OnFocus(); return true; }
        internal virtual void OnFocus() { }

        // ---- clicks and keys ----
        EventHandler _click;
        IOnClickListener _clickListener;
        IOnLongClickListener _longClickListener;
        /// <summary>A dialog button's own action (run the builder's handler, then dismiss); the app's own listener replaces it.</summary>
        internal Action DefaultClick;
        public event EventHandler Click { add { DefaultClick = null; _click += value; } remove { _click -= value; } }
        public event EventHandler<KeyEventArgs> KeyPress;
        public void SetOnClickListener(IOnClickListener l) { DefaultClick = null; _clickListener = l; }
        public void SetOnLongClickListener(IOnLongClickListener l) => _longClickListener = l;
        internal bool Clickable => _click != null || _clickListener != null || DefaultClick != null;

        /// <summary>
        /// Here the Click handlers, the click listener and DefaultClick are separate and all run;
        /// in Xamarin the Click event is itself set through SetOnClickListener, so the two replace
        /// each other.
        /// </summary>
        public virtual bool PerformClick()
        {
            if (_click == null && _clickListener == null && DefaultClick == null) return false;
            _click?.Invoke(this, EventArgs.Empty);
            _clickListener?.OnClick(this);
            DefaultClick?.Invoke();
            return true;
        }

        public bool PerformLongClick() => _longClickListener != null && _longClickListener.OnLongClick(this);
        internal bool HasLongClick => _longClickListener != null;

        /// <summary>Delivers a hardware key: the key listener first, then the view's own handling.</summary>
        internal bool DispatchKey(KeyEvent e)
        {
            if (KeyPress != null)
            {
                var args = new KeyEventArgs(true, e.KeyCode, e);
                KeyPress(this, args);
                if (args.Handled) return true;
            }
            return OnKey(e);
        }
        internal virtual bool OnKey(KeyEvent e) => false;

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public View FindViewById(int id) => id == NoId ? null : Find(id);
        internal virtual View Find(int id) => Id == id ? this : null;

        public ActionMode StartActionMode(ActionMode.ICallback callback) => Host.ActivityOf(Context).StartActionMode(callback);

        // ---- inflation hooks ----
        /// <summary>Each XML attribute of the view's element ("android:text", "app:menu"...), after construction.</summary>
        protected internal virtual void OnInflateAttribute(string name, string value)
        {
            switch (name)
            {
                case "android:id": Id = Host.RefId(value); break;
                case "android:visibility": Visibility = value == "gone" ? ViewStates.Gone : value == "invisible" ? ViewStates.Invisible : ViewStates.Visible; break;
                case "android:enabled": Enabled = value != "false"; break;
                case "android:background":
                    if (Host.Color(value) is Color c) BackgroundColor = c;
                    else if (value.StartsWith("@")) BackgroundName = value.Substring(value.IndexOf('/') + 1);
                    break;
            }
        }

        /// <summary>Called when the view's element and all its children have been inflated.</summary>
        protected internal virtual void OnFinishInflate() { }

        // ---- text device hooks ----
        internal string TagName;
        /// <summary>The type name shown on the screen.</summary>
        internal virtual string DeviceType => TagName ?? GetType().Name;
        /// <summary>The text shown on the screen, or null.</summary>
        internal virtual string DeviceText => null;
        /// <summary>States shown after the text (gone, invisible, disabled, bg=..., checked...).</summary>
        internal virtual void DeviceState(List<string> s)
        {
            if (Visibility == ViewStates.Gone) s.Add("gone");
            else if (Visibility == ViewStates.Invisible) s.Add("invisible");
            if (!Enabled) s.Add("disabled");
            if (BackgroundColor is Color c && c.A != 0) s.Add("bg=" + c.Hex);
            else if (BackgroundName != null && this is not ViewGroup) s.Add("bg=" + BackgroundName);
        }
        /// <summary>Children the screen shows and commands reach (a pager: its current page only).</summary>
        internal virtual IEnumerable<View> DeviceChildren => Enumerable.Empty<View>();
        /// <summary>Row views of a list: printed as row lines, but commands reach the views inside them.</summary>
        internal virtual IEnumerable<View> DeviceRows => Enumerable.Empty<View>();
        /// <summary>Extra lines under the view: list rows, tabs, drawer items.</summary>
        internal virtual IEnumerable<string> DeviceLines() => Enumerable.Empty<string>();
        internal virtual bool DeviceItem(int row, bool longPress) => false;
        internal virtual bool DeviceSelect(int n) => false;
        internal virtual bool DeviceTab(int n) => false;
        internal virtual bool DevicePage(int n) => false;
        internal virtual bool DeviceRefresh() => false;
        internal virtual bool DevicePref(string key) => false;
        /// <summary>`menu ID` for menus a view shows itself (the open drawer).</summary>
        internal virtual bool DeviceMenu(int itemId) => false;
        /// <summary>The back key, before the activity gets it (an open drawer closes).</summary>
        internal virtual bool DeviceBack() => false;

        /// <summary>One line for a row or a toast: the texts and states of a view and everything visible below it.</summary>
        internal static string Summary(View v)
        {
            var parts = new List<string>();
            void Walk(View x)
            {
                if (x.Visibility == ViewStates.Gone) return;
                var s = new List<string>();
                x.DeviceState(s);
                s.Remove("invisible");
                var t = x.Visibility == ViewStates.Invisible ? null : x.DeviceText;
                if (!string.IsNullOrEmpty(t)) parts.Add(t.Replace("\n", "\\n"));
                if (s.Count > 0) parts.Add("[" + string.Join(" ", s) + "]");
                foreach (var c in x.DeviceChildren) Walk(c);
            }
            Walk(v);
            return string.Join(" · ", parts);
        }
    }

    public partial class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public int LeftMargin, TopMargin, RightMargin, BottomMargin;
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }

        readonly List<View> _children = new();
        public int ChildCount => _children.Count;
        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;
        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index)
        {
            if (child.Parent != null) throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            // An index past the end appends here; Android throws IndexOutOfBoundsException for it
            // and appends only for a negative index or one equal to the count.
            if (index < 0 || index > _children.Count) _children.Add(child); else _children.Insert(index, child);
            child.Parent = this;
        }
        public virtual void RemoveView(View child) { if (_children.Remove(child)) child.Parent = null; }
        public virtual void RemoveAllViews() { foreach (var c in _children) c.Parent = null; _children.Clear(); }
        internal IReadOnlyList<View> Children => _children;

        internal override View Find(int id)
        {
            if (Id == id) return this;
            foreach (var c in _children) if (c.Find(id) is View v) return v;
            return null;
        }

        internal override IEnumerable<View> DeviceChildren => _children;
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context _context;
        LayoutInflater(Context context) { _context = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        /// <summary>Builds the view tree of a layout: tags map to stand-in types, attributes go to OnInflateAttribute.</summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var xml = Host.Xml(resource);
            if (xml.Name.LocalName == "merge")
            {
                // Only a null root is refused; unlike Android, a merge layout is still added to
                // the root when attachToRoot is false.
                if (root == null) throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(xml, root);
                return root;
            }
            var view = Build(xml);
            // Unlike Android, the root never supplies layout parameters, so LayoutParameters stays
            // unset on the inflated view.
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }

        static string AttrName(XAttribute a) => a.Name.Namespace == XNamespace.None ? a.Name.LocalName
            : a.Name.NamespaceName.EndsWith("/android") ? "android:" + a.Name.LocalName
            : a.Name.NamespaceName.EndsWith("/tools") ? "tools:" + a.Name.LocalName : "app:" + a.Name.LocalName;

        View Build(XElement e)
        {
            var tag = e.Name.LocalName == "view" ? (string)e.Attribute("class") : e.Name.LocalName;
            var type = ViewType(tag);
            View v;
            if (type != null) v = (View)Activator.CreateInstance(type, _context);
            else { v = e.HasElements ? new ViewGroup(_context) : new View(_context); v.TagName = tag.Substring(tag.LastIndexOf('.') + 1); }
            foreach (var a in e.Attributes().Where(a => !a.IsNamespaceDeclaration))
                v.OnInflateAttribute(AttrName(a), a.Value);
            if (v is ViewGroup g) AddChildren(e, g);
            v.OnFinishInflate();
            return v;
        }

        void AddChildren(XElement e, ViewGroup parent)
        {
            foreach (var c in e.Elements())
            {
                switch (c.Name.LocalName)
                {
                    case "requestFocus": parent.RequestFocus(); continue;
                    case "include":
                        var inc = Host.Xml(Host.RefId((string)c.Attribute("layout")));
                        if (inc.Name.LocalName == "merge") { AddChildren(inc, parent); continue; }
                        var iv = Build(inc);
                        foreach (var a in c.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.LocalName != "layout"))
                            if (a.Name.LocalName == "id" || a.Name.LocalName == "visibility") iv.OnInflateAttribute(AttrName(a), a.Value);
                        parent.AddView(iv);
                        continue;
                    default: parent.AddView(Build(c)); continue;
                }
            }
        }

        static Dictionary<string, Type> _types;
        /// <summary>A plain tag is Android.Widget.X, Android.Views.X or Android.Webkit.X; a dotted one the stand-in type of that full name.</summary>
        internal static Type ViewType(string tag)
        {
            _types ??= typeof(View).Assembly.GetTypes().Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(new[] { typeof(Context) }) != null)
                .ToDictionary(t => t.FullName.Replace('+', '.').ToLowerInvariant());
            var key = tag.ToLowerInvariant();
            if (!key.Contains('.'))
                return new[] { "android.widget.", "android.views.", "android.webkit." }.Select(p => _types.GetValueOrDefault(p + key)).FirstOrDefault(t => t != null);
            if (key.StartsWith("com.")) key = key.Substring(4);
            if (_types.TryGetValue(key, out var type)) return type;
            var simple = key.Substring(key.LastIndexOf('.') + 1);
            return _types.Where(kv => kv.Key.EndsWith("." + simple)).Select(kv => kv.Value).FirstOrDefault();
        }
    }

    public class InflateException : Exception { public InflateException(string m) : base(m) { } }

    // ---- menus ----
    public interface IMenuItem
    {
        int ItemId { get; }
        string TitleFormatted { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetVisible(bool visible);
        bool IsVisible { get; }
        IMenuItem SetEnabled(bool enabled);
        bool IsEnabled { get; }
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        int Size();
        void Clear();
    }

    sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        public int ItemId { get; set; }
        public string Title;
        public string Icon;
        public bool Visible = true, Enabled = true;
        public string TitleFormatted => Title;
        public IMenuItem SetTitle(string title) { Title = title; return this; }
        public IMenuItem SetVisible(bool visible) { Visible = visible; return this; }
        public bool IsVisible => Visible;
        public IMenuItem SetEnabled(bool enabled) { Enabled = enabled; return this; }
        public bool IsEnabled => Enabled;
        public override string ToString() => Host.ResName(ItemId) ?? ItemId.ToString();
    }

    sealed class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> Items = new();
        public IMenuItem Add(int groupId, int itemId, int order, string title) { var i = new MenuItem { ItemId = itemId, Title = title }; Items.Add(i); return i; }
        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
        public IMenuItem GetItem(int index) => Items[index];
        public int Size() => Items.Count;
        public void Clear() => Items.Clear();
        /// <summary>"id "Title"" for each visible item, as the screen lists them.</summary>
        internal string Describe() => string.Join(", ", Items.Where(i => i.Visible).Select(i => $"{i} \"{i.Title}\"" + (i.Enabled ? "" : " disabled")));
        internal MenuItem ByName(string name) => Items.FirstOrDefault(i => i.Visible && string.Equals(Host.ResName(i.ItemId), name, StringComparison.OrdinalIgnoreCase));
    }

    public class MenuInflater : Java.Lang.Object
    {
        public MenuInflater(Context context) { }
        /// <summary>Adds the items of Resources/menu/NAME.xml (groups flattened) to the menu.</summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            void Add(XElement e)
            {
                foreach (var c in e.Elements())
                {
                    if (c.Name.LocalName == "group") { Add(c); continue; }
                    if (c.Name.LocalName != "item") continue;
                    string A(string n) => (string)c.Attributes().FirstOrDefault(a => a.Name.LocalName == n);
                    // A nested menu's items are added to the same menu, not to a submenu as on
                    // Android, and group attributes are dropped; group id and order are always 0.
                    var item = (MenuItem)menu.Add(0, Host.RefId(A("id")), 0, Host.Text(A("title")));
                    item.Visible = A("visible") != "false";
                    item.Enabled = A("enabled") != "false";
                    item.Icon = A("icon");
                    if (c.Element("menu") is XElement sub) Add(sub);
                }
            }
            Add(Host.Xml(menuRes));
        }
    }

    public abstract class ActionMode : Java.Lang.Object
    {
        public interface ICallback
        {
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);
            bool OnCreateActionMode(ActionMode mode, IMenu menu);
            void OnDestroyActionMode(ActionMode mode);
            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
        }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public abstract IMenu Menu { get; }
        public abstract MenuInflater MenuInflater { get; }
        public abstract void Finish();
    }

    sealed class ActionModeImpl : ActionMode
    {
        internal readonly ICallback Callback;
        internal readonly Android.App.Activity Owner;
        internal readonly Menu Items = new();
        internal bool Finished;
        public ActionModeImpl(Android.App.Activity owner, ICallback callback) { Owner = owner; Callback = callback; }
        public override IMenu Menu => Items;
        public override MenuInflater MenuInflater => new MenuInflater(Owner);
        public override void Finish()
        {
            if (Finished) return;
            Finished = true;
            if (Owner.CurrentActionMode == this) Owner.CurrentActionMode = null;
            Callback.OnDestroyActionMode(this);
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
    public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6 }

    public class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager() { }
        /// <summary>
        /// Nothing is hidden; the result only says whether a token was passed, so any token from
        /// View.WindowToken gives true.
        /// </summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
    }
}

namespace Android.OS
{
    public interface IBinder { }

    /// <summary>Only the main looper exists: the UI thread's queue.</summary>
    public sealed class Looper : Java.Lang.Object
    {
        Looper() { }
        public static Looper MainLooper { get; } = new Looper();
    }

    public class Handler : Java.Lang.Object
    {
        /// <summary>
        /// The looper is ignored; every post goes through Host.Post.
        /// </summary>
        public Handler(Looper looper) { }
        public bool Post(Action action) { Host.Post(action); return true; }
    }

    public class Bundle : Java.Lang.Object { }
}
