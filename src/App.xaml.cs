/*
 * Starts the viewer by fixing the culture for all threads, swapping in a custom theme accent, and
 * opening the main window with a file taken from the launch arguments. A stopwatch and a
 * stylus-press counter are kept in static fields from startup until process exit, when the exit
 * handler sends them to analytics.
 */
using System;
using System.Windows;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using NLog;
using MahApps.Metro;
using System.Diagnostics;
using System.Windows.Input;
using System.Deployment.Application;
using System.Runtime.Hosting;

namespace ViewPoint
{
    // App.xaml에 대한 상호 작용 논리
    public partial class App : Application
    {
        static private readonly Logger _Logger = LogManager.GetCurrentClassLogger();
        static private Stopwatch _stopwatch;
        static int _stylusDownCount = 0;

        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            // The default thread cultures apply to every thread that has not set its own, so
            // number and date formatting follow en-US throughout.
            var cultureInfo = new CultureInfo("en-US");
            CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
            CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;

            // The stopwatch starts before the ProcessExit handler is attached, because that
            // handler reads the elapsed time.
            _stopwatch = Stopwatch.StartNew();
            AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // The accent has to be registered under this name before GetAccent looks it up below.
            ThemeManager.AddAccent("CustomAccent1", new Uri("pack://application:,,,/ViewPoint;component/CustomAccents/CustomAccent1.xaml"));

            // Item1 is the current base theme, so only the accent changes while the light or dark
            // base stays as it was.
            var theme = ThemeManager.DetectAppStyle(Application.Current);
            ThemeManager.ChangeAppStyle(Application.Current,
                                        ThemeManager.GetAccent("CustomAccent1"),
                                        theme.Item1);

            var mainWindow = new MainWindow(GetFilePathFromArguments(e));
            MainWindow = mainWindow;
            mainWindow.Show();

            // PreviewStylusDown tunnels down from the window, so every stylus or touch press
            // anywhere in the window is counted, even when a child control handles it.
            mainWindow.PreviewStylusDown += window_StylusDown;

            ApplicationExtension.ApplicationEx.Current.AnalyticsClient.TrackEvent("App started");
            var hasTouch = this.HasTouchInput();
            var properties = new Dictionary<string, string>
            {
                { "Has Touch?", hasTouch.ToString() }
            };

            ApplicationExtension.ApplicationEx.Current.AnalyticsClient.TrackTrace("TouchInput", properties);
        }

        void window_StylusDown(object sender, StylusDownEventArgs e)
        {
            _stylusDownCount++;
        }

        private void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            ApplicationExtension.ApplicationEx.Current.AnalyticsClient.TrackEvent("App exited");

            var properties = new Dictionary<string, string>
            {
                { "Count", _stylusDownCount.ToString()}
            };

            ApplicationExtension.ApplicationEx.Current.AnalyticsClient.TrackEvent("StylusDowncount", properties);
            ApplicationExtension.ApplicationEx.Current.AnalyticsClient.TrackRequest("App session took", DateTime.Now, _stopwatch.Elapsed);
            // Flush sends the queued telemetry before the process ends.
            ApplicationExtension.ApplicationEx.Current.AnalyticsClient.Flush();
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var exception = e.ExceptionObject as Exception;
            MessageBox.Show(exception.Message, "An Exception occurred", MessageBoxButton.OK, MessageBoxImage.Error);
            _Logger.Error(exception, exception.Message, exception.InnerException);
            ApplicationExtension.ApplicationEx.Current.AnalyticsClient.TrackException(exception);
            Environment.Exit(0);
        }

        /// <summary>
        /// App 시작 시 인수에서 파일 패스를 받아 오는 함수
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        static private string GetFilePathFromArguments(StartupEventArgs e)
        {
            // A set drops duplicates, so a file given both on the command line and as activation
            // data is counted once.
            var paths = new HashSet<string>(e.Args);
            var args = AppDomain.CurrentDomain.SetupInformation.ActivationArguments;
            // ActivationArguments or its ActivationData is null when the app was not launched with
            // activation data, and then only the command-line arguments are used.
            if (args != null && args.ActivationData != null)
                paths.UnionWith(args.ActivationData);

            _Logger.Info("NUM APP ARGS: " + paths.Count);
            foreach (var path in paths)
                _Logger.Info("APP ARG: " + path);
            // A relative path is no URI, so it is taken from the working directory.
            return (paths.Count > 0) ? (Uri.TryCreate(paths.First(), UriKind.Absolute, out var uri) ? uri.LocalPath : System.IO.Path.GetFullPath(paths.First())) : null;
        }

        /// <summary>
        /// Touch 연결 되어 있는 지 확인
        /// </summary>
        /// <returns></returns>
        public bool HasTouchInput()
        {
            // The loop returns true at the first touch digitizer. With no devices, or only stylus
            // devices, it returns false.
            foreach (TabletDevice tabletDevice in Tablet.TabletDevices)
            {
                if (tabletDevice.Type == TabletDeviceType.Touch)
                    return true;
            }
            return false;
        }
    }
}
