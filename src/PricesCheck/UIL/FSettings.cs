/*
 * Settings screen for the sync host, the port, scan sound, Bluetooth scanning and clearing the
 * local database. Values live in the default shared preferences and are copied into the
 * configuration object resolved from TinyIoC. Host and port are edited in custom dialogs that
 * check the input before writing it. Summaries and the two scan flags are refreshed on start and
 * on every preference change seen while the fragment is resumed.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Preference;
using AndroidX.Core.Content;

using Acr.UserDialogs;
using TinyIoC;

namespace PricesCheck.UIL
{
    public class FSettings : PreferenceFragmentCompat, ISharedPreferencesOnSharedPreferenceChangeListener
    {
        private EditTextPreference _editHost;
        private EditTextPreference _editPort;
        private Preference _clearDbButton;

        /// <summary>
        /// Resolved from the TinyIoC container in OnCreate and again before clearing the database;
        /// host, port and scan settings are written into it.
        /// </summary>
        private MileZa.Shared.IConfiguration _configuration;

        public override void OnCreate(Bundle savedInstanceState)
        {
            // base.OnCreate must come first because it builds the preference tree via
            // OnCreatePreferences. The keys looked up next must exist in that XML, or the click
            // subscription fails on null.
            base.OnCreate(savedInstanceState);

            _editHost = (EditTextPreference)PreferenceScreen.FindPreference("host");
            _editPort = (EditTextPreference)PreferenceScreen.FindPreference("port");
            _clearDbButton = PreferenceScreen.FindPreference("clearDB");

            _clearDbButton.PreferenceClick += ClearDbButtonPreferenceClick;

            _configuration = TinyIoCContainer.Current.Resolve<MileZa.Shared.IConfiguration>();
        }

        private async void ClearDbButtonPreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            // Returns false when the user picks "Ні", which leaves the database untouched.
            bool isClearDB = await UserDialogs.Instance.ConfirmAsync(
                    message: $"Очистити базу даних?",
                    title: "MileZa",
                    okText: "Так",
                    cancelText: "Ні");

            if (!isClearDB)
                return;

            _configuration = TinyIoCContainer.Current.Resolve<MileZa.Shared.IConfiguration>();
            var synchronization = new MileZa.Shared.Synchronization.Synchronization(_configuration);

            synchronization.ClearDB();

            await UserDialogs.Instance.AlertAsync(
                message: $"Базу даних очищено!",
                title: "MileZa");
        }

        public override void OnCreatePreferences(Bundle savedInstanceState, string rootKey)
        {
            AddPreferencesFromResource(Resource.Xml.prefs);
        }

        public override void OnStart()
        {
            // Runs before base.OnStart so the summaries and scan flags are current when the screen
            // becomes visible, covering changes made while the listener was unregistered.
            UpdateSettingsFragment();
            base.OnStart();
        }

        public override void OnResume()
        {
            base.OnResume();
            // The listener is active only between resume and pause; OnStart catches up on anything
            // changed in the meantime.
            PreferenceManager.GetDefaultSharedPreferences(Activity).RegisterOnSharedPreferenceChangeListener(this);
        }

        public override void OnPause()
        {
            base.OnPause();
            PreferenceManager.GetDefaultSharedPreferences(Activity).UnregisterOnSharedPreferenceChangeListener(this);
        }

        public override void OnDisplayPreferenceDialog(Preference preference)
        {
            // The base method is not called, so host and port get only these custom dialogs and
            // any other dialog preference opens nothing.
            if (preference.Key == "host")
            {
                var preferences = PreferenceManager.GetDefaultSharedPreferences(Activity);
                View viewHost =
                    LayoutInflater.From(Activity).Inflate(Resource.Layout.settings_host, null);

                var alertbuilder = new Android.App.AlertDialog.Builder(Activity);
                alertbuilder.SetView(viewHost);

                var hostEdit = viewHost.FindViewById<EditText>(Resource.Id.hostEditText);
                hostEdit.Text = preferences.GetString("host", string.Empty);
                hostEdit.SetSelection(hostEdit.Text.Length);

                alertbuilder.SetNegativeButton("Скасувати", (senderAlert, args) =>
                {
                    alertbuilder.Dispose();
                });
                alertbuilder.SetTitle("Хост");
                // A no-op listener is set so the button exists. The real handler is attached after
                // Show, because the button is only available then, and a direct Click handler
                // keeps the dialog open when the address is rejected.
                alertbuilder.SetPositiveButton("Зберегти", (c, e) => { });
                var dialog = alertbuilder.Create();

                dialog.Show();
                dialog.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);

                dialog.GetButton((int)DialogButtonType.Positive).Click += (c, e) =>
                {
                    if (!CheckIPValid(hostEdit.Text))
                    {
                        Toast.MakeText(Activity, "Невірний формат IP адреси", ToastLength.Long)
                            .Show();
                        return;
                    }

                    var editor = preferences.Edit();
                    editor.PutString("host", hostEdit.Text);
                    // Commit writes synchronously and fires OnSharedPreferenceChanged, which
                    // refreshes the host summary.
                    editor.Commit();

                    _configuration.SyncHost = hostEdit.Text;

                    dialog.Dismiss();
                };
            }
            else if (preference.Key == "port")
            {
                var preferences = PreferenceManager.GetDefaultSharedPreferences(Activity);
                View viewPort =
                    LayoutInflater.From(Activity).Inflate(Resource.Layout.setting_port, null);

                var alertbuilder = new Android.App.AlertDialog.Builder(Activity);
                alertbuilder.SetView(viewPort);

                var editTextPort = viewPort.FindViewById<EditText>(Resource.Id.portEditText);

                editTextPort.Text = preferences.GetString("port", string.Empty);
                editTextPort.SetSelection(editTextPort.Text.Length);

                alertbuilder.SetNegativeButton("Скасувати", (senderAlert, args) =>
                {
                    alertbuilder.Dispose();
                });
                alertbuilder.SetTitle("Порт");
                // Unlike the host dialog, validation runs inside the builder listener, so the
                // dialog closes even when the port is rejected and only the toast remains.
                alertbuilder.SetPositiveButton("Зберегти", (senderAlert, args) =>
                {
                    // Valid ports are 0 to 65535: "8080" is saved as typed and stored as 8080 in
                    // the configuration, while "70000" or "abc" is refused.
                    if (!ushort.TryParse(editTextPort.Text, out ushort port))
                    {
                        Toast.MakeText(Activity, "Невірний формат порту", ToastLength.Long)
                            .Show();
                        return;
                    }

                    var editor = preferences.Edit();
                    editor.PutString("port", editTextPort.Text);
                    editor.Commit();

                    _configuration.Port = port;
                });

                var dialog = alertbuilder.Create();
                dialog.Show();
                dialog.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            }
        }

        public void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key)
        {
            UpdateSettingsFragment();
        }

        private void UpdateSettingsFragment()
        {
            var prefs = PreferenceManager.GetDefaultSharedPreferences(Activity);

            // The host summary stays empty until a host is saved. The port summary shows 55555 by
            // default, but that default is not written to the configuration.
            _editHost.Summary = prefs.GetString("host", null);
            _editPort.Summary = prefs.GetString("port", "55555");

            // Scan sound defaults to on and Bluetooth scanning to off when the keys were never
            // stored.
            _configuration.ScanSound = prefs.GetBoolean("scansound", true);
            _configuration.BluetoothScan = prefs.GetBoolean("bluetoothscan", false);
        }

        /// <summary>
        /// Проверка ip адресса на валидность(без ограничений на принадлежность, т.е 0.0.0.0 можно)
        /// </summary>
        public static bool CheckIPValid(string strIP)
        {
            // Null or empty is invalid. Host names are rejected because only literal addresses
            // parse, and IPv6 literals pass too. An IPv4 address needs all four parts, as the
            // parser also takes short forms such as "10.1" or a bare number.
            if (!string.IsNullOrEmpty(strIP))
            {
                return !System.Net.IPAddress.TryParse(strIP, out System.Net.IPAddress result) ? false : result.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork || strIP.Split('.').Length == 4;
            }

            return false;
        }
    }
}
