// Stand-in for Android (Mono.Android): Java base types, Android.Content, Android.OS, Android.Util, Android.Graphics,
// Android.Net and Android.Resource, with the members that the app calls. See Host.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { }
        public void Dispose() { }
    }
}

namespace Java.IO
{
    public interface ISerializable { }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer, TransferLocalRef, TransferGlobalRef }
    public class GeneratedEnumAttribute : Attribute { }
}

namespace Android
{
    public static class Resource
    {
        public static class Attribute { public const int AlertDialogIcon = 16843605; }
        public static class Id { public const int Home = 16908332; }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void PutBoolean(string key, bool value) => values[key] = value;
        public bool GetBoolean(string key) => values.TryGetValue(key, out var v) && (bool)v;
        public void PutInt(string key, int value) => values[key] = value;
        public int GetInt(string key) => values.TryGetValue(key, out var v) ? (int)v : 0;
        public void PutSerializable(string key, Java.IO.ISerializable value) => values[key] = value;
        public Java.IO.ISerializable GetSerializable(string key) => values.TryGetValue(key, out var v) ? (Java.IO.ISerializable)v : null;
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Px, Dip, Sp }
    public interface IAttributeSet { }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
    }

    public static class Log
    {
        /// <summary>
        /// Writes to standard error and returns 0, unlike Android's Log.d, which writes to logcat
        /// and returns the number of bytes written.
        /// </summary>
        public static int Debug(string tag, string msg) { Console.Error.WriteLine($"D/{tag}{msg}"); return 0; }
    }
}

namespace Android.Graphics
{
    public enum TypefaceStyle { Normal, Bold }

    public class Typeface : Java.Lang.Object
    {
        public static Typeface CreateFromAsset(Content.Res.AssetManager mgr, string path)
        {
            mgr.Open(path).Dispose();
            return new Typeface();
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string text;
        private Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => text;
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
    [Flags] public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object { }

    public class Resources : Java.Lang.Object
    {
        public Util.DisplayMetrics DisplayMetrics => Host.Metrics;
        public string GetString(int id) => Host.GetString(id);
    }

    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(Host.Root, "Assets", fileName));
    }
}

namespace Android.Content
{
    public enum FileCreationMode { Private }

    public class Context : Java.Lang.Object
    {
        public Context() { }
        public Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public Res.Resources Resources { get; } = new Res.Resources();
        public Res.AssetManager Assets { get; } = new Res.AssetManager();
        public void StartActivity(Intent intent) => Host.StartActivity(intent);
        /// <summary>
        /// Each call makes a new object that reads the file again, and the mode is ignored; Android
        /// hands back one shared instance per name.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => new SharedPreferences(name);
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        private readonly Dictionary<string, string> extras = new Dictionary<string, string>();
        public Intent(Context packageContext, Type type) { Component = type; }
        public Intent(string action, Net.Uri uri) { Data = uri; }
        public Type Component { get; }
        public Net.Uri Data { get; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v : null;
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
    }

    /// <summary>Kept as shared_prefs/NAME.xml in the device's data folder, as Android keeps them.</summary>
    internal class SharedPreferences : Java.Lang.Object, ISharedPreferences, ISharedPreferencesEditor
    {
        private readonly string path;
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public SharedPreferences(string name)
        {
            path = Path.Combine(Host.DataDir, "shared_prefs", name + ".xml");
            if (File.Exists(path))
                foreach (var e in XElement.Load(path).Elements()) values[(string)e.Attribute("name")] = e.Value;
        }

        public string GetString(string key, string defValue) => values.TryGetValue(key, out var v) ? v : defValue;
        /// <summary>
        /// Edit returns the preferences themselves, so PutString is visible to GetString before
        /// Commit; in Android an editor's changes stay hidden until commit or apply.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;
        public ISharedPreferencesEditor PutString(string key, string value) { values[key] = value; return this; }

        public bool Commit()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            new XElement("map", values.Select(p => new XElement("string", new XAttribute("name", p.Key), p.Value))).Save(path);
            return true;
        }
    }
}
