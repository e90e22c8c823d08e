/*
 * Loads the engine's firing order arrays into editable row lists, one list per bank. A bank can be
 * re-sorted by angle on request, and SaveFiring writes the rows back by position into the same
 * arrays. Cylinder numbers and angles are held as text and parsed back to integers on sort and
 * save.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.CrankShaftFatigue.Model;
using static GALDALOR.NMCP.CrankShaftFatigue.Model.Utility;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
    /// <summary>
    /// The firing order tables of the engine configuration page: one row per cylinder of each bank
    /// with its firing angle. Editing an angle re-sorts the bank into firing order; SaveFiring
    /// writes both banks back into Model.Engine.
    /// </summary>
    public class EngineConfigurationViewModel : ViewModelBase<Project, Project>
    {
        public EngineConfigurationViewModel(Project project, CalculationContext context)
        {
            this.Model = project;
            this.CalculationContext = context;
            var engine = project.Engine;
            FiringOrderBankA = Rows(engine.EngineFiringOrderBankA, engine.EngineFiringOrderBankAAngle);
            // A non-Vee engine gets an empty bank B list, so saving that bank writes nothing and
            // its arrays keep their old values.
            FiringOrderBankB = engine.CylinderConfiguration == EngineCylinderConfiguration.Vee
                ? Rows(engine.EngineFiringOrderBankB, engine.EngineFiringOrderBankBAngle)
                : new ObservableCollection<ParameterList>();
        }

        public ObservableCollection<ParameterList> FiringOrderBankA { get; private set; }

        public ObservableCollection<ParameterList> FiringOrderBankB { get; private set; }

        public void UpdateFiringOrderBankA()
        {
            // Sorting replaces the collection instead of reordering it, so the notification is
            // needed for a bound view to pick up the new instance. Each row keeps its original
            // Index.
            FiringOrderBankA = SortByAngle(FiringOrderBankA);
            OnPropertyChanged("FiringOrderBankA");
        }

        public void UpdateFiringOrderBankB()
        {
            FiringOrderBankB = SortByAngle(FiringOrderBankB);
            OnPropertyChanged("FiringOrderBankB");
        }

        /// <summary>
        /// Writes each bank's cylinders, in firing order, and their angles into the engine arrays.
        /// </summary>
        public void SaveFiring()
        {
            var engine = Model.Engine;
            // The engine's arrays are filled in place, so Model.Engine is updated without
            // reassigning any property.
            Save(FiringOrderBankA, engine.EngineFiringOrderBankA, engine.EngineFiringOrderBankAAngle);
            Save(FiringOrderBankB, engine.EngineFiringOrderBankB, engine.EngineFiringOrderBankBAngle);
        }

        private ObservableCollection<ParameterList> Rows(int[] cylinders, int[] angles)
        {
            var engineType = Model.Engine.Type.ToString();
            // The row count is capped by both CylindersPerBank and the cylinder array length.
            int count = System.Math.Min(Model.Engine.CylindersPerBank, cylinders.Length);
            return new ObservableCollection<ParameterList>(Enumerable.Range(0, count).Select(i => new ParameterList
            {
                Index = i,
                Cyl = cylinders[i].ToString(),
                Angle = angles[i].ToString(),
                EngineType = engineType
            }));
        }

        private static ObservableCollection<ParameterList> SortByAngle(ObservableCollection<ParameterList> rows)
        {
            // An angle that does not parse sorts as 0. OrderBy is stable, so for example angles
            // "90", "x", "0" become "x", "0", "90".
            return new ObservableCollection<ParameterList>(rows.OrderBy(r => int.TryParse(r.Angle, out int a) ? a : 0));
        }

        private static void Save(ObservableCollection<ParameterList> rows, int[] cylinders, int[] angles)
        {
            // Only the first entries up to the shorter of the rows and the array are written. Any
            // later array entries keep their old values.
            for (int i = 0; i < rows.Count && i < cylinders.Length; i++)
            {
                // A failed parse still writes to the out target, storing 0 in the array element.
                int.TryParse(rows[i].Cyl, out cylinders[i]);
                int.TryParse(rows[i].Angle, out angles[i]);
            }
        }
    }
}
