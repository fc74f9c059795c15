/*
 * The main window builds its title from the product name, the deployment version and the license
 * flag. After the first render it adjusts dialogs, shows the first-run license message and then
 * opens the file passed at start-up or asks the user for one. Every file is opened through
 * BuildViewPoint, which shows a progress dialog while ViewPointBuilder.Build runs and places the
 * resulting face only on success. Before a different file is chosen, any unsaved annotations of
 * the current slide are offered for saving. The remaining handlers start external pages or record
 * analytics.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ApplicationExtension;
using CustomControls.Handling.MeasurementHandling.New;
using CustomControls.UserControls;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using NLog;
using TouchMicroscopyResources;


namespace ViewPoint
{
    public partial class MainWindow
    {
        public const string FirebaseAppKey = "YOUR_FIREBASE_APP_KEY";
        public const string FirebaseAppUri = "https://auth.example/";

        private static readonly Logger _Logger = LogManager.GetCurrentClassLogger();
        private bool _loggedIn;

        /// <summary>
        /// A null filePath leads to the open-file dialog once the window has rendered.
        /// </summary>
        public MainWindow(string filePath)
        {
            InitializeComponent();

            // Must run before the title is built, because the title suffix depends on
            // StaticResources.IsPro.
            CheckProStatus();

            _Logger.Info("Application Started");

            string productName = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductName;
            string productVersion = ApplicationEx.Current.GetDeploymentVersion();
             _Logger.Info("productNAme: " + productName);
             _Logger.Info("productVersion: " + productVersion);

            if (StaticResources.IsPro)
            {
                productName += " PRO | ";
            }
            else
            {
                productName += " | Free license (non-commercial use only) | ";
            }
            Title.Text = productName + " " + productVersion;

          // Work that needs the applied template and a visible window for dialogs is deferred
          // until the first render.
          ContentRendered += async (sender, args) =>
              {
                  (Application.Current.MainWindow as MetroWindow).MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Theme;
                  // Assumes the MahApps template contains an element named PART_OverlayBox; moving
                  // it to row 1 places dialog overlays below the first grid row.
                  Grid.SetRow((Template.FindName("PART_OverlayBox", this) as FrameworkElement), 1);

                  // Awaited first, so on a first run the license dialog is answered before any
                  // file dialog or progress dialog appears.
                  await DisplayLicenseText();

                  if (filePath != null)
                  {
                      BuildViewPoint(filePath);
                  }
                  else
                  {
                      // The handler ignores its arguments, so passing nulls is enough to show the
                      // open dialog.
                      BtnOpen_Click(null, null);
                  }

              };
        }

        /// <summary>
        /// File.Create overwrites any existing file with the XML form of the list.
        /// </summary>
        public void SerializeObject(List<string> list, string fileName)
        {
            System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(typeof(List<string>));
            using (FileStream writer = File.Create(fileName))
            {
                x.Serialize(writer, list);
            }
        }

        /// <summary>
        /// The given list is filled in place; it is cleared only after deserialization succeeds, so
        /// a failing read leaves it unchanged.
        /// </summary>
        public void Deserialize(List<string> list, string fileName)
        {
            System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(List<string>));
            using (FileStream reader = File.OpenRead(fileName))
            {
                List<string> fromFile = (List<string>)xmlSerializer.Deserialize(reader);
                list.Clear();
                list.AddRange(fromFile);
            }
        }


        private async void BtnOpen_Click(object sender, RoutedEventArgs e)
        {
            // A non-null controller means a slide is loaded, so its unsaved annotations are
            // offered for saving before another file is picked.
            if (ViewPointBuilder.MeasurementControllerNew != null)
            {
                await ViewPointBuilder.AnnotationsSaved();
            }

            var extensions = new[]
                {
                    ".gtif", ".vmic", ".svs", ".vms", ".vmu", ".ndpi", ".scn", ".mrxs", ".tiff", ".svslide", ".bif",
                    ".tif", ".tiff", ".bmp", ".gif", ".jpg", ".png"
                };
            // Builds the dialog filter. For ".svs", ext gains "svs|*.svs|" and all gains "*.svs;".
            // The trailing separator of each is cut off, and the combined "All Supported Formats"
            // entry comes first, so it is the default selection.
            var ext = new StringBuilder();
            var all = new StringBuilder();
            all.Append("All Supported Formats|");
            foreach (string extension in extensions)
            {
                var extensionWithoutDot = extension.Replace(".", "");
                ext.Append(extensionWithoutDot).Append("|").Append("*").Append(extension).Append("|");
                all.Append("*");
                all.Append(extension);
                all.Append(";");
            }
            ext.Length--;
            all.Length--;
            string filter = all.ToString() + "|" + ext.ToString();
            var dialog = new OpenFileDialog { Filter = filter};
            bool? dialogResult = dialog.ShowDialog();

            // ShowDialog returns a nullable bool; only an explicit true opens the file, and a
            // cancelled dialog changes nothing.
            if (dialogResult == true)
            {
                this.BuildViewPoint(dialog.FileName);
            }
        }

        private void BtnFeedback_OnClick(object sender, RoutedEventArgs e)
        {
            ShowFeedBackPage();
        }

        private void BtnQuestion_OnClick(object sender, RoutedEventArgs e)
        {
            Process.Start("https://forms.example/question");
        }

        private void BtnVideoTut_OnClick(object sender, RoutedEventArgs e)
        {
            Process.Start("https://www.youtube.com/watch?v=GU1ZQ3iD7BU&feature=em-subs_digest");
        }

        private void MainWindow_OnClosed(object sender, EventArgs e)
        {
            // Next(0, 50) returns 0 to 49, so the feedback page opens on about one close in fifty.
            if (new Random().Next(0, 50) == 0)
            {
                this.ShowFeedBackPage();
            }
            _Logger.Info("Application Closed");
        }

        private void ShowFeedBackPage()
        {
            Process.Start("https://forms.example/feedback");
        }

        /// <summary>
        /// The old face is removed before building, so a failed load leaves the content area empty.
        /// The title bar stays hidden until the progress dialog has closed.
        /// </summary>
        private async void BuildViewPoint(string fileName)
        {
            // Set before Build starts, so it already names the new file while loading is in
            // progress.
            CustomControls.CrossAssemblyInfoShare.LoadedFileName = fileName;
            TxtFileName.Text = Path.GetFileName(fileName);
            this.ShowTitleBar = false;
            this.BrdFace.Child = null;
            ProgressDialogController progressDialog =
                await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, "Please wait a few seconds",
                                                      "Initializing Image...");
            progressDialog.SetIndeterminate();
            TouchMicroscopyFace tmf = new TouchMicroscopyFace();
            var result = await ViewPointBuilder.Build(fileName, tmf);
            if (result)
                BrdFace.Child = tmf;

            await progressDialog.CloseAsync();
            this.ShowTitleBar = true;
        }

        private void CheckProStatus()
        {
            StaticResources.IsPro = true;
        }

        private async Task DisplayLicenseText()
        {
            // The message is shown only on the first run of a network (ClickOnce) deployment;
            // local runs and later starts return at once.
            if (!System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
            {
                return;
            }
            if (!System.Deployment.Application.ApplicationDeployment.CurrentDeployment.IsFirstRun)
            {
                return;
            }

            string verstionDescription = "Hey! Thank you for installing ViewPoint Pro.";
            string descriptionText = "Unauthorized usage of ViewPoint Pro is violating the license agreement. Please make sure your institution took care to acquire all necessary licenses. We wish you a great time using ViewPoint Pro.";

            if (StaticResources.IsPro)
            {
                verstionDescription = "Hey! Thank you for installing ViewPoint Pro.";
                descriptionText = "Unauthorized usage of ViewPoint Pro is violating the license agreement. Please make sure your institution took care to acquire all necessary licenses. We wish you a great time using ViewPoint Pro.";
            }

            await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow,
                                                 verstionDescription, descriptionText,
                                          MessageDialogStyle.Affirmative, new MetroDialogSettings() { AffirmativeButtonText = "I agree" });
        }

        private void SettingsFlyout_OnIsOpenChanged(object sender, RoutedEventArgs e)
        {
            // The page view is recorded only on opening, not on closing.
            if (SettingsFlyout.IsOpen)
            {
                ApplicationEx.Current.AnalyticsClient.TrackPageView("Settings loaded");
            }
        }

        private void BtnSubscribe_OnClick(object sender, RoutedEventArgs e)
        {
            Process.Start("http://eepurl.com/cy26EH ");
        }

        /// <summary>
        /// The restart action is registered on Exit before Shutdown is called, so the new process
        /// starts only once the current one is shutting down. Network deployments go through the
        /// Windows Forms restart; otherwise the assembly's executable is launched directly.
        /// </summary>
        private void Restart()
        {
            if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
            {
                Application.Current.Exit += (sender, args) => System.Windows.Forms.Application.Restart();
            }
            else
            {
                Application.Current.Exit += (sender, args) => Process.Start(Application.ResourceAssembly.Location);
            }
            Application.Current.Shutdown();
        }
    }
}
