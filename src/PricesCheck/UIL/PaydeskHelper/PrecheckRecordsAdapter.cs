/*
 * Binds precheck lines to list rows. Each GetView call inflates a fresh row and fills name, code
 * and price; a bill shows only the prepared count, while an order shows ordered and prepared
 * counts and colours the row by state. The list is kept by reference, so it is the same list the
 * activity's handlers index by position.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Views;
using Android.Widget;
using Java.Lang;
using PricesCheck.Models;

namespace PricesCheck.UIL.PaydeskHelper
{
  public class PrecheckRecordsAdapter : BaseAdapter<PrecheckRecordModel>
  {
    private readonly List<PrecheckRecordModel> _items;
    private readonly Activity _context;
    private readonly PrecheckType _precheckType;

    public PrecheckRecordsAdapter(Activity context, List<PrecheckRecordModel> items, PrecheckType precheckType) 
    {
      _context = context;
      _items = items;
      _precheckType = precheckType;
    }

    /// <summary>
    /// Row ids are simply positions.
    /// </summary>
    public override long GetItemId(int position)
    {
      return position;
    }
    public override PrecheckRecordModel this[int position] { get { return _items[position]; } }
    public override int Count { get { return _items.Count; } }
    public override View GetView(int position, View convertView, ViewGroup parent)
    {
      var item = _items[position];
      var view = LayoutInflater.From(_context).Inflate(Resource.Layout.PrecheckRecord, null);

      view.FindViewById<TextView>(Resource.Id.nomenName).Text = item.Name;
      view.FindViewById<TextView>(Resource.Id.txvNomenCode).Text = item.NomenCode.ToString();

      view.FindViewById<TextView>(Resource.Id.txvPrice).Text = item.Price.ToString("N2") + " грн";

      if(_precheckType == PrecheckType.Bill)
      {
        view.FindViewById<TextView>(Resource.Id.txvOrderedCount).Visibility = ViewStates.Gone;
        view.FindViewById<TextView>(Resource.Id.txvPreparedCount).Text = string.Format("Кількість: {0} {1}", item.PreparedCount, item.SiName);
      }
      else
      {
        view.FindViewById<TextView>(Resource.Id.txvOrderedCount).Text = string.Format("Зам.: {0} {1}", item.OrderedCount, item.SiName);
        view.FindViewById<TextView>(Resource.Id.txvPreparedCount).Text = string.Format("Від.: {0} {1}", item.PreparedCount, item.SiName);

        // Backgrounds are set in turn so the last one wins: green when completed, beige when
        // partly done, brighter yellow for External lines, then grey below if the row is checked.
        if(item.Completed)     
          view.SetBackgroundColor(Color.ParseColor("#A5D6A7"));
        else if(item.NotCompleted)
          view.SetBackgroundColor(Color.ParseColor("#e3da9f"));

        if (item.External)
          view.SetBackgroundColor(Color.ParseColor("#f7e663"));
        
      }


      // The parent must be a ListView for this cast.
      if(((ListView)parent).IsItemChecked(position))
        view.SetBackgroundColor(Color.ParseColor("#E0E0E0"));

      return view;
    }
    
  }
}
