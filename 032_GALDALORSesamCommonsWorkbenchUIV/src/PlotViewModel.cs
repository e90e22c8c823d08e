/*
 * Shows the plot model of the concept open in this document when that concept implements
 * IPlottable, and exports it to a file. UpdatePlotModel rebuilds the model whenever the concept is
 * replaced, one of its properties changes, or a render request names it. A concept that is not
 * plottable leaves PlotModel null, which also makes CanExport false. Export asks for a file name
 * through the save dialog service and passes the stream to the export service in the format chosen
 * by the extension.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Input;

    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.ConceptCore;
    using GALDALOR.Sesam.Commons.PresentationCore;

    using OxyPlot;

    public class PlotViewModel : DocumentViewModel
    {
        private readonly IPlotExportService plotExportService;

        private readonly ISaveFileDialogService saveFileDialogService;

        private PlotModel plotModel;

        public PlotViewModel(
            ILocalizationService localizationService, IEventAggregator eventAggregator, IViewManager viewManager, ISaveFileDialogService saveFileDialogService, IPlotExportService plotExportService)
            : base(localizationService, viewManager, eventAggregator)
        {            
            this.saveFileDialogService = saveFileDialogService;
            this.plotExportService = plotExportService;

            this.Title = this.GetLocalizedString(LocalizationKeys.Title);

            // The toolbar is built once, and its Export button uses CanExport as its enable test,
            // so it depends on PlotModel.
            this.CreateToolBar();
            if (eventAggregator != null)
            {
                this.Subscribe<PlotRenderRequestMessage>(this.HandleRenderRequest);
            }
        }

        public enum LocalizationKeys
        {
            Export,

            Title,

            ExportFilter
        }

        public PlotModel PlotModel
        {
            get
            {
                return this.plotModel;
            }

            set
            {
                this.SetValue(ref this.plotModel, value, "PlotModel");
            }
        }

        public IEnumerable<ToolBarItemViewModel> ToolBarItems { get; private set; }

        protected override void ConceptPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            base.ConceptPropertyChanged(sender, propertyChangedEventArgs);

            this.UpdatePlotModel();
        }

        protected override void OnConceptChanged(IConcept oldValue, IConcept newValue)
        {
            base.OnConceptChanged(oldValue, newValue);
            // The title follows the concept name and falls back to the localized default when the
            // concept is cleared.
            this.Title = this.Concept != null ? this.Concept.Name : this.GetLocalizedString(LocalizationKeys.Title);

            this.UpdatePlotModel();
        }

        private bool CanExport()
        {
            return this.PlotModel != null;
        }

        private void CreateToolBar()
        {
            var toolBar = new ToolBarViewModel(this, this);
            toolBar.AddButton(LocalizationKeys.Export, this.Export, this.CanExport, Key.None, ModifierKeys.None, null, LocalizationKeys.Export, true, null);
            toolBar.AddSeparator();

            this.ToolBarItems = toolBar.Items;
        }

        private void Export()
        {
            Concept concept = this.Concept as Concept;
            IPlottable plot = this.Concept as IPlottable;

            // Export needs the concept to be a Concept, for its name and folder, and also
            // plottable, and a model must exist.
            if (concept == null || plot == null || this.PlotModel == null)
            {
                return;
            }

            this.saveFileDialogService.InitialDirectory = concept.GetPhysicalPath();
            this.saveFileDialogService.DefaultExtension = ".png";
            this.saveFileDialogService.Filter = this.GetLocalizedString(LocalizationKeys.ExportFilter);
            this.saveFileDialogService.FileName = concept.Name + ".png";
            // Only a confirmed dialog with a file name writes anything.
            if (true == this.saveFileDialogService.ShowDialog() && this.saveFileDialogService.FileName != null)
            {
                // The extension is lower-cased, so "Plot.PNG" still selects the PNG branch.
                string extension = Path.GetExtension(this.saveFileDialogService.FileName).ToLower();
                // File.Create creates or overwrites the file before the extension is checked. For
                // an extension other than the three below, nothing is written to it.
                using (var stream = File.Create(this.saveFileDialogService.FileName))
                {
                    switch (extension)
                    {
                        case ".pdf":
                            // PDF and SVG are sized 15 by 10 and PNG 900 by 600, with 96 as its
                            // last argument; both sizes keep a 3:2 ratio.
                            this.plotExportService.ExportPdf(stream, this.PlotModel, 15, 10);
                            break;
                        case ".svg":
                            this.plotExportService.ExportSvg(stream, this.PlotModel, 15, 10);
                            break;
                        case ".png":
                            this.plotExportService.ExportPng(stream, this.PlotModel, 900, 600, 96);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        private void UpdatePlotModel()
        {
            var plottable = this.Concept as IPlottable;
            this.PlotModel = plottable?.GetPlotModel();
        }

        private void HandleRenderRequest(PlotRenderRequestMessage message)
        {
            // Render requests for other plots are ignored; only a request for the current concept
            // rebuilds the model.
            if (message.Plot == this.Concept)
            {
                this.UpdatePlotModel();
            }
        }
    }
}
