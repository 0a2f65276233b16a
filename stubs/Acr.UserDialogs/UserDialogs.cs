// Stand-in for Acr.UserDialogs: alerts, confirmations and the loading indicator shown as dialogs of the device's top
// activity; the returned tasks complete when a button is pressed.
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        /// <summary>
        /// The library's IUserDialogs also has prompts, toasts, action sheets and more, and its
        /// methods also take an optional cancellation token; this stub has only these four members.
        /// </summary>
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
        Task AlertAsync(string message, string title = null, string okText = null);
        void ShowLoading(string title = null);
        void HideLoading();
    }

    public static class UserDialogs
    {
        static IUserDialogs _instance;

        /// <summary>Dialogs go to whichever activity is on top when they are shown.</summary>
        public static void Init(Activity activity) => _instance = new UserDialogsImpl();

        public static IUserDialogs Instance
        {
            get => _instance ?? throw new ArgumentException("[Acr.UserDialogs] In android, you must call UserDialogs.Init(Activity) from your first activity OR UserDialogs.Init(App) from your custom application OR provide a factory function to get the current top activity via UserDialogs.Init(() => supply top activity)");
            set => _instance = value;
        }
    }

    sealed class UserDialogsImpl : IUserDialogs
    {
        ProgressDialog _loading;

        static Activity Top => Host.Top ?? throw new ArgumentException("[Acr.UserDialogs] no top activity");

        static void OnUi(Action a) { if (Host.OnUiThread) a(); else Host.Post(a); }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            var done = new TaskCompletionSource<bool>();
            OnUi(() => new AlertDialog.Builder(Top).SetCancelable(false).SetTitle(title).SetMessage(message)
                .SetPositiveButton(okText ?? "Ok", (s, e) => done.TrySetResult(true))
                .SetNegativeButton(cancelText ?? "Cancel", (s, e) => done.TrySetResult(false))
                .Show());
            return AwaitUser(done);
        }

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            var done = new TaskCompletionSource<bool>();
            OnUi(() => new AlertDialog.Builder(Top).SetCancelable(false).SetTitle(title).SetMessage(message)
                .SetPositiveButton(okText ?? "Ok", (s, e) => done.TrySetResult(true))
                .Show());
            return AwaitUser(done);
        }

        /// <summary>Tells the host that the app now waits on the user, so the device stops settling.</summary>
        static Task<bool> AwaitUser(TaskCompletionSource<bool> done)
        {
            Interlocked.Increment(ref Host.UserWaits);
            done.Task.ContinueWith(_ => Interlocked.Decrement(ref Host.UserWaits));
            return done.Task;
        }

        public void ShowLoading(string title = null) => OnUi(() =>
        {
            _loading?.Dismiss();
            _loading = new ProgressDialog(Top) { Indeterminate = true };
            _loading.SetMessage(title);
            _loading.SetCancelable(false);
            _loading.Show();
        });

        public void HideLoading() => OnUi(() =>
        {
            _loading?.Dismiss();
            _loading = null;
        });
    }
}
