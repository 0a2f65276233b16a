// Stand-in for AndroidX.Preference: a settings fragment built from Resources/xml, its preferences stored in the default
// SharedPreferences; the screen lists them with their summaries and switch states, `pref KEY` taps one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Preference
{
    public class PreferenceManager : Java.Lang.Object
    {
        PreferenceManager() { }
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) =>
            context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
    }

    public class Preference : Java.Lang.Object
    {
        public class PreferenceClickEventArgs : EventArgs
        {
            public PreferenceClickEventArgs(bool handled, Preference preference) { Handled = handled; Preference = preference; }
            public bool Handled { get; set; }
            public Preference Preference { get; }
        }

        public Preference(Context context) { Context = context; }
        public Context Context { get; }
        public string Key { get; set; }
        public string Title { get; set; }
        public string Summary { get; set; }
        public event EventHandler<PreferenceClickEventArgs> PreferenceClick;

        internal string DefaultValue;
        internal PreferenceFragmentCompat Fragment;
        internal ISharedPreferences Prefs => PreferenceManager.GetDefaultSharedPreferences(Context);

        internal virtual void OnInflateAttribute(string name, string value)
        {
            // Only android:key, android:title, android:summary and android:defaultValue are read,
            // and every other attribute (android:enabled, for one) is dropped, whereas AndroidX
            // applies them to the preference.
            switch (name)
            {
                case "android:key": Key = value; break;
                case "android:title": Title = Host.Text(value); break;
                case "android:summary": Summary = Host.Text(value); break;
                case "android:defaultValue": DefaultValue = value; break;
            }
        }

        /// <summary>Attached to the screen: a stored value is read, a missing one takes android:defaultValue (and is stored, as Android does).</summary>
        internal virtual void OnAttached() { }

        internal virtual void OnClick() { }

        /// <summary>performClick: the preference's own action first, then the click listener.</summary>
        internal void PerformClick()
        {
            // No enabled or selectable check comes first here, unlike AndroidX, where performClick
            // does nothing for a disabled preference.
            OnClick();
            PreferenceClick?.Invoke(this, new PreferenceClickEventArgs(true, this));
        }

        internal virtual string DeviceLine => $"{Key} \"{Title}\"" + (string.IsNullOrEmpty(Summary) ? "" : ": " + Summary);
    }

    public class PreferenceGroup : Preference
    {
        public PreferenceGroup(Context context) : base(context) { }
        internal readonly List<Preference> Items = new();

        public Preference FindPreference(string key)
        {
            if (key == null) throw new ArgumentException("Key cannot be null");
            if (Key == key) return this;
            foreach (var p in Items)
            {
                if (p.Key == key) return p;
                if (p is PreferenceGroup g && g.FindPreference(key) is Preference found) return found;
            }
            return null;
        }

        internal IEnumerable<Preference> All => Items.SelectMany(p => p is PreferenceGroup g ? new[] { p }.Concat(g.All) : new[] { p });
    }

    public class PreferenceScreen : PreferenceGroup
    {
        public PreferenceScreen(Context context) : base(context) { }
    }

    /// <summary>A tap asks the fragment to show its dialog (OnDisplayPreferenceDialog).</summary>
    public class EditTextPreference : Preference
    {
        public EditTextPreference(Context context) : base(context) { }
        internal override void OnAttached()
        {
            if (Key != null && DefaultValue != null && !Prefs.Contains(Key)) Prefs.Edit().PutString(Key, DefaultValue).Commit();
        }
        internal override void OnClick() => Fragment?.OnDisplayPreferenceDialog(this);
    }

    /// <summary>A tap toggles the stored boolean.</summary>
    public class SwitchPreferenceCompat : Preference
    {
        public SwitchPreferenceCompat(Context context) : base(context) { }
        bool On => Prefs.GetBoolean(Key, DefaultValue == "true");
        internal override void OnAttached()
        {
            // A missing key is stored here even without android:defaultValue, as false, whereas
            // AndroidX stores nothing when no default value is given.
            if (Key != null && !Prefs.Contains(Key)) Prefs.Edit().PutBoolean(Key, DefaultValue == "true").Commit();
        }
        internal override void OnClick()
        {
            if (Key != null) Prefs.Edit().PutBoolean(Key, !On).Commit();
        }
        internal override string DeviceLine => base.DeviceLine + (On ? " [on]" : " [off]");
    }

    public abstract class PreferenceFragmentCompat : AndroidX.Fragment.App.Fragment
    {
        public PreferenceScreen PreferenceScreen { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            OnCreatePreferences(savedInstanceState, null);
        }

        public abstract void OnCreatePreferences(Bundle savedInstanceState, string rootKey);

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => new PreferenceListView(Activity, this);

        /// <summary>Inflates Resources/xml/NAME.xml: tags are the preference classes of this namespace, attributes android:key/title/summary/defaultValue.</summary>
        public void AddPreferencesFromResource(int preferencesResId)
        {
            var screen = Build(Host.Xml(preferencesResId)) as PreferenceScreen
                ?? throw new InflateException("Preference XML root must be a PreferenceScreen");
            PreferenceScreen = screen;
            foreach (var p in screen.All) p.OnAttached();
        }

        Preference Build(XElement e)
        {
            var tag = e.Name.LocalName;
            // Only the part after the last dot is matched, ignoring case, against the concrete
            // Preference types of this namespace, whereas AndroidX resolves the exact class name
            // and tries its default packages for names without a dot.
            var simple = tag.Substring(tag.LastIndexOf('.') + 1);
            var type = typeof(Preference).Assembly.GetTypes().FirstOrDefault(t => t.Namespace == typeof(Preference).Namespace
                && typeof(Preference).IsAssignableFrom(t) && !t.IsAbstract && string.Equals(t.Name, simple, StringComparison.OrdinalIgnoreCase))
                ?? throw new InflateException("Binary XML file: Error inflating class " + tag);
            var p = (Preference)Activator.CreateInstance(type, (Context)Activity);
            p.Fragment = this;
            foreach (var a in e.Attributes().Where(a => !a.IsNamespaceDeclaration))
                p.OnInflateAttribute((a.Name.NamespaceName.EndsWith("/android") ? "android:" : "app:") + a.Name.LocalName, a.Value);
            foreach (var c in e.Elements())
            {
                if (p is not PreferenceGroup g) throw new InflateException(tag + " cannot hold preferences");
                g.Items.Add(Build(c));
            }
            return p;
        }

        /// <summary>The stock dialog of an EditTextPreference: a text field with the stored text, OK stores it.</summary>
        public virtual void OnDisplayPreferenceDialog(Preference preference)
        {
            if (preference is not EditTextPreference) throw new ArgumentException("Cannot display dialog for an unknown Preference type: " + preference.GetType().Name);
            var edit = new Android.Widget.EditText(Activity) { Text = preference.Prefs.GetString(preference.Key, preference.DefaultValue) };
            // OK writes the text straight to the preferences with no change-listener check,
            // whereas AndroidX's dialog fragment calls callChangeListener before it sets the text.
            new Android.App.AlertDialog.Builder(Activity).SetTitle(preference.Title).SetView(edit)
                .SetPositiveButton("OK", (s, e) => preference.Prefs.Edit().PutString(preference.Key, edit.Text).Commit())
                .SetNegativeButton("Cancel", null).Show();
        }
    }

    /// <summary>The fragment's list on screen: one line per preference (title, summary, switch state).</summary>
    internal sealed class PreferenceListView : ViewGroup
    {
        readonly PreferenceFragmentCompat _fragment;
        public PreferenceListView(Context context, PreferenceFragmentCompat fragment) : base(context) { _fragment = fragment; }

        IEnumerable<Preference> Shown => _fragment?.PreferenceScreen?.All ?? Enumerable.Empty<Preference>();
        internal override string DeviceType => "PreferenceList";
        internal override IEnumerable<string> DeviceLines() => Shown.Select(p => "pref " + p.DeviceLine);

        internal override bool DevicePref(string key)
        {
            var p = Shown.FirstOrDefault(x => x.Key == key);
            if (p == null) return false;
            p.PerformClick();
            return true;
        }
    }
}
