// Stand-in for Mono.Android (Android.App.Fragment) and AndroidX.Fragment: fragments, their managers and transactions,
// with each fragment's lifecycle following its host activity and its view put into the container view.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ZXing.Net.Mobile")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Acr.UserDialogs")]

namespace Android.Runtime
{
    /// <summary>What a manager drives in a fragment of either library.</summary>
    internal interface IHostedFragment
    {
        FragmentRecord Record { get; }
        void PerformCreate();
        View PerformCreateView(LayoutInflater inflater, ViewGroup container);
        void PerformStart();
        void PerformResume();
        void PerformPause();
    }

    internal sealed class FragmentRecord
    {
        public Activity Activity;
        public FragmentCore Manager;
        public int ContainerId;
        public View View;
        public int State;
    }

    /// <summary>The shared engine of both FragmentManagers: added fragments move to the manager's state, which follows the activity.</summary>
    internal sealed class FragmentCore
    {
        public const int Initializing = 0, Created = 1, ActivityCreated = 2, Started = 3, Resumed = 4;
        readonly Activity _activity;
        readonly List<IHostedFragment> _added = new();
        readonly List<List<(char op, int container, IHostedFragment f)>> _pending = new();
        int _state;
        bool _posted;

        public FragmentCore(Activity activity)
        {
            _activity = activity;
            _state = activity.State switch
            {
                "started" or "paused" => Started, "resumed" => Resumed, "stopped" => ActivityCreated, "destroyed" => Initializing, _ => Created
            };
            activity.Lifecycle += e =>
            {
                switch (e)
                {
                    case "start": ExecPending(); MoveAll(ActivityCreated); MoveAll(Started); break;
                    case "resume": ExecPending(); MoveAll(Resumed); break;
                    case "pause": MoveAll(Started); break;
                    case "stop": MoveAll(ActivityCreated); break;
                    case "destroy": MoveAll(Initializing); break;
                }
            };
        }

        /// <summary>commit(): runs once the current handler has returned (or when the activity starts, whichever is first).</summary>
        public void Commit(List<(char, int, IHostedFragment)> ops)
        {
            _pending.Add(ops);
            if (_posted) return;
            _posted = true;
            Host.Post(ExecPending);
        }

        public void CommitNow(List<(char, int, IHostedFragment)> ops) => Execute(ops);

        void ExecPending()
        {
            _posted = false;
            while (_pending.Count > 0)
            {
                var ops = _pending[0];
                _pending.RemoveAt(0);
                Execute(ops);
            }
        }

        void Execute(List<(char op, int container, IHostedFragment f)> ops)
        {
            foreach (var (op, container, f) in ops)
            {
                if (op == 'r')
                    foreach (var old in _added.Where(o => o.Record.ContainerId == container && o != f).ToList()) Remove(old);
                // A fragment this manager already holds is skipped without error in this stub. The
                // real FragmentManager throws IllegalStateException ("Fragment already added") for
                // it; here that exception comes only when the fragment belongs to another manager.
                if (_added.Contains(f)) continue;
                if (f.Record.Manager != null && f.Record.Manager != this) throw new Java.Lang.IllegalStateException("Fragment already added: " + f.GetType().Name);
                f.Record.Manager = this;
                f.Record.ContainerId = container;
                _added.Add(f);
                MoveTo(f, _state);
            }
        }

        void Remove(IHostedFragment f)
        {
            if (!_added.Remove(f)) return;
            MoveTo(f, Initializing);
            f.Record.Manager = null;
        }

        void MoveAll(int state)
        {
            _state = state;
            foreach (var f in _added.ToList()) if (_added.Contains(f)) MoveTo(f, state);
        }

        void MoveTo(IHostedFragment f, int target)
        {
            var r = f.Record;
            while (r.State < target)
            {
                switch (r.State++)
                {
                    case Initializing: r.Activity = _activity; f.PerformCreate(); break;
                    case Created: CreateView(f); break;
                    case ActivityCreated: f.PerformStart(); break;
                    case Started: f.PerformResume(); break;
                }
            }
            // Going down, only OnPause is called, as the state leaves Resumed. Unlike the real
            // fragment lifecycle, no OnStop, OnDestroyView, OnDestroy or OnDetach is ever called:
            // the view is just detached and the activity reference cleared.
            while (r.State > target)
            {
                switch (r.State--)
                {
                    case Resumed: f.PerformPause(); break;
                    case ActivityCreated:
                        r.View?.Parent?.RemoveView(r.View);
                        r.View = null;
                        break;
                    case Created: r.Activity = null; break;
                }
            }
        }

        void CreateView(IHostedFragment f)
        {
            var id = f.Record.ContainerId;
            ViewGroup container = null;
            if (id != 0)
                container = _activity.FindViewById(id) as ViewGroup
                    ?? throw new Java.Lang.IllegalArgumentException($"No view found for id 0x{id:x} ({Host.ResName(id)}) for fragment {f.GetType().Name}");
            var view = f.PerformCreateView(_activity.LayoutInflater, container);
            f.Record.View = view;
            if (view != null && container != null) container.AddView(view);
        }

