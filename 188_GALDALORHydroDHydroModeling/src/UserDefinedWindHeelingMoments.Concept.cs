/*
 * Wires the heeling moment concept into the application. It exposes one results data source,
 * creates its first table and recomputes the moment at the current rotation axis azimuth,
 * waterline Z and rotation angle. It also revalidates the tables whenever the type changes.
 */
namespace GALDALOR.HydroD.HydroModeling
{
    using System.Collections.Generic;
    using Sesam.Commons.ApplicationCore;
    using Sesam.Commons.ConceptCore;
    using Commons.ModelCore;
    using Sesam.Commons.Hydro.ExecutionModel;
    using QuantityTypes;

    public partial class UserDefinedWindHeelingMoments
    {
        #region Methods

        /// <inheritdoc />
        public override IEnumerable<DataSource> GetDataSources()
        {
            yield return new DataSource
            {
                Name = LocalizationKeys.Results.ToString(),
                Title = this.GetLocalizedString(LocalizationKeys.Results),
                Items = new List<UserDefinedWindHeelingResults> {new UserDefinedWindHeelingResults(this)}
            };
        }

        protected override void InitializeTable()
        {
            // Creates one UserDefinedWindHeelingMomentTable as a child of this concept through the
            // workspace service.
            this.GetWorkspaceService().CreateConcept(typeof(UserDefinedWindHeelingMomentTable), this);
        }

        protected override void UpdateCalculator()
        {
            try
            {
                // The parameterless overload applies the default air density and throws on
                // problems instead of returning null, so the cast receives the context that
                // overload built.
                var context = (UserDefinedWindHeelingMomentsContext)CreateContext();
                var result = context.Calculate(RotationAxisAzimuthAngle, WaterlineZ, RotationAngle);
                WindHeelingMoment = result;
                CalculatorStatus = this.GetLocalizedString(LocalizationKeys.SuccessfulCalculation);
            }
            catch (System.Exception e)
            {
                // Any failure, including missing or faulty tables, clears the moment and puts the
                // exception message into the status text; the exception is not passed on.
                WindHeelingMoment = null;
                CalculatorStatus = this.FormatLocalizedString(LocalizationKeys.FaultedCalculation, e.Message);
            }
        }

        protected override IEnumerable<object> GetDependencies()
        {
            foreach (var table in Tables)
            {
                yield return table;
            }
        }

        protected override void OnTypeChanged(object oldValue, object newValue)
        {
            foreach (var table in Tables)
            {
                // The table validators depend on the active Type, so each table is revalidated
                // after the Type changes.
                table.Validate();
            }
        }

        #endregion Methods
    }
}
