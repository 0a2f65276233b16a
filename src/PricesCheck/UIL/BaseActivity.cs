/*
 * Base activity kept in portrait that offers two helpers to the screens it hosts: hiding the soft
 * keyboard and showing a short, centered custom toast saying the item was not found.
 */
using Android.App;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;

using Acr.UserDialogs;

namespace PricesCheck.UIL
{
    [Activity(Label = "MileZa", ScreenOrientation = ScreenOrientation.Portrait)]
    public class BaseActivity : AppCompatActivity
    {
        /// <summary>
        /// Метод, который видит все фрагменты.
        /// </summary>
        public void CloseKeyboard()
        {
            // Any exception is swallowed, so when no view has focus and CurrentFocus is null the
            // call simply does nothing.
            try
            {
                var inputMethodManager = (Android.Views.InputMethods.InputMethodManager)
                    GetSystemService(Android.Content.Context.InputMethodService);

                inputMethodManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
            }
            catch
            {
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public void ShowNotFound()
        {
            // The toast's look comes from the toast layout; its txtMsg view carries the fixed
            // message, which is shown for the short duration in the centre of the screen.
            View viewToast = Android.Views.LayoutInflater.From(this).Inflate(Resource.Layout.toast, FindViewById<ViewGroup>(Resource.Id.llToast));

            var txtMsg = (TextView)viewToast.FindViewById(Resource.Id.txtMsg);
            txtMsg.Text = "Товар не знайдено";

            var toast = new Toast(this);
            toast.SetGravity(Android.Views.GravityFlags.Center, 0, 0);
            toast.Duration = ToastLength.Short;
            toast.View = viewToast;
            toast.Show();
        }
    }
}
