// Stand-in for AndroidX.ViewPager and Google.Android.Material.Tabs: a pager that shows its current page (the adapter
// instantiates the pages around it) and a tab strip, linked to a pager by SetupWithViewPager.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Java.Lang;

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public virtual ICharSequence GetPageTitleFormatted(int position) => null;
        internal abstract object InstantiateItem(ViewGroup container, int position);
        internal abstract View ViewOf(object item);
    }

    /// <summary>Pages within one of the current one are instantiated (Android's default offscreen limit); the screen shows the current page.</summary>
    public class ViewPager : ViewGroup
    {
        public ViewPager(Context context) : base(context) { }
        PagerAdapter _adapter;
        int _current;
        readonly Dictionary<int, object> _items = new();
        internal event Action<int> PageSelected;

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter = value;
                _items.Clear();
                _current = 0;
                Populate();
            }
        }

        public int CurrentItem
        {
            get => _current;
            set
            {
                if (_adapter == null || _adapter.Count == 0) return;
                var item = System.Math.Clamp(value, 0, _adapter.Count - 1);
                if (item == _current) return;
                _current = item;
                Populate();
                PageSelected?.Invoke(item);
            }
        }

        void Populate()
        {
            if (_adapter == null) return;
            // Pages are only ever added here. Unlike the real ViewPager, which calls DestroyItem
            // on pages that fall outside the offscreen limit, every page visited stays in _items
            // until the adapter is replaced.
            for (var p = System.Math.Max(0, _current - 1); p <= System.Math.Min(_adapter.Count - 1, _current + 1); p++)
                if (!_items.ContainsKey(p)) _items[p] = _adapter.InstantiateItem(this, p);
        }

        View CurrentView => _adapter != null && _items.TryGetValue(_current, out var item) ? _adapter.ViewOf(item) : null;
        internal override IEnumerable<View> DeviceChildren => CurrentView is View v ? new[] { v } : Enumerable.Empty<View>();
        internal override void DeviceState(List<string> s)
        {
            base.DeviceState(s);
            if (_adapter != null) s.Add($"page {_current} of {_adapter.Count}");
        }
        internal override bool DevicePage(int n)
        {
            if (_adapter == null || n < 0 || n >= _adapter.Count) return false;
            CurrentItem = n;
            return true;
        }
    }
}

namespace Google.Android.Material.Tabs
{
    using AndroidX.ViewPager.Widget;

    public class TabLayout : global::Android.Widget.HorizontalScrollView
    {
        public const int GravityFill = 0, GravityCenter = 1;
        public TabLayout(Context context) : base(context) { }

        public class Tab : Java.Lang.Object
        {
            internal TabLayout Parent;
            internal string Text;
            internal Tab(TabLayout parent) { Parent = parent; }
            public int Position => Parent?._tabs.IndexOf(this) ?? -1;
            public Tab SetText(string text) { Text = text; return this; }
            public void Select()
            {
                if (Parent == null) throw new IllegalArgumentException("Tab not attached to a TabLayout");
                Parent.SelectTab(this);
            }
        }

        public class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab) { Tab = tab; }
            public Tab Tab { get; }
        }

        readonly List<Tab> _tabs = new();
        Tab _selected;
        ViewPager _pager;
        public event EventHandler<TabSelectedEventArgs> TabSelected;
        public int TabGravity { get; set; }
        public int SelectedTabPosition => _selected?.Position ?? -1;

        public Tab NewTab() => new Tab(this);

        public void AddTab(Tab tab) => AddTab(tab, _tabs.Count == 0);
        void AddTab(Tab tab, bool setSelected)
        {
            if (tab.Parent != this) throw new IllegalArgumentException("Tab belongs to a different TabLayout.");
            _tabs.Add(tab);
            if (setSelected) SelectTab(tab);
        }

        void SelectTab(Tab tab)
        {
            // Choosing the tab that is already selected does nothing in this stub, whereas the
            // real TabLayout then raises its TabReselected event.
            if (tab == _selected) return;
            _selected = tab;
            if (tab == null) return;
            TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
            if (_pager != null) _pager.CurrentItem = tab.Position;
        }

        /// <summary>Tabs become the pager's page titles; choosing a tab turns the page and turning the page selects the tab.</summary>
        public void SetupWithViewPager(ViewPager viewPager)
        {
            if (_pager != null) _pager.PageSelected -= OnPageSelected;
            _pager = null;
            _tabs.Clear();
            _selected = null;
            if (viewPager == null) return;
            var adapter = viewPager.Adapter;
            for (var i = 0; i < (adapter?.Count ?? 0); i++) AddTab(NewTab().SetText(adapter.GetPageTitleFormatted(i)?.ToString()), false);
            if (_tabs.Count > 0) SelectTab(_tabs[System.Math.Min(viewPager.CurrentItem, _tabs.Count - 1)]);
            _pager = viewPager;
            viewPager.PageSelected += OnPageSelected;
        }

        void OnPageSelected(int position) { if (position < _tabs.Count) SelectTab(_tabs[position]); }

        internal override IEnumerable<string> DeviceLines()
        {
            if (_tabs.Count == 0) yield break;
            yield return "tabs: " + string.Join("  ", _tabs.Select((t, i) => t == _selected ? $"[{i}: {t.Text}]" : $"{i}: {t.Text}"));
        }

        internal override bool DeviceTab(int n)
        {
            if (Visibility != ViewStates.Visible || n < 0 || n >= _tabs.Count) return false;
            _tabs[n].Select();
            return true;
        }
    }
}
