// Stand-in for Android: the phone that runs the app. It reads the resources and assets that the build copies next
// to the app (Resources/ and Assets/), runs the activity and fragment lifecycle, and keeps the windows on top
// (dialogs, popups). The device (examples/Device) and the tests drive it; the app's own code never calls it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
namespace Android.App
{
    public static class Host
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private static readonly Queue<Action> pending = new Queue<Action>();
        private static readonly List<(object Owner, View Root, Action Back)> windows = new List<(object, View, Action)>();
        private static Type resource;
        private static XElement strings;

        public static string Root { get; } = AppContext.BaseDirectory;
        public static string DataDir { get; private set; }
        public static List<Activity> Activities { get; } = new List<Activity>();
        public static List<string> OpenedLinks { get; } = new List<string>();
        public static DisplayMetrics Metrics { get; private set; }
        public static SurfaceOrientation Rotation { get; private set; }
        public static Activity Top => Activities.LastOrDefault();
        /// <summary>The root view of what is on top: the last dialog or popup, else the top activity's content.</summary>
        public static View Screen => windows.Count > 0 ? windows[^1].Root : Top?.Window.DecorView;
        public static IMenu OptionsMenu => Top?.OptionsMenu;

        /// <summary>A phone in portrait, with its data (shared preferences) kept in dataDir.</summary>
        public static void Start(Type application, string dataDir)
        {
            pending.Clear();
            windows.Clear();
            Activities.Clear();
            OpenedLinks.Clear();
            DataDir = dataDir;
            Rotation = SurfaceOrientation.Rotation0;
            Metrics = new DisplayMetrics { Density = 3, WidthPixels = 1080, HeightPixels = 1920 };
            var types = application.Assembly.GetTypes();
            resource = types.First(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
            strings = XElement.Load(Path.Combine(Root, "Resources", "values", "strings.xml"));
            var app = (Application)Activator.CreateInstance(application, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            app.OnCreate();
            var main = types.First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Run(() => app.StartActivity(new Intent(app, main)));
        }

        /// <summary>Runs one input, then what it posted (started activities, fragment commits, menus).</summary>
        public static void Run(Action input)
        {
            input();
            while (pending.Count > 0) pending.Dequeue()();
        }

        internal static void Post(Action action) => pending.Enqueue(action);

        public static void Back() => Run(() =>
        {
            if (windows.Count > 0) windows[^1].Back();
            else Top?.OnBackPressed();
        });

        /// <summary>Offers an options item to the top activity, then to its fragments with a menu.</summary>
        public static void SelectOption(int itemId) => Run(() =>
        {
            var item = OptionsMenu?.FindItem(itemId) ?? new MenuItem { ItemId = itemId };
            if (!Top.OnOptionsItemSelected(item))
                foreach (var f in Top.Fragments.Where(f => f.HasOptionsMenu).ToList())
                    if (f.OnOptionsItemSelected(item)) break;
        });

        /// <summary>Turns the phone: the top activity is saved and made again; retained fragments carry over.</summary>
        public static void Rotate() => Run(() =>
        {
            var old = Top;
            Metrics = new DisplayMetrics { Density = Metrics.Density, WidthPixels = Metrics.HeightPixels, HeightPixels = Metrics.WidthPixels };
            Rotation = Rotation == SurfaceOrientation.Rotation0 ? SurfaceOrientation.Rotation90 : SurfaceOrientation.Rotation0;
            Recreate(old, old.Fragments.Where(f => f.RetainInstance).ToList());
        });

        /// <summary>The process is killed in the background and the app restored: the top activity is made again
        /// from its saved state, and its fragments from their classes, through their parameterless constructors.</summary>
        public static void Restore() => Run(() => Recreate(Top, Top.Fragments.Select(f =>
        {
            var made = (Support.V4.App.Fragment)Activator.CreateInstance(f.GetType());
            made.Tag = f.Tag;
            made.ContainerId = f.ContainerId;
            return made;
        }).ToList()));

        private static void Recreate(Activity old, List<Support.V4.App.Fragment> fragments)
        {
            var state = new Bundle();
            old.OnSaveInstanceState(state);
            windows.Clear();
            Activities.Remove(old);
            Launch(old.GetType(), old.Intent, state, fragments);
        }

        internal static void StartActivity(Intent intent)
        {
            if (intent.Component == null) OpenedLinks.Add(intent.Data.ToString());
            else Post(() => Launch(intent.Component, intent, null, new List<Support.V4.App.Fragment>()));
        }

        private static void Launch(Type type, Intent intent, Bundle state, List<Support.V4.App.Fragment> fragments)
        {
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            activity.Title = Text(type.GetCustomAttribute<ActivityAttribute>()?.Label);
            Activities.Add(activity);
            activity.OnCreate(state);
            foreach (var f in fragments) ((Support.V4.App.FragmentActivity)activity).SupportFragmentManager.Add(f, f.ContainerId, f.Tag);
            activity.OnStart();
            activity.OnPostCreate(state);
            activity.InvalidateOptionsMenu();
        }

        internal static void ShowWindow(object owner, View root, Action back) => windows.Add((owner, root, back));
        internal static bool CloseWindow(object owner) => windows.RemoveAll(w => w.Owner == owner) > 0;

        /// <summary>The name of a resource id in the app's Resource class, or null.</summary>
        public static string Name(string kind, int id) =>
            resource.GetNestedType(kind)?.GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name;

        private static int Id(string kind, string name) =>
            (int?)resource.GetNestedType(kind)?.GetField(name)?.GetValue(null) ?? throw new InvalidOperationException($"No resource {kind}.{name}");

        private static XElement Load(string folder, string kind, int id, string extension) =>
            XElement.Load(Path.Combine(Root, "Resources", folder, (Name(kind, id) ?? throw new InvalidOperationException($"No {kind} resource {id}")) + extension));

        internal static string GetString(int id) => GetString(Name("String", id));

        private static string GetString(string name) =>
            strings.Elements("string").FirstOrDefault(e => (string)e.Attribute("name") == name)?.Value ?? throw new InvalidOperationException($"No string resource {name}");

        private static string Text(string value) => value != null && value.StartsWith("@string/") ? GetString(value.Substring(8)) : value;

        private static int RefId(XElement e) => (string)e.Attribute(AndroidNs + "id") is string id ? Id("Id", id.Substring(id.IndexOf('/') + 1)) : -1;

        internal static void InflateMenu(int menuRes, Menu menu)
        {
            foreach (var e in Load("menu", "Menu", menuRes, ".xml").Elements("item"))
                menu.Items.Add(new MenuItem { ItemId = RefId(e), TitleFormatted = Text((string)e.Attribute(AndroidNs + "title")) });
        }

        internal static View Inflate(Context context, int layout) => Build(context, Load("layout", "Layout", layout, ".axml"));

        /// <summary>Android widgets by their short name, others (support library, the app's controls) by full name.</summary>
        private static View Build(Context context, XElement e)
        {
            string name = e.Name.LocalName.Contains('.') ? e.Name.LocalName : "Android.Widget." + e.Name.LocalName;
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false, true)).FirstOrDefault(t => t != null)
                ?? throw new InvalidOperationException("Error inflating class " + e.Name.LocalName);
            var view = (View)Activator.CreateInstance(type, context, null);
            view.Id = RefId(e);
            if (view is TextView textView) textView.Text = Text((string)e.Attribute(AndroidNs + "text"));
            if ((string)e.Attribute(AndroidNs + "visibility") is string visibility) view.Visibility = Enum.Parse<ViewStates>(visibility, true);
            if (view is ViewGroup group) foreach (var child in e.Elements()) group.AddView(Build(context, child));
            return view;
        }
    }
}
