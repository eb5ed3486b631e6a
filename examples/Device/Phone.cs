// The start: a phone running the app through the Android stand-in (stubs/Mono.Android). It creates the
// [Application] class, launches the MainLauncher activity and prints the screen, then takes one command a line
// from standard input and prints the screen after each. The app's own console output goes to standard error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;

namespace Device
{
    /// <summary>
    /// Key words are matched exactly, while arguments are trimmed.
    /// </summary>
    public static class Phone
    {
        /// <summary>
        /// Returned as the help line whenever the first word is not a known command.
        /// </summary>
        public const string Commands = "tap <id|text> | type <id> <text> | option <item|home> | row <n> | back | rotate | quit";

        public static void Main(string[] args)
        {
            // The real standard output is kept for the screen before output is redirected.
            // Anything the app writes with Console then goes to standard error and does not mix
            // with the printed screens.
            TextWriter screen = Console.Out;
            Console.SetOut(Console.Error);
            screen.Write(Start(args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "jalvera-device")));
            string line;
            // Reading stops when no activity is left on top, when input ends, or on "quit". The
            // screen is printed after each command, including refusals.
            while (Host.Top != null && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                screen.Write(Do(line));
            }
        }

        /// <summary>Starts the app on a phone whose data folder is dataDir; returns the screen, above it any
        /// page that the start left under the top one.</summary>
        public static string Start(string dataDir)
        {
            // First throws if no type in the app's assembly carries ApplicationAttribute. With
            // more than one such type, the first one found is used.
            Type application = typeof(jalvera.droidapp.Resource).Assembly.GetTypes().First(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
            Host.Start(application, dataDir);
            // Every activity below the top one is printed with its own decor view and a "-- on top
            // --" marker, then the top screen follows.
            return string.Concat(Host.Activities.SkipLast(1).Select(a => Page(a, a.Window.DecorView) + "-- on top --\n")) + Screen();
        }

        /// <summary>Runs one command; returns the screen after it, or why it could not be done.</summary>
        public static string Do(string line)
        {
            // Only the first space splits the line, so the argument keeps its inner spaces. For
            // example, "type name John Smith" gives the command "type" and the argument "name John
            // Smith", which is split again below.
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "tap":
                    // The argument is looked up first as a view id, then as the text of a visible
                    // button, ignoring case. A disabled match is refused as if it were missing.
                    View view = Find(arg) ?? Visible(Host.Screen).OfType<Button>().FirstOrDefault(b => string.Equals(b.Text, arg, StringComparison.OrdinalIgnoreCase));
                    if (view == null || !view.Enabled) return $"no view to tap: {arg}\n";
                    Host.Run(() => view.PerformClick());
                    break;
                case "type":
                    string[] idText = arg.Split(' ', 2);
                    View field = Find(idText[0]);
                    string text = idText.Length > 1 ? idText[1] : string.Empty;
                    // A NumberPicker takes the text as its value, and int.Parse needs a whole
                    // number. Otherwise the first visible EditText at or under the field is used,
                    // such as the EditTextNumber inside an EditTextInteger.
                    if (field is NumberPicker picker) Host.Run(() => picker.Value = int.Parse(text));
                    else if (Visible(field).OfType<EditText>().FirstOrDefault() is EditText edit && edit.Enabled) Host.Run(() => Type(edit, text));
                    else return $"no field to type in: {idText[0]}\n";
                    break;
                case "option":
                    // An option matches by title, ignoring case, or by the name of its item id.
                    // "home" has no menu item, so it falls back to the Home id.
                    IMenuItem item = Options().FirstOrDefault(i => string.Equals(i.TitleFormatted, arg, StringComparison.OrdinalIgnoreCase) || Host.Name("Id", i.ItemId) == arg);
                    if (arg != "home" && item == null) return $"no option: {arg}\n";
                    Host.SelectOption(item?.ItemId ?? Android.Resource.Id.Home);
                    break;
                case "row":
                    ListView list = Visible(Host.Screen).OfType<ListView>().FirstOrDefault();
                    // The row must be a number from 0 to Count - 1 of the first visible list's
                    // adapter. That position is passed as both the position and the id.
                    if (list == null || !int.TryParse(arg, out int row) || row < 0 || row >= list.Adapter.Count) return $"no row: {arg}\n";
                    Host.Run(() => list.PerformItemClick(list.Adapter.GetView(row, null, list), row, row));
                    break;
                case "back":
                    Host.Back();
                    break;
                case "rotate":
                    Host.Rotate();
                    break;
                default:
                    return $"commands: {Commands}\n";
            }
            return Screen();
        }

