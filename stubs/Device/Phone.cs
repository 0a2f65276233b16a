// Stand-in for an Android phone (the text device): starts the app as Android does, runs the device commands of
// DESIGN.md against the Mono.Android stand-in and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Device
{
    /// <summary>The phone. Create it and call Run/Screen on one thread: that thread is the app's UI thread.</summary>
    public class Phone
    {
        public Phone(Assembly app) { Host.Boot(app); }

        /// <summary>Runs one command line and returns the screen after it (with an "error: ..." line first if the command could not be done).</summary>
        public string Run(string commandLine)
        {
            string error = null;
            try { Do(commandLine.Trim()); }
            catch (Exception e) when (e is ArgumentException or InvalidOperationException or FormatException)
            {
                error = "error: " + e.Message;
            }
            Host.Settle();
            return error == null ? Screen() : error + "\n" + Screen();
        }

        void Do(string line)
        {
            if (line.Length == 0 || line.StartsWith("#")) return;
            var sp = line.IndexOf(' ');
            var cmd = sp < 0 ? line : line.Substring(0, sp);
            var rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            var args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string Arg(int i) => i < args.Length ? args[i] : throw new ArgumentException($"{cmd}: argument {i + 1} missing");
            int Num(int i) => int.TryParse(Arg(i), out var n) ? n : throw new ArgumentException($"{cmd}: {Arg(i)} is not a number");
            switch (cmd)
            {
                case "screen": case "quit": return;
                case "tap":
                    {
                        var v = Find(Arg(0), args.Length > 1 ? Num(1) : 0);
                        // On a real phone, tapping a disabled view, or one with no click handler,
                        // does nothing. Here both cases are reported as errors.
                        if (!v.Enabled) throw new ArgumentException(Arg(0) + " is disabled");
                        if (!v.PerformClick()) throw new ArgumentException(Arg(0) + " does nothing when tapped");
                        return;
                    }
                case "text":
                    {
                        var id = Arg(0);
                        if (Find(id) is not EditText e) throw new ArgumentException(id + " is not a text field");
                        if (!e.Enabled) throw new ArgumentException(id + " is disabled");
                        var text = rest.Length > id.Length ? rest.Substring(id.Length + 1) : "";
                        e.Type(text.Replace("\\n", "\n"));
                        return;
                    }
                case "item": case "long":
                    if (!Find(Arg(0)).DeviceItem(Num(1), cmd == "long")) throw new ArgumentException($"{Arg(0)} has no row {Arg(1)} to {(cmd == "long" ? "long-press" : "tap")}");
                    return;
                case "select":
                    {
                        var v = Find(Arg(0));
                        if (!v.Enabled) throw new ArgumentException(Arg(0) + " is disabled");
                        if (!v.DeviceSelect(Num(1))) throw new ArgumentException($"{Arg(0)} has no entry {Arg(1)}");
                        return;
                    }
                case "tab": var n = Num(0); Any(v => v.DeviceTab(n), "no tab " + n); return;
                case "page": var p = Num(0); Any(v => v.DevicePage(p), "no page " + p); return;
                case "refresh": if (!Find(Arg(0)).DeviceRefresh()) throw new ArgumentException(Arg(0) + " can't be pulled to refresh"); return;
                case "pref": var key = Arg(0); Any(v => v.DevicePref(key), "no preference " + key); return;
                case "menu": Menu(Arg(0)); return;
                case "back": Back(); return;
                case "dialog":
                    {
                        var d = TopDialog() ?? throw new ArgumentException("no dialog");
                        var which = Arg(0) switch { "positive" => Android.Resource.Id.Button1, "negative" => Android.Resource.Id.Button2, "neutral" => Android.Resource.Id.Button3, _ => throw new ArgumentException("dialog positive|negative|neutral") };
                        var b = d.ButtonViews.FirstOrDefault(x => x.Id == which && x.Visibility == ViewStates.Visible) ?? throw new ArgumentException("the dialog has no " + Arg(0) + " button");
                        if (!b.Enabled) throw new ArgumentException("the " + Arg(0) + " button is disabled");
                        b.PerformClick();
                        return;
                    }
                case "date":
                    {
                        if (TopDialog() is not DatePickerDialog d) throw new ArgumentException("no date picker");
                        // On a phone the user scrolls the picker and then presses OK. Here one
                        // command sets the date, given as yyyy-MM-dd, and presses the positive
                        // button at once.
                        d.SetDate(DateTime.ParseExact(Arg(0), "yyyy-MM-dd", CultureInfo.InvariantCulture));
                        d.ButtonViews.First(b => b.Id == Android.Resource.Id.Button1).PerformClick();
                        return;
                    }
                // A real scanner returns a code or is cancelled by the user. Here the whole rest
                // of the line is taken as the code, and the word cancel stands for a cancelled
                // scan, which is passed on as null.
                case "scan": Host.Scan(Arg(0) == "cancel" ? null : rest); return;
                case "wait": Host.Wait(args.Length > 0 ? Num(0) : 30); return;
                case "start":
                    Host.StartByName(Arg(0), args.Skip(1).Select(a => a.Split('=', 2)).Select(kv => new KeyValuePair<string, string>(kv[0], kv.Length > 1 ? kv[1] : "")));
                    return;
                case "save":
                    {
                        if (Find(Arg(0)) is not ImageView iv || iv.Bitmap == null) throw new ArgumentException(Arg(0) + " shows no bitmap");
                        iv.Bitmap.SavePgm(Arg(1));
                        return;
                    }
                default: throw new ArgumentException("unknown command " + cmd);
            }
        }

        // ---- finding views ----
        static Dialog TopDialog() => Host.Dialogs.LastOrDefault(d => d.Owner == Host.Top || d.Owner == null);

        /// <summary>The roots the user can touch: the top dialog's views if a dialog shows, else the activity's.</summary>
        static IEnumerable<View> Roots()
        {
            if (TopDialog() is Dialog d) return (d.ContentView == null ? new View[0] : new[] { d.ContentView }).Concat(d.ButtonViews);
            return Host.Top == null ? new View[0] : new View[] { Host.Top.Content };
        }

        static IEnumerable<View> Visible(View v)
        {
            if (v.Visibility != ViewStates.Visible) yield break;
            yield return v;
            foreach (var c in v.DeviceChildren.Concat(v.DeviceRows)) foreach (var x in Visible(c)) yield return x;
        }

        /// <summary>The n-th visible view with that id (rows of a list each hold their own).</summary>
        static View Find(string idName, int n = 0)
        {
            var all = Roots().SelectMany(r => Host.Top == null && r == null ? new View[0] : AllViews(r)).Where(v => Host.ResName(v.Id) == idName).ToList();
            return all.Where(v => Visible(v.RootView).Contains(v)).Skip(n).FirstOrDefault()
                ?? (all.Count > 0 ? throw new ArgumentException(idName + " is not visible") : throw new ArgumentException(idName + " is not on the screen"));
        }

        static IEnumerable<View> Tree(View v) => new[] { v }.Concat(v is ViewGroup g ? Enumerable.Range(0, g.ChildCount).Select(g.GetChildAt).SelectMany(Tree) : new View[0]);

        static IEnumerable<View> AllViews(View v) => new[] { v }.Concat(v.DeviceChildren.Concat(v.DeviceRows).SelectMany(AllViews));

        static void Any(Func<View, bool> act, string error)
        {
            if (!Roots().SelectMany(Visible).ToList().Any(act)) throw new ArgumentException(error);
        }

        // ---- menus and back ----
        static void Menu(string name)
        {
            var a = Host.Top ?? throw new ArgumentException("no activity");
            // On this text device a menu command is refused while any dialog shows, rather than
            // being passed to the activity behind it.
            if (TopDialog() != null) throw new ArgumentException("a dialog is open");
            if (name == "home")
            {
                var bar = (a as AndroidX.AppCompat.App.AppCompatActivity)?.SupportActionBar?.Toolbar;
                var tb = bar != null && bar.HasNavigation ? bar : Visible(a.Content).OfType<AndroidX.AppCompat.Widget.Toolbar>().FirstOrDefault(t => t.HasNavigation);
                if (tb == null) throw new ArgumentException("no home button");
                tb.ClickNavigation();
                return;
            }
            if (a.CurrentActionMode is ActionModeImpl mode && mode.Items.ByName(name) is Android.Views.MenuItem mi)
            {
                mode.Callback.OnActionItemClicked(mode, mi);
                return;
            }
            var id = Host.ResId("Id", name);
            if (Visible(a.Content).ToList().Any(v => v.DeviceMenu(id))) return;
            var item = a.OptionsMenu()?.ByName(name);
            // A closed drawer's items are reached too, as the drawer would be opened for them.
            if (item == null && Tree(a.Content).ToList().Any(v => v.DeviceMenu(id))) return;
            if (item == null) throw new ArgumentException("no menu item " + name);
            if (!item.Enabled) throw new ArgumentException(name + " is disabled");
            a.OnOptionsItemSelected(item);
        }

        static void Back()
        {
            var a = Host.Top ?? throw new ArgumentException("no activity");
            if (TopDialog() is Dialog d) { if (d.Cancelable) d.Cancel(); return; }
            if (a.CurrentActionMode != null) { a.CurrentActionMode.Finish(); return; }
            if (Visible(a.Content).ToList().Any(v => v.DeviceBack())) return;
            a.OnBackPressed();
        }

        // ---- the screen ----
        public string Screen()
        {
            var sb = new StringBuilder();
            var a = Host.Top;
            if (a == null) sb.AppendLine("== (no activity)");
            else
            {
                var title = (a as AndroidX.AppCompat.App.AppCompatActivity)?.SupportActionBar?.Title ?? a.Title;
                sb.AppendLine($"== {a.GetType().Name} \"{title}\"");
                if (a.CurrentActionMode is ActionModeImpl mode)
                    sb.AppendLine($"action mode \"{mode.Title}\": {mode.Items.Describe()}");
                Print(sb, a.Content, "");
                var menu = Safe(() => a.OptionsMenu());
                if (menu != null && menu.Items.Any(i => i.Visible)) sb.AppendLine("menu: " + menu.Describe());
                var dialogs = Host.Dialogs.Where(d => d.Owner == a || d.Owner == null).ToList();
                foreach (var d in dialogs.Take(dialogs.Count - 1)) sb.AppendLine($"(dialog under the top one: \"{d.TitleText ?? d.MessageText}\")");
                if (dialogs.LastOrDefault() is Dialog top)
                {
                    sb.AppendLine(top.IsProgress ? "progress dialog" + (top.TitleText != null ? $" \"{top.TitleText}\"" : "") : "dialog" + (top.TitleText != null ? $" \"{top.TitleText}\"" : ""));
                    if (top.MessageText != null) sb.AppendLine("  message: " + top.MessageText.Replace("\n", "\\n"));
                    if (top is DatePickerDialog dp) sb.AppendLine("  date: " + dp.Date.ToString("yyyy-MM-dd"));
                    if (top.ContentView != null) Print(sb, top.ContentView, "  ");
                    var names = new Dictionary<int, string> { [Android.Resource.Id.Button1] = "positive", [Android.Resource.Id.Button2] = "negative", [Android.Resource.Id.Button3] = "neutral" };
                    if (top.ButtonViews.Count > 0) sb.AppendLine("  buttons: " + string.Join(" ", top.ButtonViews.Select(b => $"[{names[b.Id]} \"{b.Text}\"{(b.Enabled ? "" : " disabled")}]")));
                }
            }
            if (Host.CameraOpen) sb.AppendLine("camera: open, waiting for `scan CODE`");
            foreach (var e in Host.Events) sb.AppendLine(e);
            Host.Events.Clear();
            return sb.ToString().TrimEnd('\n');
        }

        static T Safe<T>(Func<T> f) where T : class
        {
            try { return f(); } catch (Exception e) { Host.Crash(e); return null; }
        }

        /// <summary>One line per view with an id or text, indented under the shown views that hold it; gone/invisible views without their children.</summary>
        static void Print(StringBuilder sb, View v, string indent)
        {
            var id = Host.ResName(v.Id);
            var text = Safe(() => v.DeviceText);
            var lines = Safe(() => v.Visibility == ViewStates.Visible ? v.DeviceLines().ToList() : null) ?? new List<string>();
            var shown = id != null || text != null || lines.Count > 0;
            if (shown)
            {
                var s = new List<string>();
                v.DeviceState(s);
                sb.Append(indent).Append(id == null ? "" : id + " ").Append(v.DeviceType);
                if (text != null) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
                if (s.Count > 0) sb.Append(" [").Append(string.Join(" ", s)).Append(']');
                sb.AppendLine();
                foreach (var l in lines) sb.Append(indent).Append("  ").AppendLine(l);
            }
            if (v.Visibility != ViewStates.Visible) return;
            foreach (var c in v.DeviceChildren.ToList()) Print(sb, c, shown ? indent + "  " : indent);
        }
    }
}
