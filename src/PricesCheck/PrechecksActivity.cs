/*
 * Lists the stored pre-checks and lets the user open, create, delete, import and export them.
 * OnResume, the swipe refresh, the FAB, a successful scan and a successful delete all call
 * RefreshDataSource, which reloads _source and replaces the adapter together, so list positions
 * index the latest _source. A long press records actionModePosition and the highlighted row, then
 * starts a contextual action mode whose items act on that position; a plain tap or
 * OnDestroyActionMode clears the highlight. Scanning turns a semicolon-separated code into an
 * Order pre-check with its records, and the QR export writes records back either in that same
 * code;id-count; shape or behind a "**;" header.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using PricesCheck.Models;
using PricesCheck.UIL;
using PricesCheck.UIL.PaydeskHelper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using AndroidX.SwipeRefreshLayout.Widget;
using ZXing;
using ZXing.Mobile;
using ZXing.Common;
using static Android.Widget.AdapterView;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace PricesCheck
{
    [Activity(Label = "Вбивця черг", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class PrechecksActivity : BaseActivity, ActionMode.ICallback
    {
        private readonly DataAccess _dataAccess = new DataAccess();

        private Google.Android.Material.FloatingActionButton.FloatingActionButton _fab;
        private ListView _listView;
        /// <summary>
        /// Snapshot from the last RefreshDataSource; adapter positions, actionModePosition and the
        /// dialogs all index into it.
        /// </summary>
        private List<PrecheckModel> _source;
        private Toolbar _mainToolbar;
        private TextView _noRecords;
        /// <summary>
        /// Non-null while the contextual bar is shown; the click, long-click and refresh handlers
        /// check it to choose between selection handling and normal behaviour.
        /// </summary>
        private ActionMode actionMode;
        /// <summary>
        /// Stays -1 until the first long press, and OnActionItemClicked does nothing while it is
        /// -1.
        /// </summary>
        int actionModePosition = -1;
        /// <summary>
        /// The row view highlighted by the long press, reset to transparent when the action mode
        /// ends or a tap cancels it.
        /// </summary>
        View SelectedItem;
        SwipeRefreshLayout _refreshLayout;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.prechecks_activity);

            _mainToolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(_mainToolbar);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.Left_Arrow);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = "Вбивця черг";

            _listView = FindViewById<ListView>(Resource.Id.ExciseStampsListView);
            _noRecords = FindViewById<TextView>(Resource.Id.NoRecords);

            _listView.ItemClick += ListViewItemClick;
            _listView.ItemLongClick += ListViewItemLongClick;

            _fab = FindViewById<Google.Android.Material.FloatingActionButton.FloatingActionButton>(Resource.Id.FAB_NewDocument);
            _fab.Click += FabClick;

            _refreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.ExciseStampsRefreshLayout);
            _refreshLayout.Refresh += RefreshLayoutRefresh; ;

        }        

        private void RefreshLayoutRefresh(object sender, EventArgs e)
        {
            // Reloading would replace _source and the row views while actionModePosition and
            // SelectedItem still point into the old ones, so the refresh is skipped and only the
            // spinner is stopped.
            if (actionMode != null)
            {
                _refreshLayout.Refreshing = false;
                return;
            }
            RefreshDataSource();            
            // RefreshDataSource is synchronous, so the spinner can be stopped right after it.
            _refreshLayout.Refreshing = false;            
        }

        private void FabClick(object sender, EventArgs e)
        {
            // The pre-check is saved before the editor opens, so PrecheckActivity gets the id of
            // an existing document.
            var precheckId = _dataAccess.CreatePrecheck("PC", PrecheckType.Bill);
            var newDocumentPage = new Intent(this, typeof(PrecheckActivity));
            newDocumentPage.PutExtra("DocumentId", precheckId);
            StartActivity(newDocumentPage);

            RefreshDataSource();
        }

        private void ListViewItemLongClick(object sender, ItemLongClickEventArgs e)
        {
            // A second long press is ignored while a selection is already active.
            if (actionMode != null)
                return;
            actionModePosition = e.Position;
            e.View.SetBackgroundColor(Color.LightGray);
            SelectedItem = e.View;
            // Marks the row as checked for the ListView in addition to the manual background
            // colour set above.
            _listView.SetItemChecked(e.Position, true);
            actionMode = StartActionMode(this);
        }

        private void ListViewItemClick(object sender, ItemClickEventArgs e)
        {
            // While a selection is active a tap only cancels it; it does not open the tapped
            // document.
            if (actionMode != null)
            {
                CloseActionMode();
                if (SelectedItem != null)
                    SelectedItem.SetBackgroundColor(Color.Transparent);
                e.View.SetBackgroundColor(Color.Transparent);
                return;
            }

            var documentPage = new Intent(this, typeof(PrecheckActivity));
            // e.Position indexes _source directly, which matches the adapter because both are set
            // together in RefreshDataSource.
            documentPage.PutExtra("DocumentId", _source[e.Position].Id);
            StartActivity(documentPage);
        }

        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            // The menu is cleared first because this runs each time the menu is prepared, and
            // inflating into a filled menu would add its items again.
            menu.Clear();
            MenuInflater.Inflate(Resource.Menu.main_menu_prechecks_document, menu);
            return base.OnPrepareOptionsMenu(menu);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Reloads whenever the screen returns, so changes made in PrecheckActivity show up in
            // the list.
            RefreshDataSource();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    return true;

                case Resource.Id.ManualPricereviews:
                    var tutorialActivity = new Intent(this, typeof(TutorialActivity));
                    tutorialActivity.PutExtra("LayoutName", "Tutorial_PriceDocuments");
                    StartActivity(tutorialActivity);
                    return true;

                case Resource.Id.BarcodePrecheck:
                    ScanPrecheck();
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// async void so it can be started from the menu handler; the camera UI runs while the
        /// method awaits the scan.
        /// </summary>
        private async void ScanPrecheck()
        {
            var scanner = new MobileBarcodeScanner();

            if (!scanner.IsTorchOn)
                scanner.Torch(true);
            scanner.TopText = "Наведіть камеру на штрих-код";
            scanner.CancelButtonText = "Не вдалося просканувати штрих-код";
            scanner.FlashButtonText = "Спалах";

            // A null result means nothing was scanned, and then nothing is created.
            var result = await scanner.Scan();

            if (result != null)
            {
                // Example: "ABC;12-1,5;34-2;" splits into ["ABC", "12-1,5", "34-2", ""]; the first
                // element becomes the pre-check code and the last one is dropped, leaving the two
                // item fields.
                var fields = result.Text.Trim().Split(';').ToList();

                var precheckCode = fields.FirstOrDefault();
                // Removes the code from the list so only item fields and the trailing element
                // remain; with the example that trailing element is the empty string after the
                // final ';'.
                fields.Remove(fields.FirstOrDefault());
                fields.Remove(fields.LastOrDefault());

                var records = new List<PrecheckRecordModel>();
                try
                {
                    foreach (var item in fields)
                    {
                        // A field without '-' or with a non-numeric part throws here, before
                        // anything is saved, so a malformed code creates no pre-order.
                        var itemData = item.Split('-');
                        // Each field is id-count; the comma is turned into a dot and parsed with
                        // the invariant culture, so "12-1,5" gives W3NomenId 12 and OrderedCount
                        // 1.5.
                        records.Add(new PrecheckRecordModel()
                        {
                            W3NomenId = int.Parse(itemData[0]),
                            OrderedCount = Double.Parse(itemData[1].Replace(",", "."), CultureInfo.InvariantCulture)
                        });
                    }
                }
                catch (Exception)
                {
                    // Any parse failure aborts the whole import and shows a format error.
                    Toast.MakeText(this, "Невірний формат штрих-коду", ToastLength.Long).Show();
                    return;
                }


                // The Order pre-check is created only after every field has parsed, and each
                // record then gets its id before being saved.
                var precheckId = _dataAccess.CreatePrecheck(precheckCode, PricesCheck.Models.PrecheckType.Order);

                foreach (var item in records)
                {
                    item.PrecheckId = precheckId;
                    _dataAccess.CreatePrecheckRecord(item);
                }

                RefreshDataSource();
            }
        }

        private void RefreshDataSource()
        {
            _source = _dataAccess.GetAllPrechecks();
            _listView.Adapter = new PrechecksAdapter(this, _source);
            // The empty-state label shows only when the freshly loaded list has no items.
            _noRecords.Visibility = _listView.Adapter.Count == 0 ? ViewStates.Visible : ViewStates.Invisible;
        }

        /// <summary>
        /// Finish ends the contextual bar, which triggers OnDestroyActionMode; the field is also
        /// cleared here so later checks see no active mode.
        /// </summary>
        void CloseActionMode()
        {
            if (actionMode != null)
            {
                actionMode.Finish();
                actionMode = null;
            }
        }


        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            // Without a long-pressed position there is nothing to act on, so the item is not
            // handled.
            if (actionModePosition == -1)
                return false;

            switch (item.ItemId)
            {
                case Resource.Id.menuClearDictionary:
                    ShowDeleteDialog(actionModePosition);
                    return true;

                case Resource.Id.menuQrDocument:
                    GenerateQR(actionModePosition);
                    return true;

                default:
                    // Unknown items are reported as handled and do nothing.
                    return true;
            }
        }

        private void GenerateQR(int position)
        {
            var document = _source[position];

            // A Bill can only be exported in the paydesk format; other types first let the user
            // pick between paydesk and internet-store formats.
            if (document.PrecheckType == PrecheckType.Bill)
            {
                GenerateForPaydesk(document);
            }
            else
            {
                var promptsView = LayoutInflater.From(this)
                    .Inflate(Resource.Layout.orderTypePopup, null);
                var alertbuilder = new AlertDialog.Builder(this);
                alertbuilder.SetView(promptsView);
                // Declared before the button handlers so they can dismiss it; it is assigned at
                // Create below, before the dialog is shown and any button can be pressed.
                AlertDialog alertDialog = null;

                var storePayDeskButton = promptsView.FindViewById<Button>(Resource.Id.payDeskButton);
                var internetMagazineButton = promptsView.FindViewById<Button>(Resource.Id.internetMagazineButton);
                storePayDeskButton.Click += (c, e) =>
                {
                    alertDialog.Dismiss();
                    GenerateForPaydesk(document);
                    CloseActionMode();
                    alertbuilder.Dispose();
                };

                internetMagazineButton.Click += (c, e) =>
                {
                    alertDialog.Dismiss();
                    GenerateForInternetStore(document);
                    CloseActionMode();
                    alertbuilder.Dispose();
                };

                alertbuilder.SetCancelable(false)
                    .SetNegativeButton("Скасувати", (c, e) =>
                {
                    alertbuilder.Dispose();
                    CloseActionMode();
                    return;
                });

                alertDialog = alertbuilder.Create();
                alertDialog.Show();
            }
        }

        public void GenerateForPaydesk(PrecheckModel document)
        {
            var records = _dataAccess.GetPrecheckRecordsById(document.Id);

            // Example: records with NomenCode 123 and PreparedCount 2, then NomenCode 45 and
            // PreparedCount 1, give "**;123-2;45-1;".
            var codeString = "**;";

            foreach (var item in records)
            {
                codeString += $"{item.NomenCode}-{item.PreparedCount};";
            }

            ViewQRCode(codeString);
        }

        public void GenerateForInternetStore(PrecheckModel document)
        {
            var records = _dataAccess.GetPrecheckRecordsById(document.Id);

            // Uses the document's own code as the header and W3NomenId per record, the same
            // code;id-count; layout that ScanPrecheck parses.
            var codeString = document.Code + ";";

            foreach (var item in records)
            {
                codeString += $"{item.W3NomenId}-{item.PreparedCount};";
            }
            ViewQRCode(codeString);
        }

        void ViewQRCode(string qrString)
        {
            var writer = new BarcodeWriter();
            writer.Format = BarcodeFormat.QR_CODE;
            // The QR code is rendered as a 1300 by 1300 bitmap.
            writer.Options = new EncodingOptions { Height = 1300, Width = 1300 };
            var bitmap = writer.Write(qrString);

            var promptsView = LayoutInflater.From(this)
            .Inflate(Resource.Layout.viewQRPopup, null);

            var qrImageView = promptsView.FindViewById<ImageView>(Resource.Id.qrCodeImageView);
            qrImageView.SetImageBitmap(bitmap);

            var alertBuilder = new AlertDialog.Builder(this);
            alertBuilder.SetView(promptsView);
            alertBuilder.SetCancelable(true)
                .SetNegativeButton("Закрити", (c, e) =>
                {
                    CloseActionMode();
                    alertBuilder.Dispose();
                    return;
                });

            var alertDialog = alertBuilder.Create();
            alertDialog.Show();
        }

        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            mode.MenuInflater.Inflate(Resource.Menu.action_menu_prechecks, menu);
            return true;
        }

        public void OnDestroyActionMode(ActionMode mode)
        {
            // Runs when the contextual bar ends, so the next long press can start a new mode.
            actionMode = null;
            if (SelectedItem != null)
                SelectedItem.SetBackgroundColor(Color.Transparent);
        }

        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            // The menu inflated in OnCreateActionMode never changes, so nothing has to be updated.
            return false;
        }

        public void ShowDeleteDialog(int position)
        {
            var alert = new AlertDialog.Builder(this);
            alert.SetMessage($"Видалити \"Документ №{_source[position].Code}?");
            alert.SetPositiveButton("Так", (senderAlert, args) =>
            {
                // The list is closed and reloaded only if the delete succeeds; on failure nothing
                // further happens and the action mode stays open.
                if (_dataAccess.DeletePrecheckById(_source[position].Id))
                {
                    CloseActionMode();
                    // This reads _source at the old position before RefreshDataSource replaces it,
                    // so the toast names the deleted document.
                    Toast.MakeText(this, $"\"Документ №{_source[position].Code}\" видалено", ToastLength.Long).Show();
                    RefreshDataSource();
                }
            });
            alert.SetNegativeButton("Ні", (senderAlert, args) =>
            {
                alert.Dispose();
            });
            Dialog dialog = alert.Create();
            dialog.Show();
        }
    }

    /// <summary>
    /// A plain holder for nomenclature and price values with no behaviour of its own.
    /// </summary>
    internal class SearchedData
    {
        public int NomenID { get; set; }
        public double OutPrice { get; set; }
        public double ActPrice { get; set; }
        public double PriceFromBarcode { get; set; }
        public string NomenName { get; set; }
        public string MakerName { get; set; }
        public string NomenCode { get; set; }
        public double InPack { get; set; }
        public int IsWeight { get; set; }
    }
}