        /// <summary>Typed a key at a time, as a keyboard does, then Done.</summary>
        private static void Type(EditText edit, string text)
        {
            // The field is cleared and then grown one character at a time, so TextChanged fires
            // for each key. EditTextNumber therefore checks every prefix: "2.5" is checked as "2",
            // then "2.", then "2.5". Done is sent last.
            edit.Text = string.Empty;
            foreach (char c in text) edit.Text += c;
            edit.OnEditorAction(ImeAction.Done);
        }

        /// <summary>
        /// Only views that are currently visible are searched, compared by the name of their id.
        /// </summary>
        private static View Find(string id) => Visible(Host.Screen).FirstOrDefault(v => Host.Name("Id", v.Id) == id);

        private static IEnumerable<IMenuItem> Options()
        {
            // A missing menu yields no items. Hidden items are skipped.
            IMenu menu = Host.OptionsMenu;
            for (int i = 0; menu != null && i < menu.Size(); i++)
            {
                if (menu.GetItem(i).IsVisible) yield return menu.GetItem(i);
            }
        }

        /// <summary>The views shown: visible ones; an open drawer covers the content.</summary>
        private static IEnumerable<View> Visible(View view)
        {
            // Walks the tree depth first, parent before children. A view that is not Visible hides
            // its whole subtree.
            if (view == null || view.Visibility != ViewStates.Visible) yield break;
            yield return view;
            if (!(view is ViewGroup group)) yield break;
            for (int i = 0; i < group.ChildCount; i++)
            {
                // In a DrawerLayout, child 0 is taken as the content and later children as
                // drawers. When the drawer is open, i = 0 gives (false != true), so the content is
                // skipped and the drawers are kept. When it is closed, only child 0 is kept.
                if (group is DrawerLayout drawer && (i > 0) != drawer.IsDrawerOpen((int)GravityFlags.Start)) continue;
                foreach (View child in Visible(group.GetChildAt(i))) yield return child;
            }
        }

        public static string Screen()
        {
            Activity top = Host.Top;
            if (top == null) return "(app closed)\n";
            StringBuilder sb = new StringBuilder(Page(top, Host.Screen));
            // The options line goes right after the page's first line, the title line. Opened
            // links are printed once and then cleared.
            sb.Insert(sb.ToString().IndexOf('\n') + 1, "options: " + string.Join(", ", Options().Select(i => i.TitleFormatted)) + "\n");
            foreach (string link in Host.OpenedLinks) sb.AppendLine("opened link: " + link);
            Host.OpenedLinks.Clear();
            return sb.ToString();
        }

        private static string Page(Activity activity, View root)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"== {activity.ActionBar.Title} | {activity.ActionBar.Subtitle}");
            foreach (View view in Visible(root)) Describe(view, sb);
            return sb.ToString();
        }

        private static void Describe(View view, StringBuilder sb)
        {
            string id = Host.Name("Id", view.Id);
            // The shown text is a picker's value, a web view's URL, or a TextView's text.
            string text = view is NumberPicker picker ? picker.Value.ToString() : view is WebView web ? web.Url : (view as TextView)?.Text;
            string state = (view is CheckBox box ? (box.Checked ? " [x]" : " [ ]") : "") + (view.Enabled ? "" : " (disabled)");
            // A view with neither an id name nor text prints no line. Its children still appear,
            // because Visible has already listed them.
            if (id != null || !string.IsNullOrEmpty(text)) sb.AppendLine($"{view.GetType().Name}{(id != null ? " #" + id : "")} \"{text}\"{state}");
            // Every adapter row is built and printed, not only the rows on screen. A row is marked
            // "*" when it is the checked position or reports itself Selected, as drawer rows do.
            if (!(view is ListView list) || list.Adapter == null) return;
            for (int i = 0; i < list.Adapter.Count; i++)
            {
                View row = list.Adapter.GetView(i, null, list);
                string mark = list.CheckedItemPosition == i || row.Selected ? "*" : " ";
                sb.AppendLine($"  row {i}{mark} " + string.Join(" | ", Visible(row).OfType<TextView>().Select(t => t.Text)));
            }
        }
    }
}
