/*
 * Lists revision documents from the business layer and rebuilds the list on every resume and after
 * each sync. A tap acts on the document's Take value: 0 pulls it through a sync run off the UI
 * thread, 1 opens the editor, and 4 warns that it is closed. A long press records the row and
 * starts a contextual action mode, which is refused for Take 3 or 4. In that mode, deleteAction
 * asks whether to upload and close the document through a background sync. The fields actionMode,
 * actionModePosition and SelectedItem link the long press, the action mode callbacks and tap
 * handling. A second activity shows one of four help layouts, chosen by a string extra sent from
 * the options menu.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using PricesCheck.BLL;
using PricesCheck.UIL;
using MileZa.Shared.Enums;
using MileZa.Shared.Synchronization;
using System.Threading;
using MileZa.Shared;
using TinyIoC;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace PricesCheck
{
    /// <summary>
    /// The screen is locked to portrait.
    /// </summary>
    [Activity(Label = "Інвентаризація", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RevisionDocumensActivity : BaseActivity, ActionMode.ICallback
    {
        ListView _revisionsListView;
        List<Revision> _revisionsList;
        Toolbar _mainToolbar;
        BusinessLogicLayer _logicLayer;
        TextView _noRecords;
        /// <summary>
        /// Null means no contextual bar is open. The long-press and tap handlers both test it
        /// before doing anything.
        /// </summary>
        ActionMode actionMode = null;
        /// <summary>
        /// The row view highlighted by the last long press. It is reset to transparent when the
        /// action mode ends or is refused, but the field itself is never set back to null.
        /// </summary>
        View SelectedItem;
        /// <summary>
        /// Stays -1 until the first long press and is never reset afterwards, so it keeps the last
        /// long-pressed position.
        /// </summary>
        private int actionModePosition = -1;

        IConfiguration _configuration;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.RevisionDocumens);

            // The resolved configuration is handed to every Synchronization instance this activity
            // creates.
            _configuration =  TinyIoCContainer.Current.Resolve<IConfiguration>();

            _mainToolbar = FindViewById<Toolbar>(Resource.Id.maintoolbar);
            SetSupportActionBar(_mainToolbar);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_arrow_back);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = "Інвентаризація";

            _revisionsListView = FindViewById<ListView>(Resource.Id.RevisionDocumentsList);
            _noRecords = FindViewById<TextView>(Resource.Id.norecords);
            // The list is not loaded here: OnResume runs after OnCreate and calls RefreshDic, so
            // _revisionsList is filled before any tap can arrive.
            _logicLayer = new BusinessLogicLayer();

            _revisionsListView.ItemClick += RevisionsListViewItemClick;
            _revisionsListView.ItemLongClick += RevisionsListViewItemLongClick;
        }

        void RevisionsListViewItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // Ignored while an action mode is open, so only one row is highlighted at a time.
            if (actionMode != null)
            {
                return;
            }
            // Stored before StartActionMode because OnCreateActionMode reads this position
            // synchronously to decide whether the mode may start.
            actionModePosition = e.Position;

            e.View.SetBackgroundColor(Color.LightGray);
            SelectedItem = e.View;

            _revisionsListView.SetItemChecked(e.Position, true);

            // If OnCreateActionMode returns false, Android starts no mode and this returns null,
            // so actionMode stays null.
            actionMode = StartActionMode(this);
        }

        async void RevisionsListViewItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // While the action mode is open, a tap only dismisses it and clears the highlight; no
            // document is opened.
            if(actionMode != null)
            {
                CloseActionMode();
                if (SelectedItem != null)
                {
                    SelectedItem.SetBackgroundColor( Color.Transparent );
                    
                }

                // The tapped row is also cleared, since it can differ from the long-pressed one.
                e.View.SetBackgroundColor(Color.Transparent);
                return;
            }
            if (_revisionsList[e.Position].Take == 0)
            {
                // Take 0 means the document is not yet pulled: it is synced (without closing) off
                // the UI thread behind a progress dialog, then the list is reloaded so later checks
                // see the new state.
                ProgressDialog progressDialog = new ProgressDialog(this);
                progressDialog.Indeterminate = true;
                progressDialog.SetMessage("Триває завантаження...");
                progressDialog.SetCancelable(false);
                progressDialog.Show();
                // The await resumes on the UI thread, so Dismiss and RefreshDic can touch views.
                // The boolean from Execute is discarded, and success is judged from the reloaded
                // Take value.
                await System.Threading.Tasks.Task.Run(() => new MileZa.Shared.Synchronization.Synchronization(_configuration) { target_revision_id = _revisionsList[e.Position].RevisionID, target_revision_close = false, SyncType = MileZa.Shared.Enums.SyncType.Revision }.Execute());
                progressDialog.Dismiss();
                // The checks below read the reloaded item at the same position. For example, if
                // Take goes from 0 to 1, the editor opens; if it stays 0, the lock dialog appears.
                RefreshDic();
            }

            // These are separate ifs, not else-ifs, so after the reload one tap can match a later
            // branch.
            if(_revisionsList[e.Position].Take == 4)
            {
                Toast.MakeText(this, "Увага! Документ знаходиться в закритому стані.", ToastLength.Short).Show();
            }

            if (_revisionsList[e.Position].Take == 1)
            {
                Intent intent = new Intent(this, typeof(EditRevisionDocumentActivity));

                intent.PutExtra("DocumentID", _revisionsList[e.Position].RevisionID);
                StartActivity(intent);
            }

            // A document still at Take 0 after the pull is reported as locked.
            if (_revisionsList[e.Position].Take == 0)
            {
                ShowErrorSynchronizationMessage();
            }

            
        }

        /// <summary>
        /// Inflating here runs on every menu preparation, so the menu is cleared first.
        /// </summary>
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            menu.Clear();
            MenuInflater.Inflate(Resource.Menu.RevisionDocumentsAcivity, menu);

            return base.OnPrepareOptionsMenu(menu);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Reloading on each resume picks up state changes made in the editor or by syncs.
            RefreshDic();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int itemId = item.ItemId;

            if (itemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }
            else if(itemId == Resource.Id.help)
            {

                Intent intent = new Intent(this, typeof(TutorialActivity));
                // The string must match one of the cases in TutorialActivity's switch.
                intent.PutExtra("LayoutName", "Tutorial_PriceDocuments");
                StartActivity(intent);
                return true;
            }
            else
            {
                return base.OnOptionsItemSelected(item);
            }

        }

        void RefreshDic()
        {
            // Replaces both the list and the adapter together. Every handler indexes
            // _revisionsList by adapter position, so the two must stay in step.
            _revisionsList = _logicLayer.GetRevisions();

            _revisionsListView.Adapter = new RevisionDocumensAdapter(this, _revisionsList);

            // Invisible rather than Gone, so the text view keeps its layout space.
            _noRecords.Visibility = _revisionsListView.Adapter.Count == 0 ? ViewStates.Visible : ViewStates.Invisible;
        }

        void CloseActionMode()
        {
            if (actionMode != null)
            {
                // Finish triggers OnDestroyActionMode, which also nulls the field and clears the
                // highlight.
                actionMode.Finish();
                actionMode = null;
            }
        }

        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            // Guards against being called before any long press has set a position.
            if (actionModePosition == -1)
            {
                return false;
            }

            // Only deleteAction does anything; other items are still reported as handled.
            if (item.ItemId == Resource.Id.deleteAction)
            {
                // The position is passed along so the result handler can check the same row after
                // the reload.
                SendRevision(_revisionsList[actionModePosition].RevisionID, actionModePosition);
                return true;
            }
            return true;
        }

        void SendRevision(int revisionId, int position)
        {
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetMessage("Відвантажити документ?");
            // Confirming starts a sync with target_revision_close set to true, unlike the tap
            // path, which pulls without closing.
            alert.SetPositiveButton("Так", (senderAlert, args) => {
                ProgressDialog progressDialog = new ProgressDialog(this);
                progressDialog.Indeterminate = true;
                progressDialog.SetMessage("Триває відвантаження...");
                progressDialog.SetCancelable(false);
                progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                progressDialog.Show();

                // A plain background thread. IsBackground lets the process exit without waiting
                // for it.
                var thread = new Thread(new ThreadStart(() => {
                    bool result = new MileZa.Shared.Synchronization.Synchronization(_configuration) { target_revision_id = revisionId, target_revision_close = true, SyncType = MileZa.Shared.Enums.SyncType.Revision}.Execute();

                    // Views may only be touched on the UI thread, so both outcomes marshal their
                    // work through RunOnUiThread.
                    if (result)
                    {
                        // після успішного завантаження?
                        this.RunOnUiThread(() => {
                            progressDialog.Dismiss();
                            RefreshDic();
                            CloseActionMode();

                            // Even when Execute succeeds, a document still at Take 1 after the
                            // reload is reported as locked rather than uploaded.
                            if(_revisionsList[position].Take == 1)
                            {
                                ShowErrorSynchronizationMessage();
                            }
                            else
                            {
                                Toast.MakeText(this, "Документ відвантажено", ToastLength.Short).Show();
                            }
                        });
                    }
                    else
                    {
                        this.RunOnUiThread(() => {
                            Toast.MakeText(this, "Сталася помилка підчас відвантаження документу!", ToastLength.Short).Show();
                            progressDialog.Dismiss();
                        });
                    }
                }))
                {
                    IsBackground = true
                };

                thread.Start();
            });

            // The negative button does nothing beyond the dialog's own dismissal.
            alert.SetNegativeButton("Ні", (senderAlert, args) => { return; });

            Dialog dialog = alert.Create();
            dialog.Show();

        }

        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            // Returning false stops the mode from starting, so the highlight is cleared here
            // directly. Documents with Take 3 or 4 therefore get no contextual menu.
            if(_revisionsList[actionModePosition].Take == 3 || _revisionsList[actionModePosition].Take == 4)
            {
                actionMode = null;
                if (SelectedItem != null)
                {
                    SelectedItem.SetBackgroundColor(Color.Transparent);
                }
                return false;
            }
            mode.MenuInflater.Inflate(Resource.Menu.RevisionActionMenu, menu);
            return true;
        }

        public void OnDestroyActionMode(ActionMode mode)
        {
            // Runs when the mode ends, whether through CloseActionMode or the bar's own close
            // control.
            actionMode = null;
            if (SelectedItem != null)
            {
                SelectedItem.SetBackgroundColor(Color.Transparent);
            }
        }

        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            // False tells Android the menu needs no update.
            return false;
        }

        /// <summary>
        /// Shown for a document still at Take 0 after a pull, or still at Take 1 after an upload.
        /// </summary>
        public void ShowErrorSynchronizationMessage()
        {
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetTitle("Помилка синхронізації");
            alert.SetMessage("Документ заблокованно. Можливо з ним працює інший користувач. Закрийте всі відкриті на ПК копії документу або розблокуйте його вручну.");
            alert.SetPositiveButton("Ок", (senderAlert, args) => { return; });

            Dialog dialog = alert.Create();
            dialog.Show();
        }

    }

    /// <summary>
    /// Displays one of four help layouts chosen by the LayoutName intent extra; the toolbar's back
    /// arrow finishes it.
    /// </summary>
    [Activity(Label = "TutorialActivity")]
    public class TutorialActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        Toolbar toolbar;
        string layoutName;
        /// <summary>
        /// If LayoutName matches none of the four cases, no layout is set before the toolbar
        /// lookup.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            layoutName = this.Intent.GetStringExtra("LayoutName");

            switch (layoutName)
            {
                case "Tutorial_Main":
                    {
                        SetContentView(Resource.Layout.Tutorial_Main);
                        break;
                    }
                case "Tutorial_Settings":
                    {
                        SetContentView(Resource.Layout.Tutorial_Settings);
                        break;
                    }
                case "Tutorial_PriceDocuments":
                    {
                        SetContentView(Resource.Layout.Tutorial_PriceDocuments);
                        break; 
                    }
                case "Tutorial_PriceRecord":
                    {
                        SetContentView(Resource.Layout.Tutorial_PriceRecord);
                        break;
                    }
            }
            
            // The toolbar is looked up in whichever layout the switch set.
            toolbar = FindViewById<Toolbar>(Resource.Id.maintoolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.Title = "Допомога";
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_arrow_back);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            return base.OnPrepareOptionsMenu(menu);
        }
    }

}
