using System;
using Android.App;
using Android.OS;
using Android.Widget;
using PricesCheck.BLL;

namespace PricesCheck.UIL
{
    /// <summary>
    /// Signs a user in by signature. On success it returns RESULT_OK, so MainActivity repeats the
    /// access check for the section the user chose.
    /// </summary>
    [Activity(Label = "Вхід")]
    public class ALogin : BaseActivity
    {
        private EditText _passwordEditText;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LoginLayout);

            _passwordEditText = FindViewById<EditText>(Resource.Id.input_password);
            FindViewById<Button>(Resource.Id.btn_login).Click += LoginClick;
        }

        private async void LoginClick(object sender, EventArgs e)
        {
            if (await new BusinessLogicLayer().GetUserBySignatureAsync(_passwordEditText.Text) == -1)
            {
                Toast.MakeText(this, "Невірний підпис", ToastLength.Short).Show();
                return;
            }

            SetResult(Result.Ok);
            Finish();
        }
    }
}
