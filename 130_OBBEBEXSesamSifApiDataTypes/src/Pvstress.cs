/*
 * Stress result record for one check point and result case. It has an eight-value header (count,
 * case, check point, complex flag, point count, component count, direction option, time). Each
 * point then has an id and its component values, and when the direction option is 1 a block of
 * three-value direction vectors follows for all points. The constructors build this array for
 * SetLfData from a raw array, from stresses plus separate direction points, or from tuples
 * carrying a stress and its vector together. Initialize parses the array back, and the text
 * methods print it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    ///     Pvstress: Component stress results.
    /// </summary>
    [DebuggerDisplay(
        "Nfield = {Nfield}   ResultCaseId = {ResultCaseId}   CheckPointId = {CheckPointId}   Complex = {Complex}   NumResPoints = {NumResPoints}   NumStrCmp = {NumStrCmp}   DirOption = {DirOption}")]
    [Serializable]
    public class Pvstress : RvValuesBase
    {
        /// <summary>
        /// Direction vectors, one three-value array per result point, in the same order as
        /// ResultPointId.
        /// </summary>
        private readonly Lazy<List<double[]>> _principalStressDirectionVector = new Lazy<List<double[]>>();

        public Pvstress(double[] dataArray)
            : base("PVSTRESS")
        {
            Initialize(dataArray);
        }

        public Pvstress(int resultCase, int checkPointId, double time, List<Tuple<int, double[]>> stresses,
            List<IPoint> principalStressDirection)
            : base("PVSTRESS")
        {
            Initialize(resultCase, checkPointId, time, stresses, principalStressDirection);
        }

        public Pvstress(int resultCase, int checkPointId, double time, List<Tuple<int, double[]>> stressesAndDirections)
            : base("PVSTRESS")
        {
            Ires = resultCase;
            CheckPointId = checkPointId;
            Icompl = 0;
            // Tuples with an empty array are skipped, so the count covers only points that carry
            // data.
            NumResPoints = stressesAndDirections.Count(t => t.Item2.Length != 0);
            // Each kept point contributes a single stress value plus its three-value vector.
            NumStrCmp = 1;
            DirOption = 1;
            TimeStep = time;

            // Index 0 holds 0 for now and is replaced by the final count once all values are
            // added.
            var dataArray = new List<double>
            {
                0,
                Ires,
                CheckPointId,
                Icompl,
                NumResPoints,
                NumStrCmp,
                DirOption,
                TimeStep
            };

            StoreStressComponentAndVector(stressesAndDirections);

            // ImagStresses entries are empty here, so each point adds only its id and one real
            // value.
            for (var i = 0; i < NumResPoints; i++)
            {
                dataArray.Add(ResultPointId[i]);
                dataArray.AddRange(RealStresses[i]);
                dataArray.AddRange(ImagStresses[i]);
            }

            if (DirOption == 1)
                for (var i = 0; i < NumResPoints; i++)
                    dataArray.AddRange(_principalStressDirectionVector.Value[i]);

            // With 2 points the count is 8 + 2*2 + 2*3 = 18.
            dataArray[0] = dataArray.Count;
            SetLfData(dataArray.ToArray());
        }

        public int ResultCaseId => Ires;

        /// <summary>
        ///     Check point(hotspot region) identifier or LOAD identifier.
        /// </summary>
        public int CheckPointId { get; private set; }

        public int Complex => Icompl;

        public int NumResPoints { get; private set; }

        public int NumStrCmp { get; private set; }

        public int DirOption { get; private set; }

        public List<int> ResultPointId { get; private set; }

        public double TimeStep { get; private set; }

        public List<double[]> RealStresses { get; private set; }

        public List<double[]> ImagStresses { get; private set; }

        /// <summary>
        ///     Get an array with data to write to an SIF file.
        /// </summary>
        public override double[] GetSifDataArray()
        {
            return GetLfData();
        }

        private void Initialize(int resultCase, int checkPointId, double time, List<Tuple<int, double[]>> stresses,
            List<IPoint> principalStressDirection)
        {
            Ires = resultCase;
            CheckPointId = checkPointId;
            TimeStep = time;
            Icompl = 0;
            NumResPoints = stresses.Count;
            // With no stresses NumStrCmp keeps its current value, and every later stress array
            // must have at least NumStrCmp values.
            if (NumResPoints > 0)
                NumStrCmp = stresses[0].Item2.Length;
            DirOption = 1;

            StoreThePrincipalStressesAndVectors(stresses, principalStressDirection);

            // Assumes three vector values per point; with NumStrCmp 3 and two points the array has
            // 8 + 2*7 = 22 slots.
            var numStressValues = 1 + NumStrCmp + 3; //  result point, components and vector
            var dataArray = new double[8 + NumResPoints * numStressValues];
            dataArray[0] = dataArray.Length;
            dataArray[1] = Ires;
            dataArray[2] = CheckPointId;
            dataArray[3] = Icompl;
            dataArray[4] = NumResPoints;
            dataArray[5] = NumStrCmp;
            dataArray[6] = DirOption;
            dataArray[7] = TimeStep;

            // Ids and components for all points are written first, followed by all vectors, rather
            // than interleaving them per point.
            var j = 8;
            for (var i = 0; i < NumResPoints; i++)
            {
                dataArray[j] = ResultPointId[i]; //  store result point id
                RealStresses[i].CopyTo(dataArray, j + 1); //  store component values
                j += 1 + RealStresses[i].Length;
            }

            if (DirOption == 1)
                for (var i = 0; i < NumResPoints; i++)
                {
                    // Vectors come from the direction list, which is expected to hold one per
                    // result point; each copy writes as many values as that vector has.
                    _principalStressDirectionVector.Value[i].CopyTo(dataArray, j);
                    j += _principalStressDirectionVector.Value[i].Length;
                }

            SetLfData(dataArray);
        }

        /// <summary>
        ///     Reads an array with data and sets the corresponding properties on the instance of the object.
        /// </summary>
        public sealed override void Initialize(double[] dataArray)
        {
            // The array is stored first, and all later reads go through LfData.
            SetLfData(dataArray);

            Nfield = (int)LfData[0];
            Ires = (int)LfData[1];
            CheckPointId = (int)LfData[2];
            Icompl = (int)LfData[3];
            NumResPoints = (int)LfData[4];
            NumStrCmp = (int)LfData[5];
            DirOption = (int)LfData[6];
            TimeStep = LfData[7];

            // Returns the index just past the last stress value, where the vector block begins.
            var j = StoreStresses();

            if (DirOption == 1)
                for (var i = 0; i < NumResPoints; i++)
                {
                    _principalStressDirectionVector.Value.Add(new[] { LfData[j], LfData[j + 1], LfData[j + 2] });
                    j += 3;
                }
        }

        public override void InitializeSif(double[] dataArray)
        {
            Initialize(dataArray);
        }

        public override string ToHeaderString(CultureInfo cultureInfo)
        {
            var str = string.Empty;
            str += "Stress data values of current analysis:\n";
            str += "---------------------------------------".ToString(cultureInfo) + "\n";

            str +=
                "  Hotspot        Result Case        Time [s]         Principal stresses at result points"
                    .ToString(cultureInfo) + "\n";
            str += string.Empty.PadLeft(50).ToString(cultureInfo);
            foreach (var rp in ResultPointId)
                str += (rp + 1).ToString(cultureInfo).PadLeft(8) + string.Empty.PadLeft(7).ToString(cultureInfo);
            str += "\n";

            return str;
        }

        public override string ToDataString(CultureInfo cultureInfo)
        {
            var str = string.Empty;
            // Prints every stored value, header included, in scientific notation.
            foreach (var d in LfData)
                str += d.ToString("0.0000000E+00", cultureInfo).PadLeft(14) +
                       string.Empty.PadLeft(2).ToString(cultureInfo);

            return str;
        }

        /// <summary>
        /// Walks the per-point blocks after the header. Each point reads its id, NumStrCmp real
        /// values and, when the complex flag is nonzero, NumStrCmp imaginary values. Real-only
        /// points get an empty imaginary array, so the three lists stay the same length. With two
        /// components and a nonzero flag, point 0 uses slots 8 to 12.
        /// </summary>
        private int StoreStresses()
        {
            ResultPointId = new List<int>();
            RealStresses = new List<double[]>();
            ImagStresses = new List<double[]>();

            var j = 8;
            for (var i = 0; i < NumResPoints; i++)
            {
                ResultPointId.Add((int)LfData[j++]);

                var real = new double[NumStrCmp];
                for (var k = 0; k < NumStrCmp; k++)
                    real[k] = LfData[j++];
                RealStresses.Add(real);

                if (Complex != 0)
                {
                    var imaginary = new double[NumStrCmp];
                    for (var k = 0; k < NumStrCmp; k++)
                        imaginary[k] = LfData[j++];
                    ImagStresses.Add(imaginary);
                }
                else
                {
                    ImagStresses.Add(new double[0]);
                }
            }

            return j;
        }

        /// <summary>
        /// Accepts only value arrays of length 4 or 7. In both cases index 0 is the stress and
        /// indices 1 to 3 are the direction vector; any further values are not read. Empty arrays
        /// are skipped, matching the count taken in the constructor.
        /// </summary>
        private void StoreStressComponentAndVector(List<Tuple<int, double[]>> principalStress)
        {
            ResultPointId = new List<int>();
            RealStresses = new List<double[]>();
            ImagStresses = new List<double[]>();

            foreach (var res in principalStress)
                if (res.Item2.Length != 0)
                {
                    if (res.Item2.Length == 4 || res.Item2.Length == 7)
                    {
                        ResultPointId.Add(res.Item1);
                        RealStresses.Add(new[] { res.Item2[0] });
                        ImagStresses.Add(new double[0]);
                        _principalStressDirectionVector.Value.Add(new[] { res.Item2[1], res.Item2[2], res.Item2[3] });
                    }
                    else
                    {
                        // Any other nonzero length throws ApplicationException.
                        throw new ApplicationException("Pvstress.StoreThePrincipalStressesAndVectors -- " +
                                                       "Tuple<int, double[]> where double[].Length = 7 or 4 - length was = " +
                                                       res.Item2.Length.ToString(CultureInfo.InvariantCulture));
                    }
                }
        }

        /// <summary>
        /// Copies the first NumStrCmp values of each stress array, so NumStrCmp must already be
        /// set; extra values are ignored.
        /// </summary>
        private void StoreThePrincipalStressesAndVectors(List<Tuple<int, double[]>> stress,
            List<IPoint> stressDirection)
        {
            ResultPointId = new List<int>();
            RealStresses = new List<double[]>();
            ImagStresses = new List<double[]>();

            foreach (var res in stress)
            {
                if (res.Item2.Length < NumStrCmp)
                    throw new ApplicationException(
                        "Pvstress.StoreThePrincipalStressesAndVectors -- resultPoint.Item2.Length < NumStrCmp+1 not true (" +
                        res.Item2.Length + " vs " + (NumStrCmp + 1) + ")");

                ResultPointId.Add(res.Item1);

                var real = new double[NumStrCmp];
                for (var k = 0; k < NumStrCmp; k++)
                    real[k] = res.Item2[k];
                RealStresses.Add(real);

                ImagStresses.Add(new double[0]);
            }

            // Each point's coordinate array is cloned, so later changes to the point do not alter
            // the stored vector.
            foreach (var point in stressDirection) _principalStressDirectionVector.Value.Add((double[])point.Xyz.Clone());
        }
    }
}
