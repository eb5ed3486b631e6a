// Stand-in for Android (Mono.Android and the support library): Android.App, Android.Support.V4.App and
// Android.Support.V4.Widget, with the members that the app calls. The lifecycle is run by Host.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Application : Context
    {
        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
    }

    /// <summary>Not used by the app's pages (they use the support Fragment); named by an alias.</summary>
    public class Fragment : Java.Lang.Object { }

    public class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public void SetHomeButtonEnabled(bool enabled) { }
        public void RemoveAllTabs() { }
    }

    public class Activity : Context
    {
        private bool menuInvalid;
        public Intent Intent { get; internal set; }
        public ActionBar ActionBar { get; } = new ActionBar();
        public string Title { get => ActionBar.Title; set => ActionBar.Title = value; }
        public IWindowManager WindowManager { get; } = new DefaultWindowManager();
        public Window Window { get; } = new Window();
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public MenuInflater MenuInflater { get; } = new MenuInflater();
        internal IMenu OptionsMenu { get; private set; }
        internal virtual IEnumerable<Support.V4.App.Fragment> Fragments => Enumerable.Empty<Support.V4.App.Fragment>();

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnStart() { }
        protected internal virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnBackPressed() => Finish();
        public void SetContentView(int layoutResID) => Window.DecorView = LayoutInflater.Inflate(layoutResID, null);
        public void SetContentView(View view) => Window.DecorView = view;
        public T FindViewById<T>(int id) where T : View => Window.DecorView?.FindViewById<T>(id);
        /// <summary>
        /// Finish here removes the activity from the host list at once and runs no OnPause, OnStop
        /// or OnDestroy, unlike Android, which finishes it later through those callbacks.
        /// </summary>
        public void Finish() => Host.Activities.Remove(this);

        /// <summary>Rebuilt after the current call: the activity's items, then those of each fragment with a menu.</summary>
        public void InvalidateOptionsMenu()
        {
            if (menuInvalid) return;
            menuInvalid = true;
            Host.Post(() =>
            {
                menuInvalid = false;
                var menu = new Menu();
                OnCreateOptionsMenu(menu);
                foreach (var f in Fragments.Where(f => f.HasOptionsMenu).ToList()) f.OnCreateOptionsMenu(menu, MenuInflater);
                OnPrepareOptionsMenu(menu);
                OptionsMenu = menu;
            });
        }

        private class DefaultWindowManager : Java.Lang.Object, IWindowManager
        {
            public Display DefaultDisplay { get; } = new Display();
        }
    }

    public class Dialog : Java.Lang.Object
    {
        internal readonly LinearLayout Window;
        internal bool Cancelable = true;
        public Dialog(Context context) { Window = new LinearLayout(context); }
        public void Show() => Host.ShowWindow(this, Window, () => { if (Cancelable) Dismiss(); });
        public void Dismiss() => Host.CloseWindow(this);
    }

    public class AlertDialog : Dialog
    {
        private AlertDialog(Context context) : base(context) { }

        public class Builder
        {
            private readonly Context context;
            private readonly AlertDialog dialog;
            private readonly List<View> choices = new List<View>();
            private readonly List<View> buttons = new List<View>();
            private string title, message;
            private View view;

            public Builder(Context context)
            {
                this.context = context;
                dialog = new AlertDialog(context);
            }

            public Builder SetTitle(int titleId) => SetTitle(context.Resources.GetString(titleId));
            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetMessage(int messageId) => SetMessage(context.Resources.GetString(messageId));
            public Builder SetMessage(string message) { this.message = message; return this; }
            /// <summary>
            /// The icon attribute is ignored in this stub; Android shows the matching icon beside
            /// the title.
            /// </summary>
            public Builder SetIconAttribute(int attrId) => this;
            public Builder SetCancelable(bool cancelable) { dialog.Cancelable = cancelable; return this; }
            public Builder SetView(View view) { this.view = view; return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(context.Resources.GetString(textId), handler);
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(text, -1, handler);
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(context.Resources.GetString(textId), handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(text, -2, handler);
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => AddButton(context.Resources.GetString(textId), -3, handler);

            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    int which = i;
                    var choice = new CheckBox(context) { Text = items[i], Checked = i == checkedItem };
                    choice.Click += (s, e) =>
                    {
                        foreach (CheckBox other in choices) other.Checked = other == choice;
                        handler?.Invoke(dialog, new DialogClickEventArgs(which));
                    };
                    choices.Add(choice);
                }
                return this;
            }

            private Builder AddButton(string text, int which, EventHandler<DialogClickEventArgs> handler)
            {
                var button = new Button(context) { Text = text };
                button.Click += (s, e) =>
                {
                    dialog.Dismiss();
                    handler?.Invoke(dialog, new DialogClickEventArgs(which));
                };
                buttons.Add(button);
                return this;
            }

            public AlertDialog Create()
            {
                if (title != null) dialog.Window.AddView(new TextView(context) { Text = title });
                if (message != null) dialog.Window.AddView(new TextView(context) { Text = message });
                foreach (var v in new[] { view }.Where(v => v != null).Concat(choices).Concat(buttons)) dialog.Window.AddView(v);
                return dialog;
            }

            public AlertDialog Show()
            {
                var d = Create();
                d.Show();
                return d;
            }
        }
    }
}

namespace Android.Support.V4.App
{
    using Android.App;

