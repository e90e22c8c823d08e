/*
 * Three DataTableUpdateManager subclasses for the grids of the load-condition editor. Each keeps
 * the controller and condition type it was built with in protected fields for use by subclasses.
 * The dynamic sea pressure manager reuses the loading-condition manager's constructor unchanged.
 */
using System.Data;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>Update manager of the loading conditions grid of the load-condition editor.</summary>
    public class LoadCondDataTableUpdateManager : DataTableUpdateManager
    {
        /// <summary>
        /// Set once in the constructor; subclasses read these rather than taking them again.
        /// </summary>
        protected readonly EditCompartmentController _ctrl;
        protected readonly Control _owner;
        protected readonly ConditionTypeEnum _conditionType;

        public LoadCondDataTableUpdateManager(DataTable dataTable, EditCompartmentController ctrl, Control owner, ConditionTypeEnum conditionType)
            : base(dataTable)
        {
            _ctrl = ctrl;
            _owner = owner;
            _conditionType = conditionType;
        }
    }

    /// <summary>Update manager of the compartment loads grid (CCompLoadAttr).</summary>
    public class CompLoadDataTableUpdateManager : DataTableUpdateManager
    {
        /// <summary>
        /// Unlike the loading-condition manager, this one keeps no owner control.
        /// </summary>
        protected readonly EditCompartmentController _ctrl;
        protected readonly ConditionTypeEnum _conditionType;

        public CompLoadDataTableUpdateManager(DataTable dataTable, EditCompartmentController ctrl, ConditionTypeEnum conditionType)
            : base(dataTable)
        {
            _ctrl = ctrl;
            _conditionType = conditionType;
        }
    }

    /// <summary>Update manager of the dynamic sea pressure grid (CDynamicSeaPressure).</summary>
    public class DynamicSeaPressureDataTableUpdateManager : LoadCondDataTableUpdateManager
    {
        /// <summary>
        /// Adds nothing of its own; all its state comes from LoadCondDataTableUpdateManager.
        /// </summary>
        public DynamicSeaPressureDataTableUpdateManager(DataTable dataTable, EditCompartmentController ctrl, Control owner, ConditionTypeEnum conditionType)
            : base(dataTable, ctrl, owner, conditionType)
        {
        }
    }
}
