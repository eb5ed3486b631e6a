/*
 * Sets up the process-wide Application object, which exposes itself and a shared calculation
 * result through static properties and sets British culture on the starting thread.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using System;
using System.Globalization;
using System.Threading;
using JALVERA.Common.BL;

namespace jalvera.droidapp.local
{
    [Application]
    public class JALVERAApp : Application
    {
        /// <summary>
        /// Current is set in the constructor so other code can reach the application instance as
        /// soon as it exists.
        /// </summary>
        public JALVERAApp(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
            Current = this;
        }

        public override void OnCreate()
        {
            LogDebug("MAIN OnCreate ---------------------------------");

            // Only the calling thread's culture changes, so number and date formatting there
            // follows en-GB while other threads keep their own culture.
            var ci = new CultureInfo("en-GB");
            Thread.CurrentThread.CurrentCulture = ci;
            base.OnCreate();

        }

        public override void OnTerminate()
        {
            LogDebug("MAIN OnTerminate");
            base.OnTerminate();
        }


        private void HandleFinishedUpdate(object sender, EventArgs ea)
        {
            LogDebug("MAIN HandleFinishedUpdate");
            LogDebug("MAIN HandleFinishedUpdate complete");
        }


        public static JALVERAApp Current { get; private set; }
        public static CalcResults gblCalcResult { get; set; }




        public static void LogDebug(string message)
        {
            System.Console.WriteLine(message);
            Android.Util.Log.Debug("Main.cs :- ", message);
        }
    }


}