    public class Fragment : Java.Lang.Object
    {
        internal int ContainerId;
        public FragmentActivity Activity { get; internal set; }
        public bool RetainInstance { get; set; }
        internal bool HasOptionsMenu { get; private set; }
        public string Tag { get; internal set; }
        public Resources Resources => Activity.Resources;
        public void SetHasOptionsMenu(bool hasMenu) => HasOptionsMenu = hasMenu;
        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewStateRestored(Bundle savedInstanceState) { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
    }

    public class DialogFragment : Fragment
    {
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        /// <summary>
        /// The fragment stays in the manager's list after its dialog is dismissed, unlike Android,
        /// where dismissing a DialogFragment's dialog also removes the fragment.
        /// </summary>
        public void Show(FragmentManager manager, string tag) => Host.Post(() =>
        {
            manager.Add(this, 0, tag);
            OnCreateDialog(null).Show();
        });
    }

    public class FragmentActivity : Activity
    {
        public FragmentActivity() { SupportFragmentManager = new FragmentManager(this); }
        public FragmentManager SupportFragmentManager { get; }
        internal override IEnumerable<Fragment> Fragments => SupportFragmentManager.Fragments;

        protected internal override void OnSaveInstanceState(Bundle outState)
        {
            // Every fragment writes into the same outState here, so two fragments using one key
            // overwrite each other; Android gives each fragment its own bundle inside the
            // activity's state.
            foreach (var f in SupportFragmentManager.Fragments) f.OnSaveInstanceState(outState);
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity activity;
        internal readonly List<Fragment> Fragments = new List<Fragment>();
        internal FragmentManager(FragmentActivity activity) { this.activity = activity; }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentByTag(string tag) => Fragments.FirstOrDefault(f => f.Tag == tag);

        /// <summary>Adds the fragment in place of the one in its container and puts its view there.</summary>
        internal void Add(Fragment fragment, int containerId, string tag)
        {
            if (containerId != 0) Fragments.RemoveAll(f => f.ContainerId == containerId);
            fragment.Activity = activity;
            fragment.Tag = tag;
            fragment.ContainerId = containerId;
            Fragments.Add(fragment);
            var container = activity.FindViewById<ViewGroup>(containerId);
            if (container != null)
            {
                container.RemoveAllViews();
                View view = fragment.OnCreateView(activity.LayoutInflater, container, null);
                if (view != null) container.AddView(view);
                // Saved state never comes back here: OnCreateView and OnViewStateRestored always
                // get null, where Android passes the bundle saved before the activity was
                // recreated.
                fragment.OnViewStateRestored(null);
            }
            activity.InvalidateOptionsMenu();
        }
    }

    /// <summary>Runs its operations after the current call, as a commit does. The back stack is not kept: the app
    /// overrides Back and never pops it.</summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager manager;
        private readonly List<Action> operations = new List<Action>();
        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }
        public FragmentTransaction AddToBackStack(string name) => this;
        /// <summary>
        /// Commit returns 0 here; Android returns the back stack entry id, or a negative number
        /// when AddToBackStack was not called.
        /// </summary>
        public int Commit() { Host.Post(() => operations.ForEach(op => op())); return 0; }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            operations.Add(() => manager.Add(fragment, containerViewId, tag));
            return this;
        }
    }

    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        private readonly DrawerLayout drawerLayout;

        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, int drawerImageRes, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            this.drawerLayout = drawerLayout;
        }

        public virtual void OnDrawerOpened(View drawerView) { }
        public virtual void OnDrawerClosed(View drawerView) { }
        /// <summary>
        /// SyncState and OnConfigurationChanged do nothing here, and the constructor's image and
        /// description resources are ignored; Android's toggle uses them to draw and update the
        /// drawer indicator.
        /// </summary>
        public void SyncState() { }
        public void OnConfigurationChanged(Configuration newConfig) { }

        /// <summary>The home icon opens or closes the drawer.</summary>
        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item?.ItemId != Android.Resource.Id.Home) return false;
            if (drawerLayout.IsDrawerOpen((int)GravityFlags.Start)) drawerLayout.CloseDrawer((int)GravityFlags.Start);
            else drawerLayout.OpenDrawer((int)GravityFlags.Start);
            return true;
        }
    }
}

namespace Android.Support.V4.Widget
{
    using Android.Util;

    /// <summary>The first child is the content; the last child is the drawer, shown only while open.</summary>
    public class DrawerLayout : ViewGroup
    {
        private IDrawerListener listener;
        public DrawerLayout(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
        private View Drawer => GetChildAt(ChildCount - 1);
        private bool Open { get; set; }
        /// <summary>
        /// SetDrawerShadow does nothing here, where Android draws the given shadow on the drawer's
        /// edge.
        /// </summary>
        public void SetDrawerShadow(int resId, int gravity) { }
        public void SetDrawerListener(IDrawerListener listener) => this.listener = listener;
        public bool IsDrawerOpen(View drawer) => Open && drawer == Drawer;
        /// <summary>
        /// The gravity is ignored: this reports whether the one drawer is open, while Android
        /// checks only the drawer placed at that gravity.
        /// </summary>
        public bool IsDrawerOpen(int gravity) => Open;
        public void CloseDrawer(int gravity) => CloseDrawer(Drawer);

        public void OpenDrawer(int gravity)
        {
            if (Open) return;
            Open = true;
            listener?.OnDrawerOpened(Drawer);
        }

        public void CloseDrawer(View drawer)
        {
            if (!Open) return;
            Open = false;
            listener?.OnDrawerClosed(drawer);
        }

        public interface IDrawerListener
        {
            void OnDrawerOpened(View drawerView);
            void OnDrawerClosed(View drawerView);
        }
    }
}
