/*
 * Shows the list of competitor price-monitoring documents and opens the editor for a new one.
 * OnCreate creates the data holder and subscribes to its list's change event, then InitControls
 * builds the views and the adapter. Loading happens in OnResume, after InitControls, so the change
 * handler always finds the adapter and the empty-list text already assigned. Each change event
 * copies the whole list into the adapter and shows or hides the "no records" text. The add button
 * creates a document through the business layer, opens PsychologicalDocumentActivity with its id,
 * and reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;

using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;

using Google.Android.Material.FloatingActionButton;

using MileZa.Shared;

using PricesCheck.UIL;
using AndroidX.AppCompat.Widget;
using PricesCheck.BLL;
using System.Collections.Specialized;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace PricesCheck
{
    [Activity(Label = "Моніторинг цін конкурентів", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class PsychologicalDocumensActivity : BaseActivity
    {
        private Toolbar _mainToolbar;

        private RecyclerView _recyclerViewDocuments;
        private TextView _noRecords;

        private FloatingActionButton _floatingActionButtonAdd;

        /// <summary>
        /// Holds the observable document list that drives the screen; the adapter only ever
        /// receives snapshot copies of it.
        /// </summary>
        private PsychologicalDocumens _psychologicalDocumens;
        private PsychologicalDocumensAdapter _adapter;
        private BusinessLogicLayer _businessLogicLayer;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.PsychologicalDocumens);

            _psychologicalDocumens = new PsychologicalDocumens();
            _businessLogicLayer = new BusinessLogicLayer();
            // Subscribed before InitControls runs, but the handler dereferences _adapter and
            // _noRecords, so nothing may load data before InitControls; the first load is in
            // OnResume.
            _psychologicalDocumens.PsychologicalDocumenList.CollectionChanged += PsychologicalDocumenListCollectionChanged;

            InitControls();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Reloads on every return to the screen, so documents created or changed in the editor
            // appear; the resulting collection changes reach the adapter through the handler.
            _psychologicalDocumens.LoadData();
        }

        private void PsychologicalDocumenListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //синхронизируем изменения со списком на экране
            _adapter.List = _psychologicalDocumens.PsychologicalDocumenList.ToList();
            // Invisible rather than Gone keeps the layout space of the empty-list message. For
            // example, an empty list makes the message Visible, and three documents hide it.
            _noRecords.Visibility = _adapter.List.Count > 0 ? ViewStates.Invisible : ViewStates.Visible;

            _adapter.NotifyDataSetChanged();
        }

        private void InitControls()
        {
            _noRecords = FindViewById<TextView>(Resource.Id.textViewNoRecords);

            _floatingActionButtonAdd = FindViewById<FloatingActionButton>(Resource.Id.fabAdd);
            _floatingActionButtonAdd.Click += FloatingActionButtonAddClick;

            _mainToolbar = FindViewById<Toolbar>(Resource.Id.toolbarMain);

            SetSupportActionBar(_mainToolbar);

            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.arrow_back);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = "Моніторинг цін конкурентів";

            //Инстанцируем списки
            _recyclerViewDocuments = FindViewById<RecyclerView>(Resource.Id.listViewRequest);
            _recyclerViewDocuments.SetLayoutManager(new LinearLayoutManager(this));
            // The adapter starts with a copy of the list; later changes replace its List in the
            // change handler rather than editing this copy.
            _adapter = new PsychologicalDocumensAdapter(this, _psychologicalDocumens.PsychologicalDocumenList.ToList());
            _recyclerViewDocuments.SetAdapter(_adapter);
        }

        private void FloatingActionButtonAddClick(object sender, EventArgs e)
        {
            // The document row exists before the editor opens, and its id travels as the
            // "DocumentId" extra that the editor reads with a default of 0.
            var documentId = _businessLogicLayer.CreatePsychologicalDocument();

            Intent intent = new Intent(this, typeof(PsychologicalDocumentActivity));
            intent.PutExtra("DocumentId", documentId);
            StartActivity(intent);
            // StartActivity returns at once, so this reload runs while the editor is opening and
            // the new empty document is already listed; OnResume reloads again on return.
            _psychologicalDocumens.LoadData();
        }

        #region Меню

        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            // Inflated on every prepare call, so the menu is cleared and built again each time it is prepared.
            menu.Clear();
            MenuInflater.Inflate(Resource.Menu.DocumentPriceCollecting, menu);
            return base.OnPrepareOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The up arrow enabled in InitControls closes this screen.
                case (Android.Resource.Id.Home):
                    Finish();
                    return true;

                case (Resource.Id.itemInstructions):
                    Intent intent = new Intent(this, typeof(TutorialActivity));
                    // TutorialActivity is told which tutorial layout to show through this extra.
                    intent.PutExtra("LayoutName", "Tutorial_PriceDocuments");
                    StartActivity(intent);
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        #endregion
    }
}
