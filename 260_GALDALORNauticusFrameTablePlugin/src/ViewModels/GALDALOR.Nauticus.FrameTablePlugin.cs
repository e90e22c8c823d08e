/*
 * Backs a frame-table view. The selected FrameTable drives a grid of its frame sections sorted by
 * Index, and a plot whose tick list and marker positions are scaled onto a 700-unit drawing width
 * that starts at x = 25. A selection change assigns the table, recalculates every frame section,
 * binds the sections to the view source and raises change notices. A FrameTableChanged message
 * from the event aggregator reruns only the recalculation. Each tick rebuild also re-raises every
 * derived graph coordinate so that bindings read them again.
 */
namespace GALDALOR.Nauticus.FrameTable.Plugin.ViewModels
{
    using System;

    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Messages;
    using GALDALOR.Nauticus.FrameTable.Plugin.Model;
    using GALDALOR.Sesam.Commons.ApplicationCore;

    using System.ComponentModel;
    using System.Windows.Data;
    using System.Windows;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Nauticus.Commons.PresentationCore;
    using Observable = GALDALOR.Commons.Plugin.Model.Observable;

    /// <summary>
    /// Class FrameTableViewModel.
    /// </summary>
    public class FrameTableViewModel : Observable, IEditSelectedViewModel
    {
        /// <summary>
        /// Length of graph.
        /// </summary>
        private const double GrLpp = 700.0;

        /// <summary>
        /// The _frame table.
        /// </summary>
        private FrameTable? frameTable;

        /// <summary>
        /// The frame sections view source.
        /// </summary>
        private readonly CollectionViewSource frameSectionsViewSource = new();

        /// <summary>Gets or sets the frame table plot.</summary>
        /// <value>The frame table plot.</value>
        public ObservableList<FrameTableGr> FrameTablePlot { get; set; } = new();

        /// <summary>
        /// Recalculate is written to cope with being reached off the UI thread, which is how this
        /// subscription may call it.
        /// </summary>
        public FrameTableViewModel(IEventAggregator eventAggregator)
        {
            // Listen for FrameTableChanged
            eventAggregator.Subscribe<FrameTableChanged>(this.HandleFrameTableChanged);
        }


        /// <summary>
        /// Gets or sets the frame table.
        /// </summary>
        public FrameTable? FrameTable
        {
            get
            {
                return this.frameTable;
            }

            set
            {
                this.frameTable = value;
                this.RaisePropertyChanged(nameof(this.FrameTable));

                // Any assignment, null included, raises the graph notifications; with null the
                // tick call itself is skipped by the null-conditional.
                this.MakeFrameTablePlotTicks();
            }
        }

        /// <summary>
        /// Frame sections
        /// </summary>
        public ICollectionView FrameSections
        {
            get
            {
                return this.frameSectionsViewSource.View;
            }
        }

        /// <summary>
        /// Event hook for property selection change.
        /// </summary>
        /// <param name="selectionChanged">The selection changed.</param>
        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            try
            {
                // A selection that is not a FrameTable yields null, and the grid then keeps
                // whatever sections it was bound to before.
                this.FrameTable = selectionChanged.Selected as FrameTable;
                if (this.FrameTable != null)
                {
                    // Sections are recalculated before they are bound, while the plot redraw this
                    // queues runs later on the dispatcher.
                    this.Recalculate();

                    // Bind FreameSections to frameSectionsViewSource
                    // The ViewSource will be bound to DataGrid
                    this.frameSectionsViewSource.Source = this.FrameTable.FrameSections;
                    // Live sorting is set up only once per view source, so later selections do not
                    // add a second Index entry to LiveSortingProperties.
                    if (!this.frameSectionsViewSource.IsLiveSortingRequested)
                    {
                        this.frameSectionsViewSource.IsLiveSortingRequested = true;
                        this.frameSectionsViewSource.LiveSortingProperties.Add("Index");
                        this.frameSectionsViewSource.SortDescriptions.Clear();
                        this.frameSectionsViewSource.SortDescriptions.Add(new SortDescription("Index", ListSortDirection.Ascending));
                    }

                    this.RaisePropertyChanged(nameof(this.FrameSections));
                    this.RaisePropertyChanged(nameof(this.IsHSLC));
                }

                // Assigning again runs the setter a second time, so FrameTable is raised and the
                // ticks are rebuilt synchronously once more.
                this.FrameTable = selectionChanged.Selected as FrameTable;

            }
            catch (Exception e)
            {
                // Any failure above is only written to the console; VesselProfile is still raised
                // below.
                System.Console.WriteLine(e.Message);
            }

            this.RaisePropertyChanged(nameof(this.VesselProfile));
        }

