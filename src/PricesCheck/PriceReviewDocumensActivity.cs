/*
 * Lists price-review documents that BusinessLogicLayer loads asynchronously and lets the user
 * open, create, delete or close them. RefreshDic runs on every OnResume and after each successful
 * delete or close, and replaces PriceReviewsList and the adapter together. A long press records
 * actionModePosition and starts a contextual action mode, which OnCreateActionMode refuses for
 * documents already closed. Its menu items open confirmation dialogs that call DataAccess and then
 * reload the list. While the mode is open a plain tap only cancels the selection; otherwise a tap
 * opens EditPriceDocumentActivity with the document's LocalPricereviewID.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using AndroidX.AppCompat.App;
using PricesCheck.BLL;
using PricesCheck.UIL;

namespace PricesCheck
{
    [Activity(Label = "Перевірка цінників", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class PriceReviewDocumensActivity : BaseActivity, ActionMode.ICallback
    {
        ListView PriceReviewsListView;        
        /// <summary>
        /// Replaced on each RefreshDic; the list positions, actionModePosition and the dialogs all
        /// index into it.
        /// </summary>
        List<PriceReview> PriceReviewsList;
        ActionMode actionMode;                
        View SelectedItem;
        /// <summary>
        /// Stays -1 until the first long press, and OnActionItemClicked does nothing while it is
        /// -1.
        /// </summary>
        int actionModePosition = -1;
        Google.Android.Material.FloatingActionButton.FloatingActionButton FAB;
        Toolbar MainToolbar;
        BLL.BusinessLogicLayer logicLayer;
        DataAccess _dataAccess;
        TextView NoRecords;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.price_documents_activity);

            MainToolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(MainToolbar);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.Left_Arrow);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = "Перевірка цінників";

            FAB = FindViewById<Google.Android.Material.FloatingActionButton.FloatingActionButton>(Resource.Id.FAB_NewDocument);
            PriceReviewsListView = FindViewById<ListView>(Resource.Id.PriceReviewsListView);
            NoRecords = FindViewById<TextView>(Resource.Id.NoRecords);

            ShowTutorial();

            // Created in OnCreate so it is ready before OnResume, which runs later and calls
            // RefreshDic.
            logicLayer = new BLL.BusinessLogicLayer();
            _dataAccess = new DataAccess();

            PriceReviewsListView.ItemLongClick += (sender, e) =>
            {
                // A second long press is ignored while a selection is already active.
                if (actionMode != null)
                    return;
                actionModePosition = e.Position;
                e.View.SetBackgroundColor(Color.LightGray);
                SelectedItem = e.View;
                PriceReviewsListView.SetItemChecked(e.Position, true);
                // StartActionMode calls OnCreateActionMode, which may refuse the mode for a closed
                // document.
                actionMode = StartActionMode(this);
            };

            PriceReviewsListView.ItemClick += (sender, e) =>
            {
                if (actionMode != null)
                {
                    CloseActionMode();
                    if (SelectedItem != null)
                        SelectedItem.SetBackgroundColor(Color.Transparent);
                    e.View.SetBackgroundColor(Color.Transparent);
                    return;
                }
                var documentPage = new Intent(this, typeof(EditPriceDocumentActivity));
                // The position indexes the list that RefreshDic loaded last, so the adapter and
                // PriceReviewsList must always be replaced together.
                documentPage.PutExtra("DocumentID", PriceReviewsList[e.Position].LocalPricereviewID);
                StartActivity(documentPage);
            };
            FAB.Click += (c, e) => {
                // создание нового документа
                var document = new Document();
                var newDocumentPage = new Intent(this, typeof(EditPriceDocumentActivity));
                // The editor gets the ID of a freshly constructed Document rather than one picked
                // from the list.
                newDocumentPage.PutExtra("DocumentID", document.ID);
                StartActivity(newDocumentPage);
            };
        }

        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            menu.Clear();
            MenuInflater.Inflate(Resource.Menu.main_menu_price_documents, menu);
            return base.OnPrepareOptionsMenu(menu);
        }

        void ShowTutorial()
        {
        }

        protected override async void OnResume()
        {
            base.OnResume();
            // The list is rebuilt after the load completes, so rows reflect edits made in
            // EditPriceDocumentActivity.
            await RefreshDic();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    return true;

                case Resource.Id.ManualPricereviews:
                    var tutorialActivity = new Intent(this, typeof(TutorialActivity));
                    tutorialActivity.PutExtra("LayoutName", "Tutorial_PriceDocuments");
                    StartActivity(tutorialActivity);
                    return true;          

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        public async System.Threading.Tasks.Task RefreshDic()
        {
            PriceReviewsList = await logicLayer.GetPriceReviewDocumensAsync();
            PriceReviewsListView.Adapter = new PriceDocumensAdapter(this, PriceReviewsList);

            // The empty-state label shows only when the loaded list has no documents.
            if (PriceReviewsListView.Adapter.Count != 0)
                NoRecords.Visibility = ViewStates.Invisible;
            else
                NoRecords.Visibility = ViewStates.Visible;
        }              

        void CloseActionMode()
        {
            if (actionMode != null)
            {
                actionMode.Finish();
                actionMode = null;
            }
        }
        

        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            if (actionModePosition == -1)
                return false;

            // The two checks are independent, and any other item falls through to return true
            // without doing anything.
            if (item.ItemId == Resource.Id.menuClearDictionary)
            {
                ShowDeleteDialog(actionModePosition);
            }

            if (item.ItemId == Resource.Id.menuEditDictionary)
            {
                ShowFixDialog(actionModePosition);
            }
            return true;
        }

        public void ShowDeleteDialog(int position)
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetMessage("Видалити \"Документ №" + PriceReviewsList[position].LocalPricereviewID.ToString() + "\"?");
            alert.SetPositiveButton("Так", async (senderAlert, args) =>
            {
                // The action mode is closed and the list reloaded only if the delete reports
                // success.
                if (await _dataAccess.DeletePriceReviewAsync(PriceReviewsList[position].LocalPricereviewID))
                {
                    CloseActionMode();
                    // This reads PriceReviewsList at the old position before RefreshDic replaces
                    // it, so the toast names the deleted document.
                    Toast.MakeText(this, "\"Документ №" + PriceReviewsList[position].LocalPricereviewID.ToString() + "\" видалено", ToastLength.Long).Show();
                    await RefreshDic();
                }
            });
            alert.SetNegativeButton("Ні", (senderAlert, args) =>
            {                
                alert.Dispose();
            });
            Dialog dialog = alert.Create();           
            dialog.Show();
        }

        /// <summary>
        /// Closing is one-way: once IsClosed is set, OnCreateActionMode refuses the action mode for
        /// that row, so it cannot be deleted or closed again from this screen.
        /// </summary>
        public void ShowFixDialog(int position)
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetTitle("Підтвердженя закриття");
            alert.SetMessage("Закрити \"Документ №" + PriceReviewsList[position].LocalPricereviewID.ToString() + "\"? Редагування закритого документа стане недоступним!");
            alert.SetPositiveButton("Так", async (senderAlert, args) =>
            {
                // Works like the delete flow: the mode is closed, a toast is shown and the list
                // reloaded only when the call reports success.
                if (await _dataAccess.FixPriceReviewAsync(PriceReviewsList[position].LocalPricereviewID))
                {
                    CloseActionMode();
                    Toast.MakeText(this, "\"Документ №" + PriceReviewsList[position].LocalPricereviewID.ToString() + "\" закрито", ToastLength.Long).Show();
                    await RefreshDic();
                }
            });
            alert.SetNegativeButton("Ні", (senderAlert, args) =>
            {               
                alert.Dispose();
            });
            Dialog dialog = alert.Create();            
            dialog.Show();
        }

        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            // Returning false for a closed document aborts the action mode, so the highlight set
            // by the long press is cleared here.
            if (PriceReviewsList[actionModePosition].IsClosed > 0)
            {
                actionMode = null;
                if (SelectedItem != null)
                    SelectedItem.SetBackgroundColor(Color.Transparent);
                return false;
            }
            mode.MenuInflater.Inflate(Resource.Menu.action_menu, menu);
            return true;
        }

        public void OnDestroyActionMode(ActionMode mode)
        {
            actionMode = null;
            if (SelectedItem != null)
                SelectedItem.SetBackgroundColor(Color.Transparent);
        }

        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            // The menu inflated in OnCreateActionMode never changes, so nothing has to be updated.
            return false;
        }
    }
}
