// Stand-in for Mono.Android (Android.App): the application, activities with their lifecycle, back stack, results,
// options menu, action modes and permission requests, and the dialogs the app shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool AllowBackup { get; set; }
        public bool UsesCleartextTraffic { get; set; }
    }

    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public class Application : Context
    {
        public Application() { }
        /// <summary>
        /// Both arguments are ignored here, while in Mono.Android this constructor binds the object
        /// to the given Java reference.
        /// </summary>
        public Application(IntPtr javaReference, JniHandleOwnership transfer) { }
        /// <summary>The application object, as Android.App.Application.Context.</summary>
        public static Context Context => Host.Application;
        public virtual void OnCreate() { }
        internal static string Label => Host.Text(Host.Application?.GetType().GetCustomAttribute<ApplicationAttribute>()?.Label
            ?? (string)Host.Manifest.Element("application")?.Attributes().FirstOrDefault(a => a.Name.LocalName == "label")) ?? Host.Application?.PackageName;
    }

    public partial class Activity : Context
    {
        internal Activity Caller;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal string State = "new";
        internal ActionModeImpl CurrentActionMode;
        /// <summary>Fragment managers follow the activity: "start", "resume", "pause", "stop", "destroy".</summary>
        internal event Action<string> Lifecycle;
        internal readonly FrameLayout Content;
        bool _permissionPending;

        public Activity() { Content = new FrameLayout(this) { Id = ContentId }; Title = Attr?.Label ?? Application.Label; }
        internal const int ContentId = 0x01020002;
        ActivityAttribute Attr => GetType().GetCustomAttribute<ActivityAttribute>();
        internal bool NoHistory => Attr?.NoHistory == true;

        public Intent Intent { get; set; }
        public string Title { get; set; }
        public bool IsFinishing { get; private set; }
        public Application Application => Host.Application;
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public MenuInflater MenuInflater => new MenuInflater(this);
        public Window Window { get; } = new Window();
        public View CurrentFocus => View.Focused is View f && f.RootView == Content ? f : null;

        public void SetContentView(int layoutResID) { Content.RemoveAllViews(); LayoutInflater.Inflate(layoutResID, Content); }
        public void SetContentView(View view) { Content.RemoveAllViews(); Content.AddView(view); }
        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);
        public View FindViewById(int id) => Content.FindViewById(id);

        public override void StartActivity(Intent intent) => Host.StartActivity(this, intent, -1);
        public void StartActivityForResult(Intent intent, int requestCode) => Host.StartActivity(this, intent, requestCode);
        public void StartActivityForResult(Type type, int requestCode) => StartActivityForResult(new Intent(this, type), requestCode);
        public void SetResult(Result resultCode) => SetResult(resultCode, null);
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
        public virtual void Finish() { if (IsFinishing) return; IsFinishing = true; Host.Post(() => Host.Remove(this)); }
        public void RunOnUiThread(Action action) { if (Host.OnUiThread) action(); else Host.Post(action); }
        public virtual void OnBackPressed() => Finish();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public void InvalidateOptionsMenu() => _optionsMenu = null;

        /// <summary>
        /// OnCreate always gets null here, so an activity is never re-created from a saved bundle;
        /// Android passes the state saved by OnSaveInstanceState when it re-creates an activity.
        /// </summary>
        internal void PerformCreate() { State = "created"; OnCreate(null); }
        internal void PerformStart()
        {
            if (State == "started" || State == "resumed" || State == "paused") return;
            if (State == "stopped") OnRestart();
            State = "started"; OnStart(); Lifecycle?.Invoke("start");
        }
        internal void PerformResume() { if (State == "resumed" || State == "destroyed") return; if (State == "stopped") PerformStart(); State = "resumed"; OnResume(); Lifecycle?.Invoke("resume"); }
        internal void PerformPause() { if (State != "resumed") return; State = "paused"; Lifecycle?.Invoke("pause"); OnPause(); }
        internal void PerformStop() { if (State != "paused" && State != "started" && State != "created") return; State = "stopped"; Lifecycle?.Invoke("stop"); OnStop(); }
        internal void PerformDestroy()
        {
            if (State == "destroyed") return;
            CurrentActionMode?.Finish();
            State = "destroyed"; Lifecycle?.Invoke("destroy"); OnDestroy();
        }
        internal void DeliverResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        Android.Views.Menu _optionsMenu;
        bool _optionsMenuCreated;

        /// <summary>The options menu as it shows now: OnCreateOptionsMenu once (again after InvalidateOptionsMenu),
        /// then OnPrepareOptionsMenu on the same menu each time it shows, as Android does; null when hidden.</summary>
        internal Android.Views.Menu OptionsMenu()
        {
            if (_optionsMenu == null) _optionsMenuCreated = OnCreateOptionsMenu(_optionsMenu = new Android.Views.Menu());
            return _optionsMenuCreated && OnPrepareOptionsMenu(_optionsMenu) ? _optionsMenu : null;
        }

        public ActionMode StartActionMode(ActionMode.ICallback callback)
        {
            CurrentActionMode?.Finish();
            var mode = new ActionModeImpl(this, callback);
            if (!callback.OnCreateActionMode(mode, mode.Menu)) return null;
            callback.OnPrepareActionMode(mode, mode.Menu);
            CurrentActionMode = mode;
            return mode;
        }

        // ---- permissions ----
        static readonly HashSet<string> NormalPermissions = new() { Android.Manifest.Permission.AccessNetworkState, Android.Manifest.Permission.Internet };
        static bool Declared(string p) => Host.Manifest.Elements("uses-permission").Any(e => e.Attributes().Any(a => a.Name.LocalName == "name" && a.Value == p));
        /// <summary>
        /// Only these two count as normal permissions here, and any other declared permission needs
        /// a grant recorded by Host; Android grants every declared permission of normal protection
        /// level at install.
        /// </summary>
        internal static Permission Check(string p) => Declared(p) && (NormalPermissions.Contains(p) || Host.Granted(p)) ? Permission.Granted : Permission.Denied;

        /// <summary>requestPermissions: one system dialog for what is missing; the activity pauses under it, resumes on the answer, then gets the result.
        /// A request made while one is open gets an empty result at once, as Android does.</summary>
        internal void RequestPermissionsCore(string[] permissions, int requestCode)
        {
            if (_permissionPending) { OnRequestPermissionsResult(requestCode, new string[0], new Permission[0]); return; }
            var ask = permissions.Where(p => Declared(p) && Check(p) != Permission.Granted).Distinct().ToList();
            _permissionPending = true;
            void Answer(bool allow)
            {
                if (allow) Host.Grant(ask);
                // The activity resumes before OnRequestPermissionsResult runs here; Android
                // delivers the result first and calls OnResume after it.
                PerformResume();
                _permissionPending = false;
                OnRequestPermissionsResult(requestCode, permissions, permissions.Select(Check).ToArray());
            }
            if (ask.Count == 0) { Host.Post(() => Answer(true)); return; }
            var b = new AlertDialog.Builder(this).SetTitle($"Allow {Application.Label} to:").SetCancelable(false)
                .SetMessage(string.Join("\n", ask.Select(p => "- " + p.Substring(p.LastIndexOf('.') + 1))))
                .SetPositiveButton("Allow", (s, e) => Answer(true)).SetNegativeButton("Deny", (s, e) => Answer(false));
            b.Create().Show();
            Host.Post(PerformPause);   // the system's dialog covers the activity once it has come up
        }
    }

    /// <summary>A window over the activity: title, message, its own views and up to three buttons.</summary>
    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context) { Context = context; Owner = Host.ActivityOf(context); }
        public Context Context { get; }
        internal readonly Activity Owner;
        internal string TitleText, MessageText;
        internal View ContentView;
        internal bool Cancelable = true;
        internal readonly List<Button> ButtonViews = new();
        internal virtual bool IsProgress => false;
        public bool IsShowing { get; private set; }
        public Window Window { get; } = new Window();
        public event EventHandler DismissEvent, CancelEvent;

        public void SetTitle(string title) => TitleText = title;
        public void SetCancelable(bool flag) => Cancelable = flag;
        public void SetContentView(View view) => ContentView = view;

        public virtual void Show()
        {
            if (!Host.OnUiThread) { Host.Post(Show); return; }
            if (IsShowing) return;
            OnCreateButtons();
            IsShowing = true;
            Host.Dialogs.Add(this);
        }
        internal virtual void OnCreateButtons() { }

        public void Dismiss()
        {
            if (!Host.OnUiThread) { Host.Post(Dismiss); return; }
            if (!IsShowing) return;
            IsShowing = false;
            Host.Dialogs.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Hide removes the dialog and raises DismissEvent here; on Android it only makes the
        /// window invisible, keeps the dialog showing-capable and calls no dismiss listener.
        /// </summary>
        public void Hide() => Dismiss();
        public void Cancel() { CancelEvent?.Invoke(this, EventArgs.Empty); Dismiss(); }
    }

    /// <summary>What a builder collects; the dialog makes its buttons from it when first shown.</summary>
    internal sealed class AlertSpec
    {
        public string Title, Message;
        public View View;
        public bool Cancelable = true;
        public readonly (string text, EventHandler<DialogClickEventArgs> handler)?[] Buttons = new (string, EventHandler<DialogClickEventArgs>)?[3];
        public void Apply(AlertDialog d) { d.TitleText = Title; d.MessageText = Message; d.ContentView = View; d.Cancelable = Cancelable; d.Spec = this; }
    }

    public class AlertDialog : Dialog
    {
        internal AlertSpec Spec = new();
        protected internal AlertDialog(Context context) : base(context) { }

        public void SetMessage(string message) => MessageText = message;
        public void SetView(View view) => ContentView = view;

        /// <summary>The dialog's button (DialogButtonType: -1 positive, -2 negative, -3 neutral); null until shown, as on Android.</summary>
        public Button GetButton(int whichButton) => ButtonViews.FirstOrDefault(b => b.Id == ButtonId(whichButton));
        static int ButtonId(int which) => which switch { -1 => Android.Resource.Id.Button1, -2 => Android.Resource.Id.Button2, _ => Android.Resource.Id.Button3 };

        internal override void OnCreateButtons()
        {
            if (ButtonViews.Count > 0) return;
            for (var i = 0; i < 3; i++)
            {
                // A slot the builder never set gets no button, so GetButton gives null for it even
                // after Show; Android creates all three buttons and hides those without text.
                if (Spec.Buttons[i] is not var (text, handler)) continue;
                var which = -1 - i;
                var b = new Button(Context) { Id = ButtonId(which), Text = text };
                b.DefaultClick = () => { handler?.Invoke(this, new DialogClickEventArgs(which)); Dismiss(); };
                ButtonViews.Add(b);
            }
        }

        public class Builder : Java.Lang.Object
        {
            internal readonly Context Context;
            internal readonly AlertSpec Spec = new();
            public Builder(Context context) { Context = context; }
            public Builder SetTitle(string title) { Spec.Title = title; return this; }
            public Builder SetMessage(string message) { Spec.Message = message; return this; }
            public Builder SetView(View view) { Spec.View = view; return this; }
            public Builder SetCancelable(bool cancelable) { Spec.Cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { Spec.Buttons[0] = (text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { Spec.Buttons[1] = (text, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { Spec.Buttons[2] = (text, handler); return this; }
            public AlertDialog Create() { var d = new AlertDialog(Context); Spec.Apply(d); return d; }
            public AlertDialog Show() { var d = Create(); d.Show(); return d; }
        }
    }

    public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        public bool Indeterminate { get; set; }
        public int Progress { get; set; }
        public int Max { get; set; } = 100;
        /// <summary>
        /// The style is ignored here; Android switches between a spinner and a horizontal bar.
        /// </summary>
        public void SetProgressStyle(ProgressDialogStyle style) { }
        internal override bool IsProgress => true;
    }

    public class DatePickerDialog : AlertDialog
    {
        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(int year, int monthOfYear, int dayOfMonth) { Year = year; MonthOfYear = monthOfYear; DayOfMonth = dayOfMonth; }
            public int Year { get; }
            public int MonthOfYear { get; }
            public int DayOfMonth { get; }
            public DateTime Date => new DateTime(Year, MonthOfYear + 1, DayOfMonth);
        }

        internal DateTime Date;
        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            Date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            Spec.Buttons[0] = ("OK", (s, e) => callBack?.Invoke(this, new DateSetEventArgs(Date.Year, Date.Month - 1, Date.Day)));
            Spec.Buttons[1] = ("Cancel", null);
        }
        internal void SetDate(DateTime date) => Date = date;
    }
}

namespace Android.Content
{
    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }
}
