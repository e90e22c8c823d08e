/*
 * Converts between a 6-by-6 kinematic table of mass, mass-length and mass-moment-of-inertia
 * entries and a MassMatrix. FromMassMatrixTable reads the table it is given, converts to
 * kilogram-based units and derives the center of gravity from coupling terms. ToMatrixTable
 * overwrites this table block by block from the MassMatrix's numeric matrix.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(HydroModel), typeof(LoadingCondition))]
    [ConceptIndex(1)]
    public class MassMatrixTable : KinematicMatrix6By6<Mass, MassLength, MassMomentOfInertia>
    { 
        public MassMatrixTable() : base() { }
        
        public MassMatrixTable(IRelationalObject parent, string propertyName)
        : base(parent, propertyName) { }
        
        /// <summary>
        /// Reads only the argument, never this instance: mass from [0,0], moments from the
        /// lower-right diagonal and products from [3,4], [3,5] and [4,5].
        /// </summary>
        public MassMatrix FromMassMatrixTable(MassMatrixTable m)
        {
            MassMatrix massMatrix = new MassMatrix()
            {
                Mass = ((Mass)m[0, 0]).ConvertTo(Mass.Kilogram),
                Ix = ((MassMomentOfInertia)m[3, 3]).ConvertTo(MassMomentOfInertia.KilogramMetreSquared),
                Iy = ((MassMomentOfInertia)m[4, 4]).ConvertTo(MassMomentOfInertia.KilogramMetreSquared),
                Iz = ((MassMomentOfInertia)m[5, 5]).ConvertTo(MassMomentOfInertia.KilogramMetreSquared),
                Ixy = ((MassMomentOfInertia)m[3, 4]).ConvertTo(MassMomentOfInertia.KilogramMetreSquared),
                Ixz = ((MassMomentOfInertia)m[3, 5]).ConvertTo(MassMomentOfInertia.KilogramMetreSquared),
                Iyz = ((MassMomentOfInertia)m[4, 5]).ConvertTo(MassMomentOfInertia.KilogramMetreSquared)
            };

            // A zero mass skips this step, which avoids division by zero and leaves
            // CenterOfGravity unassigned here.
            if (((Mass)m[0, 0]).Value != 0)
            {
                // Each coordinate is a coupling term divided by the mass: x from [1,5], y from
                // [2,3], z from [0,4]; for example, mass 2000 and [1,5] = 6000 give x = 3.
                massMatrix.CenterOfGravity = new Point3D(((MassLength)m[1, 5]).Value / ((Mass)m[0, 0]).Value,
                    ((MassLength)m[2, 3]).Value / ((Mass)m[0, 0]).Value,
                    ((MassLength)m[0, 4]).Value / ((Mass)m[0, 0]).Value);
            }

            return massMatrix;
        }

        public MassMatrixTable ToMatrixTable(MassMatrix m)
        {
            Mass mass = Mass.Kilogram;
            MassLength ml = MassLength.KilogramMetre;
            MassMomentOfInertia mi = MassMomentOfInertia.KilogramMetreSquared;
            // Each plain number is multiplied by a unit so that every block gets the quantity type
            // the table expects.
            GALDALOR.Commons.Mathematics.Matrix massMatrix = m.ToMatrix();

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    this[i, j] = massMatrix[i, j] * mass;
                }
            }

            for (int i = 3; i < 6; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    this[i, j] = massMatrix[i, j] * ml;
                }
            }

            // The indices are swapped here, so this pass writes the upper-right coupling block.
            for (int i = 3; i < 6; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    this[j, i] = massMatrix[j, i] * ml;
                }
            }

            for (int i = 3; i < 6; i++)
            {
                for (int j = 3; j < 6; j++)
                {
                    this[i, j] = massMatrix[i, j] * mi;
                }
            }

            // The same instance is returned after being overwritten.
            return this;
        }
    }
}
