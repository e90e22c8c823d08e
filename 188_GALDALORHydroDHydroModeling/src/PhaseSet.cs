/*
 * Models a set of phase-angle intervals under a Water parent and turns them into one flat list of
 * distinct angles. Items is a relational list set up on first access, with a callback that
 * requests an update when it changes. Initialize seeds the list with one interval running from 0
 * to 345 degrees in 15-degree steps. GenerateDistinctPhaseList converts every interval to degrees
 * and merges them through Interval.GenerateDistinctValues.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(Water))]
    public class PhaseSet : AngleListBase<AngleInterval>
    {
        private RelationalList<AngleInterval> items;

        public PhaseSet()
        {
        }

        public PhaseSet(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        [Scriptable]
        [AnglesItemsValidation]
        public RelationalList<AngleInterval> Items
        {
            get
            {
                // Sets up the list through the helper by reference and passes a callback that
                // calls RequestUpdate.
                RelationalListHelper.InitializeRelationalList(ref this.items, this, nameof(this.Items), (_, _) => this.RequestUpdate());
                return this.items;
            }
        }

        /// <summary>
        /// Reports each interval as a dependency of the set.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            foreach (var item in Items)
            {
                yield return item;
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The default interval stops at 345, one step short of 360, because 0 and 360 degrees
            // are the same phase; with 15-degree steps it spans 24 angles.
            this.Items.Add(new AngleInterval());
            this.Items[0].From = 0 * Angle.Degree;
            this.Items[0].To = 345 * Angle.Degree;
            this.Items[0].Step = 15 * Angle.Degree;
        }

        protected override RelationalList<AngleInterval> AngleItems
        {
            get { return this.Items; }
        }

        /// <summary>
        /// Converting every bound and step to degrees first means epsilon is applied to plain
        /// degree values. The results are rebuilt as Angle values in degrees.
        /// </summary>
        public List<Angle> GenerateDistinctPhaseList(double epsilon = 0.000001)
        {
            var intervalList = new List<Interval>();
            var unit = Angle.Degree;
            foreach (AngleInterval angleInterval in this.AngleItems)
            {
                intervalList.Add(new Interval(angleInterval.From.ConvertTo(unit), angleInterval.To.ConvertTo(unit), angleInterval.Step.ConvertTo(unit)));
            }
            return Interval.GenerateDistinctValues(intervalList, epsilon, 15).Select(d => d * unit).ToList();
        }
    }
}
