using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// This card makes it possible to specify additional mass and rotatory inertia for use in dynamic analysis. 
    /// For the bar element (beams, traveling forces and pipe pressure) the mass will be distributed (
    /// i.e. an added mass on the bar or traveling leads to the same inertia forces when subjected to acceleration,
    /// regardless of the discretization).
    /// 
    /// SIF-card description:
    /// BEMASS1
    /// 
    /// ELNO    NP    XI    AM
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Id = {Elno}   Np = {Np}")]
    public class Bemass1 : Card
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Bemass1"/> class.
        /// </summary>
        public Bemass1()
            : base(typeof(Bemass1).Name.Substring(0, 7).ToUpperInvariant().PadRight(8))
        {}

        /// <summary>
        /// Makes a copy of a BEMASS1 instance.
        /// </summary>
        /// <param name="bemass1">The BEMASS1 instance that will be copied.</param>
        public Bemass1(Bemass1 bemass1)
            : base(typeof(Bemass1).Name.Substring(0, 7).ToUpperInvariant().PadRight(8))
        {
            // The copy is made by a round trip through the LF layout, so it picks up every field
            // that GetLfData writes.
            Initialize(bemass1.GetLfData());
        }

        /// <summary>
        /// Xi holds Np mass point positions. Am holds 3 * Np values, three per point, in the same
        /// order.
        /// </summary>
        public double[] Xi { get; private set; }

        public double[] Am { get; private set; }

        /// <summary>
        /// Number of mass points.
        /// </summary>
        public int Np { get; private set; }

        /// <summary>
        /// Element identification number 
        /// </summary>
        public int Elno { get; private set; }

        /// <summary>
        /// Gets the mass points from this BEMASS1 data instance.
        /// </summary>
        /// <returns>A sorted set of mass points.</returns>
        public SortedSet<double> GetMassPoints()
        {
            // A SortedSet rejects duplicates, so a repeated position throws instead of being
            // silently merged.
            var massPoints = new SortedSet<double>();
            for (int i = 0; i < Np; i++)
            {
                if (!massPoints.Add(Xi[i]))
                {
                    throw new ArgumentException("Bemass1.GetMassPoint: For Element = " + Elno.ToString(CultureInfo.InvariantCulture) + " Illegal mass points are given.");
                }
            }
            return massPoints;
        }

        /// <summary>
        /// Gets the distributed mass from this BEMASS1 data instance.
        /// </summary>
        /// <returns>A dictionary with an array of mx, my, and mz distributed mass for each mass point.</returns>
        public SortedDictionary<double, double[]> GetDistributedMass()
        {
            // Am is read three at a time per point. A duplicate Xi makes Add throw an
            // ArgumentException.
            var distributedMass = new SortedDictionary<double, double[]>();
            int j = 0;
            for (int i = 0; i < Np; i++)
            {
                // For point i the three masses are Am[3i], Am[3i+1] and Am[3i+2].
                distributedMass.Add(Xi[i], new[] { Am[j], Am[j + 1], Am[j + 2] });
                j += 3;
            }
            return distributedMass;
        }

        /// <summary>
        /// Initialize from a double[] of data.
        /// </summary>
        /// <param name="dataArray">The data array for BEMASS1 card</param>
        public sealed override void Initialize(double[] dataArray)
        {
            // Indices 1 and 3 are skipped, and GetLfData writes them as zero. When Np is 0 or
            // less, Xi and Am are left unchanged.
            Elno = (int)dataArray[2];
            Np = (int)dataArray[4];

            if (Np > 0)
            {
                Xi = new double[Np];
                for (int i = 0; i < Np; i++)
                {
                    Xi[i] = dataArray[5 + i];
                }

                Am = new double[3 * Np];
                for (int i = 0; i < 3 * Np; i++)
                {
                    // Am starts right after the Np positions. Example: with Np 2, Am occupies
                    // indices 7 to 12.
                    Am[i] = dataArray[5 + Np + i];
                }
            }
        }

        public override void InitializeSif(double[] dataArray)
        {
            Elno = (int)dataArray[1];
            Np = (int)dataArray[3];

            if (Np > 0)
            {
                Xi = new double[Np];
                for (int i = 0; i < Np; i++)
                {
                    Xi[i] = dataArray[4 + i];
                }

                Am = new double[3 * Np];
                for (int i = 0; i < 3 * Np; i++)
                {
                    Am[i] = dataArray[4 + Np + i];
                }
            }
        }

        public override double[] GetLfData()
        {
            // The record is 5 header slots plus 4 * Np values. Example: Np 2 gives 13 fields.
            double[] data = new double[5 + 4 * Np];

            data[0] = data.Length; // NFIELD
            data[2] = Elno;
            data[4] = Np;

            if (Np > 0)
            {
                for (int i = 0; i < Np; i++)
                {
                    data[5 + i] = Xi[i];
                }
                for (int i = 0; i < 3 * Np; i++)
                {
                    data[5 + Np + i] = Am[i];
                }
            }

            return data;
        }

        public override double[] GetSifDataArray()
        {
            // This is the same layout as GetLfData without NFIELD, so it is one field shorter and
            // every offset is one lower.
            double[] data = new double[4 + 4 * Np];

            data[1] = Elno;
            data[3] = Np;

            if (Np > 0)
            {
                for (int i = 0; i < Np; i++)
                {
                    data[4 + i] = Xi[i];
                }
                for (int i = 0; i < 3 * Np; i++)
                {
                    data[4 + Np + i] = Am[i];
                }
            }

            return data;
        }
    }
}
