/*
 * Fragment base that wires a bottom bar of scan and search buttons and routes the resulting input
 * to overridable hooks. A camera scan becomes a call to OnSearch with the barcode, as does text
 * ending in a newline reported through the text-watcher callbacks. The search button calls
 * OnShowNomenSearchDialog instead. InitializeView must run before the bar is shown or hidden,
 * since it sets the layout those methods change.
 */
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

using System;
using System.Threading.Tasks;

using AndroidX.Fragment.App;
using AndroidX.AppCompat.Widget;

using ZXing.Mobile;

namespace PricesCheck.UIL
{
    /// <summary>
    /// Base for screens with the bottom scan/search bar. Subclasses override OnSearch and
    /// OnShowNomenSearchDialog to act on input.
    /// </summary>
    public class BaseDetailedFragment : Fragment, ITextWatcher
    {
        private LinearLayout _bottomLayout;
        private AppCompatButton _scanButton;
        private ImageButton _searchButton;

        /// <summary>
        /// Expects a layoutSearch view holding btnScan and btnSearch, and that view must be a
        /// LinearLayout or the cast below throws. Each call adds the click handlers again.
        /// </summary>
        public void InitializeView(View view)
        {
            View viewSearch = view.FindViewById<View>(Resource.Id.layoutSearch);

            _scanButton = viewSearch.FindViewById<AppCompatButton>(Resource.Id.btnScan);
            _searchButton = viewSearch.FindViewById<ImageButton>(Resource.Id.btnSearch);

            _searchButton.Click += OnSearchButtonClick;
            _scanButton.Click += OnScanButtonClick;

            _bottomLayout = (LinearLayout)viewSearch;
        }

        private async Task<string> ScanBarcode()
        {
            var scanner = new MobileBarcodeScanner()
            {
                TopText = "Наведіть камеру на штрих-код",
                CancelButtonText = "Не вдалося просканувати штрих-код",
                FlashButtonText = "Спалах"
            };

            var result = await scanner.Scan();

            // A cancelled scan gives a null result and an unread code gives empty text; both
            // become an empty string.
            return string.IsNullOrEmpty(result?.Text) ? string.Empty : result.Text;
        }

        /// <summary>
        /// Same toast as the activity helper but built from the host Activity, so the fragment must
        /// be attached when this runs.
        /// </summary>
        public void ShowNotFound()
        {
            View viewToast = Android.Views.LayoutInflater.From(Activity).Inflate(Resource.Layout.toast, Activity.FindViewById<ViewGroup>(Resource.Id.llToast));

            var txtMsg = (TextView)viewToast.FindViewById(Resource.Id.txtMsg);
            txtMsg.Text = "Товар не знайдено";

            var toast = new Toast(Activity);
            toast.SetGravity(Android.Views.GravityFlags.Center, 0, 0);
            toast.Duration = ToastLength.Short;
            toast.View = viewToast;
            toast.Show();
        }

        public void ShowBottomSearchBar()
        {
            _bottomLayout.Visibility = ViewStates.Visible;
        }

        public void HideBottomSearchBar()
        {
            _bottomLayout.Visibility = ViewStates.Gone;
        }

        public virtual void OnSearch(string text)
        {
        }

        public virtual void OnShowNomenSearchDialog()
        {
        }

        private async void OnScanButtonClick(object sender, EventArgs e)
        {
            var barcode = await ScanBarcode();

            // Empty means nothing was scanned, so no search runs.
            if (string.IsNullOrEmpty(barcode))
            {
                return;
            }

            OnSearch(barcode);
        }

        private void OnSearchButtonClick(object sender, EventArgs e)
        {
            OnShowNomenSearchDialog();
        }

        #region Realization TextWatherInterface

        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            //Пришлось добавить это для проверки штрих-кода, потому что если так отсканировать в поиске,
            //то не будет вызвано событие Enter, которое посылает штрих-код.
            var barcode = s.ToString();

            // Only input of at least six characters ending in a line break counts, and on Android
            // the line break is a single character. For example "482001\n" (7 chars) yields
            // OnSearch("482001"), while "4820\n" is ignored.
            if (barcode.Length >= 6 && barcode.Substring(barcode.Length -1) == System.Environment.NewLine)
            {
                string barcodeScan = barcode.Substring(0, barcode.Length - 1);

                OnSearch(barcodeScan);
            }
        }
        #endregion
    }
}
