/*
 * Opens one slide file and assembles the whole viewing surface for it: the toolbar panels, the
 * info panel, the split-view layout and the measurement, button-state and gesture handlers, all
 * placed into the given TouchMicroscopyFace. Build must finish before the other static members are
 * used, because it fills the static fields that SaveAnnotations and AnnotationsSaved read. The
 * scale comes from the slide's metadata or, if there is none, from a dialog, and it is then passed
 * to the measurement controller. Annotations saved for the same file are loaded back. On window
 * close, unsaved annotations are offered for saving before the application shuts down.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ApplicationExtension;
using CustomControls.Handling.ButtonStateHandling;
using CustomControls.Handling.GestureHandling;
using CustomControls.Handling.MeasurementHandling.ManualMeasurementHandling.Abstract;
using CustomControls.Handling.MeasurementHandling.New;
using CustomControls.Services.Viewport.Input;
using CustomControls.Tools;
using CustomControls.UserControls;
using CustomControls.UserControls.Buttons;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using SlidedirConnector;
using SlidedirConnector.Tools;

namespace ViewPoint
{
    internal class ViewPointBuilder
    {
        /// <summary>
        /// Replaced on every Build, so it always belongs to the most recently opened slide.
        /// </summary>
        private static ControlCenter _controlCenter;
        /// <summary>
        /// Set only after a file loads successfully, so a non-null value means a slide has been
        /// opened at least once.
        /// </summary>
        public static MeasurementControllerNew MeasurementControllerNew { get; private set; }
        private static AnnotationHelper annotationHelper;
        private static ConnectionController connectionController;

        public static async Task<bool> Build(string fileName, TouchMicroscopyFace tmf)
        {
            // The controller from the previous file is disposed before a new one is created, so
            // reopening does not keep the old slide open.
            if (connectionController != null)
                connectionController.Dispose();

            var successful = false;

            _controlCenter = new ControlCenter();

            var applicationBar = new DockPanel() { LastChildFill = false };
            var measurementModeButtons = new MeasurementModeButtons();
            DockPanel.SetDock(measurementModeButtons, Dock.Top);
            applicationBar.Children.Add(measurementModeButtons);

            var viewportSplitButtons = new ViewportSplitButtons();
            DockPanel.SetDock(viewportSplitButtons, Dock.Top);
            applicationBar.Children.Add(viewportSplitButtons);

            var measurementButtons = new ManualMeasurementButtons();
            DockPanel.SetDock(measurementButtons, Dock.Top);
            applicationBar.Children.Add(measurementButtons);

            // Filled by InitializeViewports; the handler below must be attached before that call
            // so it sees every viewport that is added.
            ObservableCollection<VirtualMicroscopeViewport> activeViewports = new ObservableCollection<VirtualMicroscopeViewport>();

            connectionController = new ConnectionController();

            //Setup to Support dragndrop export functionality

        
            activeViewports.CollectionChanged += (o, eventArgs) =>
                {
                    // NewItems is null for removals and resets, so only added viewports are
                    // registered.
                    if (eventArgs.NewItems != null)
                    {
                        foreach (VirtualMicroscopeViewport viewport in eventArgs.NewItems)
                        {
                            SlideDirExportController.Register(
                                viewport,
                                fileName,
                                "");

                            KeyboardShortcutController.Register(viewport);
                        }
                    }
                };

            var dict = new Dictionary<string, string>
                {
                    {"Filename", fileName}
                };
            ApplicationEx.Current.AnalyticsClient.TrackEvent("Start opening image", dict);

            // The measured time covers loading, any scale or warning dialog the user has to
            // answer, and loading the associated images.
            Stopwatch stopwatch = Stopwatch.StartNew();
            if (await connectionController.LoadAsync(fileName))
            {
                connectionController.InitializeViewports(activeViewports);

         
                // Without metadata there is no scale, so the user supplies microns per pixel and
                // it is stored inverted as pixels per micron.
                if (!connectionController.HasMetaData)
                {
                    var dialogSettings = new MetroDialogSettings { DefaultText = "0.3535" };
                    string mppDialogResult = await DialogManager.ShowInputAsync(Application.Current.MainWindow as MetroWindow,
                                                                    "HINT!",
                                                                    "No value for micron per pixel and objective power was found!" + Environment.NewLine +
                                                                    "Please enter a Micron Per Pixel value. The value 0.3535 is for objective power 20x.",
                                                                    dialogSettings);
                    // This default stays in place when the dialog is cancelled (null result) or
                    // the input fails to parse.
                    connectionController.PixelPerMicron = 1/ 0.3535; //resulting ppm is 2.828854314002829 
                    if (mppDialogResult != null)
                    {
                        try
                        {
                            // Parsed with the current culture; entering 0.5 gives 1 / 0.5 = 2
                            // pixels per micron. A zero or unparsable entry leaves the default or
                            // stores infinity rather than stopping the load.
                            connectionController.PixelPerMicron = 1 / double.Parse(mppDialogResult);
                        }
                        catch (Exception e)
                        {
                            Dictionary<string, string> eventDict = new Dictionary<string, string>();
                            eventDict.Add("Exceptionname", e.ToString());
                            ApplicationEx.Current.AnalyticsClient.TrackException(new NotSupportedException("Parsing mpp failed"));
                        }
                    }
                    ApplicationEx.Current.AnalyticsClient.TrackException(new NotSupportedException("no Metadata available"));
                }
                else
                {
                    // Sorted properties are grouped by their DataType for display in the info
                    // panel.
                    var properties = CollectionViewSource.GetDefaultView(MetadataSortHelper.Sort(connectionController.Properties));
                    properties.GroupDescriptions.Add(new PropertyGroupDescription("DataType"));
                    _controlCenter.SlideProperties = properties;
                }

                // The stored value is inverted back to microns per pixel; with the default this
                // passes 1 / 2.8288… = 0.3535.
                MeasurementControllerNew = new MeasurementControllerNew(activeViewports, _controlCenter, measurementModeButtons, measurementButtons, 1 / connectionController.PixelPerMicron, true);
                // These handlers are created only for the effect of their constructors; no
                // reference to them is kept here.
                new ButtonStateHandler(activeViewports, measurementModeButtons, viewportSplitButtons, measurementButtons);

                LayoutSplitController layoutSplitController = new LayoutSplitController(activeViewports);
                new GestureHandler(layoutSplitController, measurementModeButtons);

                tmf.InfoBarContentHolder.Child = _controlCenter;
                tmf.ApplicationBarHolder.Child = applicationBar;
                tmf.MainContentHolder.Child = layoutSplitController;

                _controlCenter.BtnSaveAnnotations.Click += (sender, args) => SaveAnnotations();

                annotationHelper = new AnnotationHelper(fileName);
                // If no annotations can be read for this file, the measurement controller keeps
                // its empty state.
                if (annotationHelper.TryReadAnnotations(out IEnumerable<AAnnotationSubmit> annotations))
                    MeasurementControllerNew.SetAnnotations(annotations);

                // Loaded after the views are already placed, so the slide is shown before the
                // associated images arrive.
                var associatedImages = await connectionController.GetAssociatedImagesAsync();
                _controlCenter.SetAssociatedImages(associatedImages);

                // Removing the handler first keeps it attached only once, even when several files
                // are opened one after another.
                Application.Current.MainWindow.Closing -= ViewPointBuilder_Closing; //just to be save
                Application.Current.MainWindow.Closing += ViewPointBuilder_Closing;

               successful = true;
            }
            else
            {
                // Load failure leaves the face unfilled, and Build returns false so the caller
                // does not show it.
                await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow, "Warning!", "This format is not supported. Please get in contact with us!");
                ApplicationEx.Current.AnalyticsClient.TrackException(new NotSupportedException("Format is not supported"));
            }

            var eventDict2 = new Dictionary<string, string>
                {
                    {"Time (MS)" , stopwatch.Elapsed.ToString()}
                };
            ApplicationEx.Current.AnalyticsClient.TrackEvent("Opening image took", eventDict2);
            return successful;
        }

        /// <summary>
        /// The close is cancelled synchronously, before the first await; otherwise the window would
        /// close while the save prompt is still open. Shutdown is then called explicitly once the
        /// user has answered.
        /// </summary>
        private static async void ViewPointBuilder_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            await AnnotationsSaved();
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Requires a successful Build, which sets both MeasurementControllerNew and
        /// annotationHelper.
        /// </summary>
        private static void SaveAnnotations()
        {
            IEnumerable<AAnnotationSubmit> list = MeasurementControllerNew.GetAnnotations();
            annotationHelper.TrySaveAnnotations(list);
        }

        /// <summary>
        /// An enabled save button is taken to mean that there are unsaved changes; when it is
        /// disabled, no prompt is shown. Saving happens only after an explicit YES.
        /// </summary>
        public static async Task AnnotationsSaved()
        {
            if (MeasurementControllerNew._measurementObjectProvider.ControlCenter.BtnSaveAnnotations.IsEnabled)
            {
                var dialogResult = await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow,
                    "The current annotation state is unsaved!",
                    "Would you like to save it?",
                    MessageDialogStyle.AffirmativeAndNegative,
                    new MetroDialogSettings { AffirmativeButtonText = "YES", NegativeButtonText = "NO" });
                if (dialogResult == MessageDialogResult.Affirmative)
                {
                    SaveAnnotations();
                }

            }
        }
    }
}
