/*
 * Hosts the hatch cover editor: a graphics panel with plan and section views above a hatch cover
 * grid. EnterTool decides whether the tool applies to the current ship and shows either the
 * editors or a notice. It also recomputes every arrangement's z-bottom and subscribes grid and
 * graphics to each other's selection, update and context-menu events. AfterLeave removes exactly
 * those subscriptions, so each EnterTool must be paired with an AfterLeave to avoid duplicate
 * handlers. Save pushes grid edits into the tables before saving the ship. Reload reloads the
 * vessel after the user confirms.
 */
using System;
using System.Data;
using System.Windows.Forms;


using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common; // For Commands

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class HatchCoverArrangementTool : CtrlToolBase
    {
        /// <summary>
        /// Starts true and is recomputed in EnterTool. It controls which controls ConfigureTool
        /// shows and whether BeforeLeave warns.
        /// </summary>
        private bool _applicable;
        private EditCompartmentController _ctrl;
        private FEMCommands_HatchCovers _hcaCmd;

        /// <summary>
        /// Set from outside; BeforeLeave shows its note only when this is above one.
        /// </summary>
        public int NumberOfFeAnalyses { get; set; }

        public HatchCoverArrangementTool() 
        {
            InitializeComponent();
            _hcaCmd = null;
            _applicable = true;
        }

        public override IController Controller
        {
            // Creates an empty controller when none was assigned. The setter casts, so assigning
            // any other IController type throws InvalidCastException.
            get
            {
                if (_ctrl == null)
                {
                    _ctrl = new EditCompartmentController();
                }
                return _ctrl;
            }
            set
            {
                _ctrl = (EditCompartmentController)value;
            }
        }

        /// <summary>
        /// Uses _ctrl directly, so a controller must exist before first use. The object is built
        /// once from the ship and vessel selected at that time and then reused.
        /// </summary>
        private FEMCommands_HatchCovers HcaCmd
        {
            get
            {
                if (_hcaCmd == null)
                {
                    _hcaCmd = new FEMCommands_HatchCovers(_ctrl.Ship);
                    _hcaCmd.SetVesselID(_ctrl.SelectedVesselId);
                    _hcaCmd.GetVesselData();
                    _hcaCmd.CrossSectionComponent = _ctrl.CrossSectionComponent;
                }
                return _hcaCmd;
            }
        }

        public override void EnterTool()
        {
            // If either dataset is missing, the method returns before wiring events or calling
            // base.EnterTool, and _applicable keeps its previous value.
            if (_ctrl.Ship.ShipData.DataSet == null)
            {
                return;
            }
            if (_ctrl.Ship.CompAndLoads.DataSet == null)
            {
                return;
            }
            // Applies only under the NewCsrContainer rule category, and then only for a
            // container-carrier notation or the multipurpose long-hold vessel type.
            _applicable = (_ctrl.RuleCategory == (int)RuleCategories.NewCsrContainer) &&
                          (_ctrl.ClassNotationContainerCarrier || _ctrl.IsDryCargoMultiPurposeVesselWithLongCargoHold);

            ConfigureTool();
            // Runs whether or not the tool applies, so stored z-bottoms are refreshed on every
            // entry.
            HcaCmd.UpdateHatchCoverArrangementsZBottom();

            // Handle updates Main
            hatchCoverCtrl1.GridSelectionChanged += new HatchCoverCtrl.GridSelectionChangedEventHandler(hatchCoverGraphicsCtrl.hatchCoverGraphicsPlanCtrl.OnGridSelectionChanged);
            hatchCoverCtrl1.GridSelectionChanged += new HatchCoverCtrl.GridSelectionChangedEventHandler(hatchCoverGraphicsCtrl.hatchCoverGraphicsSectionCtrl.OnSelectionChanged);
            
            // Handle updates Plan
            hatchCoverGraphicsCtrl.hatchCoverGraphicsPlanCtrl.ViewSelectionChanged += new HatchCoverGraphicsPlanCtrl.ViewSelectionChangedEventHandler(hatchCoverCtrl1.OnViewSelectionChanged);
            hatchCoverGraphicsCtrl.hatchCoverGraphicsPlanCtrl.ViewSelectionChanged += new HatchCoverGraphicsPlanCtrl.ViewSelectionChangedEventHandler(hatchCoverGraphicsCtrl.hatchCoverGraphicsSectionCtrl.OnSelectionChanged);
            hatchCoverCtrl1.GraphicsUpdate += new HatchCoverCtrl.GraphicsUpdateEventHandler(hatchCoverGraphicsCtrl.hatchCoverGraphicsPlanCtrl.OnUpdateHatchCoverArrGraphics);
            hatchCoverCtrl1.GraphicsUpdate += new HatchCoverCtrl.GraphicsUpdateEventHandler(hatchCoverGraphicsCtrl.hatchCoverGraphicsSectionCtrl.OnUpdateGraphics);

            // Handle context menu item choices
            hatchCoverGraphicsCtrl.hatchCoverGraphicsPlanCtrl.EditChosen += new HatchCoverGraphicsPlanCtrl.EditChosenEventHandler(hatchCoverCtrl1.OnEditChosen);
            hatchCoverGraphicsCtrl.hatchCoverGraphicsPlanCtrl.DuplicateChosen += new HatchCoverGraphicsPlanCtrl.DuplicateChosenEventHandler(hatchCoverCtrl1.OnDuplicateChosen);
            hatchCoverGraphicsCtrl.hatchCoverGraphicsPlanCtrl.DeleteChosen += new HatchCoverGraphicsPlanCtrl.DeleteChosenEventHandler(hatchCoverCtrl1.OnDeleteChosen);

            // Directory setup runs after the events are wired and before the base entry logic.
            _ctrl.InitializeFEActivityDirectories();
            base.EnterTool();
        }        

        public override bool BeforeLeave()
        {
            bool retVal = base.BeforeLeave();
            // The base result is returned unchanged; the message only informs and never blocks
            // leaving.
            if (_ctrl.Ship.HasChanges() && _applicable && NumberOfFeAnalyses > 1)
            {
                MessageBox.Show("" + "\n\nPlease note that hatch covers are common for all FE-analyses.\n" +
                    "Hatch cover arrangement for all FE-analyses will be updated", "Hatch covers",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return retVal;
        }
       
        public override void AfterLeave()
        {
            // Main
            hatchCoverCtrl1.GridSelectionChanged -= new HatchCoverCtrl.GridSelectionChangedEventHandler(hatchCoverGraphicsCtrl.hatchCoverGraphicsPlanCtrl.OnGridSelectionChanged);
            hatchCoverCtrl1.GridSelectionChanged -= new HatchCoverCtrl.GridSelectionChangedEventHandler(hatchCoverGraphicsCtrl.hatchCoverGraphicsSectionCtrl.OnSelectionChanged);

            // Plan
            hatchCoverGraphicsCtrl.hatchCoverGraphicsPlanCtrl.ViewSelectionChanged -= new HatchCoverGraphicsPlanCtrl.ViewSelectionChangedEventHandler(hatchCoverCtrl1.OnViewSelectionChanged);
            hatchCoverGraphicsCtrl.hatchCoverGraphicsPlanCtrl.ViewSelectionChanged -= new HatchCoverGraphicsPlanCtrl.ViewSelectionChangedEventHandler(hatchCoverGraphicsCtrl.hatchCoverGraphicsSectionCtrl.OnSelectionChanged);
            hatchCoverCtrl1.GraphicsUpdate -= new HatchCoverCtrl.GraphicsUpdateEventHandler(hatchCoverGraphicsCtrl.hatchCoverGraphicsPlanCtrl.OnUpdateHatchCoverArrGraphics);
            hatchCoverCtrl1.GraphicsUpdate -= new HatchCoverCtrl.GraphicsUpdateEventHandler(hatchCoverGraphicsCtrl.hatchCoverGraphicsSectionCtrl.OnUpdateGraphics);
            hatchCoverGraphicsCtrl.hatchCoverGraphicsPlanCtrl.EditChosen -= new HatchCoverGraphicsPlanCtrl.EditChosenEventHandler(hatchCoverCtrl1.OnEditChosen);
            hatchCoverGraphicsCtrl.hatchCoverGraphicsPlanCtrl.DuplicateChosen -= new HatchCoverGraphicsPlanCtrl.DuplicateChosenEventHandler(hatchCoverCtrl1.OnDuplicateChosen);
            hatchCoverGraphicsCtrl.hatchCoverGraphicsPlanCtrl.DeleteChosen -= new HatchCoverGraphicsPlanCtrl.DeleteChosenEventHandler(hatchCoverCtrl1.OnDeleteChosen);
            base.AfterLeave();
        }

        private void ConfigureTool()
        {
            // When the tool does not apply, every button and both editors are hidden and only the
            // container-carrier notice is shown.
            if (!_applicable)
            {
                toolStripButtonHelp.Visible = false;
                toolStripButtonSave.Visible = false;
                toolStripButtonReload.Visible = false;
                toolStripLabelContainerCarriers.Visible = true;
                hatchCoverGraphicsCtrl.Visible = false;
                hatchCoverCtrl1.Visible = false;
                return;
            }
            toolStripButtonHelp.Visible = true;
            toolStripButtonSave.Visible = true;
            toolStripButtonReload.Visible = true;
            toolStripLabelContainerCarriers.Visible = false;
            hatchCoverGraphicsCtrl.Visible = true;
            hatchCoverCtrl1.Visible = true;
            // Help stays disabled while isHelpAvailable returns false.
            toolStripButtonHelp.Enabled = isHelpAvailable();
        }

        private void toolStripButtonHelp_Click(object sender, EventArgs e)
        {
        }

        private void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            // Grid edits are committed to the tables first so that SaveAll writes them.
            hatchCoverCtrl1.UpdateTables();
            _ctrl.Ship.SaveAll(false);
        }

        private void toolStripButtonReload_Click(object sender, EventArgs e)
        {
            DialogResult dres = MessageBox.Show(this, "Do you want to discard all changes and reload from file?",
                "Reload hatch cover data", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dres == DialogResult.Yes)
            {
                // Reloads the ship's current vessel. Only the plan view is told to reload
                // afterwards.
                _ctrl.Ship.LoadData(_ctrl.Ship.VesselID);
                hatchCoverGraphicsCtrl.hatchCoverGraphicsPlanCtrl.Reload();
            }
        }

        private bool isHelpAvailable()
        {
            return false;
        }
    }
}
