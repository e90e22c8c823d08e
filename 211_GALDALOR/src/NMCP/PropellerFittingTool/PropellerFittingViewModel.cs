/*
 * Pairs a freshly created DataModel with a PropellerFittingSolver and registers units in the
 * calculation context. The model counts as erroneous when any of its four data sections reports an
 * error.
 */
namespace GALDALOR.NMCP.PropellerFittingTool
{
    using GALDALOR.NMCP.Common.MVVM;

    public class PropellerFittingViewModel : ViewModelBase<DataModel, CalculationOutput>
    {
        public PropellerFittingViewModel()
        {
            this.Model = DataModel.CreateInstance();
            this.Solver = new PropellerFittingSolver();
        }
        
        protected override void ConfigureContext(CalculationContext context)
        {
            Helpers.RegisterUnit(context);
        }

        protected override bool HasErrorInModel
        {
            get
            {
                // With no model set, no error is reported.
                if (this.Model == null) return false;
                return this.Model.AdvancedData.HasError
                       || this.Model.GeometryData.HasError
                       || this.Model.KeywayData.HasError
                       || this.Model.MaterialData.HasError;
            }
        }

        public override void Load()
        {
            base.Load();
            // SetReference runs only after the base load has finished.
            this.Model.SetReference();
        }
    }
}
