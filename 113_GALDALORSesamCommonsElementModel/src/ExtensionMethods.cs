using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    internal static class ExtensionMethods
    {
        /// <summary>
        /// Places o at index, padding with default values when the list is shorter; for example,
        /// index 3 on an empty list gives three defaults, then o.
        /// </summary>
        internal static void AddOrSet<T>(this List<T> list, T o, int index)
        {
            if (index < list.Count)
            {
                list[index] = o;
                return;
            }
            while (list.Count < index)
            {
                list.Add(default);
            }
            list.Add(o);
        }

        /// <summary>
        /// Scale the Mass and Moment of inertia.
        /// </summary>
        /// <param name="massMatrix">Mass matrix.</param>
        /// <param name="lengthScaleFactor">Length factor. Fx fm -> mm is 1000.</param>
        /// <param name="densityScaleFactor">Density factor. g/cm^3 -> kg/m^3 is 1000.</param>
        public static void Scale(this MassMatrix massMatrix, double lengthScaleFactor, double densityScaleFactor)
        {
            // Mass scales with density times length cubed, and inertia with a further length
            // squared. Length 10 and density 1 give mass ×1000 and inertia ×100000.
            var f = densityScaleFactor * lengthScaleFactor * lengthScaleFactor * lengthScaleFactor;
            var mmtterm = f * lengthScaleFactor * lengthScaleFactor;
            massMatrix.Mass *= f;
            massMatrix.Ix *= mmtterm;
            massMatrix.Iy *= mmtterm;
            massMatrix.Iz *= mmtterm;
            massMatrix.Ixy *= mmtterm;
            massMatrix.Ixz *= mmtterm;
            massMatrix.Iyz *= mmtterm;
        }
    }
}
