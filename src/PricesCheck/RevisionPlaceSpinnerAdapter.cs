/*
 * A spinner adapter over revision places. Each row shows the place name with a fixed place icon.
 * GetItemId returns the position, so callers map a selection back to a place through their own
 * list, as ShowEditRecDialog does.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using PricesCheck.Models;

namespace PricesCheck
{
    class RevisionPlaceSpinnerAdapter : BaseAdapter<RevisionPlace>
    {
        List<RevisionPlace> items;
        Context context;

        public RevisionPlaceSpinnerAdapter(Context context, List<RevisionPlace> items)
        {
            this.context = context;
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override RevisionPlace this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// BaseAdapter's default dropdown view calls GetView too, so the open list and the closed
        /// spinner look alike.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            var view = convertView;
            var inflater = LayoutInflater.From(context);

            if (view == null)
            {
                view = inflater.Inflate(Resource.Layout.revisionPlaceCell, null);
            }

            view.FindViewById<TextView>(Resource.Id.revisionPlaceName).Text = item.Name;
            view.FindViewById<ImageView>(Resource.Id.acceptStatusIcon).SetImageResource(Resource.Mipmap.ic_place_512);

            return view;
        }

        /// <summary>
        /// Only passes the call on to BaseAdapter.
        /// </summary>
        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
        }
    }
}
