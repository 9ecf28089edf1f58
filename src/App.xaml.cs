/*
 * Registers the Syncfusion license when the application object is built, and turns unhandled
 * UI-thread exceptions into a MyDebug log entry holding the message and stack trace instead of
 * letting them end the process.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using SynoDor.Classes;
using Syncfusion.Licensing;


namespace SynoDor
{
    public partial class App {

        public App()
        {

            // The constructor runs before any window opens, so the license is in place first.
            SyncfusionLicenseProvider.RegisterLicense(
                "YOUR-SYNCFUSION-LICENSE-KEY");
        }

        private void App_OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                // A null stack trace becomes an empty string here, so the log entry is still
                // built.
                var message = Environment.NewLine + "Exception" + Environment.NewLine +
                              "Message:" + Environment.NewLine +
                              e.Exception.Message + Environment.NewLine +
                              Environment.NewLine +
                              "Stack Trace" + Environment.NewLine +
                              e.Exception.StackTrace;
                // The entry is queued first, then DebugWriteAll writes out everything logged so
                // far.
                MyDebug.DebugLog(message);
                MyDebug.DebugWriteAll();
                // Marking it handled stops WPF from shutting the application down.
                e.Handled = true;
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
