// Stand-in for Mono.Android (Android.Widget, Android.Text): the widgets, adapters, filters and toasts the app uses,
// with text watchers, key events for the hand scanner, list rows and spinner entries as the text device shows them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Text
{
    public interface IEditable : ICharSequence { }
    public interface ISpannable : ICharSequence { }

    public interface ITextWatcher
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount) { Text = text; Start = start; BeforeCount = beforeCount; AfterCount = afterCount; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    sealed class Editable : Java.Lang.String, IEditable, ISpannable { public Editable(string s) : base(s) { } }
}

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        string _text = "";
        readonly List<ITextWatcher> _watchers = new();
        internal bool SingleLine, SelectAllOnFocus;

        public string Text { get => _text; set => SetText(value ?? ""); }
        public string Hint { get; set; }
        public GravityFlags Gravity { get; set; }
        public ImeAction ImeOptions { get; set; }
        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>setText: every watcher hears before, on and after the change, as on Android.</summary>
        void SetText(string t)
        {
            var old = _text;
            foreach (var w in _watchers.ToList()) w.BeforeTextChanged(new Java.Lang.String(old), 0, old.Length, t.Length);
            _text = t;
            foreach (var w in _watchers.ToList()) w.OnTextChanged(new Java.Lang.String(t), 0, old.Length, t.Length);
            TextChanged?.Invoke(this, new TextChangedEventArgs(t, 0, old.Length, t.Length));
            foreach (var w in _watchers.ToList()) w.AfterTextChanged(new Editable(t));
        }

        public void AddTextChangedListener(ITextWatcher watcher) => _watchers.Add(watcher);
        public void RemoveTextChangedListener(ITextWatcher watcher) => _watchers.Remove(watcher);
        internal Color? TextColor;
        public void SetTextColor(Color color) => TextColor = color;
        public void SetTextColor(ColorStateList colors) => TextColor = colors?.Color;
        public void SetMaxLines(int maxLines) { if (maxLines == 1) SingleLine = true; }
        public void SetSingleLine(bool singleLine) => SingleLine = singleLine;
        public void SetSelectAllOnFocus(bool selectAllOnFocus) => SelectAllOnFocus = selectAllOnFocus;

        protected internal override void OnInflateAttribute(string name, string value)
        {
            switch (name)
            {
                case "android:text": _text = Host.Text(value); break;
                case "android:hint": Hint = Host.Text(value); break;
                case "android:singleLine": SingleLine = value == "true"; break;
                case "android:maxLines": SingleLine = value == "1"; break;
                case "android:lines": SingleLine = value == "1"; break;
                case "android:inputType": SingleLine = !value.Contains("textMultiLine"); break;
                case "android:selectAllOnFocus": SelectAllOnFocus = value == "true"; break;
                default: base.OnInflateAttribute(name, value); break;
            }
        }

        internal override string DeviceText => _text.Length > 0 ? _text : null;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        /// <summary>
        /// Ignored here; Android moves the cursor and throws for an index outside the text.
        /// </summary>
        public void SetSelection(int index) { }

        /// <summary>The device's `text`: the field gets focus and the text as typed; each newline is the Enter key
        /// (a hand scanner's end of code): key listeners first, then a new line in a multi-line field.</summary>
        internal void Type(string text)
        {
            RequestFocus();
            var parts = text.Split('\n');
            Text = parts[0];
            foreach (var part in parts.Skip(1))
            {
                if (!DispatchKey(new KeyEvent(KeyEventActions.Down, Keycode.Enter)) && !SingleLine) Text += "\n";
                DispatchKey(new KeyEvent(KeyEventActions.Up, Keycode.Enter));
                if (part.Length > 0) Text += part;
            }
        }

        internal override string DeviceType => TagName ?? "EditText";
        internal override string DeviceText => Text.Length > 0 ? Text : Hint != null ? "(" + Hint + ")" : null;
        internal override void DeviceState(List<string> s) { base.DeviceState(s); if (HasFocus) s.Add("focused"); }
    }

    public class AutoCompleteTextView : EditText { public AutoCompleteTextView(Context context) : base(context) { } }

    public class Button : TextView { public Button(Context context) : base(context) { } }

    public class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context) { }
        bool _checked;
        public bool Checked { get => _checked; set { if (_checked == value) return; _checked = value; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); } }
        public class CheckedChangeEventArgs : EventArgs { public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; } public bool IsChecked { get; } }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        /// <summary>
        /// Returns true even with no listener, where Android returns whether a listener ran; a
        /// RadioButton is toggled off too, where Android only ever checks it on click.
        /// </summary>
        public override bool PerformClick() { Checked = !Checked; base.PerformClick(); return true; }
        protected internal override void OnInflateAttribute(string name, string value)
        {
            if (name == "android:checked") _checked = value == "true"; else base.OnInflateAttribute(name, value);
        }
        internal override void DeviceState(List<string> s) { base.DeviceState(s); s.Add(Checked ? "checked" : "unchecked"); }
    }

    public class CheckBox : CompoundButton { public CheckBox(Context context) : base(context) { } }
    public class Switch : CompoundButton { public Switch(Context context) : base(context) { } }
    public class RadioButton : CompoundButton { public RadioButton(Context context) : base(context) { } }
    public class CheckedTextView : TextView { public CheckedTextView(Context context) : base(context) { } }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        internal string DrawableName;
        internal Bitmap Bitmap;
        public void SetImageResource(int resId) { DrawableName = Host.ResName(resId) ?? "0x" + resId.ToString("x"); Bitmap = null; }
        public void SetImageBitmap(Bitmap bm) { Bitmap = bm; DrawableName = null; }
        public void SetImageDrawable(Drawable drawable) { DrawableName = drawable?.Name; Bitmap = null; }
        protected internal override void OnInflateAttribute(string name, string value)
        {
            if (name == "android:src" || name == "app:srcCompat") DrawableName = value.Substring(value.IndexOf('/') + 1);
            else base.OnInflateAttribute(name, value);
        }
        internal override void DeviceState(List<string> s)
        {
            base.DeviceState(s);
            if (Bitmap != null) s.Add($"bitmap={Bitmap.Width}x{Bitmap.Height}");
            else if (DrawableName != null) s.Add("img=" + DrawableName);
        }
    }

    public class ImageButton : ImageView { public ImageButton(Context context) : base(context) { } }
    public class ProgressBar : View { public ProgressBar(Context context) : base(context) { } }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public new class LayoutParams : MarginLayoutParams { public LayoutParams(int width, int height) : base(width, height) { } }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public new class LayoutParams : MarginLayoutParams { public LayoutParams(int width, int height) : base(width, height) { } }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public new class LayoutParams : MarginLayoutParams { public LayoutParams(int width, int height) : base(width, height) { } }
    }

    public class ScrollView : FrameLayout { public ScrollView(Context context) : base(context) { } }
    public class HorizontalScrollView : FrameLayout { public HorizontalScrollView(Context context) : base(context) { } }
    /// <summary>
    /// Unlike Android, checking one child does not uncheck the others.
    /// </summary>
    public class RadioGroup : LinearLayout { public RadioGroup(Context context) : base(context) { } }
    public class TableLayout : LinearLayout { public TableLayout(Context context) : base(context) { } }
    public class TableRow : LinearLayout { public TableRow(Context context) : base(context) { } }

    // ---- adapters ----
    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }
    public interface IListAdapter : IAdapter { }
    public interface ISpinnerAdapter : IAdapter { View GetDropDownView(int position, View convertView, ViewGroup parent); }
    public interface IFilterable { Filter Filter { get; } }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        internal event Action Changed;
        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object;
    }

    /// <summary>Shows each object's text in the text view of the given layout (android:id/text1 or the layout itself).</summary>
    public class ArrayAdapter : BaseAdapter
    {
        readonly Context _context;
        readonly int _resource;
        int _dropDown;
        readonly IList _objects;
        public ArrayAdapter(Context context, int textViewResourceId, IList objects) { _context = context; _resource = textViewResourceId; _dropDown = textViewResourceId; _objects = objects; }
        public void SetDropDownViewResource(int resource) => _dropDown = resource;
        public override int Count => _objects.Count;
        public override Java.Lang.Object GetItem(int position) => _objects[position] as Java.Lang.Object ?? new Java.Lang.String(_objects[position]?.ToString());
        public override long GetItemId(int position) => position;
        public override View GetView(int position, View convertView, ViewGroup parent) => Bind(_resource, position, convertView, parent);
        public override View GetDropDownView(int position, View convertView, ViewGroup parent) => Bind(_dropDown, position, convertView, parent);
        View Bind(int res, int position, View convertView, ViewGroup parent)
        {
            var v = convertView ?? LayoutInflater.From(_context).Inflate(res, parent, false);
            // When the layout is not itself a TextView this falls back to android:id/text1;
            // Android's ArrayAdapter, given no field id, throws IllegalStateException instead.
            var text = v as TextView ?? v.FindViewById<TextView>(Android.Resource.Id.Text1);
            text.Text = _objects[position]?.ToString();
            return v;
        }
    }

    public abstract class Filter : Java.Lang.Object
    {
        public class FilterResults : Java.Lang.Object
        {
            public int Count { get; set; }
            public Java.Lang.Object Values { get; set; }
        }
        protected abstract FilterResults PerformFiltering(ICharSequence constraint);
        protected abstract void PublishResults(ICharSequence constraint, FilterResults results);

        Task _last = Task.CompletedTask;
        public void InvokeFilter(string constraint) => InvokeFilter(new Java.Lang.String(constraint));
        /// <summary>Filters on a worker thread, one request after another, and publishes each result on the UI thread.</summary>
        public void InvokeFilter(ICharSequence constraint)
        {
            Interlocked.Increment(ref Host.Busy);
            lock (this) _last = _last.ContinueWith(_ =>
            {
                FilterResults r = null;
                try { r = PerformFiltering(constraint); }
                finally { Host.Post(() => { try { PublishResults(constraint, r); } finally { Interlocked.Decrement(ref Host.Busy); } }); }
            }, TaskScheduler.Default);
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }
        public const int InvalidPosition = -1;

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
            public bool Handled { get; set; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        internal override IEnumerable<View> DeviceChildren => Enumerable.Empty<View>();
    }

    public enum ChoiceMode { None = 0, Single = 1, Multiple = 2, MultipleModal = 3 }

    /// <summary>Rows come from the adapter (the previous row at the same place offered as convertView) and are rebuilt after a data or check change.</summary>
    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context) { }
        IListAdapter _adapter;
        List<View> _rows = new();
        bool _dirty;
        readonly SortedSet<int> _checked = new();

        public ChoiceMode ChoiceMode { get; set; }
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        public IListAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter is BaseAdapter o) o.Changed -= Invalidate;
                _adapter = value;
                if (value is BaseAdapter b) b.Changed += Invalidate;
                _checked.Clear();
                _rows = new List<View>();
                Invalidate();
            }
        }
        void Invalidate() => _dirty = true;

        public void SetItemChecked(int position, bool value)
        {
            if (ChoiceMode == ChoiceMode.None) return;
            // In single-choice mode all checks are cleared even when unchecking a row that wasn't
            // checked; Android clears only when checking, or when unchecking the checked row.
            if (ChoiceMode == ChoiceMode.Single) _checked.Clear();
            if (value) _checked.Add(position); else _checked.Remove(position);
            Invalidate();
        }
        public bool IsItemChecked(int position) => _checked.Contains(position);
        public int CheckedItemCount => _checked.Count;
        public void ClearChoices() => _checked.Clear();
        /// <summary>
        /// Ignored here; no row is scrolled to or selected.
        /// </summary>
        public void SetSelection(int position) { }

        internal override IEnumerable<View> DeviceRows => Rows;

        internal IReadOnlyList<View> Rows
        {
            get
            {
                if (_dirty)
                {
                    _dirty = false;
                    var old = _rows;
                    _rows = new List<View>();
                    for (var i = 0; i < (_adapter?.Count ?? 0); i++) _rows.Add(_adapter.GetView(i, i < old.Count ? old[i] : null, this));
                }
                return _rows;
            }
        }

        protected internal override void OnInflateAttribute(string name, string value)
        {
            if (name == "android:choiceMode") ChoiceMode = value switch { "singleChoice" => ChoiceMode.Single, "multipleChoice" => ChoiceMode.Multiple, "multipleChoiceModal" => ChoiceMode.MultipleModal, _ => ChoiceMode.None };
            else base.OnInflateAttribute(name, value);
        }

        internal override IEnumerable<string> DeviceLines()
        {
            var rows = Rows;
            return rows.Select((r, i) => $"[{i}] " + Summary(r) + (IsItemChecked(i) ? " (checked)" : ""));
        }

        internal override bool DeviceItem(int row, bool longPress)
        {
            var rows = Rows;
            if (row < 0 || row >= rows.Count) return false;
            var id = _adapter.GetItemId(row);
            if (longPress)
            {
                if (ItemLongClick == null) return false;
                ItemLongClick(this, new ItemLongClickEventArgs(true, this, rows[row], row, id));
                return true;
            }
            if (ChoiceMode == ChoiceMode.Multiple || ChoiceMode == ChoiceMode.MultipleModal) SetItemChecked(row, !IsItemChecked(row));
            else if (ChoiceMode == ChoiceMode.Single) SetItemChecked(row, true);
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, rows[row], row, id));
            return true;
        }
    }

    /// <summary>The selected entry shows; ItemSelected follows a change of selection once the current handler has returned.</summary>
    public class Spinner : AdapterView
    {
        public Spinner(Context context) : base(context) { }
        ISpinnerAdapter _adapter;
        int _selected = InvalidPosition, _reported = InvalidPosition;
        bool _scheduled;
        public string Prompt { get; set; }
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public ISpinnerAdapter Adapter
        {
            get => _adapter;
            set { _adapter = value; _selected = (value?.Count ?? 0) > 0 ? 0 : InvalidPosition; _reported = InvalidPosition; Schedule(); }
        }
        public int SelectedItemPosition => _selected;
        public long SelectedItemId => _selected >= 0 ? _adapter.GetItemId(_selected) : long.MinValue;
        public Java.Lang.Object SelectedItem => _selected >= 0 ? _adapter.GetItem(_selected) : null;

        public void SetSelection(int position)
        {
            if (_adapter == null || position < 0 || position >= _adapter.Count) return;
            _selected = position;
            Schedule();
        }

        void Schedule()
        {
            if (_scheduled) return;
            _scheduled = true;
            Host.Post(() =>
            {
                _scheduled = false;
                if (_selected == _reported || _selected < 0 || _adapter == null) return;
                _reported = _selected;
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, _adapter.GetView(_selected, null, this), _selected, _adapter.GetItemId(_selected)));
            });
        }

        protected internal override void OnInflateAttribute(string name, string value)
        {
            if (name == "android:prompt") Prompt = Host.Text(value); else base.OnInflateAttribute(name, value);
        }

        internal override string DeviceText => _selected >= 0 ? Summary(_adapter.GetView(_selected, null, this)) : null;
        internal override IEnumerable<string> DeviceLines() => _adapter == null ? Enumerable.Empty<string>()
            : new[] { "entries: " + string.Join(", ", Enumerable.Range(0, _adapter.Count).Select(i => $"[{i}] " + Summary(_adapter.GetDropDownView(i, null, this)))) };
        internal override bool DeviceSelect(int n)
        {
            if (_adapter == null || n < 0 || n >= _adapter.Count) return false;
            SetSelection(n);
            return true;
        }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        string _text;
        public Toast(Context context) { }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { _text = text, Duration = duration };
        public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, Host.StringById(resId), duration);
        public ToastLength Duration { get; set; }
        public View View { get; set; }
        public void SetText(string text) => _text = text;
        /// <summary>
        /// Gravity and offsets are ignored.
        /// </summary>
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
        public void Show()
        {
            // Android throws this from the Toast constructor (so from MakeText); this stub throws
            // only on Show. Show adds a line to Host.Events and ignores Duration.
            if (!Host.OnUiThread) throw new RuntimeException("Can't toast on a thread that has not called Looper.prepare()");
            Host.Events.Add("toast: " + (View != null ? View.Summary(View) : _text));
        }
    }
}
