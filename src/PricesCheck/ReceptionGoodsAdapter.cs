/*
 * Two list adapters for reception goods. ReceptionGoodsRecordsAdapter draws a document's records
 * with name, maker, code, and quantity with unit, and colours checked rows and the first row.
 * ReceptionGoodsAdapter draws the document list with a title, creation time and a status icon
 * chosen from IsClosed.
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
	class ReceptionGoodsRecordsAdapter : BaseAdapter<ReceptionGoodsRecord>
	{
		List<ReceptionGoodsRecord> items;
		Context context;
		public ReceptionGoodsRecordsAdapter(Context context, List<ReceptionGoodsRecord> items)
		{
			this.context = context;
			this.items = items;
		}
		public override long GetItemId(int position)
		{
			return position;
		}
		public override ReceptionGoodsRecord this[int position]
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
			var view = convertView;
			var inflater = LayoutInflater.From(context);
			// A fresh row is inflated on every call instead of using convertView, so no background
			// colour from an earlier row carries over.
			view = inflater.Inflate(Resource.Layout.ReceptionGoodsRecordsItem, null);
			view.FindViewById<TextView>(Resource.Id.textViewRGRecordNom).Text = item.NomenName;
			view.FindViewById<TextView>(Resource.Id.textViewRGMaker).Text = item.MakerName;
			view.FindViewById<TextView>(Resource.Id.textViewRGRecordNomId).Text = item.NomenCode.ToString();
			view.FindViewById<TextView>(Resource.Id.textViewRGRecordCount).Text = item.Kilk.ToString() + " " + item.SiName;

			// The parent must be a ListView, since the checked state is read from it.
			if (((ListView)parent).IsItemChecked(position))
			{
				view.SetBackgroundColor(Android.Graphics.Color.ParseColor("#E0E0E0"));
			}

			// Row 0 is green unless it is checked, in which case it gets the same grey as any
			// other checked row.
			if (position == 0)
			{
				if (!((ListView)parent).IsItemChecked(position))
				{
					view.SetBackgroundColor(Android.Graphics.Color.ParseColor("#A5D6A7"));
				}
				else
				{
					view.SetBackgroundColor(Android.Graphics.Color.ParseColor("#E0E0E0"));
				}
			}

			return view;
		}
		public override void NotifyDataSetChanged()
		{
			base.NotifyDataSetChanged();
		}
	}

	class ReceptionGoodsAdapter : BaseAdapter<ReceptionGoods>
	{
		List<ReceptionGoods> items;
		Activity context;
		public ReceptionGoodsAdapter(Activity context, List<ReceptionGoods> items)
		{
			this.context = context;
			this.items = items;
		}
		public override long GetItemId(int position)
		{
			return position;
		}
		public override ReceptionGoods this[int position]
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
			var view = convertView;
			// Recycled rows are reused here, so the steps below rewrite the title, created text
			// and icon for IsClosed values 0, 1 and 2.
			if (view == null)
			{
				view = context.LayoutInflater.Inflate(Resource.Layout.ReceptionGoodsListItem, null);
			}
			// A document with no invoice number or supplier name shows a placeholder title instead
			// of "supplier №number".
			if (string.IsNullOrEmpty(item.InvoiceNum.ToString()) || string.IsNullOrEmpty(item.ClientShortName))
			{
				view.FindViewById<TextView>(Resource.Id.textViewReceptionGoodsTitle).Text = "Нова прихідна накладна";
			}
			else
			{
				view.FindViewById<TextView>(Resource.Id.textViewReceptionGoodsTitle).Text = item.ClientShortName + " №" + item.InvoiceNum.ToString();
			}
			view.FindViewById<TextView>(Resource.Id.textViewReceptionGoodsCreated).Text = "Створено " + item.Created.ToString();
			// Status 2 also appends DocNum after the creation time; statuses 1 and 0 only change
			// the icon.
			if (item.IsClosed == 2)
			{
				view.FindViewById<ImageView>(Resource.Id.imgImage).SetImageResource(Resource.Drawable.status_sent);
				view.FindViewById<TextView>(Resource.Id.textViewReceptionGoodsCreated).Text += ", " + item.DocNum;
			}
			if (item.IsClosed == 1)
			{
				view.FindViewById<ImageView>(Resource.Id.imgImage).SetImageResource(Resource.Drawable.status_closed);
			}
			if (item.IsClosed == 0)
			{
				view.FindViewById<ImageView>(Resource.Id.imgImage).SetImageResource(Resource.Drawable.status_open);
			}
			return view;
		}
		public override void NotifyDataSetChanged()
		{
			base.NotifyDataSetChanged();
		}
	}
}
