/*
 * Hosts one full-screen WebView that loads the URL passed in the UrlFileName extra.
 */
using Android.App;
using Android.OS;
using Android.Webkit;

namespace JALVERA.Droid.Activities
{
    /// <summary>Shows the page in the UrlFileName extra, titled UrlTitle (else ApplicationName).</summary>
    [Activity(Label = "@string/ApplicationLabel")]
    public class BrowserActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // When UrlTitle is absent, the ApplicationName extra is used as the title.
            Title = Intent.GetStringExtra("UrlTitle") ?? Intent.GetStringExtra("ApplicationName");
            WebView webView = new WebView(this);
            SetContentView(webView);
            webView.LoadUrl(Intent.GetStringExtra("UrlFileName"));
        }
    }
}
