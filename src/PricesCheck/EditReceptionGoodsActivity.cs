/*
 * Portrait screen that hosts the reception goods editor. On a fresh start it places a
 * HeaderFragment, built from the "DocumentID" extra, into the fragmentReceptionGoodsHeader
 * container.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PricesCheck
{
	[Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]

	public class EditReceptionGoodsActivity : PricesCheck.UIL.BaseActivity
	{
		private FragmentTransaction _fragmentTransaction;
		private HeaderFragment _headerFragment;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.teste);
			// A recreated activity gets its header fragment back from the fragment manager.
			if (savedInstanceState != null)
				return;
			// A missing extra yields 0, which HeaderFragment treats as a request to create a new
			// document.
			_headerFragment = new HeaderFragment(Intent.GetIntExtra("DocumentID", 0));
			_fragmentTransaction = FragmentManager.BeginTransaction();
			_fragmentTransaction.Add(Resource.Id.fragmentReceptionGoodsHeader, _headerFragment);
			_fragmentTransaction.Commit();
		}
	}
}