        /// <summary>The fragment added to a container (the pager asks for its pages' views this way).</summary>
        public static View ViewOf(IHostedFragment f) => f.Record.View;
    }
}

namespace Android.App
{
    public partial class Activity
    {
        FragmentManager _fragmentManager;
        public FragmentManager FragmentManager => _fragmentManager ??= new FragmentManager(this);
    }

    public class Fragment : Java.Lang.Object, IHostedFragment
    {
        readonly FragmentRecord _record = new();
        FragmentRecord IHostedFragment.Record => _record;

        public Activity Activity => _record.Activity;
        public FragmentManager FragmentManager => _record.Activity?.FragmentManager;

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }

        /// <summary>
        /// The saved-state bundle is always null in this stub, while the real framework passes the
        /// saved state when a fragment is recreated.
        /// </summary>
        void IHostedFragment.PerformCreate() => OnCreate(null);
        View IHostedFragment.PerformCreateView(LayoutInflater inflater, ViewGroup container) => OnCreateView(inflater, container, null);
        void IHostedFragment.PerformStart() => OnStart();
        void IHostedFragment.PerformResume() => OnResume();
        void IHostedFragment.PerformPause() => OnPause();
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentCore Core;
        internal FragmentManager(Activity activity) { Core = new FragmentCore(activity); }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(Core);
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentCore _core;
        readonly List<(char, int, IHostedFragment)> _ops = new();
        bool _committed;
        internal FragmentTransaction(FragmentCore core) { _core = core; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment) { _ops.Add(('+', containerViewId, fragment)); return this; }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) { _ops.Add(('r', containerViewId, fragment)); return this; }
        /// <summary>
        /// This stub always returns 0 and never checks whether the activity has saved its state.
        /// The real Commit returns a negative number when AddToBackStack was not called, and throws
        /// IllegalStateException after the state has been saved.
        /// </summary>
        public int Commit()
        {
            if (_committed) throw new Java.Lang.IllegalStateException("commit already called");
            _committed = true;
            _core.Commit(_ops);
            return 0;
        }
    }
}

namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity
    {
        FragmentManager _supportFragmentManager;
        public FragmentManager SupportFragmentManager => _supportFragmentManager ??= new FragmentManager(this);
    }

    public class Fragment : Java.Lang.Object, IHostedFragment
    {
        readonly FragmentRecord _record = new();
        FragmentRecord IHostedFragment.Record => _record;

        public FragmentActivity Activity => _record.Activity as FragmentActivity;

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }

        void IHostedFragment.PerformCreate() => OnCreate(null);
        View IHostedFragment.PerformCreateView(LayoutInflater inflater, ViewGroup container) => OnCreateView(inflater, container, null);
        void IHostedFragment.PerformStart() => OnStart();
        void IHostedFragment.PerformResume() => OnResume();
        void IHostedFragment.PerformPause() => OnPause();
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentCore Core;
        internal FragmentManager(Android.App.Activity activity) { Core = new FragmentCore(activity); }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(Core);
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentCore _core;
        readonly List<(char, int, IHostedFragment)> _ops = new();
        bool _committed;
        internal FragmentTransaction(FragmentCore core) { _core = core; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment) { _ops.Add(('+', containerViewId, fragment)); return this; }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) { _ops.Add(('r', containerViewId, fragment)); return this; }
        public int Commit()
        {
            if (_committed) throw new Java.Lang.IllegalStateException("commit already called");
            _committed = true;
            _core.Commit(_ops);
            return 0;
        }
        internal void CommitNow() { _committed = true; _core.CommitNow(_ops); }
    }

    /// <summary>Pages are the adapter's fragments, added to the pager's id in the pager's manager and kept (never destroyed).</summary>
    public abstract class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        readonly FragmentManager _fragmentManager;
        protected FragmentPagerAdapter(FragmentManager fm) { _fragmentManager = fm; }
        public abstract Fragment GetItem(int position);

        internal override object InstantiateItem(ViewGroup container, int position)
        {
            if (container.Id == View.NoId) throw new Java.Lang.IllegalStateException("ViewPager with adapter " + GetType().Name + " requires a view id");
            // GetItem is called every time a position is instantiated, and its result is added
            // directly. The real FragmentPagerAdapter first looks for an existing fragment tagged
            // with the pager id and item id, calls GetItem only when none is found, and detaches
            // pages instead of keeping them added.
            var f = GetItem(position);
            var t = _fragmentManager.BeginTransaction();
            t.Add(container.Id, f);
            t.CommitNow();
            return f;
        }

        internal override View ViewOf(object item) => item is IHostedFragment f ? FragmentCore.ViewOf(f) : null;
    }
}