        public string VesselProfile
        {
            get => VesselProfileGraphics.CurrentProfile;
        }

        public bool IsHSLC
        {
            get => Model.FrameTable.IsHSLC;
        }

        /// <summary>
        /// Handler of FrameTableChanged.
        /// </summary>
        /// <param name="message"></param>
        private void HandleFrameTableChanged(FrameTableChanged message)
        {
            this.Recalculate();
        }

        /// <summary>
        /// Recalculate all of FrameSection.
        /// This can be called when the CSIS model is changed.
        /// </summary>
        void Recalculate()
        {
            // Covers both no selection and a table whose FrameSections is null.
            if (this.FrameTable?.FrameSections == null)
            {
                return;
            }

            // Recalculate all frame tables 
            foreach (var frameSection in this.FrameTable.FrameSections)
                frameSection.RecalculateAll();

            // Redraw graph
            // It's needed since Recalculate() may be called in non-gui thread.
            var uiDelegate = new UpdateGuiDelegate(this.MakeFrameTablePlotTicks);
            // BeginInvoke queues the redraw and returns at once, so the ticks are rebuilt after
            // Recalculate has returned; Application.Current must exist here.
            Application.Current.Dispatcher.BeginInvoke(uiDelegate);
        }

        // Positions
        // AP on graph
        public double GrXAp => 25.0;

        // Vertical-scale ticks
        private void MakeFrameTablePlotTicks()
        {
            // Passes the shared FrameTablePlot list and the 700-unit graph length; the table fills
            // the list.
            this.FrameTable?.MakeFrameTablePlotTicks(this.FrameTablePlot, GrLpp, 1);
            this.RaisePropertyChanged(nameof(this.FrameTablePlot));

            // The marker positions depend on model lengths, so they are re-raised with every tick
            // rebuild.
            this.RaisePropertyChangedGraphics();
        }

        private void RaisePropertyChangedGraphics()
        {
            this.RaisePropertyChanged(nameof(this.GrXAe));
            this.RaisePropertyChanged(nameof(this.GrXAeText));
            this.RaisePropertyChanged(nameof(this.GrArrowXAe));
            this.RaisePropertyChanged(nameof(this.GrXFLll));
            this.RaisePropertyChanged(nameof(this.GrXALll));
            this.RaisePropertyChanged(nameof(this.GrArrowXFLll));
            this.RaisePropertyChanged(nameof(this.GrArrowXALll));
        }

        // AE
        public double GrXAe =>
            this.IsHSLC ?
            this.GrXAp + GrLpp - FrameTable.L * GrLpp / Model.FrameTable.L :
            this.GrXAp + GrLpp - FrameTable.L * GrLpp / Model.FrameTable.Lbp;

        /// <summary>
        /// GrXAe is 25 + 700 − L·700 divided by L when IsHSLC, otherwise by Lbp. For example, with
        /// L half of Lbp it gives 375, and the label sits at 390, just past the 13-unit arrow.
        /// </summary>
        public double GrXAeText => this.GrXAe + 15;

        /// <summary>
        /// The path draws a triangle whose tip is at the truncated AE x at height 170 and whose
        /// body lies 13 units to its right, so it points left.
        /// </summary>
        public string GrArrowXAe =>
            "M" + ((int)this.GrXAe).ToString() + ",170 " +
            "l13,4 " +
            "l0,-8 " +
            "z";

        // LLL
        public double GrXFLll => this.GrXAp + Model.FrameTable.FwdXofLll * GrLpp / FrameTable.Lbp;
        /// <summary>
        /// Forward LLL is 25 + FwdXofLll·700/Lbp, and the aft mark is Lll·700/Lbp left of it. For
        /// example, with FwdXofLll equal to Lbp and Lll half of Lbp, the forward mark is 725 and
        /// the aft mark is 375.
        /// </summary>
        public double GrXALll => this.GrXFLll - FrameTable.Lll * GrLpp / FrameTable.Lbp;
        /// <summary>
        /// The body lies 13 units left of the tip at height 24, so this arrow points right at the
        /// forward LLL end.
        /// </summary>
        public string GrArrowXFLll =>
            "M" + ((int)this.GrXFLll).ToString() + ",24 " +
            "l-13,4 " +
            "l0,-8 " +
            "z";

        /// <summary>
        /// This mirrors the forward arrow, with the body to the right, so it points left at the aft
        /// LLL end.
        /// </summary>
        public string GrArrowXALll =>
            "M" + ((int)this.GrXALll).ToString() + ",24 " +
            "l13,4 " +
            "l0,-8 " +
            "z";

        /// <summary>
        /// A parameterless delegate matching MakeFrameTablePlotTicks, so the method can be passed
        /// to Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void UpdateGuiDelegate();
    }
}
