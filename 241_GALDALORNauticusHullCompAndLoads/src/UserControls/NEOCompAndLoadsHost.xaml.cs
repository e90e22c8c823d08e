namespace GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.UserControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using OBBEBEX.Sigma.ApplicationCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.ViewModels;
    using GALDALOR.Nauticus.Hull.CrossSection;
    using GALDALOR.Nauticus.Hull.CsisWinNEO;

    /// <summary>
    /// Host UserControl that is loaded into the MainView
    /// </summary>
    public partial class NEOCompAndLoadsHost : System.Windows.Controls.UserControl, IUserControl
    {
        #region Private Fields

        private ExtentsAndCompsAndLoadsCtrl _compLoadsTool;
        private readonly NEOCompAndLoadsViewModel _viewModel = new NEOCompAndLoadsViewModel();
        private CrossSectionComponent _csc;
        private System.Data.DataSet _originalDataSet;
        #endregion

        #region Public Constructors

        public NEOCompAndLoadsHost()
        {
            this.InitializeComponent();
            this.Canceled = false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether the dialog was cancelled or closed using OK button
        /// </summary>
        public bool Canceled { get; set; }

        #endregion

        #region Explicit Interface Properties

        /// <summary>
        /// Implemented explicitly to expose the WPF Tag through the plugin interface.
        /// </summary>
        object IUserControl.Tag
        {
            get { return this.Tag; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds the CompAndLoads sub-control when loaded
        /// </summary>
        /// <param name="sender">UserControl</param>
        /// <param name="e">RoutedEventArgs</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.LoadCompAndLoadsCtrl();
        }

        /// <summary>
        /// Recursively sets the controller for all the CsisWinNEO UI elements
        /// </summary>
        /// <param name="control">the 'parent' control set it recursively</param>
        /// <param name="ctrl">the controller to set</param>
        private void SetControllerOnTools(System.Windows.Forms.Control control, IController ctrl)
        {
            if (control is CtrlToolBase)
            {
                ((CtrlToolBase)control).Controller = ctrl;
            }

            // Walks the whole Windows Forms tree, so tools nested in panels get the controller
            // too.
            foreach (System.Windows.Forms.Control c in control.Controls)
            {
                this.SetControllerOnTools(c, ctrl);
            }
        }

        /// <summary>
        /// Clean up when the UserControl is unloaded
        /// </summary>
        /// <param name="sender">UserControl</param>
        /// <param name="e">RoutedEventArgs</param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_compLoadsTool != null)
                {
                    // AfterLeave runs only if the tool agrees to leave in BeforeLeave.
                    if (_compLoadsTool.Enabled && _compLoadsTool.BeforeLeave())
                    {
                        _compLoadsTool.AfterLeave();
                    }

                    var controller = _compLoadsTool.Controller as EditCompartmentController;
                    if (controller != null)
                    {
                        // The original tables are updated before Leave so that leaving starts from
                        // the edited state.
                        controller.UpdateOriginalTables();
                    }

                    if (_compLoadsTool.Controller != null)
                    {
                        _compLoadsTool.Controller.Leave();
                    }

                    if (!Canceled && _compLoadsTool.Enabled && controller != null && controller.Ship != null)
                    {
                        // Check if special vessel folder is used
                        if (!Nauticus.Hull.Basis.HullPath.SpecialVesselFolder_IsDefined(controller.Ship.VesselID))
                        {
                            // If Not, create it
                            Model.CompAndLoads.CurrentInstance().SetSpecialVesselFolder();
                        }
                        // Changes are saved only when not cancelled; on cancel the rollback below
                        // restores the in-memory data set.
                        controller.Ship.SaveAll(true);
                    }
                    // The rollback runs only when a controller was set; any exception
                    // here lands in the catch and shows a message box.
                    if (Canceled && controller != null)
                    {
                        controller.Ship.CompAndLoads.DataSet.Clear();
                        // Clear then Merge restores the copy taken on load, throwing away all
                        // edits made in the editor.
                        controller.Ship.CompAndLoads.DataSet.Merge(_originalDataSet);
                    }

                    // The Windows Forms child is disposed and dropped so a later Loaded builds a
                    // fresh tool.
                    winFormHost.Child.Dispose();
                    _compLoadsTool = null;
                    winFormHost.Child = null;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Leave Compartments and Loads");
            }
        }

        /// <summary>
        /// Builds the ship from the workspace documents and adds making of the compartments and loads sub-data
        /// </summary>
        private void LoadCompAndLoadsCtrl()
        {
            // Get current CSIS Ship from working doc
            var csisShip = _viewModel.GetCsisShip();
            if (csisShip == null)
            {
                return;
            }

            // A deep copy is taken before editing so Cancel can restore it; it must come before
            // the tool can change the data.
            _originalDataSet = csisShip.CompAndLoads.DataSet.Copy();

            _compLoadsTool = new ExtentsAndCompsAndLoadsCtrl();
            winFormHost.Child = _compLoadsTool;

            var controller = new CsisWinNEO.EditCompartmentController();
            _csc = new CrossSectionComponent { Ship = csisShip };
            controller.CrossSectionComponent = _csc;
            controller.SelectedShip = csisShip;
            // The component already holds the ship, so the controller is told not to load it
            // again.
            controller.SkipLoadCSComponent = true;

            IGlobalGeometryAndRoomsService globalGeometryAndRoomsService = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();
            if (globalGeometryAndRoomsService != null)
            {
                controller.IsSymmetricGeometryParts = globalGeometryAndRoomsService.IsSymmetricGeometryParts();
                controller.IsSymmetricCompartments = globalGeometryAndRoomsService.IsSymmetricCompartments();
            }

            _compLoadsTool.Enabled = true;
            // If BeforeEnter refuses, the tool stays disabled, and unload then skips the leave and
            // save steps.
            if (!controller.BeforeEnter())
            {
                _compLoadsTool.Enabled = false;
                return;
            }

            //Hook up controllers on all controls in tool
            SetControllerOnTools(_compLoadsTool, controller);
            // Controllers are attached before EnterTool, so every nested tool has one by the time
            // entry runs.
            _compLoadsTool.UsedFromCompAndLoadsEditor = false;
            _compLoadsTool.UsedFromDialog = true;
            _compLoadsTool.EnterTool();
            controller.AfterEnter();
        }

        #endregion
    }
}
