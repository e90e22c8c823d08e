/*
 * Base page for the wizard: holds one LoadCase and binds it through dataModelBindingSource, with
 * virtual hooks whose defaults give no header, no skipping and always-valid input. Subclasses
 * override these for WizardBase's navigation, and they also get a clamping helper and a
 * bending-stress computation on the model.
 */
using System.Windows.Forms;
using GALDALOR.NMCP.ShaftFatigue.Data;
using GALDALOR.NMCP.ShaftFatigue.Solver;




namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public partial class WizardStep : UserControl
    {
        private LoadCase loadCase;

        /// <summary>
        /// Declared protected internal so WizardBase can reset its bindings after a calculation.
        /// </summary>
        protected internal BindingSource dataModelBindingSource;

        public WizardStep()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Gets the header text of the step.
        /// </summary>
        /// <returns></returns>
        public virtual string GetHead()
        {

            return null;
        }

        public virtual void OnClose()
        {
        }

        public virtual void OnLoad()
        {
        }

        public virtual void OnLeave()
        {
        }

        public virtual bool IsSkipped()
        {
            return false;
        }

        public virtual bool IsValidated()
        {
            return true;
        }

        /// <summary>
        /// Input Case
        /// </summary>
        public LoadCase WizardModel
        {
            get
            {
                return this.loadCase;
            }
            set
            {
                // Assigning the same case again does nothing, so the bindings are reset only on a
                // real change.
                if (this.loadCase != value)
                {
                    this.loadCase = value;
                    ResetDataSource();
                }
            }
        }


        /// <summary>
        /// Specialized models reset their data sources
        /// </summary>
        protected virtual void ResetDataSource()
        {
            this.dataModelBindingSource.DataSource = this.WizardModel;
            dataModelBindingSource.ResetBindings(false);
        }

        /// <summary>
        /// Clamps the input to [min, max]: max 10, min 0 and input 12 give 10. The min test runs
        /// second, so if min exceeds max the result is min: max 5, min 8 and input 6 give 8.
        /// </summary>
        public double ValueCheck(double max, double min, double inputValue)
        {

            if (inputValue >= max)
            {

                inputValue = max;
            }
            if (inputValue <= min)
            {

                inputValue = min;
            }

            return inputValue;
        }

        public void BendingStress()
        {
            // When the outer diameter is not positive, the rotating and stochastic stresses are
            // zeroed and IceBendingStressOnNotch keeps its old value.
            if (this.WizardModel.Dout <= 0.0)
            {
                this.WizardModel.RotatingBendingStress = 0.0;
                this.WizardModel.StochasticBendingStress = 0.0;
                return;
            }

            this.WizardModel.RotatingBendingStress = CommonMethod.CalculateBendingStress(this.WizardModel.Dout, this.WizardModel.Din, this.WizardModel.RotatingBendingMoment);

            this.WizardModel.StochasticBendingStress = CommonMethod.CalculateBendingStress(this.WizardModel.Dout, this.WizardModel.Din, this.WizardModel.StochasticBendingMoment);
            this.WizardModel.IceBendingStressOnNotch = CommonMethod.CalculateBendingStress(this.WizardModel.Dout, this.WizardModel.Din, this.WizardModel.IceBendingMomentOnNotch);
        }




    }

}
