/*
 * Screen for filling one precheck document, a bill or an order, with products found by scanning or
 * searching. OnCreate loads the document named by the DocumentId extra, and OnResume fills
 * _source, the list that the adapter, click handlers and duplicate lookups share. Camera scans,
 * Bluetooth scanner text and search picks all create or reuse a line, write its prepared count
 * through DataAccess and reload with RefreshDataSource. A bill adds one unit per item, while an
 * order opens a count dialog. A long press starts an action mode whose item deletes the line in a
 * bill or replaces it in an order through _replaceMode.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.IO;
using System.Data;
using System.Globalization;
using Mono.Data.Sqlite;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using PricesCheck.BLL;
using PricesCheck.Models;
using MileZa.Shared;
using MileZa.Shared.Enums;
using ZXing.Mobile;
using TinyIoC;
using Android.Text;
using PricesCheck.Synchronization.Enums;

namespace PricesCheck.UIL.PaydeskHelper
{
  /// <summary>
  /// Portrait only; AdjustPan pans the window instead of resizing it when the keyboard opens.
  /// </summary>
  [Activity(Label = "Вбивця черг", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
  public class PrecheckActivity : BaseActivity, ActionMode.ICallback, ITextWatcher
  {
    /// <summary>
    /// DataAccess also supplies the raw connection that ScanNomen queries directly.
    /// </summary>
    private readonly DataAccess _dataAccess = new DataAccess();
    private readonly BusinessLogicLayer _businessLogicLayer = new BusinessLogicLayer();

    private ListView _listView;
    private ActionMode _actionMode;
    /// <summary>
    /// Current document lines, reloaded and sorted by RefreshDataSource; the adapter holds this
    /// same list, and scans and picks look up existing lines in it by W3NomenId.
    /// </summary>
    private List<PrecheckRecordModel> _source;
    /// <summary>
    /// -1 until a long press records the tapped row; the action item refuses to act while it is -1.
    /// </summary>
    private int _actionModePosition = -1;
    /// <summary>
    /// Line chosen by long press. Closing the action mode leaves it set, which lets replace mode
    /// delete it after the search dialog; a plain row tap clears it.
    /// </summary>
    private PrecheckRecordModel SelectedRecord { get; set; }
    private TextView _noRecords;
    private AndroidX.AppCompat.Widget.Toolbar _toolbar;
    private AndroidX.AppCompat.Widget.AppCompatButton _scanButton;
    private ImageButton _searchButton;
    private EditText _barcodeEdit;
    /// <summary>
    /// Replaced in OnCreate by the record loaded from the database.
    /// </summary>
    private PrecheckModel _document = new PrecheckModel();
    private TextView _totalPriceTextView;
    private LinearLayout _bottomLayout;
    /// <summary>
    /// Product list for the search dialog, fetched on first search and reused while non-empty.
    /// </summary>
    private List<Nomen> _nomens = new List<Nomen>();
    private IConfiguration _configuration;
    /// <summary>
    /// Set when "replace" is chosen for an order line. The next scanned or picked item then removes
    /// SelectedRecord. Closing the search dialog without a pick ends it.
    /// </summary>
    private bool _replaceMode;

    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);
      SetContentView(Resource.Layout.Precheck);

      _toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
      _noRecords = FindViewById<TextView>(Resource.Id.noRecords);
      _listView = FindViewById<ListView>(Resource.Id.listView);

      SetSupportActionBar(_toolbar);
      SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_close_24);
      SupportActionBar.SetDisplayHomeAsUpEnabled(true);

      _listView.ItemLongClick += ListViewItemLongClick;
      _listView.ItemClick += ListViewItemClick;

      _scanButton = FindViewById<AndroidX.AppCompat.Widget.AppCompatButton>(Resource.Id.scanButton);
      _searchButton = FindViewById<ImageButton>(Resource.Id.searchButton);
      _searchButton.Click += SearchButtonClick;
      _scanButton.Click += ScanButtonClick;
      _barcodeEdit = FindViewById<EditText>(Resource.Id.barcodeEdit);

      _bottomLayout = FindViewById<LinearLayout>(Resource.Id.bottomLayout);
      _totalPriceTextView = FindViewById<TextView>(Resource.Id.totalPriceTextView);
      _configuration = TinyIoCContainer.Current.Resolve<IConfiguration>();

      // The id from the intent, 0 if absent, is used only to load the document; the loaded record
      // then replaces this placeholder object.
      _document.Id = Intent.GetIntExtra("DocumentId", 0);
      _document = _dataAccess.GetPrecheckById(_document.Id);
      // Orders are titled by their Code, bills by their database Id.
      SupportActionBar.Title = _document.PrecheckType == PrecheckType.Order ? "Замовлення #" + _document.Code : string.Format("Чек #{0}", _document.Id);

      // With a Bluetooth scanner the code arrives as typed text, so the field is shown, focused
      // and watched by OnTextChanged; otherwise it is hidden and the camera button is the input.
      if(_configuration.BluetoothScan)
      {
        _bottomLayout.Visibility = ViewStates.Visible;
        _barcodeEdit.RequestFocus();
        _barcodeEdit.AddTextChangedListener(this);
        
      }
      else
      {
        _bottomLayout.Visibility = ViewStates.Gone;
      }
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      switch(item.ItemId)
      {
        // The toolbar's close icon ends the screen.
        case Android.Resource.Id.Home:
          Finish();
          return true;

        case Resource.Id.help:
          // Opens the tutorial screen, naming the layout it should show.
          var viewIntent = new Intent(this, typeof(TutorialActivity));
          viewIntent.PutExtra("LayoutName", "Tutorial_PriceRecord");
          StartActivity(viewIntent);
          return true;

        default:
          return base.OnOptionsItemSelected(item);
      }
    }

    public override bool OnPrepareOptionsMenu(IMenu menu)
    {
      // Cleared first so repeated preparation does not add the help item twice.
      menu.Clear();
      MenuInflater.Inflate(Resource.Menu.menu_with_help, menu);
      return base.OnPrepareOptionsMenu(menu);
    }

    public void RefreshDataSource()
    {
      _source = _dataAccess.GetPrecheckRecordsById(_document.Id);
      // Sorts untouched lines first, partly prepared next and completed last, since false sorts
      // before true and the two flags never both hold.
      _source = _source.OrderBy(r => r.Completed).ThenBy(x => x.NotCompleted).ToList();

      // In an order, a line with no ordered count was added on the spot, so it is marked External
      // for its own highlight.
      foreach(var r in _source.Where(r => r.OrderedCount == 0 && _document.PrecheckType == PrecheckType.Order))
        r.External = true;

      // Sum of price times prepared count over all lines; for example 2 × 12.50 plus 1.234 × 100
      // gives 148.40, formatted in the current culture.
      _totalPriceTextView.Text = "Сума: " + _source.Sum(item => item.Price * item.PreparedCount).ToString("N2") + " грн";

      // A new adapter each time, so every row is rebuilt from the reloaded list.
      _listView.Adapter = new PrecheckRecordsAdapter(this, _source, _document.PrecheckType);
      _noRecords.Visibility = _source.Count > 0 ? ViewStates.Invisible : ViewStates.Visible;
    }

    private void ListViewItemClick(object sender, AdapterView.ItemClickEventArgs e)
    {
      // While a long-press selection exists, a tap only ends it; otherwise it opens the count
      // dialog for the tapped line, replacing its count.
      if(SelectedRecord != null)
      {
        CloseActionMode();
        SelectedRecord = null;
      }
      else
      {
        ShowEditRecDialog(_source[e.Position], true);
      }
      // The row is unchecked either way so it loses the selection highlight.
      _listView.SetItemChecked(e.Position, false);
    }

    /// <summary>
    /// Opens the ZXing camera scanner with the torch on and returns the result's string form, or an
    /// empty string when there is no result.
    /// </summary>
    private async Task<string> ScanAsync()
    {
      var scanner = new MobileBarcodeScanner();

      //handle torch button
      if(!scanner.IsTorchOn)
        scanner.Torch(true);

      scanner.TopText = "Наведіть камеру на штрих-код";
      scanner.CancelButtonText = "Не вдалося просканувати штрих-код";
      scanner.FlashButtonText = "Спалах";

      var result = await scanner.Scan();

      if(result == null) return "";
      return result + "";

    }

    private async void ScanButtonClick(object sender, EventArgs e)
    {
      // With Bluetooth scanning, input comes through the text field, so the camera button does
      // nothing.
      if(!_configuration.BluetoothScan)
        ScanNomen(await ScanAsync());
    }
    
    /// <summary>
    /// Resolves a scanned code to a product and adds it to the document. Codes of 7 to 13
    /// characters are barcodes, weighed ones decoded from their digits; shorter or longer ones are
    /// matched as product codes. An unmatched code shows the not-found message.
    /// </summary>
    public void ScanNomen(string barcode)
    {
      var isWeightBarcode = false;
      // Empty input, such as a scan with no result, does nothing.
      if (string.IsNullOrEmpty(barcode)) return;

      var precheckRecord = new PrecheckRecordModel
      {
        PrecheckId = _document.Id
      };

      var command = _dataAccess.DbConnection.CreateCommand();

      if(barcode.Length <= 13 && barcode.Length > 6)
      {
        // Prefixes 22 and 28 mark weighed goods in a code of 12 or 13 digits. The first 6 digits
        // are the product code and digits 8–12 are the weight in grams. For "2200123012345", the
        // code is 220012 and the count is 01234 / 1000 = 1.234. Shorter codes are plain barcodes.
        if(barcode.Length > 11 && (barcode.Substring(0, 2) == "22" || barcode.Substring(0, 2) == "28"))
        {
          precheckRecord.NomenCode = Convert.ToInt32(barcode.Substring(0, 6));
          precheckRecord.PreparedCount = System.Math.Round((Convert.ToDouble(barcode.Substring(7, 5)) / 1000), 3);
          command.CommandText = "select nomens.w3_nomen_id, nomens.nomen_id as nomen_id, nomen_code, nomen_name from nomens where nomen_code = @nomen_code";
          command.Parameters.AddWithValue("@nomen_code", precheckRecord.NomenCode);
          isWeightBarcode = true;
        }
        else
        {
          command.CommandText = "select nomens.w3_nomen_id, nomens.nomen_id as nomen_id, nomen_code, nomen_name from nomens, barcodes where code = @barcode and nomens.nomen_id = barcodes.nomen_id";
          command.Parameters.AddWithValue("@barcode", barcode);
        }
      }
      else
      {
        // For example "12345" is compared with nomen_code directly, with no barcode lookup.
        command.CommandText = "select nomens.w3_nomen_id, nomens.nomen_id as nomen_id, nomen_code, nomen_name from nomens where nomen_code = @nomen_code";
        command.Parameters.AddWithValue("@nomen_code", barcode);
      }

      var nomenFinded = false;
      var reader = command.ExecuteReader();

      // If several rows match, the last one read wins; no rows leave nomenFinded false.
      while(reader.Read())
      {
        precheckRecord.NomenCode = Convert.ToInt32(reader["nomen_code"].ToString());
        precheckRecord.W3NomenId = Convert.ToInt32(reader["w3_nomen_id"].ToString());
        precheckRecord.Name = reader["nomen_name"].ToString();
        nomenFinded = true;
      }

      reader.Close();

      if(nomenFinded)
      {
        // The beep plays only for camera scans with ScanSound on; the player releases itself when
        // it finishes.
        if(!_configuration.BluetoothScan && _configuration.ScanSound)
        {
          var mPlayer = new MediaPlayer();
          mPlayer.Completion += (s, e) => mPlayer.Release();
          mPlayer.SetDataSource(_configuration.FullPathScannerSound);
          mPlayer.Prepare();
          mPlayer.Start();
        }

        // An item already on the document reuses its line instead of getting a second one; a
        // scanned weight is added to that line's count.
        var precheckRecordFromDB = _source.Where(r => r.W3NomenId == precheckRecord.W3NomenId).FirstOrDefault();

        if(precheckRecordFromDB == null)
        {
          // The record passed here has PreparedCount equal to the scanned weight, or 0 for a plain
          // code, and takes the returned id.
          precheckRecord.Id = _dataAccess.CreatePrecheckRecord(precheckRecord);
        }
        else
        {
          precheckRecordFromDB.PreparedCount += precheckRecord.PreparedCount;
          precheckRecord = precheckRecordFromDB;
        }

        // The line chosen for replacement is removed only after the new item has been found and
        // added.
        if(_replaceMode)
        {
          _dataAccess.DeletePrecheckRecordById(SelectedRecord.Id);
          _replaceMode = false;
          SelectedRecord = null;
        }

        if (_document.PrecheckType == PrecheckType.Bill)
        {
          // A weighed scan already put its weight into PreparedCount, so only plain codes add one
          // unit: a line at 2 becomes 3, while 1.5 plus a scanned 0.75 becomes 2.25.
          var unitsToAdd = isWeightBarcode == true ? 0 : 1;
          _dataAccess.UpdatePrecheckRecordPreparedCount(precheckRecord.Id, precheckRecord.PreparedCount + unitsToAdd);
          RefreshDataSource();
        }
        else if (_document.PrecheckType == PrecheckType.Order)
        {
          // The order dialog opens in edit mode, prefilled with the line's count, including any
          // scanned weight, or 1 when it is 0; the entered value replaces the count.
          RefreshDataSource();
          ShowEditRecDialog(precheckRecord, true);
        }
      }
      else
      {
        ShowNotFound();
      }
      // Any long-press action mode ends after each scan, found or not.
      CloseActionMode();
    }

    private void SearchButtonClick(object sender, EventArgs e)
    {
      SearchNomen();
    }

    private void SearchNomen()
    {

      // An empty result leaves the cache empty, so the next search fetches again.
      if (!_nomens.Any()) _nomens = _businessLogicLayer.GetNomens();

      var nomensAdapter = new NomensAdapter(this, _nomens);
      var layout = LayoutInflater.From(this).Inflate(Resource.Layout.ProductSearch, null);

      var searchInput = layout.FindViewById<EditText>(Resource.Id.search_input);
      searchInput.SetMaxLines(1);
      searchInput.SetSingleLine(true);
      // Every keystroke refilters; the empty filter applied before showing lists all products.
      searchInput.TextChanged += (sender, e) => nomensAdapter.Filter.InvokeFilter(e.Text + "");

      var listView = layout.FindViewById<ListView>(Resource.Id.search_list_view);

      nomensAdapter.Filter.InvokeFilter("");
      listView.Adapter =nomensAdapter;

      var alertBuilder = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
      alertBuilder.SetView(layout);
      // Closing by button or by cancelling ends replace mode, so the selected line is kept.
      alertBuilder.SetCancelable(true).SetNegativeButton("Закрити", (c, e) =>{ _replaceMode = false; alertBuilder.Dispose();});

      var searchAlertDialog = alertBuilder.Create();
      searchAlertDialog.CancelEvent += (sender, e) => _replaceMode = false;

      listView.ItemClick += (sender, e) =>
      {
        searchAlertDialog.Dismiss();
        // MatchItems holds the filtered results, so the tapped position indexes those, not the
        // full list.
        var nomen = nomensAdapter.MatchItems[e.Position];

        // A picked item starts at zero counts; a bill then saves a new line as 1, and the order
        // dialog prefills 1.
        var precheckRecord = new PrecheckRecordModel
        {
          Name = nomen.Name,
          W3NomenId = nomen.W3NomenId,
          NomenCode = nomen.Code,
          OrderedCount = 0,
          PreparedCount = 0,
          PrecheckId = _document.Id,
          SiName = nomen.SiName
        };

        // A product already on the document reuses its line, so a bill pick adds one to its count.
        var precheckRecordFromDb = _source.Where(r => r.W3NomenId == precheckRecord.W3NomenId).FirstOrDefault();

        if (precheckRecordFromDb == null)
        {
          precheckRecord.Id = _dataAccess.CreatePrecheckRecord(precheckRecord);
        }
        else
        {
          precheckRecord = precheckRecordFromDb;
        }

        if (_replaceMode)
        {
          _dataAccess.DeletePrecheckRecordById(SelectedRecord.Id);
          _replaceMode = false;
          SelectedRecord = null;
        }

        if (_document.PrecheckType == PrecheckType.Bill)
        {
          _dataAccess.UpdatePrecheckRecordPreparedCount(precheckRecord.Id, precheckRecord.PreparedCount + 1);
          RefreshDataSource();
        }
        else if (_document.PrecheckType == PrecheckType.Order)
        {
          RefreshDataSource();
          ShowEditRecDialog(precheckRecord, true);
        }
      };

      searchAlertDialog.Show();
      // The action mode closes once the dialog is shown; SelectedRecord stays set for replace
      // mode.
      CloseActionMode();
    }

    private void ListViewItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
    {
      // One selection at a time; a long press during an action mode is ignored.
      if(_actionMode != null) return;

      _actionModePosition = e.Position;
      e.View.SetBackgroundColor(Android.Graphics.Color.ParseColor("#E0E0E0"));
      _listView.SetItemChecked(e.Position, true);
      SelectedRecord = _source[e.Position];
      // This activity is the callback, so OnCreateActionMode builds the menu.
      _actionMode = StartActionMode(this);
      _actionMode.Title = "Вибрано 1";
    }

    private void CloseActionMode()
    {
      if(_actionMode != null)
      {
        _actionMode.Finish();
        _actionMode = null;
      }
    }
    
    protected override void OnResume()
    {
      base.OnResume();
      RefreshDataSource();
    }

    public bool OnCreateActionMode(ActionMode mode, IMenu menu)
    {
      mode.MenuInflater.Inflate(Resource.Menu.precheck_action_menu, menu);

      // For orders the first action is retitled "Замінити", since OnActionItemClicked then
      // searches for a substitute instead of deleting.
      if(_document.PrecheckType == PrecheckType.Order)
      {
        mode.Menu.GetItem(0).SetTitle("Замінити");
      }
      return true;
    }
    
    public void OnDestroyActionMode(ActionMode mode)
    {
      _listView.ClearChoices();
      // Recreating the adapter rebuilds the rows, dropping the grey background set directly on the
      // long-pressed view.
      _listView.Adapter = new PrecheckRecordsAdapter(this, _source, _document.PrecheckType);
      _actionMode = null;
    }

    public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
    {
      // The menu needs no change after creation.
      return false;
    }

    public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
    {
      switch(item.ItemId)
      {
        // In a bill this asks to delete the selected line; in an order it enters replace mode and
        // opens the search, where the next pick or scan removes the line.
        case Resource.Id.menu_delete:
          //Удалить позицию
          if(_actionModePosition == -1)
            return false;

          if (_document.PrecheckType == PrecheckType.Order)
          {
            _replaceMode = true;
            SearchNomen();
          }
          else if (_document.PrecheckType == PrecheckType.Bill)
          {
            ShowDeleteDialog();
            break;
          }
          break;
      }
      // Returning false leaves the action mode open; confirming the delete or opening the search
      // closes it.
      return false;
    }

    private void ShowDeleteDialog()
    {
      var deleteAlert = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
      deleteAlert.SetMessage("Видалити вибрані записи?");
      deleteAlert.SetPositiveButton("Так", (senderAlert, args) =>
      {
        // Deletes the long-pressed line, then ends the selection and reloads; answering no changes
        // nothing and leaves the action mode open.
        _dataAccess.DeletePrecheckRecordById(SelectedRecord.Id);
        CloseActionMode();
        RefreshDataSource();
      });
      deleteAlert.SetNegativeButton("Ні", (senderAlert, args) =>{});

      deleteAlert.Create().Show();
    }

    /// <summary>
    /// Shows a count dialog for one line. With editMode the entered count replaces the line's
    /// count; without it the entry is added to it. Each call in this class passes true.
    /// </summary>
    private async void ShowEditRecDialog(PrecheckRecordModel precheckRecord, bool editMode)
    {
      // The await returns control to the caller, which finishes, for example closing the action
      // mode, before the dialog is built.
      await Task.Delay(10);

      var layout = LayoutInflater.From(this).Inflate(Resource.Layout.PrecheckRecordInput, null);
      var alertbuilder = new AndroidX.AppCompat.App.AlertDialog.Builder(this);

      alertbuilder.SetView(layout);
      var edtName = layout.FindViewById<TextView>(Resource.Id.edtName);
      var edtOrderedCount = layout.FindViewById<TextView>(Resource.Id.edtOrderedCount);
      var PreparedCountEdit = layout.FindViewById<EditText>(Resource.Id.countEdit);

      edtName.Text = precheckRecord.Name;

      // The ordered amount shows only when the line has one, so bill lines and added order lines
      // hide it.
      if(precheckRecord.OrderedCount > 0)
      {
        edtOrderedCount.Visibility = ViewStates.Visible;
        edtOrderedCount.Text = "Замовлено: " + precheckRecord.OrderedCount;
      }

      if (editMode)
      {
        PreparedCountEdit.Text = (precheckRecord.PreparedCount > 0) ? precheckRecord.PreparedCount.ToString() : "1";
      }
      else
      {
        PreparedCountEdit.Text = "1";
      }
        
      // Not cancelable, so only the two buttons close the dialog.
      alertbuilder.SetCancelable(false)
        .SetPositiveButton("Зберегти", (c, e) =>
        {
          // The comma is turned into a dot so "1,5" and "1.5" both parse, whatever the device's
          // culture. Text that does not parse saves as 0.
          double preparedCount = double.TryParse(PreparedCountEdit.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out preparedCount) ? preparedCount : 0;
          // For a line at 1.5 with 2 entered, edit mode saves 2; otherwise 3.5.
          var newCount = editMode ? preparedCount : precheckRecord.PreparedCount + preparedCount;
          _dataAccess.UpdatePrecheckRecordPreparedCount(precheckRecord.Id, newCount);
          RefreshDataSource();
        }).SetNegativeButton("Скасувати", (c, e) => { alertbuilder.Dispose(); });

      var alert = alertbuilder.Create();
      alert.Show();
      // Shows the keyboard at once; with select-all on focus, typing replaces the prefilled count.
      alert.Window.SetSoftInputMode(SoftInput.StateVisible);

      PreparedCountEdit.SetSelectAllOnFocus(true);
      PreparedCountEdit.RequestFocus();
    }
    /// <summary>
    /// Of the text watcher methods, only OnTextChanged does work.
    /// </summary>
    public void AfterTextChanged(IEditable s)
    {
      
    }

    public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
    {
    }

    public void OnTextChanged(ICharSequence s, int start, int before, int count)
    {
      // A Bluetooth scanner types the code followed by a line break. At 6 or more characters
      // ending in Environment.NewLine, the last character is dropped and the rest scanned, so
      // "1234567" plus the break gives "1234567". Clearing the field fires this again with empty
      // text, which is too short to act on.
      if(s.ToString().Length >= 6 && s.ToString().Substring(s.ToString().Length - 1) == System.Environment.NewLine)
      {
        var barcode = s.ToString().Substring(0, s.ToString().Length - 1);
        _barcodeEdit.Text = null;
        ScanNomen(barcode);
      }
    }
  }
}
