/*
 * View model that exposes the general project fields and the two rule-set flags of a Project. The
 * string properties write through to the model and notify only when the value changes. The two
 * flag setters write and notify on every assignment.
 */
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.CrankShaftFatigue.Model;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win.ViewModel
{
    public class GeneralViewModel : ViewModelBase<Project,Project>
    {
        #region constructor
        /// <summary>
        /// The Model must be set before any property is read, because every getter and setter goes
        /// straight to it.
        /// </summary>
        public GeneralViewModel(Project project, CalculationContext context)
        {
            this.Model = project;
            this.CalculationContext = context;
        }
        #endregion

        #region public properties

        [ParameterDescription(DisplayName = "Manufacturer")]
        public string Manufacturer
        {
            get { return this.Model.Manufacturer; }
            set
            {
                // The != on strings compares contents, so entering the same text again raises no
                // PropertyChanged.
                if (this.Model.Manufacturer != value)
                {
                    this.Model.Manufacturer = value;
                    OnPropertyChanged("Manufacturer");
                }
            }
        }

        [ParameterDescription(DisplayName = "Engine type designation")]
        public string EngineModel
        {
            get { return this.Model.EngineModel; }
            set
            {
                if (this.Model.EngineModel != value)
                {
                    this.Model.EngineModel = value;
                    OnPropertyChanged("EngineModel");
                }
            }
        }

        [ParameterDescription(DisplayName = "Project reference")]
        public string ProjectReference
        {
            get { return this.Model.ProjectReference; }
            set
            {
                if (this.Model.ProjectReference != value)
                {
                    this.Model.ProjectReference = value;
                    OnPropertyChanged("ProjectReference");
                }
            }
        }

        [ParameterDescription(DisplayName = "Crankshaft drawing number")]
        public string CrankshaftDrawingNumber
        {
            get { return this.Model.CrankshaftDrawingNumber; }
            set
            {
                if (this.Model.CrankshaftDrawingNumber != value)
                {
                    this.Model.CrankshaftDrawingNumber = value;
                    OnPropertyChanged("CrankshaftDrawingNumber");
                }
            }
        }

        public bool IsMELVENIXSelected
        {
            get { return this.Model.IsMELVENIX; }
            // Unlike the text properties, this setter has no change check, and it updates only
            // IsMELVENIX; IsIACS is not touched, so the two flags are independent here.
            set
            {
                this.Model.IsMELVENIX = value;
                OnPropertyChanged("IsMELVENIXSelected");
            }
        }

        public bool IsIACSSelected
        {
            get { return this.Model.IsIACS; }
            // Same pattern as IsMELVENIXSelected: every assignment writes IsIACS and notifies,
            // whether or not the value changed.
            set
            {
                this.Model.IsIACS = value;
                OnPropertyChanged("IsIACSSelected");
            }
        }
        #endregion
    }
}
