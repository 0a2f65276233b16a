/*
 * Shows the goods records of one reception document in a list, with a tab and a back arrow that
 * switch to a header fragment for the same document. Goods are added by camera scan, by text typed
 * into barcodeEdit by a Bluetooth scanner, or by picking from a search dialog. Each add runs
 * AddDocumentRec, then RefreshDic, then ShowEditRecDialog, in that order, because the dialog looks
 * the goods up in the list RefreshDic has just reloaded. A long press starts an action mode for
 * selecting and deleting records. When the loaded document has IsClosed >= 1, the fragment blocks
 * adding, editing and selection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Google.Android.Material.Tabs;
using Mono.Data.Sqlite;
using PricesCheck.BLL;
using PricesCheck.Models;

using TinyIoC;

using ZXing;
using ZXing.Mobile;
using Activity = Android.App.Activity;
using ISpannable = Android.Text.ISpannable;
using RadioGroup = Android.Widget.RadioGroup;
using Task = System.Threading.Tasks.Task;


namespace PricesCheck
{
    /// <summary>
    /// The fragment is its own ActionMode callback for selecting and deleting records, and its own
    /// text watcher for barcodeEdit, which gets scanner input when BluetoothScan is on.
    /// </summary>
    public class DetailedFragment : Fragment, ActionMode.ICallback, ITextWatcher
    {
        private View view;
        private ListView listView;
        private ActionMode actionMode;
        private List<ReceptionGoodsRecord> receptionGoodsRecordsList;
        private readonly int _localDocumentId;
        /// <summary>
        /// Holds the LocalDocRecID of each record checked while the action mode is open;
        /// ShowDeleteDialog deletes these ids, and OnDestroyActionMode empties the list.
        /// </summary>
        private List<int> selectedList;
        private ReceptionGoods document;
        private DataAccess _dataAccess;
        private AndroidX.AppCompat.Widget.AppCompatButton ScanButton;
        private ImageButton imageButtonSearch;
        private LinearLayout bottomLayout;
        private AndroidX.AppCompat.Widget.Toolbar toolbar;
        private AndroidX.CoordinatorLayout.Widget.CoordinatorLayout coordinatorLayout;
        /// <summary>
        /// Position of the last clicked row; a save in ShowEditRecDialog scrolls back to it.
        /// </summary>
        private int selectedItemIndex;
        private TextView noRecords;
        private EditText barcodeEdit;
        private readonly string _clientName;
        private LinearLayout linearLayoutMain;
        private TabLayout.Tab headerTab;
        private TabLayout.Tab detailedTab;
        private BusinessLogicLayer businessLogicLayer;
        private FragmentTransaction fragmentTransaction;
        private HeaderFragment headerFragment;
        private MileZa.Shared.IConfiguration _configuration;

        public DetailedFragment(int localDocumentId, string clientName)
        {
            _localDocumentId = localDocumentId;
            _clientName = clientName;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Resolved before Navigation runs, because Navigation reads BluetoothScan to decide
            // whether the scanner input row is shown.
            _configuration = TinyIoCContainer.Current.Resolve<MileZa.Shared.IConfiguration>();

            view = inflater.Inflate(Resource.Layout.fr_detailed_documents, null);
            // Navigation must run first: it finds the toolbar, list and buttons that
            // InitializingData then changes.
            Navigation(savedInstanceState, view);
            InitializingData(savedInstanceState, view);
            return view;
        }

        private void InitializingData(Bundle savedInstanceState, View view)
        {
            _dataAccess = new DataAccess();
            businessLogicLayer = new BusinessLogicLayer();
            document = businessLogicLayer.GetReceptionGood(_localDocumentId);
            // A closed document hides the scan button, the search button and the scanner input
            // row, and sets zero margins so the main layout fills the whole frame.
            if (document.IsClosed >= 1)
            {
                ScanButton.Visibility = ViewStates.Invisible;
              bottomLayout.Visibility = ViewStates.Gone;
                imageButtonSearch.Visibility = ViewStates.Invisible;
                FrameLayout.LayoutParams layoutParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                layoutParams.SetMargins(0, 0, 0, 0);
                linearLayoutMain.LayoutParameters = layoutParams;
            }
            selectedList = new List<int>();
            toolbar.Title = _clientName;
            toolbar.Subtitle = "№" + document.InvoiceNum;
            toolbar.SetTitleTextColor((int)Android.Graphics.Color.White);
            toolbar.SetSubtitleTextColor((int)Android.Graphics.Color.White);
            toolbar.SetNavigationIcon(Resource.Drawable.arrow_back);
            toolbar.NavigationClick += ToolbarNavigationClick;
            listView.ItemClick += ListViewItemClick;
            listView.ItemLongClick += ListViewItemLongClick;
            // Loads the records and scrolls to the first row.
            RefreshDic(0);
        }

        /// <summary>
        /// Position of the row whose long press opened the action mode; -1 means no such row, and
        /// OnActionItemClicked then ignores the delete item.
        /// </summary>
        int actionModePosition = -1;

        /// <summary>
        /// Starts the action mode with the pressed row as the only selection. Nothing happens on a
        /// closed document or while an action mode is already open.
        /// </summary>
        private void ListViewItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            if (document.IsClosed >= 1)
            {
                return;
            }
            if (actionMode != null)
            { return; }
            actionModePosition = e.Position;
            // A checked row is highlighted by setting its background colour by hand;
            // OnDestroyActionMode resets the adapter to drop this colour.
            e.View.SetBackgroundColor(Android.Graphics.Color.ParseColor("#E0E0E0"));
            listView.SetItemChecked(e.Position, true);
            actionMode = toolbar.StartActionMode(this);
            actionMode.Title = "Вибрано 1";
            selectedList.Add(receptionGoodsRecordsList[e.Position].LocalDocRecID);
        }

        private void ListViewItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            selectedItemIndex = e.Position;
            if (document.IsClosed >= 1)
            {
               return; 
            }
           
             if (actionMode != null)
            {
                // The branch follows the row's current checked state. A checked row is highlighted
                // and its record id is added to selectedList; an unchecked row loses both.
                if (listView.IsItemChecked(e.Position))
                {
                    listView.SetItemChecked(e.Position, true);
                    e.View.SetBackgroundColor(Android.Graphics.Color.ParseColor("#E0E0E0"));
                    selectedList.Add(receptionGoodsRecordsList[e.Position].LocalDocRecID);
                }
                else
                {
                    listView.SetItemChecked(e.Position, false);
                    e.View.SetBackgroundColor(Android.Graphics.Color.Transparent);
                    selectedList.Remove(receptionGoodsRecordsList[e.Position].LocalDocRecID);
                }
                // The title counts the checked rows, so with two rows checked and one unchecked it
                // reads "Вибрано 1". At zero the action mode closes.
                actionMode.Title = "Вибрано " + listView.CheckedItemCount;
                if (listView.CheckedItemCount == 0)
                {
                    CloseActionMode();
                }

                return;
            }
            // With edit set to true, the dialog stores the typed quantity in place of the old one
            // and does not add to it.
            ShowEditRecDialog(receptionGoodsRecordsList[e.Position].NomenId, true);
            listView.SetItemChecked(e.Position, false);
        }

        /// <summary>
        /// The back arrow replaces this fragment with the header fragment, the same as selecting
        /// the first tab.
        /// </summary>
        private void ToolbarNavigationClick(object sender, AndroidX.AppCompat.Widget.Toolbar.NavigationClickEventArgs e)
        {
            fragmentTransaction = FragmentManager.BeginTransaction();
            fragmentTransaction.Replace(Resource.Id.fragmentFrame, headerFragment);
            fragmentTransaction.Commit();
        }

        private void Navigation(Bundle bundle, View view)
        {
            headerFragment = new HeaderFragment(_localDocumentId);
            var tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);
            headerTab = tabLayout.NewTab();
            headerTab.SetText("Шапка");
            detailedTab = tabLayout.NewTab();
            detailedTab.SetText("Детально");

            tabLayout.AddTab(headerTab);
            tabLayout.AddTab(detailedTab);
            // The detail tab is selected before the TabSelected handler is attached, so this first
            // selection does not swap fragments.
            detailedTab.Select();
            tabLayout.TabGravity = TabLayout.GravityFill;
            tabLayout.TabSelected += (object c, TabLayout.TabSelectedEventArgs e) =>
            {
                // Only the first tab acts; selecting the detail tab while this fragment is shown
                // does nothing.
                if (tabLayout.SelectedTabPosition == 0)
                {
                    fragmentTransaction = FragmentManager.BeginTransaction();
                    fragmentTransaction.Replace(Resource.Id.fragmentFrame,  headerFragment);
                    fragmentTransaction.Commit();
                }
            };

            toolbar = view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolBar);
            coordinatorLayout = view.FindViewById<AndroidX.CoordinatorLayout.Widget.CoordinatorLayout>(Resource.Id.coordinatorLayout1);
            ScanButton = view.FindViewById<AndroidX.AppCompat.Widget.AppCompatButton>(Resource.Id.buttonScan);
            imageButtonSearch = view.FindViewById<ImageButton>(Resource.Id.imageButtonSearch);
            imageButtonSearch.Click += ImageButtonSearchClick;
            ScanButton.Click += ScanButtonClick;
            listView = view.FindViewById<ListView>(Resource.Id.listViewRecords);
            noRecords = view.FindViewById<TextView>(Resource.Id.textViewNoRecords);
            barcodeEdit = view.FindViewById<EditText>(Resource.Id.barcodeEdit);
            bottomLayout = view.FindViewById<LinearLayout>(Resource.Id.bottom_layout);
            linearLayoutMain = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutMain);
            // With a Bluetooth scanner, barcodeEdit takes focus so the scanner's typed text lands
            // there, and OnTextChanged reads it.
            if (_configuration.BluetoothScan)
            {
                bottomLayout.Visibility = ViewStates.Visible;
                barcodeEdit.RequestFocus();
                barcodeEdit.AddTextChangedListener(this);
            } else
            {
                bottomLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Reloads every record of the document from the business layer and builds a new adapter
        /// over it, so list positions always index receptionGoodsRecordsList. The empty-list label
        /// is shown only when no records come back.
        /// </summary>
        public void RefreshDic(int selectedPosition)
        {
            receptionGoodsRecordsList = businessLogicLayer.GetDocumentRecords(_localDocumentId);
            listView.Adapter = new ReceptionGoodsRecordsAdapter(Activity, receptionGoodsRecordsList);
            listView.SetSelection(selectedPosition);
            if (receptionGoodsRecordsList.Count > 0)
            {
                noRecords.Visibility = ViewStates.Invisible;
                return;
            }
            noRecords.Visibility = ViewStates.Visible;
        }



        /// <summary>
        /// An empty result means the camera scan was cancelled, so no search runs.
        /// </summary>
        private async void ScanButtonClick(object sender, EventArgs e)
        {
            var result = await ScanAsync();
            if (string.IsNullOrEmpty(result)) return;
            SearchNomen(result);

        }
        private SqliteCommand cmd;
        /// <summary>
        /// Looks up a goods id by barcode for the document's client, document and object. A result
        /// of 0 shows the "not found" toast. Any other result adds or moves the record and then
        /// opens the quantity dialog in add mode.
        /// </summary>
        private void SearchNomen(string barcode)
        {
            int result = 0;
            result = businessLogicLayer.SearchNomenForDocumentByBarcode(document.ClientID, document.LocalDocID, document.ObjectID, barcode);
            if (result != 0)
            {
                // The scan sound only plays when no Bluetooth scanner is configured and ScanSound
                // is set.
                if (!_configuration.BluetoothScan)
                {
                    if (_configuration.ScanSound)
                    {

                        MediaPlayer player = new MediaPlayer();
                        // The player releases itself once playback ends, so no field has to keep a
                        // reference to it.
                        player.Completion += (s, e) => player.Release();
                        player.SetDataSource(_configuration.FullPathScannerSound);
                        player.Prepare();
                        player.Start();
                    }

                }


                // The record must exist before RefreshDic reloads the list. Otherwise First() in
                // ShowEditRecDialog finds no match for this id and throws.
                AddDocumentRec(result);
                RefreshDic(0);
                ShowEditRecDialog(result, false);
                return;
            }
            ShowNotFound();
        }

        /// <summary>
        /// Opens the camera scanner with the torch turned on and Ukrainian prompt, cancel and flash
        /// texts.
        /// </summary>
        private async System.Threading.Tasks.Task<string> ScanAsync()
        {
            var scanner = new MobileBarcodeScanner();

            if (!scanner.IsTorchOn)
            {
                scanner.Torch(true);
            }
            scanner.TopText = ("Наведіть камеру на штрих-код");
            scanner.CancelButtonText = ("Не вдалося просканувати штрих-код");
            scanner.FlashButtonText = ("Спалах");

            var scanResult = await scanner.Scan();

            // A cancelled scan gives an empty string, which ScanButtonClick does not search.
            return scanResult != null ? scanResult.ToString() : "";
        }


        private void ImageButtonSearchClick(object sender, EventArgs e)
        {
            ShowNomenSearchDialog();
        }

        /// <summary>
        /// Lists the goods that can be added to this document, filtered live by the text typed in
        /// the dialog's search box.
        /// </summary>
        private void ShowNomenSearchDialog()
        {

            var nomens = businessLogicLayer.SearchNomenForDocument(document.ClientID, document.LocalDocID, document.ObjectID);
            NomensAdapter _nomensAdapter = new NomensAdapter(Activity, nomens);

            View mainView = LayoutInflater.From(Activity).Inflate(Resource.Layout.alert_nomen_search, null);

            var searchText = mainView.FindViewById<EditText>(Resource.Id.editTextSearch);
            searchText.TextChanged += (object sender, Android.Text.TextChangedEventArgs e) =>
            {
                _nomensAdapter.Filter.InvokeFilter(e.Text.ToString());
            };

            var listView = mainView.FindViewById<ListView>(Resource.Id.listViewSearch);

            // Clicks read MatchItems, so a row position refers to the filtered list and not to the
            // full nomens list.
            _nomensAdapter.Filter.InvokeFilter("");
            listView.Adapter = _nomensAdapter;

            AlertDialog.Builder alertBuilder = new AlertDialog.Builder(Activity);
            alertBuilder.SetView(mainView);
            alertBuilder.SetCancelable(true).SetNegativeButton("Закрити", (c, e) =>
            {
                alertBuilder.Dispose();
            });

            AlertDialog _searchAlertDialog = alertBuilder.Create();
            // Picking a row closes the dialog and runs the same add sequence as a scan.
            listView.ItemClick += (sender, e) =>
            {
                _searchAlertDialog.Dismiss();
                AddDocumentRec(_nomensAdapter.MatchItems[e.Position].Id);
                RefreshDic(0);
                ShowEditRecDialog(_nomensAdapter.MatchItems[e.Position].Id, false);
            };
            _searchAlertDialog.Show();
        }

        /// <summary>
        /// Builds the quantity dialog for one goods id. With edit set, the saved value replaces the
        /// record's Kilk; without it, the value is added to Kilk.
        /// </summary>
        private async void ShowEditRecDialog(int nomenId, bool edit)
        {
            // The await hands control back to the caller, so the dialog is built after the current
            // click or scan handler has finished.
            await Task.Delay(10);
            View dialogView = LayoutInflater.From(Activity).Inflate(Resource.Layout.alert_nomen_count, null);
            var builder = new AlertDialog.Builder(Activity);

            builder.SetView(dialogView);

            var nomenNameText = dialogView.FindViewById<TextView>(Resource.Id.textViewNomenName);
            var nomenMakerText = dialogView.FindViewById<TextView>(Resource.Id.textViewMakerName);
            var actionHeaderText = dialogView.FindViewById<TextView>(Resource.Id.textViewHeader);
            var documentCountText = dialogView.FindViewById<EditText>(Resource.Id.editTextDocumentCount);
            var otherCountText = dialogView.FindViewById<EditText>(Resource.Id.editTextOtherCount);
            var totalCountText = dialogView.FindViewById<EditText>(Resource.Id.editTextTotalCount);
            var editTextCount = dialogView.FindViewById<EditText>(Resource.Id.editTextCount);
            // Takes the first record of the refreshed list with this goods id. The callers make
            // sure such a record exists.
            var record = receptionGoodsRecordsList.Where(i => i.NomenId == nomenId).First();


            // The three figures shown come from the business layer. Every save check compares the
            // quantity plus otherCount against maxCount.
            var otherCount = businessLogicLayer.GetOtherOrderedCount(_localDocumentId, nomenId);
            double orderedCount = businessLogicLayer.GetOrderedCount(document.ObjectID, nomenId);
            double maxCount = businessLogicLayer.GetOrderMaxCount(document.ObjectID, nomenId);
            nomenNameText.Text = record.NomenName;
            nomenMakerText.Text = record.MakerName;

            actionHeaderText.Text = "Редагувати";

            documentCountText.Text = Convert.ToString(orderedCount);
            otherCountText.Text = Convert.ToString(otherCount);
            totalCountText.Text = Convert.ToString(record.Kilk);
            editTextCount.Text = Convert.ToString(record.Kilk);

            AlertDialog dialog = null;

            async void buttonSaveClick(object c, EventArgs e)
            {
                try
                {
                    // Only a dot is read as the decimal separator, so "2.5" gives 2.5, while "2,5"
                    // or an empty box fails and the message shows the raw text.
                    if (!double.TryParse(editTextCount.Text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double newVal))
                    {
                        throw (new Exception("Невірне значення кількості: " + editTextCount.Text));
                    }
                    if (newVal > 10000 || newVal < -10000)
                        throw new Exception("Діапазон введення від -10000 до 10000");

                    // Example: with maxCount 10 and otherCount 4, typing 7 gives 11 > 10, so the
                    // save is refused with the limit in the message.
                    if (newVal + otherCount > maxCount)
                        throw new Exception("Максимально допустима кількість: " + maxCount);

                    if (edit)
                    {
                        if (newVal + otherCount > maxCount)
                            throw new Exception("Максимально допустима кількість: " + maxCount);

                        await businessLogicLayer.UpdateDocumentRecord(newVal, record.LocalDocRecID);
                    }
                    else
                    {
                        // In add mode the new value is added to the current quantity: with Kilk 3
                        // and 2 typed, the check uses 3 + 2 + otherCount and 5 is stored.
                        if (record.Kilk + newVal + otherCount > maxCount)
                            throw new Exception("Максимально допустима кількість: " + maxCount);


                        await businessLogicLayer.UpdateDocumentRecord(record.Kilk + newVal, record.LocalDocRecID);
                    }
                    InputMethodManager input = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
                    input.HideSoftInputFromWindow(editTextCount.WindowToken, 0);

                    // The dialog closes only when the save succeeds. On any thrown message a toast
                    // shows it and the dialog stays open for a new value. RefreshDic runs in both
                    // cases.
                    dialog.Dismiss();
                }
                catch (Exception exc)
                {
                   
                    Toast.MakeText(Activity, exc.Message, ToastLength.Long).Show();
                }
                RefreshDic(selectedItemIndex);
            }

            // The positive button gets an empty listener here. The real handler is attached after
            // Show through GetButton, which replaces the dialog's own listener, so the dialog does
            // not close before the value has passed the checks.
            builder.SetCancelable(false)
          .SetPositiveButton("Зберегти", (c, e) => { })
          .SetNegativeButton("Скасувати", (c, e) => { builder.Dispose(); });

            dialog = builder.Create();
            dialog.Show();

            // A zero quantity shows an empty box, so the user does not have to delete a 0. Add
            // mode always clears the box, because the typed value is added to Kilk.
            if (record.Kilk == 0)
            {
                editTextCount.Text = "";
            }

            if (!edit)
            {
                actionHeaderText.Text = ("Додати");

                editTextCount.Text = "";
            }
          
            dialog.GetButton((int)DialogButtonType.Positive).Click += buttonSaveClick;
            dialog.GetButton((int)DialogButtonType.Negative).Click += (c, e) => { dialog.Dismiss(); };
            // Enter pressed down in the quantity box runs the same save as the button. Handled
            // stays false so every key still reaches the field.
            editTextCount.KeyPress += (sender, e) =>
            {
                e.Handled = false;
                if (e != null && e.Event?.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter)
                {
                    buttonSaveClick(null, null);
                }
            };


            // Keeps the soft keyboard open, and select-all-on-focus lets a new number overwrite
            // the shown quantity.
            dialog?.Window?.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            editTextCount.SetSelectAllOnFocus(true);
            editTextCount.RequestFocus();
        }

        /// <summary>
        /// Reads the document's existing rows for this goods id, with a null kilk read as 0. With
        /// no row, a record with quantity 0 is added. With a row, that row is deleted and a new
        /// record is added with the same quantity.
        /// </summary>
        public void AddDocumentRec(int nomenID)
        {
            bool exists = false;
            int rec_id = 0;
            double rec_kilk = 0;
            cmd = _dataAccess.DbConnection.CreateCommand();
            cmd.CommandText = "select local_docrec_id, coalesce(kilk, 0) as kilk from docrec where local_doc_id = @local_doc_id and nomen_id = @nomen_id order by local_docrec_id desc";
            cmd.Parameters.AddWithValue("@local_doc_id", _localDocumentId);
            cmd.Parameters.AddWithValue("@nomen_id", nomenID);
            using var reader = cmd.ExecuteReader();
            // Rows come in descending local_docrec_id order and each one overwrites the last, so
            // with several matches the row kept is the one with the lowest id.
            while (reader.Read())
            {
                rec_id = Convert.ToInt32(reader["local_docrec_id"]);
                // A fractional kilk, e.g. 2.5, is kept as it is.
                rec_kilk = Convert.ToDouble(reader["kilk"]);
                exists = true;
            }
            // The reader and command are closed before the delete and add calls write through
            // _dataAccess.
            reader.Close();
            cmd.Dispose();
            if (!exists)
            {
                _dataAccess.AddDocumentRecord(_localDocumentId, nomenID, 0);
            }
            else
            {
                _dataAccess.DeleteDocumentRecord(rec_id);
                _dataAccess.AddDocumentRecord(_localDocumentId, nomenID, rec_kilk);
            }
        }

        /// <summary>
        /// The delete item opens a confirmation that deletes every id in selectedList. The method
        /// returns false in every case.
        /// </summary>
        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            if (item.ItemId == Resource.Id.contextMenuDelete)
            {
                if (actionModePosition == -1)
                {
                    return false;
                }
                ShowDeleteDialog(actionModePosition);
            }
            return false;
        }

        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            mode.MenuInflater.Inflate(Resource.Menu.context_menu_edit, menu);
            return true;
        }

        /// <summary>
        /// Runs however the action mode ends. A new adapter over the same list drops the hand-set
        /// row highlights.
        /// </summary>
        public void OnDestroyActionMode(ActionMode mode)
        {
            listView.ClearChoices();
            selectedList.Clear();
            listView.Adapter = new ReceptionGoodsRecordsAdapter(Activity, receptionGoodsRecordsList);
            actionMode = null;
        }

        /// <summary>
        /// Finish triggers OnDestroyActionMode, which clears the choices and the selection.
        /// </summary>
        private void CloseActionMode()
        {
            if (actionMode != null)
            {
                actionMode.Finish();
                actionMode = null;
            }
        }

        private void ShowDeleteDialog(int actionModePosition)
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
            alert.SetMessage("Видалити вибрані записи?");
            alert.SetPositiveButton("Так", (senderAlert, args) =>
            {
                // Deletion has to happen before CloseActionMode, because ending the action mode
                // clears selectedList.
                foreach (int id in selectedList)
                {
                    _dataAccess.DeleteDocumentRecord(id);
                }
                CloseActionMode();

                RefreshDic(0);
            });
            alert.SetNegativeButton("Ні", (senderAlert, args) =>
            {
            });
            Dialog dialog = alert.Create();
            dialog.Show();
        }

        /// <summary>
        /// Shows a centred short toast built from a custom layout with the "Товар не знайдено"
        /// message.
        /// </summary>
        public void ShowNotFound()
        {
           
            View layout = LayoutInflater.From(Activity).Inflate(Resource.Layout.custom_toast_view, (ViewGroup)view.FindViewById(Resource.Id.toastmsg));
            TextView text = (TextView)layout.FindViewById(Resource.Id.message);
            text.Text = ("Товар не знайдено");
            Toast toast = new Toast(Activity);
            toast.SetGravity(GravityFlags.Center, 0, 0);
            toast.Duration = ToastLength.Short;
            toast.View = layout;
            toast.Show();
        }

        /// <summary>
        /// Returning false tells the action mode that the menu was not changed after it was
        /// created.
        /// </summary>
        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            return false;
        }

        public void AfterTextChanged(IEditable s)
        {

        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {

        }

        /// <summary>
        /// Scanner input arrives as typed text ending in a newline. Once the text has at least 6
        /// characters and its last character is Environment.NewLine, that character is cut off and
        /// the rest is searched. For example, "4820001" plus a newline is searched as "4820001".
        /// </summary>
        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            var text = s.ToString();
            if (text.Length >= 6)
            {
                if (text.Substring(text.Length - 1) == System.Environment.NewLine)
                {
                    var barcode = text.Substring(0, text.Length - 1);
                    // Clearing the field fires OnTextChanged again with empty text, which is under
                    // 6 characters and so ignored.
                    barcodeEdit.Text = null;
                    SearchNomen(barcode);
                }

            }
        }
    }
}
