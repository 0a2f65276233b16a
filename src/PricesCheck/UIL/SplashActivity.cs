/*
 * Launcher screen that shows the splash theme, starts the main activity and finishes itself, so it
 * is kept out of the back stack.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace PricesCheck.UIL
{
    [Activity(Theme = "@style/MyTheme.Splash", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivity(new Intent(this, typeof(MainActivity)));
            Finish();
        }
    }
}
