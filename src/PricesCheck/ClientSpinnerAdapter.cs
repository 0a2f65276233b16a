/*
 * Binds a list of Client objects to a spinner. Each row shows the entry's ShortName beside a fixed
 * account icon, using the SpinnerItem layout. A recycled convertView is reused, so inflation
 * happens only when it is null.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace PricesCheck
{
	class ClientSpinnerAdapter : BaseAdapter<Client>
	{
		List<Client> items;
		Context context;
		public ClientSpinnerAdapter(Context context, List<Client> items)
		{
			this.context = context;
			this.items = items;
		}
		/// <summary>
		/// The id is just the list position, so it shifts if the list is reordered or replaced.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}
		public override Client this[int position]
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
			var inflater = LayoutInflater.From(context);
			if (view == null)
			{
				view = inflater.Inflate(Resource.Layout.SpinnerItem, null);
			}
			var textView = view.FindViewById<TextView>(Resource.Id.txtText);
			textView.Text = item.ShortName;
			var imageView = view.FindViewById<ImageView>(Resource.Id.imgImage);
			imageView.SetImageResource(Resource.Drawable.account);
			return view;
		}
		public override void NotifyDataSetChanged()
		{
			base.NotifyDataSetChanged();
		}
	}
}
