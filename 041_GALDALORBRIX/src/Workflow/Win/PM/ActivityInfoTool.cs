/*
 * Shows details of the activity selected in a bound master DataView by handing that row to an
 * embedded ProcessDetailsTool. MasterDataView must be set before UpdateView runs. UpdateView reads
 * the current row through this control's BindingContext, casts it to an activity row and refreshes
 * the details tool with it. SaveOnLeave and SaveProjectInfo pass straight through to that tool.
 */
using System.Data;
using System.Windows.Forms;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
    /// <summary>
    /// This componnet provides an overwiev of details wrt the current selected activity.
    /// The details are provided via the <see cref="ProcessDetailsTool"/>.
    /// </summary>
    public partial class ActivityInfoTool : CtrlToolBase
    {
        public ActivityInfoTool()
        {
            InitializeComponent();
        }

        private PMActivityListController _ctrl;
        public override IController Controller
        {
            get
            {
                if (_ctrl == null)
                    _ctrl = new PMActivityListController();
                return _ctrl;
            }
            set
            {
                // A controller of any other type is stored as null, so the next get creates a
                // fresh PMActivityListController.
                _ctrl = value as PMActivityListController;
            }
        }

        /// <summary>
        /// Update the view for the current whole item
        /// </summary>
        public bool UpdateView()
        {
            // Returns false without refreshing anything until Controller has been read or assigned
            // a PMActivityListController.
            if (_ctrl == null)
                return false;

            DSWorkflow.CActivity activity = SelectedActivity;
            processDetailsTool1.Activity = activity;
            processDetailsTool1.UpdateView();

            // The details tool is refreshed even when no row is selected, but only a selected row
            // gives true.
            return activity != null;
        }

        /// <summary>
        /// Used to en/disable if activities are saved on leave.
        /// </summary>
        public bool SaveOnLeave
        {
            set
            {
                processDetailsTool1.SaveOnLeave = value;
            }
            get
            {
                return processDetailsTool1.SaveOnLeave;
            }
        }

        public string HeaderText
        {
            get { return labelDetailHeader.Text; }
            set { this.labelDetailHeader.Text = value; }
        }

        public void SaveProjectInfo()
        {
            processDetailsTool1.SaveProjectInfo();
        }

        #region Master Data 

        private DataView _masterDataView;
        public DataView MasterDataView
        {
            get
            {
                return _masterDataView;
            }
            set
            {
                _masterDataView = value;
            }
        }

        private DSWorkflow.CActivity SelectedActivity
        {
            get
            {
                // The current position is the one tracked for _masterDataView in this control's
                // BindingContext.
                CurrencyManager cm = (CurrencyManager)this.BindingContext[_masterDataView];
                if (cm == null || cm.Count == 0 || (cm.Current == null))
                    return null;
                DataRowView Current = (DataRowView)cm.Current;
                // Throws InvalidCastException if the view's rows are not activity rows.
                DSWorkflow.CActivity _activity = (DSWorkflow.CActivity)Current.Row;
                return _activity;
            }
        }

        #endregion
  }
}
