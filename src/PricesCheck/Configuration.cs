/*
 * Implements IConfiguration on top of Android's default shared preferences. Each persisted setting
 * is read from and written to that store on every access, with no caching. Most values are stored
 * as strings through Put and parsed back on each read, with a default for a missing key; the two
 * scanner switches are stored as booleans. Paths, the connection string and new SQLite connections
 * are derived from the app's personal folder. It also provides toasts on the UI thread, debug
 * logging and APK installation.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.IO;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;
using AndroidX.Preference;
using MileZa.Shared;
using MileZa.Shared.Enums;
using Mono.Data.Sqlite;

namespace PricesCheck
{
    /// <summary>
    /// The app's configuration, kept in the default shared preferences so it survives a restart.
    /// Host, port and the scanner switches use the keys of the settings screen.
    /// </summary>
    public class Configuration : IConfiguration
    {
        private readonly Context _context;
        private readonly ISharedPreferences _preferences;

        public Configuration(Context context)
        {
            _context = context;
            _preferences = PreferenceManager.GetDefaultSharedPreferences(context);
        }

        /// <summary>
        /// Returns defaultValue only when the key is missing; a stored value is returned as it is.
        /// </summary>
        private string Get(string key, string defaultValue) => _preferences.GetString(key, defaultValue);

        /// <summary>
        /// The default goes through the same string path, so GetInt(key, 0) on a missing key parses
        /// "0"; a stored value that is not an integer makes int.Parse throw FormatException.
        /// </summary>
        private int GetInt(string key, int defaultValue) => int.Parse(Get(key, defaultValue.ToString()));

        /// <summary>
        /// Values of every type are stored as invariant-culture strings, so a number reads back the
        /// same whatever the device locale; Commit writes synchronously before it returns.
        /// </summary>
        private void Put(string key, object value)
        {
            var editor = _preferences.Edit();
            editor.PutString(key, Convert.ToString(value, CultureInfo.InvariantCulture));
            editor.Commit();
        }

        public int NewUpdateId { get => GetInt(nameof(NewUpdateId), 0); set => Put(nameof(NewUpdateId), value); }

        public OperationSystemType OS => OperationSystemType.Android;

        public string ApplicationVersion { get => Get(nameof(ApplicationVersion), string.Empty); set => Put(nameof(ApplicationVersion), value); }

        public LicenseType LicenseType { get => (LicenseType)GetInt(nameof(LicenseType), 0); set => Put(nameof(LicenseType), (int)value); }

        public DateTime LicenseLimitDate
        {
            // The setter writes the round-trip "o" format and the getter parses it with
            // RoundtripKind, so the DateTime's Kind survives; a missing key yields
            // DateTime.MinValue.
            get => DateTime.Parse(Get(nameof(LicenseLimitDate), DateTime.MinValue.ToString("o")), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            set => Put(nameof(LicenseLimitDate), value.ToString("o"));
        }

        public PaidStatus Paid { get => (PaidStatus)GetInt(nameof(Paid), 0); set => Put(nameof(Paid), (int)value); }

        public string FullPathScannerSound => Path.Combine(AppPath, ScannerSoundName);

        public string ScannerSoundName => "scan.wav";

        public string NewUpdateFile { get => Get(nameof(NewUpdateFile), string.Empty); set => Put(nameof(NewUpdateFile), value); }

        /// <summary>
        /// Unlike the settings around it, this value is held only in memory on this instance and is
        /// lost when the object is recreated.
        /// </summary>
        public DateTime SystemTime { get; set; }

        /// <summary>
        /// The database, the updates folder and the scanner sound all sit under AppPath, so
        /// changing it moves all of them.
        /// </summary>
        public string AppPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileZa");

        public string UpdatesPath => Path.Combine(AppPath, "updates");

        public bool BluetoothScan
        {
            // The two scanner switches use boolean preferences under the settings screen's keys
            // instead of Put. BluetoothScan defaults to off and ScanSound to on.
            get => _preferences.GetBoolean("bluetoothscan", false);
            set { var editor = _preferences.Edit(); editor.PutBoolean("bluetoothscan", value); editor.Commit(); }
        }

        public string DbConnectionString => $"Data Source={DataBaseFullPath};Version=3;";

        public string DataBaseName => "mileza.db";

        public bool ScanSound
        {
            get => _preferences.GetBoolean("scansound", true);
            set { var editor = _preferences.Edit(); editor.PutBoolean("scansound", value); editor.Commit(); }
        }

        public string DataBasePath => AppPath;

        public string DataBaseFullPath => Path.Combine(DataBasePath, DataBaseName);

        public string SyncHost { get => Get("host", string.Empty); set => Put("host", value); }

        /// <summary>
        /// Unlike GetInt, a missing, non-numeric or out-of-range port reads as 0 instead of
        /// throwing; the setter stores the number as text.
        /// </summary>
        public ushort Port { get => ushort.TryParse(Get("port", "0"), out var port) ? port : (ushort)0; set => Put("port", value); }

        public int OrderDays { get => GetInt(nameof(OrderDays), 0); set => Put(nameof(OrderDays), value); }

        public string ObjectCode { get => Get(nameof(ObjectCode), string.Empty); set => Put(nameof(ObjectCode), value); }

        public string ObjectName { get => Get(nameof(ObjectName), string.Empty); set => Put(nameof(ObjectName), value); }

        public int UserId { get => GetInt(nameof(UserId), -1); set => Put(nameof(UserId), value); }

        public string UserName { get => Get(nameof(UserName), "Вхід не виконано"); set => Put(nameof(UserName), value); }

        public string UserLogin { get => Get(nameof(UserLogin), string.Empty); set => Put(nameof(UserLogin), value); }

        public void Notify(string msg)
        {
            // Posting to the main looper lets code on any thread show a toast, because Toast must
            // be shown on the UI thread.
            new Handler(Looper.MainLooper).Post(() => Toast.MakeText(_context, msg, ToastLength.Long).Show());
        }

        /// <summary>
        /// Each read creates a new connection that is not yet open; the caller opens and disposes
        /// it.
        /// </summary>
        public DbConnection DBConnection => new SqliteConnection(DbConnectionString);

        public int SyncVersion { get => GetInt(nameof(SyncVersion), 0); set => Put(nameof(SyncVersion), value); }

        public string DctName { get => Get(nameof(DctName), string.Empty); set => Put(nameof(DctName), value); }

        public string LastUpdateDateTime { get => Get(nameof(LastUpdateDateTime), "Не проводилася"); set => Put(nameof(LastUpdateDateTime), value); }

        public void InstallUpdate(string NewUpdateFileFullPath)
        {
            var intent = new Intent(Intent.ActionView);
            // Asks the system to open the file as an Android package archive; NewTask is required
            // because _context is not necessarily an Activity.
            intent.SetDataAndType(Android.Net.Uri.Parse("file://" + NewUpdateFileFullPath), "application/vnd.android.package-archive");
            intent.SetFlags(ActivityFlags.NewTask);
            _context.StartActivity(intent);
        }

        public void DebugInfo(string msg)
        {
            Log.Debug("MileZa", msg);
        }

        public int UpdateId { get => GetInt(nameof(UpdateId), 0); set => Put(nameof(UpdateId), value); }
    }
}
