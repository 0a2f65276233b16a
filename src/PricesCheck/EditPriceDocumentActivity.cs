/*
 * Lets a user fill one price-review document by scanning barcodes and then set a quantity for each
 * scanned record, with all data kept in a local SQLite database. A scan comes either from the
 * camera or from text ending in a newline in the barcode field. It goes through SearchNomenAsync,
 * which looks up the item, adds or re-adds its record through AddDocumentRec, reloads the list
 * with RefreshDic and may open ShowEditRecDialog to compare prices and change the quantity.
 * RefreshDic rebuilds priceReviewRecsList, which the adapter, the click handlers and the dialogs
 * all index into. A long click starts an action mode that gathers records into selectedList and
 * deletes them together, while two adapters and two data classes render document headers and
 * records.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.SwipeRefreshLayout.Widget;

using Mono.Data.Sqlite;
using MileZa.Shared;
using MileZa.Shared.Synchronization;

using static Android.Widget.AdapterView;

using Android.Text;
using Android.Media;
using static System.Environment;

using ZXing.Mobile;
using CoordinatorLayout = AndroidX.CoordinatorLayout.Widget.CoordinatorLayout;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;

namespace PricesCheck
{
    /// <summary>
    /// Locked to portrait with the soft keyboard kept hidden. The activity is its own action-mode
    /// callback and the text watcher for the barcode field.
    /// </summary>
    [Android.App.Activity(Label = "EditPriceDocumentActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateAlwaysHidden)]
    public class EditPriceDocumentActivity : UIL.BaseActivity, ActionMode.ICallback, ITextWatcher
    {
        private ListView listView;
        private ActionMode actionMode;
        /// <summary>
        /// Position of the row whose long click opened the action mode. It stays -1 until the first
        /// long click, and OnActionItemClicked refuses to delete while it is -1.
        /// </summary>
        private int actionModePosition = -1;
        SwipeRefreshLayout refresher;
        AppCompatButton ScanButton;
        private AndroidX.AppCompat.Widget.Toolbar toolbar;
        LinearLayout bottomLayout;

        CoordinatorLayout coordinatorLayout;
        /// <summary>
        /// Loaded in OnCreate. Its IsClosed flag hides both scan inputs and makes both list click
        /// handlers return early.
        /// </summary>
        Document document;
        private TextView noRecords;
        private EditText barcodeEdit;
        private LinearLayout linearSwipe;

        /// <summary>
        /// Resolved from the TinyIoC container in OnCreate. BluetoothScan chooses between the
        /// camera button and the barcode text field, and ScanSound with FullPathScannerSound
        /// controls the sound played when an item is found.
        /// </summary>
        IConfiguration _configuration;
        //============================================================
        List<PriceReviewRecord> priceReviewRecsList;
        /// <summary>
        /// Holds LocalPriceReviewRecID values of the rows checked in action mode, not list
        /// positions. The delete dialog deletes exactly these ids.
        /// </summary>
        List<int> selectedList;
        private MileZa.Shared.Synchronization.Synchronization synchronization;

        /// <summary>
        /// Shared command field. RefreshDic, AddDocumentRec and the edit dialog's save handler each
        /// replace it with a new command before use.
        /// </summary>
        private SqliteCommand cmd;
        //----------------------------------
        int localPriceReviewID;
        DataAccess _dataAccess;
        /// <summary>
        /// Position of the last tapped row. The edit dialog's save handler passes it to RefreshDic
        /// so the list scrolls back to that row.
        /// </summary>
        int selectedItemIndex;

        //---------------------------------------------------------
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Home closes the screen. The tutorial item opens TutorialActivity and names the
            // layout it should show through the "LayoutName" extra.
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
                case Resource.Id.action_tutorial:
                    Intent tutorial = new Intent(this, typeof(TutorialActivity));
                    tutorial.PutExtra("LayoutName", "Tutorial_PriceRecord");
                    StartActivity(tutorial);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            // Clearing before inflating on every prepare stops the menu items from being added
            // again each time the menu is shown.
            menu.Clear();
            MenuInflater.Inflate(Resource.Menu.Docutents_recs_menu, menu);
            return base.OnPrepareOptionsMenu(menu);
        }
        //==========================
        public async Task RefreshDic(int selectedPosition)
        {
            // Reloads priceReviewRecsList in place for the current document, gives the ListView a
            // fresh adapter over it and scrolls to selectedPosition. HaveRecords only decides
            // whether the empty-list label is shown.
            bool HaveRecords = false;
            synchronization = new MileZa.Shared.Synchronization.Synchronization(_configuration);

            if (priceReviewRecsList == null)
            {
                priceReviewRecsList = new List<PriceReviewRecord>();
            }
            else
            {
                priceReviewRecsList.Clear();
            }
            cmd = _dataAccess.DbConnection.CreateCommand();
            // Inner joins leave out any record whose item has no matching unit, maker or item row.
            // The out_price column shows act_price when it is positive and otherwise out_price or
            // 0, so a record with act_price 12.5 and out_price 14 loads OutPrice as 12.5. Sorting
            // by record id descending puts the highest id at position 0, which the row adapter
            // tints.
            cmd.CommandText = @"SELECT local_pricereview_rec_id, pricereview_recs.nomen_id as nomen_id, quantity, 
                                    CASE WHEN act_price > 0 THEN act_price ELSE coalesce(out_price, 0) END as out_price, act_price, nomen_name, maker_name, si_name, nomen_code
                        FROM pricereview_recs INNER JOIN
                            nomens ON pricereview_recs.nomen_id = nomens.nomen_id INNER JOIN
                            si ON nomens.si_id = si.si_id INNER JOIN
                            makers ON nomens.maker_id = makers.maker_id
                        where local_pricereview_id = @local_pricereview_id 
                        order by local_pricereview_rec_id DESC";
            SqliteParameter docID = new SqliteParameter("@local_pricereview_id", System.Data.SqlDbType.Int)
            {
                Value = localPriceReviewID
            };
            cmd.Parameters.Add(docID);

            var reader = await cmd.ExecuteReaderAsync();
            while (reader.Read())
            {
                
                PriceReviewRecord doc = new PriceReviewRecord()
                {
                    LocalPriceReviewRecID = Convert.ToInt32(reader["local_pricereview_rec_id"].ToString()),
                    NomenID = Convert.ToInt32(reader["nomen_id"].ToString()),
                    Quantity = Convert.ToInt32(reader["quantity"].ToString()),
                    NomenName = reader["nomen_name"].ToString(),
                    MakerName = reader["maker_name"].ToString(),
                    SiName = reader["si_name"].ToString(),
                    NomenCode = Convert.ToInt32(reader["nomen_code"].ToString()),
                    OutPrice = Convert.ToDouble(reader["out_price"].ToString()),
                    ActPrice = Convert.ToDouble(reader["act_price"].ToString()),

                };
                priceReviewRecsList.Add(doc);
                HaveRecords = true;
            }
            reader.Close();
            
            // A new adapter is assigned on every refresh instead of notifying the old one. With no
            // rows the list is empty and noRecords is made visible.
            listView.Adapter = new PriceDocumentRecAdapter(this, priceReviewRecsList);
            listView.SetSelection(selectedPosition);

            if (HaveRecords)
            {
                noRecords.Visibility = ViewStates.Invisible;
            }
            else
            {
                noRecords.Visibility = ViewStates.Visible;
            }
        }
        //==========================
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // Wires views and handlers, loads the document named by the "DocumentID" extra and
            // ends by filling the list with RefreshDic(0).
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.edit_price_document);
            _configuration = TinyIoC.TinyIoCContainer.Current.Resolve<IConfiguration>();

            toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            coordinatorLayout = FindViewById<CoordinatorLayout>(Resource.Id.constraint_layout);

            ScanButton = FindViewById<AppCompatButton>(Resource.Id.scanButton);
            // Passes an empty keyword because SearchNomenAsync replaces it with the camera result
            // whenever BluetoothScan is off.
            ScanButton.Click += async delegate
            {
                bool Searched = await SearchNomenAsync("");
            };

            listView = FindViewById<ListView>(Resource.Id.documentsListView);

            refresher = FindViewById<SwipeRefreshLayout>(Resource.Id.refresher);
            SetSupportActionBar(toolbar);
            //Доступ к кнопке назад
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_arrow_back_white_24dp);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            //-------------------
            noRecords = FindViewById<TextView>(Resource.Id.norecords);
            barcodeEdit = FindViewById<EditText>(Resource.Id.barcode_text_send);

            bottomLayout = FindViewById<LinearLayout>(Resource.Id.bottomLayout);
            linearSwipe = FindViewById<LinearLayout>(Resource.Id.LinearSwipe);
            barcodeEdit.RequestFocus();
            barcodeEdit.AddTextChangedListener(this);

            // A missing extra gives 0, which creates a new Document instead of loading one by id,
            // and the title then shows number 0.
            localPriceReviewID = Intent.GetIntExtra("DocumentID", 0);

            _dataAccess = new DataAccess();
            if (localPriceReviewID == 0)
            {
                document = new Document();
            }
            else
            {
                document = new Document(localPriceReviewID);
            }

            // Bluetooth mode shows the bottom text-entry bar and reserves 45 dp below the list,
            // while camera mode shows the scan button and reserves 60 dp. Density converts dp to
            // pixels, so at density 2.0 the 45 dp margin becomes 90 px, and the int cast drops any
            // fraction.
            if (_configuration.BluetoothScan)
            {
                ScanButton.Visibility = ViewStates.Invisible;
                bottomLayout.Visibility = ViewStates.Visible;

                // Width and height of -1 are Android's MATCH_PARENT.
                CoordinatorLayout.LayoutParams layoutParams = new CoordinatorLayout.LayoutParams(-1, -1);
                float px = 45 * Android.App.Application.Context.Resources.DisplayMetrics.Density;
                layoutParams.SetMargins(0, 0, 0, (int)px);
                linearSwipe.LayoutParameters = layoutParams;
            }
            else
            {
                CoordinatorLayout.LayoutParams layoutParams = new CoordinatorLayout.LayoutParams(-1, -1);
                float px = 60 * Android.App.Application.Context.Resources.DisplayMetrics.Density;
                layoutParams.SetMargins(0, 0, 0, (int)px);
                linearSwipe.LayoutParameters = layoutParams;

                ScanButton.Visibility = ViewStates.Visible;
                bottomLayout.Visibility = ViewStates.Invisible;
            }

            // A closed document hides both inputs whatever the scan mode, so no scan can add
            // records to it.
            if (document.IsClosed)
            {
                ScanButton.Visibility = ViewStates.Invisible;
                bottomLayout.Visibility = ViewStates.Invisible;
            }

            SupportActionBar.Title = "Документ №" + localPriceReviewID.ToString();
            selectedList = new List<int>();

            // Ignored while action mode is open, which leaves the list and its selection
            // untouched. Otherwise it reloads and scrolls to the top.
            refresher.Refresh += async delegate
            {
                if (actionMode != null)
                {
                    refresher.Refreshing = false;
                    return;
                }
                await RefreshDic(0);
                refresher.Refreshing = false;
            };

            if (actionMode != null)
            {
                actionMode.Finish();
                actionMode = null;
            }

            // On an open document, a long click starts action mode with that one row selected. It
            // tints the row, checks it, stores its position and adds its record id. A second long
            // click during action mode does nothing.
            listView.ItemLongClick += (sender, e) =>
            {
                if (document.IsClosed)
                {
                    return;
                }
                if (actionMode != null)
                {
                    return;
                }
                actionModePosition = e.Position;
                e.View.SetBackgroundColor(Color.ParseColor("#E0E0E0"));
                listView.SetItemChecked(e.Position, true);
                actionMode = StartActionMode(this);
                actionMode.Title = "Вибрано 1";
                selectedList.Add(priceReviewRecsList[e.Position].LocalPriceReviewRecID);
            };

            // Outside action mode, a tap opens the quantity dialog for that row's item with no
            // barcode price and then unchecks the row. Inside action mode, the branch follows the
            // checked state the ListView reports for the tapped row. It adds or removes that
            // record id in selectedList and updates the counter title, and it closes the mode when
            // the count reaches zero. selectedItemIndex is set before the closed check, so it
            // tracks taps even on closed documents.
            listView.ItemClick += (sender, e) =>
            {
                selectedItemIndex = e.Position;
                if (document.IsClosed)
                {
                    return;
                }
                if (actionMode != null)
                {
                    if (listView.IsItemChecked(e.Position))
                    {
                        listView.SetItemChecked(e.Position, true);
                        e.View.SetBackgroundColor(Color.ParseColor("#E0E0E0"));
                        selectedList.Add(priceReviewRecsList[e.Position].LocalPriceReviewRecID);
                    }
                    else
                    {
                        listView.SetItemChecked(e.Position, false);
                        e.View.SetBackgroundColor(Color.Transparent);
                        selectedList.Remove(priceReviewRecsList[e.Position].LocalPriceReviewRecID);
                    }
                    actionMode.Title = "Вибрано " + listView.CheckedItemCount.ToString();
                    if (listView.CheckedItemCount == 0)
                    {
                        CloseActionMode();
                    }
                }
                else
                {
                    ShowEditRecDialog(priceReviewRecsList[e.Position].NomenID, 0, priceReviewRecsList[e.Position].ActPrice);
                    listView.SetItemChecked(e.Position, false);
                }

            };
            await RefreshDic(0);
        }

        /// <summary>
        /// Finish makes Android call OnDestroyActionMode, which clears the selection. The field is
        /// also nulled here so later checks see the mode as closed at once.
        /// </summary>
        private void CloseActionMode()
        {
            if (actionMode != null)
            {
                actionMode.Finish();
                actionMode = null;
            }
        }

        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            // Returning true lets the action mode start with the delete menu.
            mode.MenuInflater.Inflate(Resource.Menu.CPO_documents_menu, menu);
            return true;
        }

        public void OnDestroyActionMode(ActionMode mode)
        {
            // Runs both when the user dismisses the mode and after CloseActionMode. It clears the
            // ListView choices and selectedList, then assigns a fresh adapter so rows drop the
            // backgrounds the click handlers painted directly onto their views.
            listView.ClearChoices();
            selectedList.Clear();
            listView.Adapter = new PriceDocumentRecAdapter(this, priceReviewRecsList);

            actionMode = null;
        }

        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            // False tells Android the action menu needs no update.
            return false;
        }

        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            // Every path returns false. Delete opens the confirmation dialog, which deletes all
            // ids in selectedList; actionModePosition is only checked to be set.
            switch (item.ItemId)
            {
                case Resource.Id.deleteDoc:
                    if (actionModePosition == -1)
                    {
                        return false;
                    }
                    ShowDeleteDialog(actionModePosition);
                    return false;

                default:
                    return false;
            }
        }

        /// <summary>
        /// On "yes", each selected record is deleted in turn, then action mode closes and the list
        /// reloads from the top. Deletion must finish first, because closing the mode empties
        /// selectedList. "No" only dismisses the dialog.
        /// </summary>
        void ShowDeleteDialog(int actionModePosition)
        {
            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
            builder.SetMessage("Видалити вибрані записи?");
            builder.SetPositiveButton("Так", async (senderAlert, args) =>
            {
                foreach (int localPriceReviewRecID in selectedList)
                {
                    await _dataAccess.DeletePriceReviewRecord(localPriceReviewRecID);
                }
                CloseActionMode();
                await RefreshDic(0);
            });
            builder.SetNegativeButton("Ні", (senderAlert, args) =>
            {
            });
            Dialog dialog = builder.Create();
            dialog.Show();
        }

        public static async Task<string> ScanAsync()
        {
            // Opens the ZXing camera scanner with the torch switched on and returns the decoded
            // text, or an empty string when the scan gives no result.
            var scanner = new MobileBarcodeScanner();

            if (!scanner.IsTorchOn)
            {
                scanner.Torch(true);
            }

            scanner.TopText = "Наведіть камеру на штрих-код";
            scanner.CancelButtonText = "Не вдалося просканувати штрих-код";
            scanner.FlashButtonText = "Спалах";

            //Start scanning
            var result = await scanner.Scan();
            if (result == null)
            {
                return "";
            }
            return result.ToString();
        }

        public async Task<bool> SearchNomenAsync(string keyword)
        {
            // Returns true when an item was found and added to the document. In camera mode the
            // keyword argument is ignored and replaced with ScanAsync's result. Any exception is
            // reported to App Center Crashes and gives false.
            try
            {
                if (!_configuration.BluetoothScan)
                {
                    keyword = await ScanAsync();
                }

                SearchedData data = new SearchedData();
                bool searched = false;
                synchronization = new MileZa.Shared.Synchronization.Synchronization(_configuration);

                SqliteCommand command = _dataAccess.DbConnection.CreateCommand();

                // Checked after the camera step, so an empty scan result stops here before any
                // query runs.
                if (String.IsNullOrEmpty(keyword))
                {
                    return false;
                }

                // Shared select list; each lookup appends its own FROM and WHERE. If several rows
                // match, the last row read overwrites data.
                string commandText = "select nomens.nomen_id as nomen_id, nomen_code, nomen_name, maker_name, coalesce(out_price, 0) as out_price, coalesce(act_price, 0) as act_price ";
                command.CommandText = commandText + " from nomens, makers, barcodes where code = @barcode and nomens.nomen_id = barcodes.nomen_id and nomens.maker_id = makers.maker_id";
                command.Parameters.AddWithValue("@barcode", keyword);
                var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    data.NomenID = Convert.ToInt32(reader["nomen_id"]);
                    data.NomenCode = reader["nomen_code"].ToString();
                    data.NomenName = reader["nomen_name"].ToString();
                    data.MakerName = reader["maker_name"].ToString();
                    data.OutPrice = Convert.ToDouble(reader["out_price"].ToString());
                    data.ActPrice = Convert.ToDouble(reader["act_price"].ToString());
                    searched = true;
                }
                reader.Close();

                // Fallback when the exact barcode is not in the barcodes table: the code is
                // reshaped, a price is read from it and two more lookups run.
                if (!searched)
                {
                    // Codes of 7 to 12 characters are left-padded with zeros to 13 characters, so
                    // "12345678" becomes "0000012345678". Shorter or longer codes are left
                    // unchanged.
                    while (keyword.Length < 13 && keyword.Length > 6)
                    {
                        keyword = "0" + keyword;
                    }

                    try
                    {
                        // Characters 6 to 9 are read as whole units and characters 10 to 11 as
                        // hundredths. For example, "2800120012503" gives 12 + 50/100 = 12.5. A
                        // code that is too short or not numeric gives 0.
                        data.PriceFromBarcode = Math.Round(Convert.ToInt32(keyword.Substring(6, 4)) + Convert.ToDouble(keyword.Substring(10, 2)) / 100, 2);
                    }
                    catch
                    {
                        data.PriceFromBarcode = 0;
                    }

                    try
                    {
                        // The first six characters become the item code and the new keyword. Input
                        // shorter than six characters leaves the code empty, so the prefix check
                        // below throws and the outer catch returns false.
                        data.NomenCode = keyword.Substring(0, 6);
                    }
                    catch
                    {
                        data.NomenCode = "";
                    }
                    keyword = data.NomenCode;
                    SqliteParameter searchParameter;
                    // Codes starting with "22" or "28" are searched by item code, and their
                    // barcode price is reset to 0. Any other code searches the barcodes table with
                    // only its first six characters and keeps the price. In the example above,
                    // "2800120012503" searches nomen_code "280012".
                    if (keyword.Substring(0, 2) == "22" || keyword.Substring(0, 2) == "28")
                    {
                        command.CommandText = commandText + " from nomens, makers where nomen_code = @nomen_code and nomens.maker_id = makers.maker_id";
                        searchParameter = new SqliteParameter("@nomen_code", System.Data.DbType.String, 7);
                        try
                        {
                            data.NomenCode = keyword.Substring(0, 6);
                        }
                        catch
                        {
                            data.NomenCode = "";
                        }
                        data.PriceFromBarcode = 0;
                        keyword = data.NomenCode;
                    }
                    else
                    {
                        command.CommandText = commandText + " from nomens, makers, barcodes where code = @barcode and nomens.nomen_id = barcodes.nomen_id and nomens.maker_id = makers.maker_id";
                        searchParameter = new SqliteParameter("@barcode", System.Data.DbType.String, 27);
                    }
                    searchParameter.Value = keyword;

                    command.Parameters.Add(searchParameter);
                    reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        data.NomenID = Convert.ToInt32(reader["nomen_id"]);
                        data.NomenCode = reader["nomen_code"].ToString();
                        data.NomenName = reader["nomen_name"].ToString();
                        data.MakerName = reader["maker_name"].ToString();
                        data.OutPrice = Convert.ToDouble(reader["out_price"].ToString());
                        data.ActPrice = Convert.ToDouble(reader["act_price"].ToString());
                        searched = true;
                    }
                    reader.Close();


                    // A third lookup by item code runs in both cases with the same six characters.
                    // Any row it finds overwrites what the second lookup set.
                    command.CommandText = commandText + " from nomens, makers where nomen_code = @nomen_code and nomens.maker_id = makers.maker_id";
                    SqliteParameter nomenCode2 = new SqliteParameter("@nomen_code", System.Data.DbType.String, 7)
                    {
                        Value = keyword
                    };
                    command.Parameters.Add(nomenCode2);
                    reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        data.NomenID = Convert.ToInt32(reader["nomen_id"]);
                        data.NomenCode = reader["nomen_code"].ToString();
                        data.NomenName = reader["nomen_name"].ToString();
                        data.MakerName = reader["maker_name"].ToString();
                        data.OutPrice = Convert.ToDouble(reader["out_price"].ToString());
                        data.ActPrice = Convert.ToDouble(reader["act_price"].ToString());
                        searched = true;
                    }
                    reader.Close();
                }
                if (searched)
                {
                    //	Add to document or up quantity
                    if (!_configuration.BluetoothScan)
                    {
                        // The sound plays only in camera mode with ScanSound on. The player
                        // releases itself when playback completes.
                        if (_configuration.ScanSound)
                        {
                            Android.Media.MediaPlayer player = new Android.Media.MediaPlayer();
                            player.Completion += (s, e) => player.Release();
                            player.SetDataSource(_configuration.FullPathScannerSound);
                            player.Prepare();
                            player.Start();
                        }
                    }

                    // The record is added or re-added and the list reloaded before the prices are
                    // compared, because ShowEditRecDialog looks the record up in
                    // priceReviewRecsList.
                    AddDocumentRec(data.NomenID);
                    await RefreshDic(0);
                    // No dialog when the barcode price equals the stored out price and act_price
                    // is 0. For example, a barcode price of 12.5 with an out price of 12.5 adds
                    // silently.
                    if (data.PriceFromBarcode > 0 && data.OutPrice == data.PriceFromBarcode && data.ActPrice == 0)
                    {
                        return searched;
                    }
                    // && binds tighter than ||, so the dialog opens when a positive barcode price
                    // differs from the out price, or whenever act_price is positive. A barcode
                    // price of 12.5 against an out price of 14 opens it, while a code with no
                    // price and act_price 0 adds without a dialog.
                    if (data.PriceFromBarcode > 0 && data.OutPrice != data.PriceFromBarcode || data.ActPrice > 0)
                    {
                        //вывод диалога с ценами
                        ShowEditRecDialog(data.NomenID, data.PriceFromBarcode, data.ActPrice);
                    }
                }
                else
                {
                    ShowNotFound();
                    return false;
                }
                return searched;
            }
            catch (Exception ex)
            {
            // Any failure in the scan, the lookups or the add is reported here and treated as not
            // found, with no message shown.
            Crashes.TrackError(ex);
            return false;
            }
        }

        //==========================
        public async void AddDocumentRec(int nomenID)
        {
            // Makes sure the document has a record for the item. A new item gets a record with
            // quantity 0. An item already in the document has its record deleted and added again
            // with the quantity read from it, so the count is kept. If several records match, only
            // the last one read is replaced.
            cmd = _dataAccess.DbConnection.CreateCommand();
            bool isDoubleRecord = false;
            int doubleLocalRecID = 0;
            int localPricereviewCount = 0;
            cmd.CommandText = "select local_pricereview_rec_id, coalesce(quantity, 0) as quantity from pricereview_recs where local_pricereview_id = @local_pricereview_id and nomen_id = @nomen_id";
            cmd.Parameters.AddWithValue("@local_pricereview_id", localPriceReviewID);
            cmd.Parameters.AddWithValue("@nomen_id", nomenID);
            var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                doubleLocalRecID = Convert.ToInt32(reader["local_pricereview_rec_id"]);
                localPricereviewCount = Convert.ToInt32(reader["quantity"]);
                isDoubleRecord = true;
            }
            reader.Close();

            if (!isDoubleRecord)
            {
                await _dataAccess.AddPriceReviewRecord(localPriceReviewID, nomenID, 0);
            }
            else
            {
                await _dataAccess.DeletePriceReviewRecord(doubleLocalRecID);
                await _dataAccess.AddPriceReviewRecord(localPriceReviewID, nomenID, localPricereviewCount);
            }
        }
        //==========================
        void ShowEditRecDialog(int nomenID, double inputPrice, double actPrice)
        {
            // quantity is the change the user is about to apply, not the stored count. The record
            // for nomenID is taken from priceReviewRecsList, so RefreshDic must have loaded it
            // first.
            int quantity = 0;
            PriceReviewRecord priceReviewRec = null;

            var dialog = LayoutInflater.From(this).Inflate(Resource.Layout.dialog_add_quantity, null);
            var alertbuilder = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
            alertbuilder.SetView(dialog);

            TextView title = dialog.FindViewById<TextView>(Resource.Id.CPOTitle);
            TextView maker = dialog.FindViewById<TextView>(Resource.Id.CPOMaker);
            TextView outPrice = dialog.FindViewById<TextView>(Resource.Id.outPrice);
            TextView text = dialog.FindViewById<TextView>(Resource.Id.Alertext);
            TextView AddQuantity = dialog.FindViewById<TextView>(Resource.Id.QuantityEdit);
            Button Push = dialog.FindViewById<Button>(Resource.Id.PushButton);
            Button Pull = dialog.FindViewById<Button>(Resource.Id.PullButton);


            // The first record in the list with this item is used.
            foreach (PriceReviewRecord priceReview in priceReviewRecsList)
            {
                if (priceReview.NomenID == nomenID)
                {
                    priceReviewRec = priceReview;
                    break;
                }
            }
            // With a barcode price, the price field is painted as a match and the change starts at
            // 0, or painted as a mismatch and the change starts at 1.
            if (inputPrice != 0)
            {
                if (priceReviewRec.OutPrice == inputPrice)
                {
                    outPrice.SetBackgroundColor(Color.ParseColor("#9CCC65"));
                    quantity = 0;
                }
                else
                {
                    outPrice.SetBackgroundColor(Color.ParseColor("#FF7043"));
                    quantity = 1;
                }
            }
            // A positive act_price disables both buttons, forces the change to 0 and shows the
            // fixed message. When a barcode price is known, the price field is recoloured by
            // whether it equals act_price.
            if (actPrice > 0)
            {
                if (inputPrice != 0)
                {
                    if (inputPrice == actPrice)
                    {
                        outPrice.SetBackgroundColor(Color.ParseColor("#ffe6b3"));
                    }
                    else
                    {
                        outPrice.SetBackgroundColor(Color.ParseColor("#FF7043"));
                    }
                }
                quantity = 0;
                Push.Enabled = false;
                Pull.Enabled = false;
                text.Text = "Ціна акційна. Друк можливий з довідника \"Маркетингові акції\"";

            }

            Push.Click += delegate
            {
                // Each tap changes the amount by one, kept between -20 and 20.
                if (quantity < 20)
                {
                    quantity++;
                }
                AddQuantity.Text = quantity.ToString();
            };
            Pull.Click += delegate
            {
                if (quantity > -20)
                {
                    quantity--;
                }
                AddQuantity.Text = quantity.ToString();
            };
            AddQuantity.Text = quantity.ToString();
            AddQuantity.SetBackgroundColor(Color.ParseColor("#E0F2F1"));

            title.Text = priceReviewRec.NomenName;
            maker.Text = priceReviewRec.MakerName;
            outPrice.Text = priceReviewRec.OutPrice.ToString() + " грн";

            // The dialog cannot be dismissed by back or outside taps, so the user must save or
            // cancel. Saving adds the change to the stored quantity and floors the result at 0:
            // stored 3 with change -5 saves 0, and stored 3 with +2 saves 5. The list then reloads
            // at selectedItemIndex.
            alertbuilder.SetCancelable(false).SetPositiveButton("Зберегти", async (senderAlert, args) =>
            {
                cmd = _dataAccess.DbConnection.CreateCommand();
                cmd.CommandText = "update pricereview_recs SET quantity = @quantity WHERE local_pricereview_rec_id = @local_pricereview_rec_id";
                cmd.Parameters.AddWithValue("@local_pricereview_rec_id", priceReviewRec.LocalPriceReviewRecID);
                quantity = priceReviewRec.Quantity + quantity;
                if (quantity < 0)
                {
                    quantity = 0;
                }
                cmd.Parameters.AddWithValue("@quantity", quantity);
                await cmd.ExecuteNonQueryAsync();

                //Refresh List
                await RefreshDic(selectedItemIndex);
            }).SetNegativeButton("Скасувати", (senderAlert, args) =>
            {
                // Cancel writes nothing and only disposes the builder.
                alertbuilder.Dispose();
            });
            AndroidX.AppCompat.App.AlertDialog alert = alertbuilder.Create();
            alert.Show();
        }

        public async void AfterTextChanged(IEditable s)
        {
            // Bluetooth path, run after every edit of the barcode field. Only text of at least six
            // characters whose last character equals Environment.NewLine ("\n" on Android) is
            // searched, without that last character, so "1234567\n" searches "1234567".
            string str = s.ToString();

            if (str.Length >= 6 && str.Substring(str.Length - 1) == NewLine)
            {
                string keyword = str.Substring(0, str.Length - 1);

                // Clearing the field calls this method again with an empty string, which the
                // length check ignores.
                barcodeEdit.Text = null;
                bool Searched = await SearchNomenAsync(keyword);
            }
        }

        /// <summary>
        /// No-op members required by ITextWatcher.
        /// </summary>
        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
        }
    }

    /// <summary>
    /// Renders document header rows and reuses convertView when given. IsClosed values 0, 1 and 2
    /// each set a different cloud icon, and other values set none. The item id is simply the
    /// position.
    /// </summary>
    class PriceDocumensAdapter : BaseAdapter<PriceReview>
    {
        List<PriceReview> items;
        Activity context;
        public PriceDocumensAdapter(Activity context, List<PriceReview> items) : base()
        {
            this.context = context;
            this.items = items;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override PriceReview this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            PriceReview item = items[position];

            View view = convertView;

            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.list_price_documents, null);
            }

            view.FindViewById<TextView>(Resource.Id.PriceReviewID).Text = "Документ №" + item.LocalPricereviewID.ToString();
            view.FindViewById<TextView>(Resource.Id.Created).Text = "Створений " + item.Created.ToString();
            if (item.IsClosed == 2)
            {
                view.FindViewById<ImageView>(Resource.Id.imageView1).SetImageResource(Resource.Drawable.ic_cloud_upload_black_24dp);
            }
            if (item.IsClosed == 1)
            {
                view.FindViewById<ImageView>(Resource.Id.imageView1).SetImageResource(Resource.Drawable.ic_cloud_done_white_24dp);
            }
            if (item.IsClosed == 0)
            {
                view.FindViewById<ImageView>(Resource.Id.imageView1).SetImageResource(Resource.Drawable.ic_cloud_off_white_24dp);
            }
            return view;
        }
        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
        }
    }

    /// <summary>
    /// Renders document records over the list RefreshDic built, and the item id is the position.
    /// </summary>
    class PriceDocumentRecAdapter : BaseAdapter<PriceReviewRecord>
    {
        List<PriceReviewRecord> items;
        Activity context;
        public PriceDocumentRecAdapter(Activity context, List<PriceReviewRecord> items) : base()
        {
            this.context = context;
            this.items = items;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override PriceReviewRecord this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            PriceReviewRecord item = items[position];

            View view = convertView;

            // A new row is inflated on every call and convertView is ignored, so no styling from a
            // previous row carries over.
            view = context.LayoutInflater.Inflate(Resource.Layout.list_price_documents_recs, null);
            view.FindViewById<TextView>(Resource.Id.PriceReviewTitle).Text = item.NomenName;
            view.FindViewById<TextView>(Resource.Id.PriceReviewCode).Text = item.NomenCode.ToString();
            view.FindViewById<TextView>(Resource.Id.PriceReviewOutPrice).Text = item.OutPrice.ToString() + " грн";
            view.FindViewById<TextView>(Resource.Id.PriceReviewQuantity).Text = "Кількість: " + item.Quantity.ToString();
            view.FindViewById<ImageView>(Resource.Id.imageView1).SetImageResource(Resource.Drawable.ic_scan_qr_white_24dp);
            // Background order: a nonzero quantity gets one tint, and a checked row overrides it.
            // Casting parent to ListView means the adapter only works inside a ListView.
            if (item.Quantity != 0)
            {
                view.SetBackgroundColor(Color.ParseColor("#FFEBEE"));
            }
            else
            {
                view.SetBackgroundColor(Color.Transparent);
            }
            if (((ListView)parent).IsItemChecked(position))
            {
                view.SetBackgroundColor(Color.ParseColor("#E0E0E0"));
            }
            // Position 0 holds the highest record id, given RefreshDic's sort, and gets its own
            // tint unless it is checked.
            if (position == 0)
            {
                if (((ListView)parent).IsItemChecked(position) == false)
                {
                    view.SetBackgroundColor(Color.ParseColor("#A5D6A7"));
                }
                else
                {
                    view.SetBackgroundColor(Color.ParseColor("#E0E0E0"));
                }
            }
            return view;
        }
        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
        }
    }

    /// <summary>
    /// One document header as shown by PriceDocumensAdapter. Here IsClosed is an int, read as state
    /// 0, 1 or 2.
    /// </summary>
    class PriceReview
    {
        public int LocalPricereviewID { get; set; }
        public DateTime Created { get; set; }
        public int PricereviewID { get; set; }
        public int IsClosed { get; set; }
    }

    /// <summary>
    /// One record row loaded by RefreshDic. OutPrice holds act_price whenever that is positive, and
    /// Quantity is the stored count that the edit dialog adds its change to.
    /// </summary>
    class PriceReviewRecord
    {
        public int LocalPriceReviewRecID { get; set; }
        public int NomenID { get; set; }
        public int Quantity { get; set; }
        public int LocalPriceReviewID { get; set; }
        public string NomenName { get; set; }
        public string MakerName { get; set; }
        public string SiName { get; set; }
        public int NomenCode { get; set; }
        public double OutPrice { get; set; }
        public double ActPrice { get; set; }

        public DateTime TS { get; set; }
    }
}
