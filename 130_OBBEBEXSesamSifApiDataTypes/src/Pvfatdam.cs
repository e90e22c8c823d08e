/*
 * Fatigue damage result record for one element or node at one check point, holding a list of
 * (result point, damage, cycles) triples. Both constructors build or take a flat array and pass it
 * to Initialize, which parses the five-value header and then the triples into the private Results
 * list. GetLfData and GetDamageResults rebuild the flat and tuple forms from that list.
 * ToHeaderString and ToDataString print a fixed-width table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    ///     Pvfatdam: Element fatigue damage result.
    /// </summary>
    [DebuggerDisplay(
        "Nfield = {Nfield}   ResultId = {ResultId}   CheckPointId = {CheckPointId}   SesamEntityNumber = {SesamEntityNumber}   NumResPts = {NumResPts}")]
    [Serializable]
    public class Pvfatdam : RvValuesBase
    {
        /// <summary>
        /// Each constructor creates this list before Initialize runs, because Initialize adds to it
        /// and does not clear it.
        /// </summary>
        private List<Results> _results;

        public Pvfatdam(int resultNumber, int checkPointId, int elementNumber,
            List<Tuple<int, double[]>> data)
            : base("PVFATDAM")
        {
            // Five header slots plus three per result point; two points give 11.
            var nfield = 5 + data.Count * 3;
            var dataArray = new double[nfield];
            dataArray[0] = nfield;
            dataArray[1] = resultNumber;
            dataArray[2] = checkPointId;
            dataArray[3] = elementNumber;
            dataArray[4] = data.Count;

            var i = 5;
            foreach (var res in data)
            {
                dataArray[i++] = res.Item1;
                // Only the first two values of each tuple's array are read; a shorter array throws
                // IndexOutOfRangeException.
                dataArray[i++] = res.Item2[0]; //  damage
                dataArray[i++] = res.Item2[1]; //  cycles
            }

            _results = new List<Results>();
            Initialize(dataArray);
        }

        public Pvfatdam(double[] dataArray)
            : base("PVFATDAM")
        {
            _results = new List<Results>();
            Initialize(dataArray);
        }

        public int ResultId => Ires;

        /// <summary>
        ///     Check point(hotspot region) identifier or LOAD identifier.
        /// </summary>
        public int CheckPointId { get; private set; }

        /// <summary>
        ///     Element or node number.
        /// </summary>
        public int SesamEntityNumber { get; private set; }

        /// <summary>
        ///     Number of values in the data section.
        /// </summary>
        public int NumResPts => _results.Count;

        /// <summary>
        ///     Get all the damages.  Each tuple has 1) the result point id (HotSpot Id), 2) damage and 3) number of cycles
        /// </summary>
        public List<Tuple<int, double[]>> GetDamageResults()
        {
            var list = new List<Tuple<int, double[]>>();
            foreach (var item in _results)
                list.Add(new Tuple<int, double[]>(item.ResultPointNumber, new[] { item.Damage, item.Cycles }));
            return list;
        }

        /// <summary>
        ///     Get the LF data for the PVFATDAM card.
        /// </summary>
        public override double[] GetLfData()
        {
            // Sized from Nfield as read at index 0, while the triples written come from the list,
            // so Nfield has to equal 5 plus three times the list count for the array to be filled
            // exactly.
            var array = new double[Nfield];

            array[0] = Nfield;
            array[1] = Ires;
            array[2] = CheckPointId;
            array[3] = SesamEntityNumber;
            array[4] = NumResPts;

            var i = 5;
            foreach (var item in _results)
            {
                array[i++] = item.ResultPointNumber;
                array[i++] = item.Damage;
                array[i++] = item.Cycles;
            }

            return array;
        }

        /// <summary>
        ///     Reads an array with data and sets the corresponding properties on the instance of the object.
        /// </summary>
        public sealed override void Initialize(double[] dataArray)
        {
            Nfield = Convert.ToInt32(dataArray[0]);
            Ires = Convert.ToInt32(dataArray[1]);
            CheckPointId = Convert.ToInt32(dataArray[2]);
            SesamEntityNumber = Convert.ToInt32(dataArray[3]);

            // The point count comes from index 4, not from Nfield, and each loop consumes three
            // slots: point 0 reads 5 to 7 and point 1 reads 8 to 10. C# evaluates arguments left
            // to right, which keeps the three i++ reads in order.
            var num = Convert.ToInt32(dataArray[4]);
            var i = 5;
            for (var loop = 0; loop < num; loop++)
                _results.Add(new Results((int)dataArray[i++], dataArray[i++], dataArray[i++]));
        }

        public override string ToHeaderString(CultureInfo cultureInfo)
        {
            var str = string.Empty;
            str +=
                "Overall Worst Damage:".ToString(cultureInfo) + "\n";
            str +=
                "---------------------".ToString(cultureInfo) + "\n";
            str +=
                "Elements     Hot Spot       Damage        Cycles      SN-curve".ToString(cultureInfo) + "\n";

            return str;
        }

        /// <summary>
        /// Prints one line per result point: the check point id, the point number, the damage in
        /// scientific notation and the cycles converted to a whole number, each padded to a fixed
        /// width.
        /// </summary>
        public override string ToDataString(CultureInfo cultureInfo)
        {
            var str = string.Empty;
            foreach (var item in _results)
            {
                str += CheckPointId.ToString(cultureInfo).PadLeft(8) + " ".ToString(cultureInfo);
                str += Convert.ToInt32(item.ResultPointNumber).ToString(cultureInfo).PadLeft(8) +
                       "       ".ToString(cultureInfo);
                str += item.Damage.ToString("0.0000000E+00", cultureInfo).PadLeft(14) +
                       " ".ToString(cultureInfo);
                str += Convert.ToInt64(item.Cycles).ToString(cultureInfo).PadLeft(10) + "\n";
            }

            return str;
        }

        /// <summary>
        /// Immutable triple for one result point, as stored in the card's list.
        /// </summary>
        internal class Results
        {
            internal Results(int resultPointNumber, double damage, double cycles)
            {
                ResultPointNumber = resultPointNumber;
                Damage = damage;
                Cycles = cycles;
            }

            public int ResultPointNumber { get; }

            public double Damage { get; }

            public double Cycles { get; }
        }
    }
}
