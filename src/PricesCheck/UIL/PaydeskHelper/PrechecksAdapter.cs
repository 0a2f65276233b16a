/*
 * Feeds a list view of prechecks: each row shows an order number or a check number, its creation
 * date, and an icon for whether it is posted. The list passed in is used directly, with no copy,
 * so changes to it appear once the adapter is notified.
 */
using System.Collections.Generic;
using PricesCheck.Models;
using Android.App;
using Android.Views;
using Android.Widget;

namespace PricesCheck.UIL.PaydeskHelper
{
    public class PrechecksAdapter : BaseAdapter<PrecheckModel>
    {
        private readonly List<PrecheckModel> _items;
        private readonly Activity _context;

        public PrechecksAdapter(Activity context, List<PrecheckModel> items)
        {
            _context = context;
            _items = items;
        }

        /// <summary>
        /// Returns the row position as the id, so ids are not stable when the list changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override PrecheckModel this[int position]
        {
            get { return _items[position]; }
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var precheckModel = _items[position];
            // A recycled row view is reused when one is given. Otherwise a new one is inflated
            // without a parent.
            var cv = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.lvt_precheck_item, null);

            // Orders show their Code, and every other precheck type shows its Id.
            if (precheckModel.PrecheckType == PrecheckType.Order)
                cv.FindViewById<TextView>(Resource.Id.textViewPrecheckNumber).Text = $"Замовлення №{precheckModel.Code}";
            else
                cv.FindViewById<TextView>(Resource.Id.textViewPrecheckNumber).Text = $"Чек №{precheckModel.Id}";
            cv.FindViewById<TextView>(Resource.Id.textViewPrecheckTS).Text =
                $"Створений {precheckModel.TS.DateTime.ToLongDateString()}";

            // A false Status shows the unposted icon, and true shows the posted one.
            if (!precheckModel.Status)
            {
                cv.FindViewById<ImageView>(Resource.Id.imageViewBarcodeChecker)
                    .SetImageResource(Resource.Drawable.unposted);
            }
            else
            {
                cv.FindViewById<ImageView>(Resource.Id.imageViewBarcodeChecker)
                    .SetImageResource(Resource.Drawable.posted);
            }

            return cv;
        }
    }
}
