/*
 * Shows a searchable list of Nomen items. NomensAdapter serves rows from MatchItems, and its
 * NomenFilter narrows the original list by name or barcode. PerformFiltering computes the matches
 * into the shared _matches and _filtered fields, then PublishResults applies them by replacing
 * MatchItems and notifying the adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using PricesCheck.Models;

namespace PricesCheck
{
	public class NomensAdapter : BaseAdapter<Models.Nomen>, IFilterable
	{
		readonly List<Models.Nomen> _items;
		readonly Context _context;
		/// <summary>
		/// The currently visible subset. It starts as the full list and is replaced, never edited
		/// in place, when results are published.
		/// </summary>
		public List<Nomen> MatchItems { get; set; }

		public NomensAdapter(Context context, List<Models.Nomen> items)
		{
			_context = context;
			_items = items;
			Filter = new NomenFilter(_items, this);
			MatchItems = items;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override Models.Nomen this[int position]
		{
			get { return MatchItems[position]; }
		}

		public override int Count
		{
			get { return MatchItems.Count; }
		}
		public Filter Filter { get; }
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var itemView = convertView;
			itemView ??= LayoutInflater.From(_context).Inflate(Resource.Layout.SpinnerItem, null);

			var textView = itemView.FindViewById<TextView>(Resource.Id.txtText);
			textView.Text = MatchItems[position].Name;
			var imageView = itemView.FindViewById<ImageView>(Resource.Id.imgImage);
			imageView.SetImageResource(Resource.Drawable.Offer);
			return itemView;
		}
	}


	public class NomenFilter : Filter
	{
		private readonly List<Nomen> _originalData;
		private readonly NomensAdapter _adapter;
		private IEnumerable<Nomen> _matches = new List<Nomen>();
		private bool _filtered;
		private readonly System.Reactive.Subjects.Subject<bool> _filterSubject = new System.Reactive.Subjects.Subject<bool>();

		public NomenFilter(List<Nomen> originalData, NomensAdapter adapter)
		{
			_adapter = adapter;
			_originalData = originalData;
			_filterSubject.Throttle(System.TimeSpan.FromSeconds(0.5))
				.Subscribe(PublishFilterData);
		}



		protected override Filter.FilterResults PerformFiltering(ICharSequence constraint)
		{
			var returnObj = new Filter.FilterResults();
			try
			{
				// The name is compared upper-cased, so "milk" matches "Milk"; the barcode is
				// checked against the upper-cased text as it stands.
				var filterString = constraint.ToString()?.ToUpper();
				if (!string.IsNullOrEmpty(filterString))
				{
					// Where is lazy, so the query runs again for Count here and again for ToList
					// in PublishFilterData.
					_matches = _originalData.Where(i =>
						i.Name.ToUpper().Contains(filterString) || i.Barcode.Contains(filterString));
					_filtered = true;
					returnObj.Count = _matches.Count();
				}
				else
				{
					// An empty constraint makes PublishFilterData restore the full original list.
					_filtered = false;
					returnObj.Count = _adapter.MatchItems.Count();
				}

			}
			catch (System.Exception ex)
			{
				// The error is reported to App Center Crashes, and the results object goes back
				// with nothing set on it.
				Crashes.TrackError(ex);
			}
			return returnObj;
		}

		protected override void PublishResults(ICharSequence constraint, FilterResults results)
		{
			PublishFilterData(_filtered);

		}

		private void PublishFilterData(bool filtered)
		{
			if (filtered)
			{
				_adapter.MatchItems = _matches.ToList();
			}
			else
			{
				_adapter.MatchItems = _originalData;
			}
			_adapter.NotifyDataSetChanged();
		}


	}
}
