/*
 * Edits the header of one reception goods document. OnCreateView resolves IConfiguration, then
 * Navigation sets up the tabs and finds the views, and only then does InitializingData load or
 * create the document and fill those views. The "Кому" spinner lists objects and the
 * "Постачальник" spinner lists clients of the chosen object, both through ClientSpinnerAdapter;
 * picking another object reloads the clients. Choosing the detail tab or pressing Next checks the
 * date, saves every header field through BusinessLogicLayer and replaces this fragment with a
 * DetailedFragment in the same container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.Tabs;
using PricesCheck.BLL;
using MileZa.Shared;
using TinyIoC;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace PricesCheck
{
	public class HeaderFragment : Fragment
	{
		View view;
		Spinner spinnerTo;
		TextView textViewInformation;
		Spinner spinnerClient;
		EditText editTextInvoiceDate;
		EditText editTextInvoiceNumber;
		Button editTextInvoiceDateSelect;
		TextView textViewCreated;
		Button buttonNext;
		List<Client> clientsList;
		List<Client> objectsList;
		ReceptionGoods document;
		BusinessLogicLayer businessLogicLayer;
		/// <summary>
		/// Starts as the id passed in; InitializingData replaces a 0 with the id of a newly created
		/// document, and every later save and the DetailedFragment use that id.
		/// </summary>
		int _localDocumentId;
		/// <summary>
		/// Counts ItemSelected events on the object spinner, so the first one, caused by setting
		/// the stored selection, keeps the client list loaded from the document.
		/// </summary>
		int callCount;
		TabLayout.Tab headerTab;
		TabLayout.Tab detailedTab;
		FragmentTransaction fragmentTransaction;
		DetailedFragment detailedFragment;
		Toolbar toolbar;

		private IConfiguration _configuration;

		public HeaderFragment(int localDocumentId)
		{
			_localDocumentId = localDocumentId;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Resolved before the views are filled, because InitializingData reads OrderDays from
			// it for the information text.
			_configuration = TinyIoCContainer.Current.Resolve<IConfiguration>();
			view = inflater.Inflate(Resource.Layout.EditReceptionGoods, null);
			// Navigation must run first: it assigns the toolbar, spinners and edit fields that
			// InitializingData writes to.
			Navigation(savedInstanceState, view);
			InitializingData(savedInstanceState, view);
			return view;
		}

		/// <summary>
		/// Passes when the invoice date parses, so SaveData can convert it; otherwise the header
		/// stays shown.
		/// </summary>
		bool Validation()
		{
			return DateTime.TryParse(editTextInvoiceDate.Text, out _);
		}

		void InitializingData(Bundle savedInstanceState, View view)
		{
			businessLogicLayer = new BusinessLogicLayer();
			if (_localDocumentId == 0)
			{
				_localDocumentId = businessLogicLayer.CreateReceptionGoodsDocument();
			}
			document = businessLogicLayer.GetReceptionGood(_localDocumentId);
			toolbar.Title = "Прихідна накладна №" + _localDocumentId.ToString();
			toolbar.SetTitleTextColor((int)Android.Graphics.Color.White);
			toolbar.SetNavigationIcon(Resource.Drawable.material_back_wite);
			toolbar.NavigationClick += ToolbarNavigationClick;
			spinnerTo.SetSelection(0);
			spinnerClient.SetSelection(0);
			// InitTo runs before InitProvider; each selects the entry whose id matches the
			// document's ObjectID or ClientID.
			InitTo();
			InitProvider();
			editTextInvoiceNumber.Text = document.InvoiceNum;
			editTextInvoiceDate.Text = document.InvoiceDate.ToShortDateString();
			textViewCreated.Text = document.Created.ToString();
			textViewInformation.Text = string.Format("Увага! Для оприбуткування доступний перелік товарів та кількостей з автозамовлень для " +
				"вибраного постачальника за останні {0} дні(ів).", _configuration.OrderDays);
			// A document with any records keeps its object and supplier fixed; a closed one
			// (IsClosed above 0) also locks the invoice date, its picker button and the number.
			if (document.RecordsCount > 0)
			{
				spinnerTo.Enabled = false;
				spinnerClient.Enabled = false;
			}
			if (document.IsClosed > 0)
			{
				editTextInvoiceDate.Enabled = false;
				editTextInvoiceDateSelect.Enabled = false;
				editTextInvoiceNumber.Enabled = false;
				spinnerTo.Enabled = false;
				spinnerClient.Enabled = false;
			}
		}

		void ToolbarNavigationClick(object sender, Toolbar.NavigationClickEventArgs e)
		{
			Activity.Finish();
		}

		void Navigation(Bundle bundle, View view)
		{
			TabLayout tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
			headerTab = tabLayout.NewTab();
			headerTab.SetText("Шапка");

			detailedTab = tabLayout.NewTab();
			detailedTab.SetText("Детально");

			tabLayout.AddTab(headerTab);
			tabLayout.AddTab(detailedTab);

			// The header tab is selected before the TabSelected handler is attached, so that first
			// selection never reaches the handler.
			headerTab.Select();
			tabLayout.TabGravity = TabLayout.GravityFill;

			tabLayout.TabSelected += ((object c, TabLayout.TabSelectedEventArgs e) =>
			{
				// Position 1 is the detail tab. An unparsable date sends the user back to the
				// header tab; otherwise the same save-and-replace steps as ButtonNextClick run.
				if (tabLayout.SelectedTabPosition == 1)
				{
					if (!Validation())
					{
						headerTab.Select();
					}
					else
					{
						SaveData();
						detailedFragment = new DetailedFragment(_localDocumentId, clientsList[spinnerClient.SelectedItemPosition].ShortName);
						fragmentTransaction = FragmentManager.BeginTransaction();
						fragmentTransaction.Replace(Resource.Id.fragmentReceptionGoodsHeader, detailedFragment);
						fragmentTransaction.Commit();
					}
				}
			});

			toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbarReceptionGoodsHeader);
			textViewCreated = view.FindViewById<TextView>(Resource.Id.textViewRcreated);
			editTextInvoiceDate = view.FindViewById<EditText>(Resource.Id.editTextInvoiceDate);
			editTextInvoiceNumber = view.FindViewById<EditText>(Resource.Id.editTextInvoiceNumber);
			editTextInvoiceDateSelect = view.FindViewById<Button>(Resource.Id.editTextInvoiceDateSelect);
			buttonNext = view.FindViewById<Button>(Resource.Id.buttonNext);
			buttonNext.Click += ButtonNextClick;
			editTextInvoiceDateSelect.Click += InvoiceDateSelectClick;
			spinnerClient = view.FindViewById<Spinner>(Resource.Id.spinnerClient);
			spinnerTo = view.FindViewById<Spinner>(Resource.Id.spinnerTo);
			textViewInformation = view.FindViewById<TextView>(Resource.Id.textViewInformation);
		}

		/// <summary>
		/// Repeats the detail tab handler, so the Next button and the tab lead to the same saved
		/// state and DetailedFragment.
		/// </summary>
		void ButtonNextClick(object sender, EventArgs e)
		{
			if (!Validation())
			{
				headerTab.Select();
			}
			else
			{
				SaveData();
				detailedFragment = new DetailedFragment(_localDocumentId, clientsList[spinnerClient.SelectedItemPosition].ShortName);
				fragmentTransaction = FragmentManager.BeginTransaction();
				fragmentTransaction.Replace(Resource.Id.fragmentReceptionGoodsHeader, detailedFragment);
				fragmentTransaction.Commit();
			}
		}


		void InitProvider()
		{
			clientsList = businessLogicLayer.GetClients(document.ObjectID);
			int index = clientsList.FindIndex(c => c.Id == document.ClientID);
			var clientSpinnerAdapter = new ClientSpinnerAdapter(Activity, clientsList);
			spinnerClient.Adapter = clientSpinnerAdapter;
			spinnerClient.Prompt = "Постачальник";
			spinnerClient.SetSelection(index);
		}


		void InitTo()
		{
			objectsList = businessLogicLayer.GetObjects();
			int index = objectsList.FindIndex(o => o.Id == document.ObjectID);
			var objectSpinnerAdapter = new ClientSpinnerAdapter(Activity, objectsList);
			spinnerTo.Adapter = objectSpinnerAdapter;
			spinnerTo.Prompt = "Кому";
			spinnerTo.ItemSelected += SpinnerToOnItemSelected;
			spinnerTo.SetSelection(index);
		}

		private void SpinnerToOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			// The first event only bumps the counter; each later one loads the clients of the
			// newly picked object into a new adapter on the supplier spinner.
			if (callCount >= 1)
			{
				clientsList = businessLogicLayer.GetClients(objectsList[e.Position].Id);
				var clientSpinnerAdapter = new ClientSpinnerAdapter(Activity, clientsList);
				spinnerClient.Adapter = clientSpinnerAdapter;
			}
			callCount++;
		}

		void InvoiceDateSelectClick(object sender, EventArgs e)
		{
			DateTime parsedDate;
			// An empty or unparsable field opens the picker on today.
			if (editTextInvoiceDate.Text == "")
			{
				parsedDate = System.DateTime.Today;
			}
			else
			{
				parsedDate = DateTime.TryParse(editTextInvoiceDate.Text, out var typedDate) ? typedDate : System.DateTime.Today;
			}

			// DatePickerDialog takes a zero-based month, so a parsed 15 March (Month 3) opens the
			// picker at month index 2.
			DatePickerDialog dialog = new DatePickerDialog(Activity, OnDateSet, parsedDate.Year, parsedDate.Month - 1, parsedDate.Day);
			dialog.Show();
		}

		void OnDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
		{
			// Written in the current culture's short date format, the same one InitializingData
			// uses, so Validation and Convert.ToDateTime can read it back.
			editTextInvoiceDate.Text = e.Date.ToShortDateString();
		}

		/// <summary>
		/// Writes each header field separately; callers run Validation first, so the date text
		/// parses with Convert.ToDateTime.
		/// </summary>
		void SaveData()
		{
			// The date is passed as a DateTime while the client and object ids go as strings, each
			// through its own update call.
			businessLogicLayer.UpdateReceptionGoodsData("invoice_date", Convert.ToDateTime(editTextInvoiceDate.Text), _localDocumentId);
			businessLogicLayer.UpdateInvoiceNum(editTextInvoiceNumber.Text, _localDocumentId);
			// The ids are taken from the lists at the spinners' current positions, so each list
			// must be the one its spinner's adapter was built from.
			businessLogicLayer.UpdateReceptionGoodsData("clients_id", clientsList[spinnerClient.SelectedItemPosition].Id.ToString(), _localDocumentId);
			businessLogicLayer.UpdateReceptionGoodsData("object_id", objectsList[spinnerTo.SelectedItemPosition].Id.ToString(), _localDocumentId);
		}

	}
}
