/*
 * Lists psychological price documents in a RecyclerView and lets the user open, delete or close
 * each one. OnBindViewHolder fills a row from the Psychological item at its position: a title
 * built from CentralId and the two rival names, the creation date, a status image and a selection
 * highlight. Each row's holder keeps a reference to the adapter and reaches the shared List,
 * AppContext and BusinessLogicLayer through it. A tap opens PsychologicalDocumentActivity for the
 * row's document. The delete button and a long press each show a confirmation dialog, then update
 * storage through the business layer, change the list and notify the RecyclerView, in that order.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.AppCompat.App;
using Android.Views;
using Android.Widget;
using AlertDialog = Android.App.AlertDialog;
using PricesCheck.BLL;


namespace PricesCheck
{
    class PsychologicalDocumensAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Created once in the constructor and shared by every holder for its delete and fix calls.
        /// </summary>
        public BusinessLogicLayer BusinessLogicLayer { get; set; }

        private PsychologicalDocumensHolder _itemViewHolder;

        /// <summary>
        /// Holders use this context to build dialogs and toasts and to start the document activity.
        /// </summary>
        public Context AppContext;

        /// <summary>
        /// Positions index this list directly, and holders change it in place by removing items and
        /// setting IsFixed, so it must stay the list the RecyclerView shows.
        /// </summary>
        public List<Psychological> List { get; set; }

        public PsychologicalDocumensAdapter(Context context, List<Psychological> list)

        {
            List = list;

            AppContext = context;

            BusinessLogicLayer = new BusinessLogicLayer();
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var docView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PsychologicalDocumentRow, parent, false);

            return new PsychologicalDocumensHolder(docView, this);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            _itemViewHolder = holder as PsychologicalDocumensHolder;

            // With Rival1 "A" and Rival2 "B", CentralId 0 gives "Документ A | B" and CentralId 15
            // gives "Документ №15 - A | B".
            _itemViewHolder.Number.Text = List[position].CentralId == 0 ? "Документ " + List[position].Rival1 + " | " + List[position].Rival2 : "Документ №" + List[position].CentralId.ToString() + " - " + List[position].Rival1 + " | " + List[position].Rival2;

            _itemViewHolder.Date.Text = "Створений " + List[position].Date.ToLongDateString();

            // A nonzero CentralId shows the FromBase image; the two lamp branches below apply only
            // when CentralId is 0.
            if (List[position].CentralId != 0)
            {
                _itemViewHolder.Image.SetImageResource(Resource.Drawable.FromBase);
            }

            // Image already holds the view with this id, and Android's FindViewById also matches a
            // view's own id, so the call returns that same ImageView.
            if (List[position].CentralId == 0 && List[position].IsFixed)
            {
                (_itemViewHolder.Image).FindViewById<ImageView>(Resource.Id.PsychologicalDocumentRow_Lamp).SetImageResource(Resource.Drawable.LampOn);
            }

            if (List[position].CentralId == 0 && !List[position].IsFixed)
            {
                (_itemViewHolder.Image).FindViewById<ImageView>(Resource.Id.PsychologicalDocumentRow_Lamp).SetImageResource(Resource.Drawable.LampOff);
            }

            // Both branches set a colour, so a reused row view does not keep the highlight of an
            // item bound to it before.
            if (List[position].Selected)

            {
                _itemViewHolder.ItemView.SetBackgroundColor(Android.Graphics.Color.LightGray);
            }
            else
            {
                _itemViewHolder.ItemView.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }
        }

        public override int ItemCount
        {
            get { return List.Count; }
        }


        /// <summary>
        /// Wires a row's clicks back to the adapter; AdapterPosition is read when each action runs,
        /// so it refers to the row's current place in List.
        /// </summary>
        private class PsychologicalDocumensHolder : RecyclerView.ViewHolder, View.IOnClickListener, View.IOnLongClickListener

        {
            private ImageButton _buttonDelete;

            private PsychologicalDocumensAdapter _adapter;

            public TextView Number { get; set; }
            public TextView Date { get; set; }
            public ImageView Image { get; set; }
            public int Id { get; set; }

            public PsychologicalDocumensHolder(View itemView, PsychologicalDocumensAdapter adapter) : base(itemView)
            {
                Image = itemView.FindViewById<ImageView>(Resource.Id.PsychologicalDocumentRow_Lamp);
                Number = itemView.FindViewById<TextView>(Resource.Id.PsychologicalDocumentRow_Number);
                Date = itemView.FindViewById<TextView>(Resource.Id.PsychologicalDocumentRow_Date);

                itemView.SetOnClickListener(this);

                itemView.SetOnLongClickListener(this);

                _adapter = adapter;

                _buttonDelete = itemView.FindViewById<ImageButton>(Resource.Id.PsychologicalDocumentRow_ButtonDelete);

                // Subscribed when the holder is created rather than on each bind, so one tap
                // raises one handler call.
                _buttonDelete.Click += ButtonDeleteClick;
            }

            private void ButtonDeleteClick(object sender, EventArgs e)
            {

                ShowDeleteDialog();
            }

            public void ShowDeleteDialog()
            {

                AlertDialog.Builder alert = new AlertDialog.Builder(_adapter.AppContext);

                alert.SetMessage("Видалити документ?");

                alert.SetPositiveButton("Так", (senderAlert, args) =>
                {
                    // Deletes the stored document by Id first, then removes the item from List,
                    // then notifies the RecyclerView so it animates the removal.
                    _adapter.BusinessLogicLayer.DeletePsychologicalDocument(_adapter.List[AdapterPosition].Id);

                    _adapter.List.RemoveAt(AdapterPosition);

                    _adapter.NotifyItemRemoved(AdapterPosition);

                    Toast.MakeText(_adapter.AppContext, "Документ видалено", ToastLength.Long).Show();
                });

                alert.SetNegativeButton("Ні", (senderAlert, args) =>
                {
                    alert.Dispose();
                });

                Dialog dialog = alert.Create();

                dialog.Show();

            }

            public void OnClick(View v)
            {
                Intent intent = new Intent(_adapter.AppContext, typeof(PsychologicalDocumentActivity));

                // The document's Id, not the row position, is passed as "DocumentId" for the
                // activity to load.
                intent.PutExtra("DocumentId", _adapter.List[AdapterPosition].Id);

                _adapter.AppContext.StartActivity(intent);
            }

            public bool OnLongClick(View v)
            {
                // A fixed document gets no dialog; returning true still consumes the long press,
                // so no click follows it.
                if (_adapter.List[AdapterPosition].IsFixed)

                {

                    return true;

                }

                AlertDialog.Builder alert = new AlertDialog.Builder(_adapter.AppContext);

                alert.SetTitle("Підтвердженя закриття");

                alert.SetMessage("Закрити документ" + _adapter.List[AdapterPosition].Id.ToString() + "? Редагування закритого документа стане недоступним!");

                alert.SetPositiveButton("Так", (senderAlert, args) =>
                {
                    // After the stored document is fixed, IsFixed is set on the item and
                    // NotifyItemChanged rebinds the row, which then shows LampOn when CentralId is
                    // 0 and now rejects further long presses.
                    _adapter.BusinessLogicLayer.FixPsychologicalDocument(_adapter.List[AdapterPosition].Id);

                    _adapter.List[AdapterPosition].IsFixed = true;

                    _adapter.NotifyItemChanged(AdapterPosition);

                    Toast.MakeText(_adapter.AppContext, "Документ закрито", ToastLength.Long).Show();
                });

                alert.SetNegativeButton("Ні", (senderAlert, args) =>
                {
                    alert.Dispose();
                });

                Dialog dialog = alert.Create();

                dialog.Show();

                // Returning true consumes the long press, so OnClick does not also open the
                // document.
                return true;
            }

        }
    }
}
