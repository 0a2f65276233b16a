/*
 * Settings screen: it shows a toolbar with a back arrow and a title, then fills its container with
 * an FSettings fragment. The options menu either closes the screen or opens TutorialActivity with
 * the layout name "Tutorial_Settings".
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace PricesCheck.UIL
{
    [Activity(Label = "")]
	public class ASettings:BaseActivity
	{
		private FragmentTransaction _fragmentTransaction;
		private Toolbar _settingsToolbar;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.ASettings);
			_settingsToolbar = FindViewById<Toolbar>(Resource.Id.ls_toolbar);
			SetSupportActionBar(_settingsToolbar);
			SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_action_arrow_left_alt);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			SupportActionBar.Title = "Налаштування";

			// Replace swaps out whatever fragment the container already holds, including one
			// restored after recreation, so a single FSettings is shown.
			_fragmentTransaction = SupportFragmentManager.BeginTransaction();
			_fragmentTransaction.Replace(Resource.Id.fragmentContainer, new FSettings());
			_fragmentTransaction.Commit();
		}

		public override bool OnPrepareOptionsMenu(IMenu menu)
		{
			// Clearing the menu before inflating keeps its items from being added again each time
			// the menu is prepared.
			menu.Clear();
			MenuInflater.Inflate(Resource.Menu.defaultmenu, menu);
			return base.OnPrepareOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case global::Android.Resource.Id.Home: //This is stock Android ID.  No need to declare one in Ids.xml
                    Finish();
					return true;
				// This item opens the settings tutorial; it does not close the activity.
				case Resource.Id.exitMenuItem:
                    Intent intent = new Intent(this, typeof(TutorialActivity));
                    intent.PutExtra("LayoutName", "Tutorial_Settings");
                    StartActivity(intent);
                    return true;
			}

			return base.OnOptionsItemSelected(item);
		}
	}
}
