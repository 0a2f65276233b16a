/*
 * Edits one competitor price-monitoring document in two pager tabs: a header tab with the
 * monitoring type, a note and up to two competitor names, and a detail tab listing product rows
 * with competitor prices. The document id comes from the intent extra and goes to the pager
 * adapter, which builds both fragments. The fragments reach each other through that adapter's
 * properties. Saving the header switches to the detail tab and reloads it, and adding or deleting
 * rows reloads the header. A document with a nonzero CentralId or with IsFixed set is read-only in
 * both tabs. Rows are added by a search or scan lookup, or by a product search dialog, and each
 * addition opens a price dialog; rows are deleted in a multi-select action mode.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.Fragment.App;
using System;
using AndroidX.RecyclerView.Widget;
using System.Linq;
using Android.Widget;
using Android.Graphics;
using System.Threading.Tasks;
using AndroidX.ViewPager.Widget;
using MileZa.Shared;
using System.Collections.Generic;
using Android;
using PricesCheck.UIL;
using PricesCheck.BLL;

namespace PricesCheck
{
    [Activity(Label = "Моніторинг цін конкурентів", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class PsychologicalDocumentActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.DocumentPageLayout);

            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbarMain);
            var viewPager = FindViewById<AndroidX.ViewPager.Widget.ViewPager>(Resource.Id.viewPager);
            var tabLayout = FindViewById<Google.Android.Material.Tabs.TabLayout>(Resource.Id.tabLayout);

            // A missing extra gives 0, so the title would read "Документ №0" and both fragments
            // would load document 0.
            toolbar.Title = "Документ №" + Intent.GetIntExtra("DocumentId", 0);
            toolbar.SetTitleTextColor(Color.White);
            toolbar.SetSubtitleTextColor(Color.White);
            toolbar.SetNavigationIcon(Resource.Drawable.arrow_back);
            toolbar.NavigationClick += ToolbarNavigationClick;
            // The adapter builds both fragments from this id; they later find each other through
            // its PsychologicalHeaderFragment and PsychologicalDetailedFragment properties.
            viewPager.Adapter = new PsychologicalPagerAdapter(SupportFragmentManager, Intent.GetIntExtra("DocumentId", 0));
            tabLayout.SetupWithViewPager(viewPager);
        }

        private void ToolbarNavigationClick(object sender, AndroidX.AppCompat.Widget.Toolbar.NavigationClickEventArgs e)
        {
            Finish();
        }
    }

    public class PsychologicalDetailedFragment : BaseDetailedFragment, ActionMode.ICallback
    {
        private IConfiguration _configuration;

        private readonly int _documentId;
        private BusinessLogicLayer _businessLogicLayer;

        private Psychological _psychological;
        /// <summary>
        /// List positions from click events index straight into this list; LoadData replaces it
        /// with freshly loaded records.
        /// </summary>
        private List<PsychologicalRecord> _psychologicalRecordList;

        /// <summary>
        /// Non-null while multi-select mode is active; the click handlers use it to choose between
        /// toggling selection and opening the editor.
        /// </summary>
        private ActionMode _actionMode;
        private AndroidX.ViewPager.Widget.ViewPager _viewPager;
        /// <summary>
        /// Product catalogue, fetched from the business layer only while this list is empty and
        /// reused on later loads.
        /// </summary>
        private List<Models.Nomen> _allNomens = new List<Models.Nomen>();

        private NomensAdapter _nomensAdapter;
        /// <summary>
        /// The products offered in the search dialog: the filtered subset or the whole catalogue,
        /// depending on the monitoring type.
        /// </summary>
        private List<Models.Nomen> _nomens = new List<Models.Nomen>();

        private TextView _textViewNoRecords;

        private ListView _listViewRecords;

        public PsychologicalDetailedFragment(int documentId)
        {
            _documentId = documentId;
            _businessLogicLayer = new BusinessLogicLayer();
            _psychologicalRecordList = new List<PsychologicalRecord>();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Read in OnSearch to decide whether a found product plays the scanner sound.
            _configuration = TinyIoC.TinyIoCContainer.Current.Resolve<IConfiguration>();

            View view = inflater.Inflate(Resource.Layout.PsychologicalDetailedLayout, null);

            InitializeView(view);

            _textViewNoRecords = view.FindViewById<TextView>(Resource.Id.textViewNoRecords);
            _listViewRecords = view.FindViewById<ListView>(Resource.Id.listViewRecords);
            _listViewRecords.ItemLongClick += ListViewRecordsItemLongClick;
            _listViewRecords.ItemClick += ListViewRecordsItemClick;

            // The container is the pager that hosts this fragment; it is kept to reach the pager
            // adapter and, through it, the header fragment.
            _viewPager = (AndroidX.ViewPager.Widget.ViewPager)container;

            // Must run after the list and the no-records text are looked up, because LoadData
            // writes to both.
            LoadData();

            return view;
        }

        private void ListViewRecordsItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // A long press only starts selection mode; once the mode is active, short taps toggle
            // rows instead.
            if (_actionMode != null)
            {
                return;
            }

            _actionMode = Activity.StartActionMode(this);
            _actionMode.Title = "Вибрано 1";
            // The pressed row becomes the first selection, matching the title "Вибрано 1".
            _psychologicalRecordList[e.Position].Selected = true;
            ((PsychologicalDocumentRecordsAdapter)_listViewRecords.Adapter).NotifyDataSetChanged();
        }

        private void ListViewRecordsItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (_actionMode != null)
            {
                _psychologicalRecordList[e.Position].Selected = !_psychologicalRecordList[e.Position].Selected;
                ((PsychologicalDocumentRecordsAdapter)_listViewRecords.Adapter).NotifyDataSetChanged();

                // Counted after the toggle. For example, with two rows selected, tapping one of
                // them gives "Вибрано 1", and tapping the last one ends the mode.
                var selectedCount = _psychologicalRecordList.Count(r => r.Selected);

                _actionMode.Title = "Вибрано " + selectedCount;
                if (selectedCount == 0)
                {
                    CloseActionMode();
                }

                return;
            }

            // Outside selection mode, a tap opens the price editor for that row.
            ShowEditRecordDialog(_psychologicalRecordList[e.Position]);
        }

        public void LoadData()
        {
            _psychological = _businessLogicLayer.GetPsychologicalDocument(_documentId);
            // Fresh record objects replace the list, so selection flags held on the old objects
            // are dropped; the adapter is rebuilt over the new list.
            _psychologicalRecordList = _businessLogicLayer.GetPsychologicalDocumentRecords(_documentId);
            _listViewRecords.Adapter = new PsychologicalDocumentRecordsAdapter(Activity, _psychologicalRecordList);

            _textViewNoRecords.Visibility = _psychologicalRecordList.Count > 0 ? ViewStates.Invisible : ViewStates.Visible;

            // The bottom search bar shows only when at least one competitor name is set. For
            // example, Rival1 "" with Rival2 null hides it.
            if (string.IsNullOrEmpty(_psychological.Rival1) &&
                string.IsNullOrEmpty(_psychological.Rival2))
            {
                HideBottomSearchBar();
            }
            else
            {
                ShowBottomSearchBar();
            }

            // On a read-only document the bar is hidden whatever the names are, the row handlers
            // are detached so rows can't be edited or selected, and the product data below is not
            // prepared. Removing a handler that is already detached does nothing, so repeated
            // loads are harmless here.
            if (_psychological.CentralId != 0 || _psychological.IsFixed)
            {
                HideBottomSearchBar();
                _listViewRecords.ItemClick -= ListViewRecordsItemClick;
                _listViewRecords.ItemLongClick -= ListViewRecordsItemLongClick;

                return;
            }

            if (_allNomens.Count <= 0)
            {
                _allNomens = _businessLogicLayer.GetNomens();
            }

            // Type 0 is the first header spinner entry ("Психологічний асортимент"); it limits the
            // offer to products with ActionId 1, and any other type offers the whole catalogue.
            if (_psychological.MonitoringType == 0)
            {
                _nomens = _allNomens.Where(i => i.ActionId == 1).ToList();
            }
            else
            {
                _nomens = _allNomens;
            }

            // The search dialog filters this adapter, which is rebuilt on each full load over the
            // current product set.
            _nomensAdapter = new NomensAdapter(Activity, _nomens);
        }

        public override void OnSearch(string text)
        {
            Models.Nomen nomen = null;
            nomen = _businessLogicLayer.SearchNomen(text);

            if (nomen != null)
            {
                // The beep plays only for camera scans and only when sound is on. A new player is
                // created for each hit and released once it has played.
                if (_configuration.BluetoothScan == false && _configuration.ScanSound == true)
                {
                    var scannerSound = new Android.Media.MediaPlayer();
                    scannerSound.Completion += (s, e) => scannerSound.Release();
                    scannerSound.SetDataSource(_configuration.FullPathScannerSound);
                    scannerSound.Prepare();
                    scannerSound.Start();
                }

                // A new row starts with both competitor prices at 0; its purchase and sale prices
                // and its names are copied from the found product.
                PsychologicalRecord psychologicalRecord = new PsychologicalRecord()
                {
                    NomenId = nomen.Id,
                    Price = 0,
                    Price1 = 0,
                    PurchasePrice = nomen.PurchasePrice,
                    PsychologicalId = _psychological.Id,
                    RealizationPrice = nomen.OutPrice,
                    NomenName = nomen.Name,
                    MakerName = nomen.MakerName
                };

                // The record the business layer returns replaces the local one, so the price
                // dialog edits that returned object.
                psychologicalRecord = _businessLogicLayer.AddPsychologicalDocumentRecord(psychologicalRecord);

                ((PsychologicalPagerAdapter)_viewPager.Adapter).PsychologicalHeaderFragment.LoadData();
                // The header was reloaded just above, so its record count, which locks the type
                // spinner once it is above 0, now includes the new row; this reload then rebuilds
                // the row list.
                LoadData();

                ShowEditRecordDialog(psychologicalRecord);
            }
            else
            {
                ShowNotFound();
            }
        }

        private async void ShowEditRecordDialog(PsychologicalRecord psychologicalRecord)
        {
            // The await hands control back to the caller first, so the dialog is built only after
            // the caller's own steps, such as reloading the list, have run.
            await Task.Delay(20);

            View dialogView = LayoutInflater.From(Activity).Inflate(Resource.Layout.PriceListRecordDialog, null);

            Android.App.AlertDialog.Builder alertBuilder = new Android.App.AlertDialog.Builder(Activity).SetView(dialogView);

            TextView textViewProductName = dialogView.FindViewById<TextView>(Resource.Id.textViewName);

            TextView textViewTitleRival1 = dialogView.FindViewById<TextView>(Resource.Id.textViewTitleRival1);
            EditText editTextRival1 = dialogView.FindViewById<EditText>(Resource.Id.editTextRival1);
            CheckBox checkBoxSalePriceRival1 = dialogView.FindViewById<CheckBox>(Resource.Id.checkBoxSalePriceRival1);

            TextView textViewTitleRival2 = dialogView.FindViewById<TextView>(Resource.Id.textViewTitleRival2);
            EditText editTextRival2 = dialogView.FindViewById<EditText>(Resource.Id.editTextRival2);
            CheckBox checkBoxSalePriceRival2 = dialogView.FindViewById<CheckBox>(Resource.Id.checkBoxSalePriceRival2);

            EditText editTextPurchasePrice = dialogView.FindViewById<EditText>(Resource.Id.editTextPurchasePrice);
            EditText editTextRealizationPrice = dialogView.FindViewById<EditText>(Resource.Id.editTextRealizationPrice);

            LinearLayout linearLayoutRival1 = dialogView.FindViewById<LinearLayout>(Resource.Id.linearLayoutRival1);
            LinearLayout linearLayoutRival2 = dialogView.FindViewById<LinearLayout>(Resource.Id.linearLayoutRival2);

            // Each competitor block shows only when its name is set. For example, an empty Rival2
            // leaves only the Rival1 price and checkbox visible.
            linearLayoutRival1.Visibility = string.IsNullOrEmpty(_psychological.Rival1) ? ViewStates.Gone : ViewStates.Visible;
            linearLayoutRival2.Visibility = string.IsNullOrEmpty(_psychological.Rival2) ? ViewStates.Gone : ViewStates.Visible;

            textViewProductName.Text = psychologicalRecord.NomenName;

            textViewTitleRival1.Text = _psychological.Rival1;
            editTextRival1.Text = psychologicalRecord.Price.ToString("N2");
            editTextRival1.SetSelectAllOnFocus(true);
            // TypePrice is stored as an int flag; Convert.ToBoolean reads any nonzero value as
            // checked, and saving writes back 1 or 0.
            checkBoxSalePriceRival1.Checked = Convert.ToBoolean(psychologicalRecord.TypePrice);

            textViewTitleRival2.Text = _psychological.Rival2;
            editTextRival2.Text = psychologicalRecord.Price1.ToString("N2");
            editTextRival2.SetSelectAllOnFocus(true);
            checkBoxSalePriceRival2.Checked = Convert.ToBoolean(psychologicalRecord.TypePrice1);

            editTextPurchasePrice.Text = psychologicalRecord.PurchasePrice.ToString("N2");
            editTextRealizationPrice.Text = psychologicalRecord.RealizationPrice.ToString("N2");


            alertBuilder.SetCancelable(false).SetPositiveButton("Зберегти", (c, e) =>
            {
                decimal price = 0;
                // Dots become commas before parsing with the current culture, so "12.50" is read
                // as 12,50 where the comma is the decimal separator; empty or unparsable text
                // stores 0. The purchase and sale price fields are only displayed and are not read
                // back.
                psychologicalRecord.Price = decimal.TryParse(editTextRival1.Text.Replace(".", ","), out price) ? price : 0;
                psychologicalRecord.TypePrice = checkBoxSalePriceRival1.Checked ? 1 : 0;
                psychologicalRecord.TypePrice1 = checkBoxSalePriceRival2.Checked ? 1 : 0;

                psychologicalRecord.Price1 = decimal.TryParse(editTextRival2.Text.Replace(".", ","), out price) ? price : 0;

                _businessLogicLayer.UpdatePsychologicalDocumentRecord(psychologicalRecord);
                LoadData();
            }).SetNegativeButton("Скасувати", (c, e) =>
            {
                // Cancel leaves the record unchanged; the callers have already stored the row
                // before this dialog opens.
                alertBuilder.Dispose();
            }
            );

            var dialog = alertBuilder.Create();

            dialog.Show();
            // The keyboard is forced open and focus goes to the first visible competitor field:
            // Rival2's field when Rival1 is empty, otherwise Rival1's.
            dialog.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            (string.IsNullOrEmpty(_psychological.Rival1) ? editTextRival2 : editTextRival1).RequestFocus();

            // Enter in the last visible price field saves and closes, like the Save button; with
            // ImeAction.None, Enter arrives as a key event here rather than as an editor action.
            var lastPriceEditText = string.IsNullOrEmpty(_psychological.Rival2) ? editTextRival1 : editTextRival2;

            lastPriceEditText.ImeOptions = ImeAction.None;
            lastPriceEditText.KeyPress += (object sender, View.KeyEventArgs e) => {

                // Every other key passes through to the field.
                e.Handled = false;

                if (e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter)
                {

                    decimal tmpValue = 0;
                    // Parses the same way as the Save button: "5.5" becomes "5,5", and a failed
                    // parse gives 0.
                    tmpValue = decimal.TryParse(editTextRival1.Text.Replace(".", ","), out tmpValue) ? tmpValue : 0;
                    psychologicalRecord.Price = tmpValue;
                    psychologicalRecord.TypePrice = checkBoxSalePriceRival1.Checked ? 1 : 0;
                    psychologicalRecord.TypePrice1 = checkBoxSalePriceRival2.Checked ? 1 : 0;

                    tmpValue = decimal.TryParse(editTextRival2.Text.Replace(".", ","), out tmpValue) ? tmpValue : 0;
                    psychologicalRecord.Price1 = tmpValue;

                    _businessLogicLayer.UpdatePsychologicalDocumentRecord(psychologicalRecord);
                    LoadData();

                    dialog.Dismiss();

                    e.Handled = true;
                }
            };
        }

        /// <summary>
        /// Relies on the _nomensAdapter that LoadData builds for editable documents.
        /// </summary>
        public override void OnShowNomenSearchDialog()
        {
            View dialogView = LayoutInflater.From(Activity).Inflate(Resource.Layout.NomenSearchDialog, null);

            EditText editTextSearch = dialogView.FindViewById<EditText>(Resource.Id.etextSearch);
            editTextSearch.TextChanged += (object sender, Android.Text.TextChangedEventArgs e) =>
            {
                // Filters on every text change; the click handler below then indexes the filtered
                // MatchItems.
                _nomensAdapter.Filter.InvokeFilter(e.Text.ToString());
            };

            ListView listViewNomens = dialogView.FindViewById<ListView>(Resource.Id.listViewNomens);
            // Resets any filter left from an earlier opening, so the dialog starts with the full
            // product set.
            _nomensAdapter.Filter.InvokeFilter("");
            listViewNomens.Adapter = _nomensAdapter;

            Android.App.AlertDialog.Builder alertBuilder = new Android.App.AlertDialog.Builder(Activity);
            alertBuilder.SetView(dialogView);

            alertBuilder.SetCancelable(true).SetNegativeButton("Закрити", (c, e) =>
            {
                alertBuilder.Dispose();
            }
            );

            Android.App.AlertDialog searchAlertDialog = alertBuilder.Create();

            listViewNomens.ItemClick += (object sender, AdapterView.ItemClickEventArgs e) =>
            {

                // e.Position refers to the filtered MatchItems, not to _nomens, so the row uses
                // the product the user actually tapped.
                PsychologicalRecord psychologicalRecord = new PsychologicalRecord()
                {
                    NomenId = _nomensAdapter.MatchItems[e.Position].Id,
                    Price = 0,
                    Price1 = 0,
                    PurchasePrice = _nomensAdapter.MatchItems[e.Position].PurchasePrice,
                    RealizationPrice = _nomensAdapter.MatchItems[e.Position].OutPrice,
                    PsychologicalId = _psychological.Id,
                    NomenName = _nomensAdapter.MatchItems[e.Position].Name,
                    MakerName = _nomensAdapter.MatchItems[e.Position].MakerName
                };

                psychologicalRecord = _businessLogicLayer.AddPsychologicalDocumentRecord(psychologicalRecord);

                ((PsychologicalPagerAdapter)_viewPager.Adapter).PsychologicalHeaderFragment.LoadData();
                LoadData();

                ShowEditRecordDialog(psychologicalRecord);

                // The search dialog closes at once; the price dialog for the new row appears after
                // its own short delay.
                searchAlertDialog.Dismiss();
            };

            searchAlertDialog.Show();
        }

        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_delete:
                    // Deletion waits for confirmation; the action mode stays open until the "Так"
                    // handler closes it.
                    ShowDeleteDialog();
                    break;

            }
            return false;
        }

        private void ShowDeleteDialog()
        {
            Android.App.AlertDialog.Builder builderConfirm = new Android.App.AlertDialog.Builder(Activity);
            builderConfirm.SetMessage("Видалити вибрані записи?");
            builderConfirm.SetPositiveButton("Так", delegate (System.Object senderAlert, Android.Content.DialogClickEventArgs args)
            {
                // Walking backwards keeps RemoveAt from shifting unvisited indices. For example,
                // with rows 1 and 2 selected in three rows, index 2 goes first, then index 1, and
                // row 0 stays.
                for (int i = _psychologicalRecordList.Count - 1; i >= 0; i--)
                {
                    if (_psychologicalRecordList[i].Selected)
                    {
                        _businessLogicLayer.DeletePsychologicalDocumentRecord(_psychologicalRecordList[i].Id);
                        _psychologicalRecordList.RemoveAt(i);
                    }
                }

                ((PsychologicalPagerAdapter)_viewPager.Adapter).PsychologicalHeaderFragment.LoadData();
                // The header reloads for its record count; closing the mode clears the flags and
                // refreshes the list adapter.
                CloseActionMode();
            });

            builderConfirm.SetNegativeButton("Ні", delegate (System.Object senderAlert, Android.Content.DialogClickEventArgs args)
            {
                return;
            });

            var alert = builderConfirm.Create();

            alert.Show();
        }

        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            mode.MenuInflater.Inflate(Resource.Menu.action_menu, menu);

            return true;
        }

        public void OnDestroyActionMode(ActionMode mode)
        {
            // Runs however the mode ends, for example through the system's done button, so the
            // selection flags are cleared on that path as well.
            CloseActionMode();
        }

        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            // false reports that the menu was not changed.
            return false;
        }

        private void CloseActionMode()
        {
            if (_actionMode != null)
            {
                _actionMode.Finish();
                _actionMode = null;
                // The flags are set on the row objects themselves, and ToList supplies the ForEach
                // method that List offers.
                _psychologicalRecordList.ToList().ForEach(p => p.Selected = false);
                ((PsychologicalDocumentRecordsAdapter)_listViewRecords.Adapter).NotifyDataSetChanged();
            }
        }
    }

    /// <summary>
    /// Header tab: loads the document's fields, locks them for read-only documents, and saves them
    /// before moving to the detail tab.
    /// </summary>
    public class PsychologicalHeaderFragment : AndroidX.Fragment.App.Fragment
    {
        private readonly int _documentId;

        private TextView _textViewCreateDate;
        private Spinner _spinnerTypeMonitoring;
        private EditText _editTextNotation;

        private EditText _editTextRival1;
        private EditText _editTextRival2;

        private BusinessLogicLayer _businessLogicLayer;
        /// <summary>
        /// Loaded by LoadData; SaveData edits it in place and passes it back to the business layer.
        /// </summary>
        private Psychological _psychological;

        private Button _buttonSaveAndNext;
        private AndroidX.ViewPager.Widget.ViewPager _viewPager;

        public PsychologicalHeaderFragment(int documentId)
        {
            _documentId = documentId;
            _businessLogicLayer = new BusinessLogicLayer();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.PsychologicalHeaderFragmnetLayout, null);

            // The hosting pager, used by SaveData to switch tabs and to reach the detail fragment.
            _viewPager = (AndroidX.ViewPager.Widget.ViewPager)container;
            _textViewCreateDate = view.FindViewById<TextView>(Resource.Id.textViewCreateDate);
            _spinnerTypeMonitoring = view.FindViewById<Spinner>(Resource.Id.spinnerTypeMonitoring);
            _editTextNotation = view.FindViewById<EditText>(Resource.Id.editTextNotation);
            _editTextRival1 = view.FindViewById<EditText>(Resource.Id.editTextRival1);
            _editTextRival2 = view.FindViewById<EditText>(Resource.Id.editTextRival2);

            _buttonSaveAndNext = view.FindViewById<Button>(Resource.Id.buttonSaveAndNext);
            _buttonSaveAndNext.Click += ButtonSaveAndNextClick;

            return view;
        }

        private void ButtonSaveAndNextClick(object sender, EventArgs e)
        {
            // The button moves focus Rival1 → Rival2 → Note and saves from the note or from any
            // other focus. For example, three presses starting in Rival1 move to Rival2, then to
            // Note, and then save.
            if (_editTextRival1.HasFocus)
            {
                _editTextRival2.SetSelectAllOnFocus(true);
                _editTextRival2.RequestFocus();
            }
            else
            {
                if (_editTextRival2.HasFocus)
                {
                    _editTextNotation.SetSelectAllOnFocus(true);
                    _editTextNotation.RequestFocus();
                }
                else
                {
                    if (_editTextNotation.HasFocus)
                    {
                        SaveData();
                    }
                    else
                    {
                        SaveData();
                    }
                }
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Reloads on every resume; the detail fragment also calls LoadData after adding or
            // deleting rows.
            LoadData();
        }

        public void LoadData()
        {
            _psychological = _businessLogicLayer.GetPsychologicalDocument(_documentId);
            _textViewCreateDate.Text = _psychological.Date.ToString();

            // The spinner position equals MonitoringType: 0 is the first entry and 1 is the
            // second; the detail tab filters products when it is 0.
            ArrayAdapter adapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, new List<string>() { "Психологічний асортимент", "Довільний асортимент" });
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            _spinnerTypeMonitoring.Adapter = adapter;
            _spinnerTypeMonitoring.SetSelection(_psychological.MonitoringType);
            // The type can be changed only while the document has no rows.
            _spinnerTypeMonitoring.Enabled = _psychological.RecordsCount > 0 ? false : true;
            _editTextNotation.Text = _psychological.Note;
            _editTextRival1.Text = _psychological.Rival1;
            _editTextRival2.Text = _psychological.Rival2;

            // Read-only documents disable every input and hide the button, so SaveData can't be
            // reached from this tab.
            if (_psychological.CentralId != 0 || _psychological.IsFixed)
            {
                _spinnerTypeMonitoring.Enabled = false;
                _editTextNotation.Enabled = false;
                _editTextRival1.Enabled = false;
                _editTextRival2.Enabled = false;
                _buttonSaveAndNext.Visibility = ViewStates.Gone;
            }
        }

        private void SaveData()
        {
            try
            {
                // At least one competitor name is required. When both are empty, the catch shows
                // this message as a toast, nothing is saved, and the tab stays open.
                if (string.IsNullOrEmpty(_editTextRival1.Text) && string.IsNullOrEmpty(_editTextRival2.Text))
                {
                    throw new Exception("Ви не вказали назву конкурента");
                }

                _psychological.MonitoringType = _spinnerTypeMonitoring.SelectedItemPosition;
                _psychological.Note = _editTextNotation.Text;
                _psychological.Rival1 = _editTextRival1.Text;
                _psychological.Rival2 = _editTextRival2.Text;
                _businessLogicLayer.UpdatePsychologicalDocument(_psychological);

                // Moves to the detail tab (index 1) and reloads it, so its search bar and product
                // filter follow the new names and type.
                _viewPager.CurrentItem = 1;
                ((PsychologicalPagerAdapter)_viewPager.Adapter).PsychologicalDetailedFragment.LoadData();

                // Both fields are passed because either one's window token can hide the keyboard.
                CloseKeyboard(_editTextRival1);
                CloseKeyboard(_editTextRival2);

                Toast.MakeText(Activity, "Інформацію успішно збережено", ToastLength.Short).Show();
            }
            catch (Exception exc)
            {
                Toast.MakeText(Activity, exc.Message, ToastLength.Short).Show();
            }
        }

        public void CloseKeyboard(EditText editText)
        {
            InputMethodManager inputManager = (InputMethodManager)Activity.GetSystemService(Android.Content.Context.InputMethodService);
            inputManager.HideSoftInputFromWindow(editText.WindowToken, HideSoftInputFlags.None);
        }
    }
}
