/*
 * An Android screen that edits one revision document, chosen by the "DocumentID" intent extra, and
 * lists its records. Items reach it in three ways: typed into barcodeEdit by an external scanner
 * when BluetoothScan is on, read by the ZXing camera scanner otherwise, or picked from a search
 * dialog. Each route ends in ShowEditRecDialog. That dialog adds the entered quantity to the
 * item's total at a chosen revision place, saves it through BusinessLogicLayer and reloads the
 * list with RefreshDic. revisionPlaceIdGlobal carries the last saved place into the next lookup. A
 * long press starts a contextual action mode for deleting several records, with selectedList
 * collecting the item ids of checked rows. _logicLayer, documentId and listRevisionPlaces are set
 * in OnCreate before any of these paths run, and _nomensAdapter exists only once LoadDocumentData
 * has finished.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.CoordinatorLayout.Widget;
using ZXing.Mobile;
using Android.Views.InputMethods;
using Math = System.Math;
using AndroidX.Core.Content;
using Acr.UserDialogs;
using AndroidX.AppCompat.App;
using Mono.Data.Sqlite;
using PricesCheck.BLL;
using PricesCheck.Models;
using MileZa.Shared;
using TinyIoC;
using Environment = System.Environment;
using Result = ZXing.Result;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace PricesCheck
{
    [Activity(Label = "EditPriceDocumentActivity",
        WindowSoftInputMode = SoftInput.StateAlwaysHidden,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class EditRevisionDocumentActivity : UIL.BaseActivity, ActionMode.ICallback,
        ITextWatcher
    {
        private ListView listView;
        private ActionMode actionMode;
        private AppCompatButton ScanButton;
        private ImageButton SearchButton;
        private Toolbar toolbar;
        private LinearLayout bottomLayout;
        private CoordinatorLayout coordinatorLayout;
        private TextView noRecords;
        private EditText barcodeEdit;
        /// <summary>
        /// Rows currently shown. RefreshDic replaces this list, and the positions reported by list
        /// events index into it.
        /// </summary>
        private List<RevisionRecord> revisionRecordsList;
        /// <summary>
        /// NomenID values of the rows checked while the action mode is open. Delete hands them to
        /// DeleteRevisionRecord, and OnDestroyActionMode empties the list.
        /// </summary>
        private List<int> selectedList;
        /// <summary>
        /// Position of the row whose long press opened the action mode. It is -1 until the first
        /// long press, and OnActionItemClicked refuses to delete while it is -1.
        /// </summary>
        private int actionModePosition = -1;
        private int documentId;
        /// <summary>
        /// Place used for new records and lookups. It starts at 1 and takes the spinner's place
        /// each time the edit dialog saves.
        /// </summary>
        private int revisionPlaceIdGlobal = 1;
        private DataAccess _dataAccess;
        /// <summary>
        /// Last tapped row. RefreshDic scrolls back to it after the edit dialog saves.
        /// </summary>
        private int selectedItemIndex;
        private BusinessLogicLayer _logicLayer;
        private List<RevisionPlace> listRevisionPlaces;
        /// <summary>
        /// Item found by the latest SearchNomenAsync call. ShowEditRecDialog declares a local of
        /// the same name, which hides this field.
        /// </summary>
        private RevisionRecord searchedRecord;
        private ListView _listViewNomens;
        private IConfiguration _configuration;
        /// <summary>
        /// Built by LoadDocumentData and shared by every search dialog. SearchButtonClick uses it
        /// directly, so it must not run before loading finishes.
        /// </summary>
        private NomensAdapter _nomensAdapter;
        private AlertDialog _searchAlertDialog;

        /// <summary>
        /// Home closes the screen. openTutorial opens TutorialActivity and names the layout to show
        /// through the "LayoutName" extra.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
                case Resource.Id.openTutorial:
                    var intent = new Intent(this, typeof(TutorialActivity));
                    intent.PutExtra("LayoutName", "Tutorial_PriceRecord");
                    StartActivity(intent);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            // Inflating here runs on every menu preparation, so the menu passed in is cleared
            // first and its items are not added again.
            menu.Clear();
            MenuInflater.Inflate(Resource.Menu.pricechecking_menu, menu);
            return base.OnPrepareOptionsMenu(menu);
        }

        /// <summary>
        /// Reloads the document's records and binds a new adapter, which drops any checked state
        /// and scroll offset; selectedPosition then restores the scroll. With no records the
        /// noRecords text is shown. Otherwise it is made Invisible, which keeps its layout space.
        /// </summary>
        public void RefreshDic(int selectedPosition)
        {
            revisionRecordsList = _logicLayer.GetRevisionRecords(documentId);

            listView.Adapter = new RevisionRecordAdapter(this, revisionRecordsList);
            listView.SetSelection(selectedPosition);
            if (revisionRecordsList.Count > 0)
            {
                noRecords.Visibility = ViewStates.Invisible;
            }
            else
            {
                noRecords.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// async void, so the screen is shown while LoadDocumentData is still running. Views and
        /// handlers are wired first, then documentId, the data objects and the place list, and data
        /// loads last.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _configuration = TinyIoCContainer.Current.Resolve<IConfiguration>();
            SetContentView(Resource.Layout.revisionRecordLayout);
            toolbar = FindViewById<Toolbar>(Resource.Id.priceCheckingMainToolBar);
            coordinatorLayout = FindViewById<CoordinatorLayout>(Resource.Id.coordinatorLayout);
            ScanButton = FindViewById<AppCompatButton>(Resource.Id.buttonScan);
            SearchButton = FindViewById<ImageButton>(Resource.Id.searchButton);
            SearchButton.Click += (sender, e) => { SearchButtonClick(); };

            // An empty keyword is passed on purpose. SearchNomenAsync replaces it with the camera
            // result when BluetoothScan is off, and returns false at once when it is on.
            ScanButton.Click += async (sender, e) => { await SearchNomenAsync(""); };

            listView = FindViewById<ListView>(Resource.Id.listView);
            // Top toolbar
            SetSupportActionBar(toolbar);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.abc_ic_ab_back_material);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            noRecords = FindViewById<TextView>(Resource.Id.noRecords);
            barcodeEdit = FindViewById<EditText>(Resource.Id.barcodeEdit);
            bottomLayout = FindViewById<LinearLayout>(Resource.Id.bottomLayout);
            barcodeEdit.RequestFocus();
            // This activity is its own ITextWatcher, so AfterTextChanged sees every change to
            // barcodeEdit.
            barcodeEdit.AddTextChangedListener(this);
            documentId = Intent.GetIntExtra("DocumentID", 0);
            _dataAccess = new DataAccess();
            _logicLayer = new BusinessLogicLayer();
            listRevisionPlaces = _logicLayer.GetRevisionPlaces();
            // With a hardware scanner the camera button is hidden and the bottom bar holding
            // barcodeEdit is shown. Otherwise the bar is Gone and takes no space.
            if (_configuration.BluetoothScan)
            {
                ScanButton.Visibility = ViewStates.Invisible;
                bottomLayout.Visibility = ViewStates.Visible;

                CoordinatorLayout.LayoutParams lp =
                    new CoordinatorLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                var margin = 45 * Application.Context.Resources.DisplayMetrics.Density;
                lp.SetMargins(0, 0, 0, (int)(margin));
            }
            else
            {
                CoordinatorLayout.LayoutParams lp1 =
                    new CoordinatorLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                var margin = 70 * Application.Context.Resources.DisplayMetrics.Density;
                lp1.SetMargins(0, 0, 0, (int)(margin));

                ScanButton.Visibility = ViewStates.Visible;
                bottomLayout.Visibility = ViewStates.Gone;
            }

            SupportActionBar.Title = "Документ №" + documentId;

            selectedList = new List<int>();
            if (actionMode != null)
            {
                actionMode.Finish();
                actionMode = null;
            }

            // A long press does nothing while an action mode is open. Otherwise it marks the row,
            // opens the mode with this activity as callback and adds the row's NomenID as the
            // first selection.
            listView.ItemLongClick += (sender, e) =>
            {
                if (actionMode != null)
                {
                    return;
                }

                actionModePosition = e.Position;
                // Colours the row at once. RevisionRecordAdapter gives checked rows the same grey
                // only when it redraws them.
                e.View.SetBackgroundColor(Color.ParseColor("#E0E0E0"));
                listView.SetItemChecked(e.Position, true);

                actionMode = StartActionMode(this);
                actionMode.Title = "Вибрано 1";
                selectedList.Add((revisionRecordsList[e.Position]).NomenID);
            };

            // Inside the action mode a tap toggles selection. The branch follows IsItemChecked at
            // the moment of the tap: checked rows are added to selectedList and unchecked ones
            // removed. The title shows the checked count, and the mode closes at zero. Outside the
            // mode the tap opens the edit dialog for that row's item and place with 1 prefilled.
            listView.ItemClick += (sender, e) =>
            {
                selectedItemIndex = e.Position;
                if (actionMode != null)
                {
                    if (listView.IsItemChecked(e.Position))
                    {
                        listView.SetItemChecked(e.Position, true);
                        e.View.SetBackgroundColor(Color.ParseColor("#E0E0E0"));

                        selectedList.Add((revisionRecordsList[e.Position]).NomenID);
                    }
                    else
                    {
                        listView.SetItemChecked(e.Position, false);
                        e.View.SetBackgroundColor(Color.Transparent);

                        selectedList.Remove((revisionRecordsList[e.Position]).NomenID);
                    }

                    actionMode.Title = "Вибрано " + listView.CheckedItemCount;

                    if (listView.CheckedItemCount == 0)
                    {
                        CloseActionMode();
                    }

                    return;
                }

                ShowEditRecDialog(revisionRecordsList[e.Position].NomenID,
                    revisionRecordsList[e.Position].RevPlaceId, 1);
                listView.SetItemChecked(e.Position, false);
            };

            // The loading overlay covers only the data fetch. Views and handlers are ready before
            // it appears.
            UserDialogs.Instance.ShowLoading("Завантаження...");
            await LoadDocumentData();
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Fetches the item list for the search dialog on a worker thread. It then builds
        /// _nomensAdapter and fills the record list on the UI thread, because both touch views.
        /// </summary>
        private async Task LoadDocumentData()
        {
            await Task.Run(async () =>
            {
                var nomens = await _logicLayer.GetNomensByRevisionId(documentId);
                RunOnUiThread(() =>
                {
                    _nomensAdapter = new NomensAdapter(this, nomens);
                    RefreshDic(0);
                });
            });
        }

        /// <summary>
        /// Opens a dialog listing the document's items with a filter box. Typing filters the shared
        /// _nomensAdapter, and the filter is reset to "" on open so text from an earlier search
        /// does not linger. Tapping an item adds or opens it through AddDocumentRec.
        /// </summary>
        private void SearchButtonClick()
        {
            var popupViewFilter = LayoutInflater.From(this).Inflate(Resource.Layout.dialogSearchNomen, null);

            TextView editTextFilter = popupViewFilter.FindViewById<EditText>(Resource.Id.filterName);
            editTextFilter.SetMaxLines(1);
            editTextFilter.SetSingleLine(true);

            editTextFilter.TextChanged += (sender, e) => { _nomensAdapter.Filter.InvokeFilter(e.Text.ToString()); };

            _listViewNomens = popupViewFilter.FindViewById<ListView>(Resource.Id.listViewNomenFilter);

            _nomensAdapter.Filter.InvokeFilter("");

            _listViewNomens.Adapter = _nomensAdapter;

            var alertBuilder = new AlertDialog.Builder(this);
            alertBuilder.SetView(popupViewFilter);
            alertBuilder.SetCancelable(true)
                .SetNegativeButton($"Закрити", (c, e) => { alertBuilder.Dispose(); });

            _searchAlertDialog = alertBuilder.Create();
            _searchAlertDialog.Show();

            _listViewNomens.ItemClick += (sender, e) =>
            {
                // Positions refer to the filtered list, so the item is read from MatchItems rather
                // than the full list.
                var nomen = ((NomensAdapter)_listViewNomens.Adapter).MatchItems[e.Position];

                var revRecord =
                    _logicLayer.GetRevisionRecord(nomen.Id, documentId, revisionPlaceIdGlobal);

                // The value sent is the record's current total at the global place, so opening an
                // item from search writes back the total it already has before the edit dialog
                // opens.
                AddDocumentRec(nomen.Id, revRecord.NewKilk);
                _searchAlertDialog.Dismiss();
            };
        }

        /// <summary>
        /// Finishing the mode also runs OnDestroyActionMode. Setting the field to null lets the
        /// next long press open a new mode.
        /// </summary>
        private void CloseActionMode()
        {
            if (actionMode != null)
            {
                actionMode.Finish();
                actionMode = null;
            }
        }

        /// <summary>
        /// Returning true lets the mode start with the CRUDmenu items.
        /// </summary>
        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            mode.MenuInflater.Inflate(Resource.Menu.CRUDmenu, menu);
            return true;
        }

        /// <summary>
        /// Runs however the mode ends, from Finish or the back key. It clears checks and selections
        /// and binds a fresh adapter, so grey backgrounds painted on row views disappear.
        /// </summary>
        public void OnDestroyActionMode(ActionMode mode)
        {
            listView.ClearChoices();
            selectedList.Clear();
            listView.Adapter = new RevisionRecordAdapter(this, revisionRecordsList);
            actionMode = null;
        }

        /// <summary>
        /// false tells Android the menu was not changed.
        /// </summary>
        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            return false;
        }

        /// <summary>
        /// Delete is offered only after a long press has set actionModePosition. The method returns
        /// false in every case.
        /// </summary>
        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            if (item.ItemId == Resource.Id.menu_delete)
            {
                if (actionModePosition == -1)
                    return false;
                ShowDeleteDialog(actionModePosition);
            }

            return false;
        }

        /// <summary>
        /// Confirms, then deletes each NomenID in selectedList. Answering "Ні" closes only the
        /// dialog and leaves the action mode and its selection open.
        /// </summary>
        private void ShowDeleteDialog(int actionModePosition)
        {
            var builder = new AlertDialog.Builder(this);
            builder.SetMessage("Видалити вибрані записи?");
            builder.SetPositiveButton("Так", delegate(object senderAlert, DialogClickEventArgs args)
                {
                    foreach (var item in selectedList)
                    {
                        _dataAccess.DeleteRevisionRecord(item);
                    }

                    // Deletion must come before this call. Closing the mode runs
                    // OnDestroyActionMode, which empties selectedList.
                    CloseActionMode();

                    RefreshDic(0);
                })
                .SetNegativeButton("Ні", (senderAlert, args) => { });

            var dialog = builder.Create();
            dialog.Show();
        }

        /// <summary>
        /// Camera scan with the torch switched on. A cancelled scan gives a null result and returns
        /// "". Otherwise the result's string form is returned.
        /// </summary>
        public static async Task<string> ScanAsync()
        {
            var scanner = new MobileBarcodeScanner();

            if (!scanner.IsTorchOn)
            {
                scanner.Torch(true);
            }

            scanner.TopText = "Наведіть камеру на штрих-код";
            scanner.CancelButtonText = "Не вдалося просканувати штрих-код";
            scanner.FlashButtonText = "Спалах";
            Result result = await scanner.Scan();

            if (result == null)
            {
                return "";
            }

            return $"{result}";
        }

        /// <summary>
        /// Resolves a keyword to an item that already has a record in this document, since every
        /// query joins rev_records on revision_id = documentId. Length picks the lookup: 7 to 13
        /// characters go to the weighed-code or barcode branch, and anything else matches
        /// nomen_code directly. For example, "123456" (6 characters) and a 14-character string are
        /// both treated as item codes, while "12345678" goes to the barcodes table. An empty
        /// keyword returns false.
        /// </summary>
        public async Task<bool> SearchNomenAsync(string keyword)
        {
            if (!_configuration.BluetoothScan)
            {
                keyword = await ScanAsync();
            }

            searchedRecord = new RevisionRecord() { QuantityFromBarcode = 1 };

            using var command = _dataAccess.DbConnection.CreateCommand();
            var existObj = false;

            if (string.IsNullOrEmpty(keyword))
                return false;

            const int longBarCodeLen = 13;
            const int shortBarCodeLen = 6;
            if (keyword.Length <= longBarCodeLen && keyword.Length > shortBarCodeLen)
            {
                var startBarCode = keyword.Substring(0, 2);
                // Prefixes 22 and 28 mark weighed-goods codes: characters 0–5 are the item code
                // and 7–11 are the weight in grams. For example, 2212345012504 gives code 221234
                // and weight 01250, so 1.25. Codes shorter than 12 characters hold no weight and
                // are looked up as barcodes.
                if ((startBarCode == "22" || startBarCode == "28") && keyword.Length >= 12)
                {
                    searchedRecord.NomenCode = keyword.Substring(0, 6);
                    var quantity = Convert.ToDouble(keyword.Substring(7, 5));
                    searchedRecord.QuantityFromBarcode = Math.Round(quantity / 1000d, 3);

                    command.CommandText =
                        "select nomens.nomen_id as nomen_id, nomen_code, nomen_name, maker_name from nomens, makers, rev_records where nomen_code = @nomen_code and nomens.maker_id = makers.maker_id and rev_records.nomen_id = nomens.nomen_id and rev_records.revision_id = @revision_id";
                    command.Parameters.AddWithValue("@nomen_code", searchedRecord.NomenCode);
                    command.Parameters.AddWithValue("@revision_id", documentId);
                }
                else //byBarcode
                {
                    searchedRecord.QuantityFromBarcode = 1;
                    command.CommandText =
                        "select nomens.nomen_id as nomen_id, nomen_code, nomen_name, maker_name from nomens, makers, barcodes, rev_records where code = @barcode " +
                        "and nomens.nomen_id = barcodes.nomen_id and nomens.maker_id = makers.maker_id and rev_records.nomen_id = nomens.nomen_id and rev_records.revision_id = @revision_id";
                    command.Parameters.AddWithValue("@barcode", keyword);
                    command.Parameters.AddWithValue("@revision_id", documentId);
                }
            }
            else
            {
                searchedRecord.QuantityFromBarcode = 1;
                command.CommandText =
                    "select nomens.nomen_id as nomen_id, nomen_code, nomen_name, maker_name from nomens, makers, rev_records " +
                    "where nomen_code = @nomen_code and nomens.maker_id = makers.maker_id and rev_records.nomen_id = nomens.nomen_id and rev_records.revision_id = @revision_id";
                command.Parameters.AddWithValue("@nomen_code", keyword);
                command.Parameters.AddWithValue("@revision_id", documentId);
            }

            // If several rows match, each one overwrites searchedRecord, so the last row read
            // wins.
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                searchedRecord.NomenID = Convert.ToInt32(reader["nomen_id"]);
                searchedRecord.NomenCode = reader["nomen_code"].ToString();
                searchedRecord.NomenName = reader["nomen_name"].ToString();
                searchedRecord.MakerName = reader["maker_name"].ToString();
                existObj = true;
            }

            reader.Close();

            // The beep plays only for camera scans with ScanSound on. The player frees itself when
            // playback completes.
            if (existObj)
            {
                if (!_configuration.BluetoothScan && _configuration.ScanSound)
                {
                    var player = new MediaPlayer();
                    player.Completion += (s, e) => player.Release();
                    player.SetDataSource(_configuration.FullPathScannerSound);
                    player.Prepare();
                    player.Start();
                }

                var revRecord =
                    _logicLayer.GetRevisionRecord(searchedRecord.NomenID, documentId, revisionPlaceIdGlobal);

                // Id 0 means the item has no record at the current place yet. A record with
                // quantity 0 is created so it shows in the list and the dialog has a total to add
                // to.
                if (revRecord.Id == 0)
                {
                    _logicLayer.RevisionAddRecord(documentId, searchedRecord.NomenID, 0, revisionPlaceIdGlobal, _configuration.UserId);
                }

                RefreshDic(0);
                // Prefills the dialog with the quantity read from the code: the weight for weighed
                // codes, otherwise 1.
                ShowEditRecDialog(searchedRecord.NomenID, revisionPlaceIdGlobal, searchedRecord.QuantityFromBarcode);
                return existObj;
            }
            else
            {
                ShowNotFound();
                return false;
            }
        }

        /// <summary>
        /// Writes quantity as the item's value at the global place, reloads the list, and opens the
        /// edit dialog with 1 prefilled.
        /// </summary>
        public void AddDocumentRec(int nomenId, double quantity)
        {
            _logicLayer.RevisionAddRecord(documentId, nomenId, quantity, revisionPlaceIdGlobal, _configuration.UserId);

            RefreshDic(0);
            ShowEditRecDialog(nomenId, revisionPlaceIdGlobal, 1);
        }

        /// <summary>
        /// Shows the item and its total at a place and adds the entered amount to that total. For
        /// example, a total of 2.5 and an entry of "1,25" save 3.75. The Task.Delay lets the caller
        /// continue before the dialog is built. Pressing Enter and pressing "Зберегти" both save
        /// the same way, and each moves revisionPlaceIdGlobal to the chosen place.
        /// </summary>
        private async void ShowEditRecDialog(int nomenId, int revisionPlaceId, double quantity)
        {
            await Task.Delay(10);
            var searchedRecord = _logicLayer.GetRevisionRecord(nomenId, documentId, revisionPlaceId);

            var count = 0d;
            // Stays 0 until the spinner reports a selection. The save handlers use this place, not
            // the revisionPlaceId argument.
            var revisionPlaceIdLocal = 0;
            AlertDialog dialog = null;
            var dialogView = LayoutInflater.From(this).Inflate(Resource.Layout.revisionRecordDialog, null);

            var alertbuilder = new AlertDialog.Builder(this);
            alertbuilder.SetView(dialogView);

            var textViewNomenName = dialogView.FindViewById<TextView>(Resource.Id.textViewNomenName);
            var textViewAccruedCount = dialogView.FindViewById<TextView>(Resource.Id.textViewAccruedCount);
            var editTextCount = dialogView.FindViewById<EditText>(Resource.Id.editTextCount);

            var spinner = dialogView.FindViewById<Spinner>(Resource.Id.spinnerPlaces);
            spinner.Adapter = new RevisionPlaceSpinnerAdapter(this, listRevisionPlaces);
            // Changing the place reloads the record for that place. The sum saved later is
            // therefore based on that place's total, shown here with three decimals.
            spinner.ItemSelected += (sender, e) =>
            {
                revisionPlaceIdLocal = listRevisionPlaces[e.Position].Id;
                searchedRecord = _logicLayer.GetRevisionRecord(nomenId, documentId, revisionPlaceIdLocal);
                textViewAccruedCount.Text = "Всього: " + searchedRecord.NewKilk.ToString("N3");
            };

            var selectedPosition =
                listRevisionPlaces.FindIndex(o => o.Id == revisionPlaceId);
            // Selects the requested place in the spinner.
            spinner.SetSelection(selectedPosition);

            searchedRecord.QuantityFromBarcode = quantity;
            editTextCount.Text = searchedRecord.QuantityFromBarcode.ToString();

            editTextCount.KeyPress += (sender, e) =>
            {
                e.Handled = false;
                if (e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter)
                {
                    // Commas are swapped for dots and parsed invariantly, so either separator
                    // works whatever the device's culture. Unparsable input saves an addition of 0.
                    count = double.TryParse(editTextCount.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out count)
                        ? count
                        : 0;

                    // Enter saves without the button, so the dialog has to be dismissed here.
                    // Marking the key handled stops it reaching the text field.
                    _logicLayer.RevisionAddRecord(documentId, nomenId, searchedRecord.NewKilk + count,
                        revisionPlaceIdLocal, _configuration.UserId);
                    revisionPlaceIdGlobal = revisionPlaceIdLocal;
                    RefreshDic(selectedItemIndex);

                    dialog.Dismiss();
                    e.Handled = true;
                }
            };
            textViewNomenName.Text = searchedRecord.NomenName;
            textViewAccruedCount.Text = "Всього: " + searchedRecord.NewKilk;

            alertbuilder.SetCancelable(false)
                .SetPositiveButton("Зберегти", (c, e) =>
                {
                    count = double.TryParse(editTextCount.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out count)
                        ? count
                        : 0;

                    _logicLayer.RevisionAddRecord(documentId, nomenId, searchedRecord.NewKilk + count,
                        revisionPlaceIdLocal, _configuration.UserId);
                    revisionPlaceIdGlobal = revisionPlaceIdLocal;
                    RefreshDic(selectedItemIndex);
                })
                .SetNegativeButton("Скасувати", (c, e) => { alertbuilder.Dispose(); });

            // dialog is assigned here, before the user can press Enter, so the key handler's
            // reference is set when it runs.
            dialog = alertbuilder.Create();
            dialog.Show();
            // Forces the keyboard open. With select-all on focus, typing replaces the prefilled
            // quantity.
            dialog.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            editTextCount.SetSelectAllOnFocus(true);
            editTextCount.RequestFocus();
        }


        /// <summary>
        /// A hardware scanner types a code into barcodeEdit followed by a newline. When the text is
        /// at least 6 characters and ends with Environment.NewLine, that last character is dropped
        /// and the rest is searched. For example, "1234567\n" searches "1234567". Clearing the
        /// field triggers this method again with empty text, which fails the length check.
        /// </summary>
        public async void AfterTextChanged(IEditable s)
        {
            var barCode = s.ToString();

            if (barCode.Length >= 6 && barCode.Substring(barCode.Length - 1) == Environment.NewLine)
            {
                var keyword = barCode.Substring(0, barCode.Length - 1);
                barcodeEdit.Text = string.Empty;
                await SearchNomenAsync(keyword);
            }
        }

        /// <summary>
        /// ITextWatcher requires these members; no work is needed before or during a change.
        /// </summary>
        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
        }
    }
}
