// Stand-in for Android (Mono.Android): Android.Views, Android.Widget, Android.Webkit and Android.Text, with the
// members that the app calls. Views hold their state; the device (examples/Device) reads and taps them. See Host.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text) { Text = text; }
        public string Text { get; }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7 }
}

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    [Flags] public enum GravityFlags { Left = 3, Start = 8388611 }
    public enum SurfaceOrientation { Rotation0, Rotation90, Rotation180, Rotation270 }
    public class KeyEvent : Java.Lang.Object { }

    public class Display : Java.Lang.Object
    {
        public SurfaceOrientation Rotation => Host.Rotation;
    }

    public class Window : Java.Lang.Object
    {
        public View DecorView { get; internal set; }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    public class View : Java.Lang.Object
    {
        public View(Context context, IAttributeSet attrs = null) { Context = context; }
        public Context Context { get; }
        public int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Selected { get; set; }
        public event EventHandler Click;
        public virtual bool PerformClick() { Click?.Invoke(this, EventArgs.Empty); return Click != null; }
        /// <summary>
        /// Does nothing here. Android sets the drawable as the view's background.
        /// </summary>
        public void SetBackgroundResource(int resid) { }
        public T FindViewById<T>(int id) where T : View => (T)Find(id);
        internal virtual View Find(int id) => Id == id ? this : null;
    }

    public class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();
        public ViewGroup(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
        public int ChildCount => children.Count;
        public View GetChildAt(int index) => children[index];
        public void AddView(View child) => children.Add(child);
        public void RemoveAllViews() => children.Clear();
        internal override View Find(int id) => base.Find(id) ?? children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string TitleFormatted { get; }
        bool IsVisible { get; }
        IMenuItem SetVisible(bool visible);
    }

    public interface IMenu
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
    }

    internal class MenuItem : Java.Lang.Object, IMenuItem
    {
        public int ItemId { get; set; }
        public string TitleFormatted { get; set; }
        public bool IsVisible { get; private set; } = true;
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
    }

    internal class Menu : Java.Lang.Object, IMenu
    {
        public readonly List<IMenuItem> Items = new List<IMenuItem>();
        public int Size() => Items.Count;
        public IMenuItem GetItem(int index) => Items[index];
        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
    }

    public class MenuInflater : Java.Lang.Object
    {
        public void Inflate(int menuRes, IMenu menu) => Host.InflateMenu(menuRes, (Menu)menu);
    }

    public class LayoutInflater : Java.Lang.Object
    {
        private readonly Context context;
        internal LayoutInflater(Context context) { this.context = context; }
        /// <summary>
        /// root is ignored and the view is never attached to it. Android adds the inflated view to
        /// a non-null root.
        /// </summary>
        public View Inflate(int resource, ViewGroup root) => Host.Inflate(context, resource);
    }
}

namespace Android.Webkit
{
    public class WebView : View
    {
        public WebView(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
        public string Url { get; private set; }
        public void LoadUrl(string url) => Url = url;
    }
}

namespace Android.Widget
{
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
        /// <summary>
        /// Does nothing here. Android shows the drawable.
        /// </summary>
        public void SetImageResource(int resId) { }
    }

    public class TextView : View
    {
        private string text = string.Empty;
        private IOnEditorActionListener editorActionListener;
        public TextView(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
        public event EventHandler<Text.TextChangedEventArgs> TextChanged;
        public ImeAction ImeOptions { get; set; }
        public float TextSize { get; private set; }

        public string Text
        {
            get => text;
            set
            {
                // Setting the same text fires no TextChanged here. Android notifies its watchers
                // on every setText.
                if ((value ?? string.Empty) == text) return;
                text = value ?? string.Empty;
                TextChanged?.Invoke(this, new Text.TextChangedEventArgs(text));
            }
        }

        /// <summary>
        /// The unit is ignored and the size is stored as given. Android converts it to pixels.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        public void SetTypeface(Typeface tf, TypefaceStyle style) { }
        public void SetWidth(int pixels) { }
        public void SetOnEditorActionListener(IOnEditorActionListener l) => editorActionListener = l;
        /// <summary>
        /// The listener's result is ignored and nothing else happens. Android does its own default
        /// action when the listener returns false.
        /// </summary>
        public void OnEditorAction(ImeAction actionCode) => editorActionListener?.OnEditorAction(this, actionCode, null);

        public interface IOnEditorActionListener
        {
            bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e);
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
    }

    public class CheckBox : Button
    {
        public CheckBox(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
        public bool Checked { get; set; }
        public override bool PerformClick() { Checked = !Checked; return base.PerformClick(); }
    }

    public class NumberPicker : View
    {
        private int value;
        public NumberPicker(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        /// <summary>
        /// Changing MinValue or MaxValue later does not clamp the current value. Android moves it
        /// into the new range, and when its wheel wraps, an out-of-range value set here wraps
        /// instead of clamping.
        /// </summary>
        public int Value { get => value; set => this.value = Math.Clamp(value, MinValue, MaxValue); }
    }

    public interface IListAdapter
    {
        int Count { get; }
        int ViewTypeCount { get; }
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public abstract int Count { get; }
        public virtual int ViewTypeCount => 1;
        public virtual int GetItemViewType(int position) => 0;
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public class AdapterView
    {
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(View view, int position, long id) { View = view; Position = position; Id = id; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
        public IListAdapter Adapter { get; set; }
        public int CheckedItemPosition { get; private set; } = -1;
        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;
        /// <summary>
        /// Needs no choice mode here, and false clears the check whatever position is given.
        /// Android clears it only when that position is the one checked.
        /// </summary>
        public void SetItemChecked(int position, bool value) => CheckedItemPosition = value ? position : -1;

        public bool PerformItemClick(View view, int position, long id)
        {
            ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(view, position, id));
            return ItemClick != null;
        }
    }

    public class PopupMenu : Java.Lang.Object
    {
        private readonly Context context;
        /// <summary>
        /// The anchor is ignored. Show puts the items on top as a window of buttons, not a dropdown
        /// by the anchor.
        /// </summary>
        public PopupMenu(Context context, View anchor) { this.context = context; }
        public IMenu Menu { get; } = new Menu();
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        public event EventHandler<DismissEventArgs> DismissEvent;
        public void Inflate(int menuRes) => Host.InflateMenu(menuRes, (Menu)Menu);

        /// <summary>Shown on top as a list of buttons, one a visible item; choosing one dismisses the popup.</summary>
        public void Show()
        {
            var window = new LinearLayout(context);
            foreach (var item in ((Menu)Menu).Items.Where(i => i.IsVisible))
            {
                var button = new Button(context) { Text = item.TitleFormatted };
                button.Click += (s, e) => { Dismiss(); MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(item)); };
                window.AddView(button);
            }
            Host.ShowWindow(this, window, Dismiss);
        }

        public void Dismiss()
        {
            if (Host.CloseWindow(this)) DismissEvent?.Invoke(this, new DismissEventArgs());
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(IMenuItem item) { Item = item; }
            public IMenuItem Item { get; }
        }

        public class DismissEventArgs : EventArgs { }
    }
}
