// Stand-in for Mono.Android (Android.Content, Android.Content.PM, Android.Content.Res, Android.Net, Android.Manifest, Android.Resource):
// contexts, intents, the package manager read from AndroidManifest.xml and SharedPreferences kept in files under the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0 }

    public class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public virtual Context ApplicationContext => Host.Application;
        public virtual string PackageName => (string)Host.Manifest.Attribute("package") ?? "app";
        public PM.PackageManager PackageManager => new PM.PackageManager();
        public Res.Resources Resources => new Res.Resources();
        public Res.AssetManager Assets => new Res.AssetManager();
        public string GetString(int resId) => Host.StringById(resId);
        /// <summary>
        /// Only the input method service is known here; any other name gives null, where Android
        /// returns the matching system service.
        /// </summary>
        public virtual object GetSystemService(string name) => name == InputMethodService ? new Android.Views.InputMethods.InputMethodManager() : null;
        public virtual void StartActivity(Intent intent) => Host.StartActivity(null, intent, -1);
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
        /// <summary>
        /// The mode argument is ignored here; the same preferences object comes back for a name
        /// whatever mode is passed.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException { public ActivityNotFoundException(string message) : base(message) { } }

    [Flags] public enum ActivityFlags { NewTask = 0x10000000, ClearTop = 0x4000000, GrantReadUriPermission = 1 }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW", ActionSend = "android.intent.action.SEND",
            ActionChooser = "android.intent.action.CHOOSER", ActionInstallPackage = "android.intent.action.INSTALL_PACKAGE",
            ExtraSubject = "android.intent.extra.SUBJECT", ExtraText = "android.intent.extra.TEXT", ExtraStream = "android.intent.extra.STREAM",
            ExtraIntent = "android.intent.extra.INTENT", ExtraTitle = "android.intent.extra.TITLE";

        readonly Dictionary<string, object> _extras = new();
        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context context, Type type) { ComponentType = type; }

        internal Type ComponentType;
        public string Action { get; set; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetData(Android.Net.Uri uri) { Data = uri; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetDataAndType(Android.Net.Uri uri, string type) { Data = uri; Type = type; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, long value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, double value) => Put(name, value);
        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, Android.Net.Uri value) => Put(name, value);
        public Intent PutExtra(string name, Intent value) => Put(name, value);
        Intent Put(string name, object value) { _extras[name] = value; return this; }

        public int GetIntExtra(string name, int defaultValue) => _extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
        /// <summary>
        /// An int extra is also read as a long here; Android's getLongExtra gives the default when
        /// the stored value is an int.
        /// </summary>
        public long GetLongExtra(string name, long defaultValue) => _extras.TryGetValue(name, out var v) && (v is long || v is int) ? Convert.ToInt64(v) : defaultValue;
        public bool GetBooleanExtra(string name, bool defaultValue) => _extras.TryGetValue(name, out var v) && v is bool b ? b : defaultValue;
        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var v) ? v as string : null;
        public bool HasExtra(string name) => _extras.ContainsKey(name);

        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);

        /// <summary>How the device prints an intent for another app.</summary>
        internal string Describe()
        {
            var parts = new List<string> { Action?.Replace("android.intent.action.", "") ?? "(no action)" };
            if (Data != null) parts.Add(Data.ToString());
            if (Type != null) parts.Add("type=" + Type);
            foreach (var kv in _extras)
                parts.Add(kv.Value is Intent i ? "{" + i.Describe() + "}" : $"{kv.Key.Replace("android.intent.extra.", "")}=\"{kv.Value}\"");
            return string.Join(" ", parts);
        }
    }

    public interface ISharedPreferencesOnSharedPreferenceChangeListener
    {
        void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key);
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        bool Commit();
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
        void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
    }

    /// <summary>One preferences file, $HOME/shared_prefs/NAME.xml in Android's format, shared by every caller of the name.</summary>
    sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> _all = new();
        readonly string _file;
        readonly Dictionary<string, object> _map = new();
        /// <summary>
        /// Listeners are held by strong references here; Android holds registered listeners only
        /// weakly, so there a listener nothing else refers to can stop being called.
        /// </summary>
        readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> _listeners = new();

        public static SharedPreferences Get(string name)
        {
            lock (_all)
            {
                var file = Path.Combine(Host.DataDir, "shared_prefs", name + ".xml");
                if (!_all.TryGetValue(file, out var p)) _all[file] = p = new SharedPreferences(file);
                return p;
            }
        }

        SharedPreferences(string file)
        {
            _file = file;
            if (!File.Exists(file)) return;
            foreach (var e in XDocument.Load(file).Root.Elements())
            {
                var key = (string)e.Attribute("name");
                var v = (string)e.Attribute("value");
                _map[key] = e.Name.LocalName == "boolean" ? bool.Parse(v) : e.Value;
            }
        }

        T Read<T>(string key, T def) { lock (_map) return _map.TryGetValue(key, out var v) ? v is T t ? t : throw new InvalidCastException($"{key} is not a {typeof(T).Name}") : def; }
        public string GetString(string key, string defValue) => Read(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Read(key, defValue);
        public bool Contains(string key) { lock (_map) return _map.ContainsKey(key); }
        public ISharedPreferencesEditor Edit() => new Editor(this);
        public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener l) { if (!_listeners.Contains(l)) _listeners.Add(l); }
        public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener l) => _listeners.Remove(l);

        void Apply(Dictionary<string, object> changes)
        {
            List<string> changed;
            lock (_map)
            {
                changed = new List<string>();   // as on Android, only keys whose value really changed are notified
                foreach (var kv in changes)
                {
                    if (_map.TryGetValue(kv.Key, out var old) && old.Equals(kv.Value)) continue;
                    _map[kv.Key] = kv.Value;
                    changed.Add(kv.Key);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(_file));
                new XDocument(new XElement("map", _map.Select(kv => kv.Value switch
                {
                    bool b => new XElement("boolean", new XAttribute("name", kv.Key), new XAttribute("value", b ? "true" : "false")),
                    _ => new XElement("string", new XAttribute("name", kv.Key), kv.Value)
                }))).Save(_file);
            }
            void Notify() { foreach (var k in changed) foreach (var l in _listeners.ToList()) l.OnSharedPreferenceChanged(this, k); }
            if (Host.OnUiThread) Notify(); else Host.Post(Notify);
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences _p;
            readonly Dictionary<string, object> _changes = new();
            public Editor(SharedPreferences p) { _p = p; }
            ISharedPreferencesEditor Put(string key, object value) { _changes[key] = value; return this; }
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            /// <summary>
            /// Always true here: a failed write throws out of Apply instead, where Android's commit
            /// returns false.
            /// </summary>
            public bool Commit() { _p.Apply(_changes); return true; }
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Granted = 0, Denied = -1 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
    [Flags] public enum PackageInfoFlags { None = 0 }
    [Flags] public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }
        public int VersionCode { get; internal set; }
        public string VersionName { get; internal set; }
    }

    /// <summary>Knows only this app, from Properties/AndroidManifest.xml.</summary>
    public class PackageManager : Java.Lang.Object
    {
        public class NameNotFoundException : Java.Lang.Exception { public NameNotFoundException(string m) : base(m) { } }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var m = Host.Manifest;
            if (packageName != (string)m.Attribute("package")) throw new NameNotFoundException(packageName);
            XNamespace a = "http://schemas.android.com/apk/res/android";
            return new PackageInfo { PackageName = packageName, VersionCode = (int?)m.Attribute(a + "versionCode") ?? 1, VersionName = (string)m.Attribute(a + "versionName") };
        }
    }
}

