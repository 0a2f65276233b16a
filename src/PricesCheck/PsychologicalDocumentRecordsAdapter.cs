/*
 * Fills a ListView row for each PsychologicalRecord with its nomenclature name, two rival names,
 * two prices and the realization price. Empty names and zero prices show placeholders. A recycled
 * row view is reused when one is passed in. The first row always gets a green background, whatever
 * its selection state.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace PricesCheck
{
    class PsychologicalDocumentRecordsAdapter : BaseAdapter<PsychologicalRecord>
    {
        List<PsychologicalRecord> _items;

        readonly LayoutInflater _layoutInflater;

        public PsychologicalDocumentRecordsAdapter(Context context, List<PsychologicalRecord> items)
        {
            _layoutInflater = LayoutInflater.From(context);

            _items = items;
        }

        /// <summary>
        /// The id is simply the position, so it changes whenever items shift within the list.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override PsychologicalRecord this[int position]
        {
            get { return _items[position]; }
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            PsychologicalRecord item = _items[position];

            View view = convertView;

            if (view == null)
            {
                // A new row is inflated only when there is no recycled view to reuse.
                view = _layoutInflater.Inflate(Resource.Layout.PsychologicalRecordRow, null);
            }

            view.FindViewById<TextView>(Resource.Id.PsychologicalRecord_Nomen).Text = item.NomenName;

            // Only an exact empty string is replaced by dashes; a null name is not equal to
            // string.Empty and is assigned as it is.
            view.FindViewById<TextView>(Resource.Id.PsychologicalRecord_Rival1).Text = item.Rival1 == string.Empty ? "---------" : item.Rival1;

            view.FindViewById<TextView>(Resource.Id.PsychologicalRecord_Rival2).Text = item.Rival2 == string.Empty ? "---------" : item.Rival2;

            // Zero prices show "--,--"; other values use N2 in the current culture, so 1234.5
            // becomes "1,234.50" under en-US.
            view.FindViewById<TextView>(Resource.Id.PsychologicalRecord_Price).Text = item.Price == 0 ? "--,--" : item.Price.ToString("N2");

            view.FindViewById<TextView>(Resource.Id.PsychologicalRecord_Price1).Text = item.Price1 == 0 ? "--,--" : item.Price1.ToString("N2");

            // No placeholder here, so a zero realization price is shown as a formatted zero.
            view.FindViewById<TextView>(Resource.Id.PsychologicalRecord_RealizationPrice).Text = item.RealizationPrice.ToString("N2");

            if (item.Selected)

            {
                view.SetBackgroundColor(Android.Graphics.Color.ParseColor("#E0E0E0"));
            }
            else
            {
                view.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }

            // This runs after the selection colour, so the first row is green even when it is
            // selected.
            if (position == 0)
            {
                view.SetBackgroundColor(Android.Graphics.Color.ParseColor("#A5D6A7"));
            }

            return view;

        }

        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
        }
    }
}
