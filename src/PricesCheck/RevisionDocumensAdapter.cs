/*
 * A list adapter for revision documents. Each row shows the document number and mark, its creation
 * date, and a status icon chosen from the Take value.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PricesCheck.Models;

namespace PricesCheck
{
    class RevisionDocumensAdapter : BaseAdapter<Revision>
    {
        List<Revision> items;
        Activity context;
        public RevisionDocumensAdapter(Activity context, List<Revision> items) : base()
        {
            this.context = context;
            this.items = items;
        }
        /// <summary>
        /// Ids are just row positions.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override Revision this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            View view = convertView;

            // A recycled row is reused when available, so every field it shows is set again below.
            if (view == null)
            { // no view to re-use, create new
                view = context.LayoutInflater.Inflate(Resource.Layout.priceChekingCell, null);
            }

            view.FindViewById<TextView>(Resource.Id.priceNumberDate).Text = "№"+item.RevisionID+" "+item.RevisionMark;
            view.FindViewById<TextView>(Resource.Id.pricecheckingKilk).Text = "Створений "+item.RevisionDate.ToLongDateString();

            // 1 or 2 show a normal folder, 3 a folder with a check mark, and 0 or 4 a lock. Any
            // other Take value leaves the icon from the layout or from the recycled row.
            if (item.Take == 1 || item.Take == 2)
            {
                view.FindViewById<ImageView>(Resource.Id.acceptStatusIcon).SetImageResource(Resource.Mipmap.ic_folder_normal_512);
            }

            if (item.Take == 3)
            {
                view.FindViewById<ImageView>(Resource.Id.acceptStatusIcon).SetImageResource(Resource.Mipmap.ic_folder_ok512);
            }

            if (item.Take ==0 || item.Take ==4)//take 4 but closed
            {
                view.FindViewById<ImageView>(Resource.Id.acceptStatusIcon).SetImageResource(Resource.Mipmap.ic_lock_512);
            }
            return view;
        }
    }
}
