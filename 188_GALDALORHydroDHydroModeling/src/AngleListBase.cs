using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.HydroD.HydroModeling
{
    public abstract class AngleListBase<T> : Concept where T : IRelationalObject, IAngleInterval
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public AngleListBase()
        {
        }

        /// <summary>
        /// Only to be called by the Framework. Use the constructor without a name.
        /// </summary>
        public AngleListBase(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        protected abstract RelationalList<T> AngleItems { get; }

        /// <summary>
        /// Generates the exact number of angles for this wave direction setup
        /// </summary>
        public List<Angle> GenerateDistinctAngles(double epsilon = 1E-6)
        {
            // Every interval is converted to degrees first, so items stored in radians and degrees
            // merge on one scale.
            List<Interval> allAngles = new List<Interval>();
            Angle unit = Angle.Degree;
            foreach (var ia in AngleItems)
            {
                allAngles.Add(new Interval(ia.From.ConvertTo(unit), ia.To.ConvertTo(unit), ia.Step.ConvertTo(unit)));
            }
            // Values within epsilon count as one angle; results return as Angle in degrees.
            return Interval.GenerateDistinctValues(allAngles, epsilon, 15).Select(d => d * unit).ToList();
        }

        /// <summary>
        /// Checks if this AngleList covers the another angles.
        /// </summary>
        public bool IsCoverAnother(AngleListBase<T> another)
        {
            // A null list has nothing to cover, so it counts as covered.
            if (another == null)
                return true;
            List<Angle> thisDeterminisitc = GenerateDistinctAngles();

            List<Angle> anotherlDeterminisitc = another.GenerateDistinctAngles();

            // Only the extremes are compared, so gaps inside the range are not checked; the 1E-8
            // tolerance absorbs rounding. Max and Min throw if either list has no angles.
            return thisDeterminisitc.Max().Value >= (anotherlDeterminisitc.Max().Value - 1E-8) && thisDeterminisitc.Min().Value <= (anotherlDeterminisitc.Min().Value + 1E-8);
        }
    }
}
