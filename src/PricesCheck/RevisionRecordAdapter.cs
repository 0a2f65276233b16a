/*
 * A list adapter for the revision records screen. Each row shows the item name, code, total with
 * three decimals and unit, and place name. The background follows the ListView's checked state,
 * with a green highlight for the first row.
 */
using Android.App;
using Android.Content;
using AndroidX.Core.App;
using Android.Graphics;
using Android.Runtime;
using Android.Widget;
using ZXing.Mobile;
using Android.Views;
using AndroidX.Core.Content;
using PricesCheck.Models;
using System.Collections.Generic;
using AndroidX.CardView.Widget;

namespace PricesCheck
{
    class RevisionRecordAdapter : BaseAdapter<RevisionRecord>
    {
        List<RevisionRecord> _items;
        Activity _context;

        public RevisionRecordAdapter(Activity context, List<RevisionRecord> items)
        {
            _context = context;
            _items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public override RevisionRecord this[int position]
        {
            get { return _items[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _items[position];
            var view = convertView;

            // A new row view is inflated on every call, so a background set earlier never carries
            // over to another position.
            view = _context.LayoutInflater.Inflate(Resource.Layout.revisionRecordCell, null);

            view.FindViewById<TextView>(Resource.Id.text).Text = item.NomenName;
            view.FindViewById<TextView>(Resource.Id.nomenLabel).SetTextColor(ContextCompat.GetColorStateList(_context, Resource.Color.primary_material_light));
            view.FindViewById<TextView>(Resource.Id.nomencode).Text = item.NomenCode.ToString();
            // N3 formats with three decimals, so 1.5 shows as "1.500". The separator follows the
            // device culture.
            view.FindViewById<TextView>(Resource.Id.count).Text = item.NewKilk.ToString("N3") + " " + item.SiName;
            view.FindViewById<TextView>(Resource.Id.revisionPlaceName).Text = item.RevPlaceName;

            // Checked rows get the same grey that the activity paints on selection.
            if (((ListView)parent).IsItemChecked(position))
            {
                view.SetBackgroundColor(Color.ParseColor("#E0E0E0"));
            }

            // The first row is green when unchecked and grey when checked, which overrides the
            // check above for position 0.
            if (position == 0)
            {
                if (!((ListView)parent).IsItemChecked(position))
                    view.SetBackgroundColor(Color.ParseColor("#A5D6A7"));
                else
                    view.SetBackgroundColor(Color.ParseColor("#E0E0E0"));
            }

            return view;
        }
    }
}