namespace Android.Content.Res
{
    public class ResourcesNotFoundException : Java.Lang.RuntimeException { public ResourcesNotFoundException(string m) : base(m) { } }

    /// <summary>
    /// A fixed density of 2 whatever the screen, where Android reports the device's own scale.
    /// </summary>
    public class DisplayMetrics : Java.Lang.Object { public float Density => 2f; }

    public class Resources : Java.Lang.Object
    {
        public DisplayMetrics DisplayMetrics => new DisplayMetrics();
        public string GetString(int id) => Host.StringById(id);
    }

    public class ColorStateList : Java.Lang.Object
    {
        internal readonly Android.Graphics.Color Color;
        internal ColorStateList(Android.Graphics.Color c) { Color = c; }
        public int DefaultColor => Color;
    }

    /// <summary>The app's Assets/ folder, copied beside the program.</summary>
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(Host.BaseDir, "Assets", fileName));
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string _s;
        Uri(string s) { _s = s; }
        public static Uri Parse(string s) => new Uri(s);
        public string Scheme => _s.Contains(':') ? _s.Substring(0, _s.IndexOf(':')) : null;
        public string Path => Scheme == "file" ? _s.Substring(7) : _s.Substring(_s.IndexOf(':') + 1);
        public override string ToString() => _s;
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE", ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE",
                Camera = "android.permission.CAMERA", AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE", ReadPhoneState = "android.permission.READ_PHONE_STATE",
                Internet = "android.permission.INTERNET";
        }
    }

    /// <summary>The platform's own resources (android.R) and the stand-in's XML for its layouts.</summary>
    public static class Resource
    {
        public static class Id { public const int Home = 0x0102002c, Text1 = 0x01020014, Message = 0x0102000b, Button1 = 0x01020019, Button2 = 0x0102001a, Button3 = 0x0102001b; }
        public static class Layout { public const int SimpleSpinnerItem = 0x01090008, SimpleSpinnerDropDownItem = 0x01090009, SimpleListItem1 = 0x01090003; }

        const string NS = "xmlns:android=\"http://schemas.android.com/apk/res/android\"";
        internal static readonly Dictionary<string, string> Layouts = new()
        {
            ["SimpleSpinnerItem"] = $"<TextView {NS} android:id=\"@android:id/text1\" android:layout_width=\"match_parent\" android:layout_height=\"wrap_content\" android:singleLine=\"true\"/>",
            ["SimpleSpinnerDropDownItem"] = $"<CheckedTextView {NS} android:id=\"@android:id/text1\" android:layout_width=\"match_parent\" android:layout_height=\"48dp\" android:singleLine=\"true\"/>",
            ["SimpleListItem1"] = $"<TextView {NS} android:id=\"@android:id/text1\" android:layout_width=\"match_parent\" android:layout_height=\"wrap_content\"/>",
        };
    }
}
