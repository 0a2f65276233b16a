// Stand-in for Mono.Android (the Android system itself): one UI thread with its queue, the activity back stack,
// dialogs, toasts, outside intents, permissions, the camera queue and resource lookup, as the text device runs them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;

namespace Android.Runtime
{
    /// <summary>The UI thread's SynchronizationContext: posts to the host queue and counts running async void methods.</summary>
    sealed class UiContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => Host.Post(() => d(state));
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Host.OnUiThread) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Host.Post(() => { try { d(state); } finally { done.Set(); } });
            done.Wait();
        }
        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref Host.AsyncOps);
        public override void OperationCompleted() => Interlocked.Decrement(ref Host.AsyncOps);
    }

    internal static class Host
    {
        // ---- app and resources ----
        public static Assembly App;
        public static string BaseDir => AppContext.BaseDirectory;
        public static string DataDir => Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        static readonly Dictionary<string, Dictionary<string, int>> _ids = new(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<int, (string kind, string name)> _names = new();
        static int _nextId = 0x7f7f0000;
        public static XElement Manifest;
        public static Dictionary<string, string> Strings = new(), Colors = new();

        // ---- UI thread ----
        static readonly BlockingCollection<Action> _queue = new();
        static int _uiThread;
        public static int AsyncOps, Busy;
        public static bool OnUiThread => Thread.CurrentThread.ManagedThreadId == _uiThread;

        // ---- what the screen shows ----
        public static readonly List<Activity> Stack = new();
        public static readonly List<Dialog> Dialogs = new();
        public static readonly List<string> Events = new();   // toasts, intents, sounds, crashes since the last screen
        public static Activity Top => Stack.LastOrDefault();
        public static Application Application;

        public static void Boot(Assembly app)
        {
            App = app;
            Stack.Clear(); Dialogs.Clear(); Events.Clear();
            while (_queue.TryTake(out _)) { }
            // The app's files folder (Environment.SpecialFolder.Personal) is $HOME and exists from the install on, as on the phone;
            // .NET on Linux would take $HOME/Documents and answer "" while it is missing.
            // Set on every boot: tests boot many phones in one process, each on its own $HOME.
            if (Environment.GetEnvironmentVariable("HOME") is string home)
                Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", home);
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            _uiThread = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            LoadResources();
            var appType = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null && typeof(Application).IsAssignableFrom(t));
            Application = appType == null ? new Application() : (Application)(appType.GetConstructor(Type.EmptyTypes) != null
                ? Activator.CreateInstance(appType)
                : Activator.CreateInstance(appType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
            Run(() => Application.OnCreate());
            var main = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("no MainLauncher activity");
            StartActivity(null, new Intent(Application, main), -1);
            Settle();
        }

        public static void Post(Action a) => _queue.Add(a);

        /// <summary>Runs an action on the UI thread as Android would, turning an uncaught exception into a printed crash.</summary>
        public static void Run(Action a)
        {
            try { a(); }
            catch (Exception e) { Crash(e); }
        }

        public static void Crash(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Events.Add("CRASH: " + e.GetType().FullName + ": " + e.Message);
            foreach (var l in (e.StackTrace ?? "").Split('\n').Take(6)) Events.Add("  " + l.Trim());
        }

        /// <summary>Runs posted work until the queue is empty and stays empty while async handlers, filters or timers are still going (up to maxMs).</summary>
        /// <summary>Async dialogs awaiting the user's answer (Acr.UserDialogs).</summary>
        internal static int UserWaits;

        public static void Settle(int maxMs = 3000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(maxMs);
            while (true)
            {
                while (_queue.TryTake(out var a)) Run(a);
                if (AsyncOps <= 0 && Busy <= 0) return;
                var left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                if (left <= 0) return;
                if (_queue.TryTake(out var next, Math.Min(left, Busy > 0 ? 100 : 300))) Run(next);
                else if (Busy <= 0 && (CameraOpen || UserWaits > 0)) return;   // async methods waiting on the user (camera, dialog): stop
            }
        }

        /// <summary>The device's `wait`: runs posted and background work until nothing is queued and no progress dialog shows.</summary>
        public static void Wait(int seconds)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                while (_queue.TryTake(out var a)) Run(a);
                var busy = Busy > 0 || Dialogs.Any(d => d.IsProgress && d.IsShowing);
                if (_queue.TryTake(out var next, busy ? 50 : 200)) { Run(next); continue; }
                if (!busy) { Settle(); return; }
            }
        }

        // ---- resources ----
        static void LoadResources()
        {
            var res = App.GetTypes().FirstOrDefault(t => t.Name == "Resource" && !t.IsNested && t.GetNestedTypes().Any(n => n.Name == "Layout"))
                ?? App.GetTypes().First(t => t.Name == "Resource" && !t.IsNested);
            foreach (var kind in res.GetNestedTypes())
                foreach (var f in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    Register(kind.Name, f.Name, (int)f.GetValue(null));
            foreach (var kind in typeof(Android.Resource).GetNestedTypes())
                foreach (var f in kind.GetFields().Where(f => f.FieldType == typeof(int)))
                    Register("android:" + kind.Name, f.Name, (int)f.GetValue(null));
            var values = Path.Combine(BaseDir, "Resources", "values");
            if (Directory.Exists(values))
                foreach (var file in Directory.GetFiles(values, "*.xml"))
                    foreach (var e in XDocument.Load(file).Root.Elements())
                    {
                        var name = (string)e.Attribute("name");
                        if (name == null) continue;
                        if (e.Name.LocalName == "string") Strings[name] = e.Value.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");
                        else if (e.Name.LocalName == "color") Colors[name] = e.Value.Trim();
                    }
            var manifest = Path.Combine(BaseDir, "Properties", "AndroidManifest.xml");
            Manifest = File.Exists(manifest) ? XDocument.Load(manifest).Root : new XElement("manifest");
        }

        static void Register(string kind, string name, int id)
        {
            if (!_ids.TryGetValue(kind, out var d)) _ids[kind] = d = new Dictionary<string, int>(StringComparer.Ordinal);
            d[name] = id;
            _names.TryAdd(id, (kind, name));
        }

        /// <summary>Id of a resource by kind ("Id", "Layout", "Menu", "Xml", "Drawable", "android:Id"...) and name; unknown ids get a fresh one.</summary>
        public static int ResId(string kind, string name)
        {
            if (_ids.TryGetValue(kind, out var d) && (d.TryGetValue(name, out var id)
                || d.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)) is string k2 && d.TryGetValue(k2, out id)))
                return id;
            if (!kind.Equals("Id", StringComparison.OrdinalIgnoreCase) && !kind.Equals("android:Id", StringComparison.OrdinalIgnoreCase)) return 0;
            id = Interlocked.Increment(ref _nextId);
            Register(kind, name, id);
            return id;
        }

        /// <summary>Resolves "@+id/x", "@id/x", "@android:id/x", "@layout/x" ... to an id.</summary>
        public static int RefId(string value)
        {
            if (string.IsNullOrEmpty(value) || value[0] != '@') return 0;
            var v = value.Substring(1).TrimStart('+');
            var android = v.StartsWith("android:");
            if (android) v = v.Substring(8);
            var slash = v.IndexOf('/');
            if (slash < 0) return 0;
            var kind = v.Substring(0, slash);
            kind = char.ToUpperInvariant(kind[0]) + kind.Substring(1);
            return ResId((android ? "android:" : "") + kind, v.Substring(slash + 1));
        }

        public static string ResName(int id) => _names.TryGetValue(id, out var n) ? n.name : null;
        public static string ResKind(int id) => _names.TryGetValue(id, out var n) ? n.kind : null;

        /// <summary>The XML of a layout, menu or xml resource (the platform's own layouts come from the stand-in).</summary>
        public static XElement Xml(int id)
        {
            if (!_names.TryGetValue(id, out var n)) throw new Android.Content.Res.ResourcesNotFoundException("Resource ID #0x" + id.ToString("x"));
            if (n.kind.StartsWith("android:")) return XElement.Parse(Android.Resource.Layouts[n.name]);
            var dir = Path.Combine(BaseDir, "Resources", n.kind.ToLowerInvariant());
            var file = Path.Combine(dir, n.name + ".xml");
            if (!File.Exists(file) && Directory.Exists(dir))
                file = Directory.GetFiles(dir, "*.xml").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), n.name, StringComparison.OrdinalIgnoreCase)) ?? file;
            if (!File.Exists(file)) throw new Android.Content.Res.ResourcesNotFoundException($"Resources/{n.kind.ToLowerInvariant()}/{n.name}.xml not found");
            return XDocument.Load(file).Root;
        }

        /// <summary>A text attribute value: "@string/x" looks the string up, other values stay as written.</summary>
        public static string Text(string value)
        {
            if (value != null && value.StartsWith("@string/")) return Strings.TryGetValue(value.Substring(8), out var s) ? s : value;
            if (value != null && value.StartsWith("@android:string/")) return value.Substring(16);
            return value;
        }

        public static string StringById(int id) => ResName(id) is string n && Strings.TryGetValue(n, out var s) ? s : throw new Android.Content.Res.ResourcesNotFoundException("String resource ID #0x" + id.ToString("x"));

        /// <summary>A colour attribute value: "#RGB", "#RRGGBB", "#AARRGGBB" or "@color/x".</summary>
        public static Android.Graphics.Color? Color(string value)
        {
            if (value == null) return null;
            if (value.StartsWith("@color/") && Colors.TryGetValue(value.Substring(7), out var c)) value = c;
            if (value.StartsWith("@android:color/"))
                value = value.Substring(15) switch { "white" => "#FFFFFF", "black" => "#000000", "transparent" => "#00000000", _ => null };
            if (value == null || !value.StartsWith("#")) return null;
            if (value.Length == 4) value = "#" + string.Concat(value.Skip(1).Select(ch => $"{ch}{ch}"));
            return Android.Graphics.Color.ParseColor(value);
        }

        // ---- activities ----
        /// <summary>startActivity: app activities start when the current handler has returned; outside intents are printed.</summary>
        public static void StartActivity(Activity caller, Intent intent, int requestCode)
        {
            if (intent.ComponentType == null)
            {
                if (intent.Data?.Scheme == "market") throw new ActivityNotFoundException("No Activity found to handle " + intent.Describe());
                var line = "intent: " + intent.Describe();
                if (OnUiThread) Events.Add(line); else Post(() => Events.Add(line));
                return;
            }
            Post(() => Launch(caller, intent, requestCode));
        }

        static void Launch(Activity caller, Intent intent, int requestCode)
        {
            var prev = Top;
            var a = (Activity)Activator.CreateInstance(intent.ComponentType);
            a.Intent = intent;
            a.Caller = requestCode >= 0 ? caller : null;
            a.RequestCode = requestCode;
            prev?.PerformPause();
            Stack.Add(a);
            Run(() => a.PerformCreate());
            if (!a.IsFinishing && Stack.Contains(a)) { Run(a.PerformStart); Run(a.PerformResume); }
            if (prev != null && Stack.Contains(prev))
            {
                Run(prev.PerformStop);
                if (prev.NoHistory && !prev.IsFinishing) prev.Finish();
            }
        }

        /// <summary>Removes a finished activity; the one below gets its result and resumes.</summary>
        public static void Remove(Activity a)
        {
            if (!Stack.Contains(a)) return;
            var wasTop = a == Top;
            if (wasTop) Run(a.PerformPause);
            Stack.Remove(a);
            foreach (var d in Dialogs.Where(d => d.Owner == a).ToList()) Dialogs.Remove(d);
            Run(a.PerformStop);
            Run(a.PerformDestroy);
            if (a.Caller != null && Stack.Contains(a.Caller))
                Run(() => a.Caller.DeliverResult(a.RequestCode, a.ResultCode, a.ResultData));
            if (wasTop && Top != null) { Run(Top.PerformStart); Run(Top.PerformResume); }
            if (Stack.Count == 0) Events.Add("(the app has no activity left)");
        }

        /// <summary>`start NAME k=v...`: starts an app activity by class name with extras, as am start does.</summary>
        public static void StartByName(string name, IEnumerable<KeyValuePair<string, string>> extras)
        {
            var type = App.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && (t.Name == name || t.FullName == name))
                ?? throw new ArgumentException("no activity " + name);
            var intent = new Intent(Application, type);
            foreach (var kv in extras)
            {
                if (int.TryParse(kv.Value, out var i)) intent.PutExtra(kv.Key, i);
                else if (bool.TryParse(kv.Value, out var b)) intent.PutExtra(kv.Key, b);
                else intent.PutExtra(kv.Key, kv.Value);
            }
            StartActivity(Top, intent, -1);
        }

        /// <summary>The activity a context belongs to (a fragment passes its activity; the application context means the top one).</summary>
        public static Activity ActivityOf(Context c) => c as Activity ?? Top;

        // ---- camera ----
        static readonly Queue<string> _scans = new();
        static TaskCompletionSource<string> _camera;
        public static bool CameraOpen => _camera != null;

        /// <summary>The camera: the next `scan CODE` (null for `scan cancel`), or one queued before.</summary>
        public static Task<string> TakeScan()
        {
            if (_scans.Count > 0) return Task.FromResult(_scans.Dequeue());
            _camera = new TaskCompletionSource<string>();
            return _camera.Task;
        }

        public static void Scan(string code)
        {
            if (_camera == null) { _scans.Enqueue(code); return; }
            var c = _camera; _camera = null;
            c.SetResult(code);
        }

        // ---- permissions (grants kept in the data folder) ----
        static string PermFile => Path.Combine(DataDir, ".android", "granted_permissions");
        public static bool Granted(string perm) => File.Exists(PermFile) && File.ReadAllLines(PermFile).Contains(perm);
        public static void Grant(IEnumerable<string> perms)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PermFile));
            File.WriteAllLines(PermFile, (File.Exists(PermFile) ? File.ReadAllLines(PermFile) : new string[0]).Union(perms));
        }
    }
}
