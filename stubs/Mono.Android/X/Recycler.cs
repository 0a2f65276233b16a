// Stand-in for AndroidX.RecyclerView: a list whose rows are view holders made and bound by the adapter; taps and
// long presses reach the listeners the holders set on their item views.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>Every row has its own holder (made by OnCreateViewHolder, its item view a child of the list); notifications rebind at once.</summary>
    public class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;
        public RecyclerView(Context context) : base(context) { }

        public abstract class LayoutManager : Java.Lang.Object { }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView ?? throw new ArgumentException("itemView may not be null"); }
            public View ItemView { get; }
            public int AdapterPosition { get; internal set; } = NoPosition;
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal RecyclerView Owner;
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public void NotifyDataSetChanged() => Owner?.Rebuild();
            public void NotifyItemChanged(int position) => Owner?.Changed(position);
            public void NotifyItemRemoved(int position) => Owner?.Removed(position);
        }

        LayoutManager _layout;
        Adapter _adapter;
        readonly List<ViewHolder> _holders = new();

        public void SetLayoutManager(LayoutManager layout) { _layout = layout; Rebuild(); }

        public void SetAdapter(Adapter adapter)
        {
            if (_adapter != null) _adapter.Owner = null;
            _adapter = adapter;
            if (adapter != null) adapter.Owner = this;
            foreach (var h in _holders) { RemoveView(h.ItemView); h.AdapterPosition = NoPosition; }
            _holders.Clear();
            Rebuild();
        }

        /// <summary>Lays the rows out again: holders are reused in order, new ones made for added rows, extra ones dropped.</summary>
        void Rebuild()
        {
            if (_adapter == null || _layout == null) return;
            var count = _adapter.ItemCount;
            while (_holders.Count > count)
            {
                var h = _holders[^1];
                _holders.RemoveAt(_holders.Count - 1);
                RemoveView(h.ItemView);
                h.AdapterPosition = NoPosition;
            }
            for (var i = 0; i < count; i++)
            {
                if (i == _holders.Count)
                {
                    // Every row is created with view type 0, whereas AndroidX passes the adapter's
                    // GetItemViewType for that position.
                    var h = _adapter.OnCreateViewHolder(this, 0);
                    _holders.Add(h);
                    AddView(h.ItemView);
                }
                Bind(i);
            }
        }

        void Bind(int position)
        {
            var h = _holders[position];
            h.AdapterPosition = position;
            _adapter.OnBindViewHolder(h, position);
        }

        void Changed(int position)
        {
            if (_layout != null && position >= 0 && position < _holders.Count) Bind(position);
        }

        void Removed(int position)
        {
            if (_layout == null || position < 0 || position >= _holders.Count) return;
            var h = _holders[position];
            _holders.RemoveAt(position);
            RemoveView(h.ItemView);
            h.AdapterPosition = NoPosition;
            for (var i = position; i < _holders.Count; i++) _holders[i].AdapterPosition = i;
        }

        internal override IEnumerable<View> DeviceChildren => Enumerable.Empty<View>();
        internal override IEnumerable<View> DeviceRows => _holders.Select(h => h.ItemView);
        internal override IEnumerable<string> DeviceLines() => _holders.Select((h, i) => $"[{i}] " + Summary(h.ItemView));

        internal override bool DeviceItem(int row, bool longPress)
        {
            if (row < 0 || row >= _holders.Count) return false;
            var v = _holders[row].ItemView;
            if (longPress) v.PerformLongClick(); else v.PerformClick();
            return true;
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context) { }
    }
}
