/*
 * Runs the home screen: a toolbar with a navigation drawer, cards that open each work section, and
 * counts of stored documents. At startup it loads the shared configuration and asks for five
 * runtime permissions. Only after they are granted does it create the business logic layer and
 * fill in default sync settings. Card taps go through CheckStatusAndAccess, which checks the
 * license for paid sections, sends a signed-out user to the login screen, and repeats the same
 * choice when login returns OK. Synchronization runs on a background thread and reports progress
 * back on the UI thread. OnResume, a finished sync and sign-out all refresh the header and
 * counters from the configuration.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.DrawerLayout.Widget;
using Google.Android.Material.Navigation;
using Android.Graphics.Drawables;
using AndroidX.AppCompat.Graphics.Drawable;
using AndroidX.AppCompat.App;
using System.Globalization;
using PricesCheck.BLL;
using MileZa.Shared;
using Android.Net;
using AndroidX.CardView.Widget;
using PricesCheck.Synchronization.Enums;
using Android.Widget;
using MileZa.Shared.Enums;
using TinyIoC;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using ZXing.Mobile;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using Uri = Android.Net.Uri;

namespace PricesCheck.UIL
{
    /// <summary>
    /// Locked to portrait, so no rotation ever recreates the activity and its dialogs mid-flow.
    /// </summary>
    [Activity(Label = "MileZa", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : BaseActivity
    {
        private DrawerLayout _drawer;
        private Toolbar _toolbar;
        private NavigationView _navigationDrawer;
        private DrawerArrowDrawable _drawerArrow;
        private TextView _userTextView;
        private TextView _objectTextView;
        private TextView lastUpdateDateTime;
        private TextView priceReviewDocumentCount;
        private TextView receptionGoodsDocumentCount;
        private TextView revisionsDocumentCount;
        private TextView _psychologicalDocumentCount;
        private TextView _paydeskHelperDocumentCount;
        private TextView _textViewLicenseLimitDate;
        /// <summary>
        /// Created in the sync confirmation handler and updated from the sync thread, but only
        /// through RunOnUiThread, because dialogs may only be touched on the UI thread.
        /// </summary>
        private ProgressDialog _progressDialog;
        private CardView cvPriceReview;
        private CardView cvReceptionGoods;
        /// <summary>
        /// Null until every permission has been granted. After that SetConfigInfoToUI creates a new
        /// instance on each refresh.
        /// </summary>
        private BusinessLogicLayer logicLayer;
        /// <summary>
        /// Remembers the section chosen last, so OnActivityResult can repeat the access check for
        /// it after a successful login.
        /// </summary>
        private Type selectedActivity;
        private CardView cvRevisions;
        private CardView cvMonitoring;
        private CardView cvPaydeskHelper;
        /// <summary>
        /// Request code shared by the permission requests and by the login screen.
        /// </summary>
        private const int PermissionsRequest = 1;
        /// <summary>
        /// Resolved from the TinyIoC container in OnCreate. It must be set before
        /// SetupFirstSettings, SetConfigInfoToUI or CheckStatusAndAccess run, because all of them
        /// read it.
        /// </summary>
        private IConfiguration _configuration;

        /// <summary>
        /// Uses the package's integer version code, not the version name, and turns it into a
        /// string for the configuration.
        /// </summary>
        private string GetApplicationVersion()
        {
            return PackageManager.GetPackageInfo(PackageName, 0).VersionCode.ToString();
        }
      

        /// <summary>
        /// If either the host is empty or the port is zero, both are overwritten with defaults. A
        /// configured host with a port of 0 therefore loses its host too.
        /// </summary>
        public void SetupFirstSettings()
        {
            if (string.IsNullOrEmpty(_configuration.SyncHost) || _configuration.Port == 0)
            {
                _configuration.SyncHost = "192.168.0.2";
                _configuration.Port = 55555;
            }
        }

        /// <summary>
        /// Builds a mailto URI with a prefilled subject and recipient, and lets the user choose the
        /// mail app through a chooser.
        /// </summary>
        private void SendFeedback()
        {
            var email = new Intent(Intent.ActionView);
            email.SetData(Uri.Parse("mailto:?subject=Відгук про програму&body=&to=feedback@mobileapp.example"));
            StartActivity(Intent.CreateChooser(email, "Надіслати листа"));
        }

        /// <summary>
        /// First tries the store app's market scheme. If no installed app handles it, StartActivity
        /// throws ActivityNotFoundException and the web store page for the same package id is
        /// opened instead.
        /// </summary>
        private void RateMe()
        {
            try
            {
                StartActivity(new Intent(Intent.ActionView,
                    Uri.Parse("market://details?id=" + PackageName)));
            }
            catch (ActivityNotFoundException )
            {
                StartActivity(new Intent(Intent.ActionView,
                    Uri.Parse("http://play.google.com/store/apps/details?id=" + PackageName)));
            }
        }

        /// <summary>
        /// Shares the web store link for this package as plain text through the system share
        /// chooser.
        /// </summary>
        private void ShareApplication()
        {
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraSubject, "Поділитися MileZa");
            intent.PutExtra(Intent.ExtraText, "http://play.google.com/store/apps/details?id=" + PackageName);
            StartActivity(Intent.CreateChooser(intent, "Поділитися за допомогою..."));
        }

        /// <summary>
        /// Analytics, the barcode scanner and the dialog library are set up first. The view wiring
        /// comes after SetContentView, and RequestPermissions runs last because it may create the
        /// logic layer, which depends on the configuration loaded here.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            AppCenter.Start("YOUR_APPCENTER_APP_SECRET",
                    typeof(Analytics), typeof(Crashes));

            MobileBarcodeScanner.Initialize(Application);
            base.OnCreate(savedInstanceState);

            Acr.UserDialogs.UserDialogs.Init(this);
            // Only the current thread's culture changes. That is enough for the UI thread, which
            // formats the license date and other dates with the Ukrainian conventions.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("uk-UA");
            _configuration = TinyIoCContainer.Current.Resolve<IConfiguration>();
            _configuration.ApplicationVersion = GetApplicationVersion();
            SetContentView(Resource.Layout.activity_main);

            _toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(_toolbar);
            SupportActionBar.Title = "MileZa";
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.Menu);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            cvPriceReview = FindViewById<CardView>(Resource.Id.cvPriceReview);
            cvReceptionGoods = FindViewById<CardView>(Resource.Id.cvReceptionGoods);
            cvRevisions = FindViewById<CardView>(Resource.Id.cvRevisions);
            cvMonitoring = FindViewById<CardView>(Resource.Id.cvMonitoring);
            cvPaydeskHelper = FindViewById<CardView>(Resource.Id.cvPaydeskHelper);

            // Each card passes the name of its target activity class. CheckStatusAndAccess maps
            // that name back to the activity type and an access section.
            cvPriceReview.Click += (c, e) => CheckStatusAndAccess(nameof(PriceReviewDocumensActivity));
            cvReceptionGoods.Click += (c, e) => CheckStatusAndAccess(nameof(ReceptionGoodsActivity));
            cvRevisions.Click += (c, e) => CheckStatusAndAccess(nameof(RevisionDocumensActivity));
            cvMonitoring.Click += (c, e) => CheckStatusAndAccess(nameof(PsychologicalDocumensActivity));
            cvPaydeskHelper.Click += (c, e) => CheckStatusAndAccess(nameof(PrechecksActivity));


            priceReviewDocumentCount = FindViewById<TextView>(Resource.Id.priceReviewDocumentCount);
            receptionGoodsDocumentCount = FindViewById<TextView>(Resource.Id.receptionGoodsDocumentCount);
            revisionsDocumentCount = FindViewById<TextView>(Resource.Id.revisionsDocumentCount);
            _psychologicalDocumentCount = FindViewById<TextView>(Resource.Id.psychologicalDocumentCount);
            _paydeskHelperDocumentCount = FindViewById<TextView>(Resource.Id.paydeskHelperDocumentCount);
            _textViewLicenseLimitDate = FindViewById<TextView>(Resource.Id.textViewLicenseLimitDate);

            _navigationDrawer = FindViewById<NavigationView>(Resource.Id.navigationDrawer);
            _navigationDrawer.NavigationItemSelected += NavigationViewItemSelected;

            _drawer = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);

            // The drawer header is the first and only header view. It holds the user, object and
            // last-sync labels.
            var drawerHeader = _navigationDrawer.GetHeaderView(0);
            _userTextView = drawerHeader.FindViewById<TextView>(Resource.Id.tvUserName);
            _objectTextView = drawerHeader.FindViewById<TextView>(Resource.Id.tvObjName);
            lastUpdateDateTime = drawerHeader.FindViewById<TextView>(Resource.Id.lastUpdateDateTime);

            _drawerArrow = new DrawerArrowDrawable(this);
            _toolbar.NavigationIcon = _drawerArrow;

            // The toggle ties the drawer's open and close state to the toolbar icon. SyncState
            // sets the icon to match the state the drawer currently has.
            var toggle = new ActionBarDrawerToggle(
                this, _drawer, _toolbar, Resource.String.menu_open, Resource.String.menu_close);

            _drawer.AddDrawerListener(toggle);
            toggle.SyncState();
            RequestPermissions();
        }

        /// <summary>
        /// Works in four steps: it maps the class name to an activity and a section, applies the
        /// license check to paid sections, handles a signed-out user (sync required first, then
        /// login for result), and finally asks the logic layer whether the user has rights. Only
        /// the last step opens the section. Every other path shows a message or the login screen
        /// and returns.
        /// </summary>
        public void CheckStatusAndAccess(string className)
        {
            // An unmatched name leaves the enum at its zero value and selectedActivity unchanged.
            AccessSection accessSection = new AccessSection();
            switch (className)
            {
                case nameof(PriceReviewDocumensActivity):
                    selectedActivity = typeof(PriceReviewDocumensActivity);
                    accessSection = AccessSection.PriceReviews;
                    break;
                case nameof(ReceptionGoodsActivity):
                    selectedActivity = typeof(ReceptionGoodsActivity);
                    accessSection = AccessSection.Documents;
                    break;
                case nameof(RevisionDocumensActivity):
                    selectedActivity = typeof(RevisionDocumensActivity);
                    accessSection = AccessSection.Revisions;
                    break;
                case nameof(PsychologicalDocumensActivity):
                    selectedActivity = typeof(PsychologicalDocumensActivity);
                    accessSection = AccessSection.Psychological;
                    break;
                case nameof(PrechecksActivity):
                    selectedActivity = typeof(PrechecksActivity);
                    accessSection = AccessSection.Revisions;
                    break;
                default:
                    break;
            }

            // Revisions and Psychological are the paid sections. CheckLicense shows its own
            // message when it fails, so this method only returns.
            switch (accessSection)
            {
                case AccessSection.Revisions:
                case AccessSection.Psychological:
                    if (!CheckLicense()) return;
                    break;
                default:
                    break;
            }

            // A UserId of -1 means nobody is signed in. Login is refused until a first sync has
            // stored data, which is detected by the last-sync text still holding its "not
            // performed" value.
            if (_configuration.UserId == -1)
            {
                if (_configuration.LastUpdateDateTime == "Не проводилася")
                {
                    Toast.MakeText(this,
                        "Синхронізація ще не проводилася. Перед авторизацією потрібно провести синхронізацію.",
                        ToastLength.Long).Show();

                    return;
                }

                // Uses the same request code as the permissions. Example: a signed-out user taps
                // the revisions card, signs in and gets OK; OnActivityResult then calls this
                // method again with "RevisionDocumensActivity", UserId is now set, and the rights
                // check runs.
                StartActivityForResult(typeof(ALogin), PermissionsRequest);
                return;
            }
             
            if (logicLayer.CheckAccess(accessSection))
            {
                StartActivity(selectedActivity);
                return;
            }

            var builder = new AlertDialog.Builder(this);
            builder.SetTitle("Доступ заборонено");
            builder.SetMessage("У Вас немає відповідних прав для користування цим розділом програми!");
            builder.SetPositiveButton("Ок", (c, e) => { builder.Dispose(); });
            builder.Create().Show();
        }

        /// <summary>
        /// If any of the five permissions is missing, all five are requested in one call and the
        /// method returns. Creating the logic layer and the defaults then waits for
        /// OnRequestPermissionsResult. When all five are already granted, that work happens here
        /// straight away.
        /// </summary>
        private void RequestPermissions()
        {
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) !=
                Permission.Granted ||
                ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadExternalStorage) !=
                Permission.Granted || ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.Camera) !=
                Permission.Granted ||
                AndroidX.Core.Content.ContextCompat.CheckSelfPermission(this,
                    Android.Manifest.Permission.AccessNetworkState) !=
                Permission.Granted
                || ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadPhoneState) != Permission.Granted)
            {
                ActivityCompat.RequestPermissions(this,
                    new[]
                    {
                        Android.Manifest.Permission.WriteExternalStorage,
                        Android.Manifest.Permission.ReadExternalStorage,
                        Android.Manifest.Permission.Camera,
                        Android.Manifest.Permission.AccessNetworkState,
                        Android.Manifest.Permission.ReadPhoneState
                    }, PermissionsRequest);
                return;
            }

            logicLayer = new BusinessLogicLayer();
            SetupFirstSettings();
        }

        /// <summary>
        /// Acts only on results for this request code.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions,
            [GeneratedEnum] Permission[] grantResults)
        {
            if (requestCode == PermissionsRequest)
            {
                // Only a result with five entries, matching the request in RequestPermissions, is
                // checked. The single-permission request in SetConfigInfoToUI returns one entry
                // and is ignored here.
                if (grantResults.Length == 5)
                {
                    if (grantResults[0] == Permission.Granted && grantResults[1] == Permission.Granted &&
                        grantResults[2] == Permission.Granted && grantResults[3] == Permission.Granted &&
                        grantResults[4] == Permission.Granted)
                    {
                        logicLayer = new BusinessLogicLayer();
                        SetupFirstSettings();
                    }
                    else
                    {
                        // The dialog cannot be cancelled, and its button asks again through
                        // RequestPermissions, so the app keeps asking until all five are granted.
                        var builder = new AlertDialog.Builder(this);
                        builder.SetTitle("MileZa");
                        builder.SetCancelable(false);
                        builder.SetMessage("Для роботи додатку потрібно надати дозволи");
                        builder.SetPositiveButton("Ок", (c, e) =>
                        {
                            RequestPermissions();
                        });
                        builder.Create().Show();
                    }
                }
            }

            // The base handler runs for every request code and result, handled or not.
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Confirming sign-out clears the stored user data and refreshes the header and counters.
        /// Declining only disposes the builder.
        /// </summary>
        private void Exit()
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetTitle("Вийти?");
            builder.SetPositiveButton("Так", ((senderAlert, args) =>
            {
                logicLayer.ClearUserData();
                SetConfigInfoToUI();
            }));

            builder.SetNegativeButton("Ні", ((senderAlert, args) =>
            {
                builder.Dispose();

            }));

            Dialog dialog = builder.Create();
            dialog.Show();
        }

        /// <summary>
        /// Only the PermitSynchronization license type passes. Any other type shows a message whose
        /// button does nothing and returns false.
        /// </summary>
        public bool CheckLicense()
        {
            if (_configuration.LicenseType == LicenseType.PermitSynchronization)
            {
                return true;
            }
            else
            {
                var builder = new AlertDialog.Builder(this);
                builder.SetTitle("MileZa");
                builder.SetMessage("Щоб отримати доступ до платного контенту потрібно придбати ліцензію");
                builder.SetPositiveButton("Ок", (senderAlert, args) =>
                {

                });
                builder.Create().Show();
                return false;
            }
        }

        /// <summary>
        /// The about and help items do nothing here. Whatever is chosen, the drawer is closed
        /// afterwards.
        /// </summary>
        private void NavigationViewItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            switch (e.MenuItem.ItemId)
            {
                case Resource.Id.ic_settings:
                    StartActivity(typeof(ASettings));
                    break;
                case Resource.Id.ic_update:
                    ShowSynchDialog();
                    break;
                case Resource.Id.ic_comment:
                    SendFeedback();
                    break;
                case Resource.Id.ic_star:
                    RateMe();
                    break;
                case Resource.Id.ic_share:
                    ShareApplication();
                    break;
                case Resource.Id.ic_exit:
                    Exit();
                    break;
                case Resource.Id.ic_about:
                    break;
                case Resource.Id.ic_help:
                    break;
                default:
                    break;
            }

            _drawer.CloseDrawers();
        }

        /// <summary>
        /// After the user confirms, an indeterminate, non-cancellable spinner is shown and the
        /// blocking synchronizer runs on a new thread. It reports progress, success and failure
        /// through RunOnUiThread, and on success it clears the user data and refreshes the screen.
        /// </summary>
        protected void ShowSynchDialog()
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetMessage("Розпочати синхронізацію?");

            alert.SetPositiveButton("Так", (senderAlert, args) =>
            {
                _progressDialog = new ProgressDialog(this) {Indeterminate = true};
                _progressDialog.SetTitle("Cинхронізація даних");
                _progressDialog.SetCancelable(false);
                _progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                _progressDialog.Show();

                // Marked as a background thread, so a sync still running does not keep the process
                // alive.
                new Thread(new ThreadStart(() =>
                {
                    var synchronizer = new MileZa.Shared.Synchronization.Synchronization(_configuration);
                    synchronizer.OnExecute +=
                        (stepName, stepCount, currentStep) =>
                        {
                            // Example: step 2 of 5 named "Prices" shows "2/5 Prices...".
                            RunOnUiThread(() => { _progressDialog.SetMessage($"{currentStep}/{stepCount} {stepName}..."); });
                        };

                    if (synchronizer.Execute())
                    {
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, "Синхронізацію успішно завершено", ToastLength.Long).Show();
                            _progressDialog.Dismiss();
                            // After a successful sync the user data is cleared, so the next card
                            // tap asks for login again.
                            logicLayer.ClearUserData();
                            SetConfigInfoToUI();
                        });
                        return;
                    }

                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, "Сталася помилка підчас синхронізації!", ToastLength.Long).Show();
                        _progressDialog.Dismiss();
                    });
                })) { IsBackground = true }.Start();
            });

            alert.SetNegativeButton("Ні", (senderAlert, args) => { alert.Dispose(); });
            Dialog dialog = alert.Create();
            dialog.Show();
        }

        /// <summary>
        /// Only an OK result with the shared request code (the login screen started from
        /// CheckStatusAndAccess) is handled. It repeats the access check for the stored section.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok)
            {
                if (requestCode == PermissionsRequest)
                {
                    CheckStatusAndAccess(selectedActivity.Name);
                }
            }
        }

        /// <summary>
        /// The home button toggles the drawer. The help menu item opens the tutorial, telling it
        /// through an extra which layout to show.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    if (!_drawer.IsDrawerOpen(_navigationDrawer))
                    {
                        _drawer.OpenDrawer(_navigationDrawer);
                    }
                    else
                    {
                        _drawer.CloseDrawers();
                    }

                    return true;
                case Resource.Id.ic_help:
                    Intent tutorialActivity = new Intent(this, typeof(TutorialActivity));
                    tutorialActivity.PutExtra("LayoutName", "Tutorial_Main");
                    StartActivity(tutorialActivity);
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }


        /// <summary>
        /// Refreshes the labels each time the screen comes back, for example after settings or a
        /// section closes.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            SetConfigInfoToUI();
        }

        /// <summary>
        /// If write storage permission is missing, it is requested again and nothing is shown.
        /// Otherwise a fresh logic layer fills the drawer header and each card's count, using a key
        /// string for each category.
        /// </summary>
        private void SetConfigInfoToUI()
        {
            if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(this,
                    Android.Manifest.Permission.WriteExternalStorage) !=
                Permission.Granted)
            {
                ActivityCompat.RequestPermissions(this,
                    new[] {Android.Manifest.Permission.WriteExternalStorage,},
                    PermissionsRequest);
            }
            else
            {
                logicLayer = new BusinessLogicLayer();
                _userTextView.Text = _configuration.UserName;
                _objectTextView.Text = _configuration.ObjectName;
                lastUpdateDateTime.Text = $"Синхронізовано: {_configuration.LastUpdateDateTime}";

                priceReviewDocumentCount.Text = logicLayer.GetDocumentsCount("pricereview");
                receptionGoodsDocumentCount.Text = logicLayer.GetDocumentsCount("documents");
                revisionsDocumentCount.Text = logicLayer.GetDocumentsCount("revision");
                _paydeskHelperDocumentCount.Text = logicLayer.GetDocumentsCount("prechecks");
                _psychologicalDocumentCount.Text = logicLayer.GetDocumentsCount("psychological");

                // Without a license a free-features note is shown. With one, the expiry date is
                // shown in the culture set in OnCreate.
                _textViewLicenseLimitDate.Text = _configuration.LicenseType == LicenseType.Missing
                    ? "Доступний лише безкоштовиний функціонал"
                    : $"Ліцензіця дійсна до {_configuration.LicenseLimitDate.ToLongDateString()}";
            }
        }

        /// <summary>
        /// The menu is cleared before it is inflated each time it is prepared, so items are not
        /// added twice.
        /// </summary>
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            menu.Clear();
            MenuInflater.Inflate(Resource.Menu.main_menu, menu);
            return base.OnPrepareOptionsMenu(menu);
        }
    }
}
