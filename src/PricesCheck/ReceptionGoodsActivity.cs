/*
 * Lists reception goods documents and routes to the editor. Tapping a row opens
 * EditReceptionGoodsActivity with that row's LocalDocID, and the floating button opens it with 0
 * for a new document. A long press starts an action mode with delete and close actions, each
 * confirmed in a dialog that calls DataAccess and then reloads. actionMode, actionModePosition and
 * SelectedItem carry the chosen row between the click handlers and the ActionMode callbacks, and
 * RefreshDic reloads the list on every resume and on pull-to-refresh.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.FloatingActionButton;
using Microsoft.AppCenter.Crashes;
using PricesCheck.BLL;
using PricesCheck.Services;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace PricesCheck
{
	[Activity(Label = "Прихідні накладні")]
	public class ReceptionGoodsActivity : PricesCheck.UIL.BaseActivity, ActionMode.ICallback
	{

		/// <summary>
		/// -1 means no row has been chosen; OnActionItemClicked ignores actions until a long press
		/// sets it.
		/// </summary>
		int actionModePosition = -1;
		ListView ReceptionGoodsListView;
		List<ReceptionGoods> ReceptionGoodsList;
		ActionMode actionMode;
		View SelectedItem;
		AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout refresher;
		FloatingActionButton FAB;
		Toolbar MainToolbar;
		BusinessLogicLayer logicLayer;
		DataAccess _dataAccess;
		TextView NoRecords;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.ReceptionGoods);
			MainToolbar = FindViewById<Toolbar>(Resource.Id.my_toolbar);
			SetSupportActionBar(MainToolbar);
			SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.material_arrow_left);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			SupportActionBar.Title = "Прихідні накладні";
			FAB = FindViewById<FloatingActionButton>(Resource.Id.floatingActionButtonRC);

			ReceptionGoodsListView = FindViewById<ListView>(Resource.Id.listViewReceptionGoods);
			refresher = FindViewById<AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout>(Resource.Id.pullToRefresh);
			NoRecords = FindViewById<TextView>(Resource.Id.textViewNoRecords);
			logicLayer = new BusinessLogicLayer();
			_dataAccess = new DataAccess();
			refresher.Refresh += async (object c, EventArgs e) =>
			{
				// While a row is in action mode the refresh is dropped, leaving the list that
				// actionModePosition indexes unchanged.
				if (actionMode != null)
				{
					refresher.Refreshing = false;
					return;
				}
				else
				{
					await RefreshDic();
					refresher.Refreshing = false;
				}
			};

			ReceptionGoodsListView.ItemLongClick += (sender, e) =>
			{
				if (actionMode != null)
				{
					return;
				}
				else
				{
					// Position, view and checked state are set before StartActionMode, because
					// OnCreateActionMode reads the document at actionModePosition.
					actionModePosition = e.Position;
					e.View.SetBackgroundColor(Android.Graphics.Color.LightGray);
					SelectedItem = e.View;
					ReceptionGoodsListView.SetItemChecked(e.Position, true);
					actionMode = StartActionMode(this);

				}
			};

			ReceptionGoodsListView.ItemClick += (sender, e) =>
			{
				// A tap during action mode only cancels it and clears the highlight; it does not
				// open the document.
				if (actionMode != null)
				{
					CloseActionMode();

					if (SelectedItem != null)
						SelectedItem.SetBackgroundColor(Android.Graphics.Color.Transparent);
					e.View.SetBackgroundColor(Android.Graphics.Color.Transparent);
				}
				else
				{
					var intent = new Intent(this, typeof(EditReceptionGoodsActivity));
					intent.PutExtra("DocumentID", ReceptionGoodsList[e.Position].LocalDocID);
					StartActivity(intent);
				}
			};

			FAB.Click += (c, e) =>
			{
				var intent = new Intent(this, typeof(EditReceptionGoodsActivity));
				intent.PutExtra("DocumentID", 0);
				StartActivity(intent);
			};
		}

		/// <summary>
		/// The menu is cleared before inflating, so repeated preparations do not stack Help
		/// entries.
		/// </summary>
		public override bool OnPrepareOptionsMenu(IMenu menu)
		{
			menu.Clear();
			MenuInflater.Inflate(Resource.Menu.Help, menu);
			return base.OnPrepareOptionsMenu(menu);
		}

		protected override async void OnResume()
		{
			base.OnResume();
			// Reloading here also picks up documents created or changed in
			// EditReceptionGoodsActivity once the user returns.
			await RefreshDic();
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{

			switch (item.ItemId)
			{
				case Android.Resource.Id.Home:
					Finish();
					return true;

				case Resource.Id.action_help:
					var intent = new Intent(this, typeof(TutorialActivity));
					intent.PutExtra("LayoutName", "Tutorial_PriceDocuments");
					this.StartActivity(intent);

					return true;

				default:
					return base.OnOptionsItemSelected(item);
			}
		}

		public async System.Threading.Tasks.Task RefreshDic()
		{
			// A new adapter is built over the fresh list each time, and the empty-state text is
			// visible only when it has no rows.
			ReceptionGoodsList = await logicLayer.GetReceptionGoodsAsync();
			ReceptionGoodsListView.Adapter = new ReceptionGoodsAdapter(this, ReceptionGoodsList);
			if (ReceptionGoodsListView.Adapter.Count != 0)
			{
				NoRecords.Visibility = ViewStates.Invisible;
			}
			else
			{
				NoRecords.Visibility = ViewStates.Visible;
			}
		}
		private void CloseActionMode()
		{
			if (actionMode != null)
			{
				// Finish triggers OnDestroyActionMode, which also nulls actionMode and clears the
				// row highlight.
				actionMode.Finish();
				actionMode = null;
			}
		}

		public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
		{
			if (actionModePosition == -1)
				return false;
			if (item.ItemId == Resource.Id.removeC)
			{
			ShowDeleteDialog(actionModePosition);
			}
			if (item.ItemId == Resource.Id.fixC)
			{
				ShowFixDialog(actionModePosition);
			}
			return true;
		}

		public void ShowDeleteDialog(int position)
		{
			AndroidX.AppCompat.App.AlertDialog.Builder alert = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
			alert.SetMessage("Видалити \"Документ №" + ReceptionGoodsList[position].InvoiceNum + "\"?");
			alert.SetPositiveButton("Так", async (senderAlert, args) =>
			{
				// The document is looked up by position when the user confirms; a failed delete
				// leaves the action mode and list as they were.
				var deleteSucceeded = await _dataAccess.DeleteReceptionGoodsAsync(ReceptionGoodsList[position].LocalDocID);
				if (deleteSucceeded)
				{
					CloseActionMode();
					Toast.MakeText(this, "Документ видалено", ToastLength.Long).Show();
				await RefreshDic();
			}
			});
			alert.SetNegativeButton("Ні", (senderAlert, args) =>
			{
				alert.Dispose();
			});
			AndroidX.AppCompat.App.AlertDialog dialog = alert.Create();
			dialog.Show();

		}

		public void ShowFixDialog(int position)
		{
			// Closing needs an invoice number, a client and an object; if any is missing, the
			// action mode ends with a warning toast and no dialog appears.
			if (ReceptionGoodsList[position].InvoiceNum == "" || ReceptionGoodsList[position].ClientID == 0 || ReceptionGoodsList[position].ObjectID == 0)
			{
				CloseActionMode();
				Toast.MakeText(this, "\"Документ має не заповнені реквізити. Проведення заборонено", ToastLength.Long).Show();

			}
			else 
			{
				var alert = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
				alert.SetTitle("Підтвердженя закриття");
				alert.SetMessage("Закрити \"Документ №" + ReceptionGoodsList[position].InvoiceNum + "\"? Редагування закритого документа стане недоступним!");
				alert.SetPositiveButton("Так", async (senderAlert, args) =>
				{
					// RefreshDic and the toast run only after a successful close; otherwise the
					// action mode stays open.
					var fixSucceeded = await _dataAccess.FixReceptionGoodsAsync(ReceptionGoodsList[position].LocalDocID);
					if (fixSucceeded)
					{
						CloseActionMode();
						Toast.MakeText(this, "\"Документ №" + ReceptionGoodsList[position].InvoiceNum + "\" закрито", ToastLength.Long).Show();
					await RefreshDic();
				}
				});
				alert.SetNegativeButton("Ні", (senderAlert, args) =>
				{
					alert.Dispose();
				
				});
				var dialog = alert.Create();
				dialog.Show();
			}
		}




		public bool OnCreateActionMode(ActionMode mode, IMenu menu)
		{
			// A closed document (IsClosed above 0) gets no action mode: returning false cancels
			// it, so actionMode is reset and the highlight is cleared here.
			if (ReceptionGoodsList[actionModePosition].IsClosed > 0)
			{
				actionMode = null;
				if (SelectedItem != null)
					SelectedItem.SetBackgroundColor(Android.Graphics.Color.Transparent);
				return false;
			}
			mode.MenuInflater.Inflate(Resource.Menu.RecyclerViewEvents, menu);
			return true;
		}

		public void OnDestroyActionMode(ActionMode mode)
		{
			actionMode = null;
			if (SelectedItem != null)
				SelectedItem.SetBackgroundColor(Android.Graphics.Color.Transparent);
		}

		/// <summary>
		/// Returning false tells the framework the menu was left unchanged.
		/// </summary>
		public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
		{
			return false;
		}
	}
}
