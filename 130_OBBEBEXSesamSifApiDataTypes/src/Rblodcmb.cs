using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    ///     An instance of an Rblodcmb object defines a linear combination of defined load cases.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Nfield = {Nfield}   Ires = {Ires}   Icompl = {Icompl}   Nblc = {Nblc}")]
    public class Rblodcmb : Card
    {
        /// <summary>
        ///     An instance of an Rblodcmb object defines a linear combination of defined load cases.
        /// </summary>
        public Rblodcmb()
            : base("RBLODCMB")
        {
        }

        /// <summary>
        ///     An instance of an Rblodcmb object defines a linear combination of defined load cases.
        /// </summary>
        public Rblodcmb(IEnumerable<float> data)
            : base("RBLODCMB")
        {
            // Float input is widened to double and read with the LF layout.
            Initialize(data.Select(i => (double)i).ToArray());
        }

        /// <summary>
        ///     An instance of an Rblodcmb object defines a linear combination of defined load cases.
        /// </summary>
        public Rblodcmb(double[] data)
            : base("RBLODCMB")
        {
            Initialize(data);
        }

        /// <summary>
        ///     Copy constructor.
        /// </summary>
        public Rblodcmb(Rblodcmb rdlodcmb)
            : base("RBLODCMB")
        {
            // Copies by rebuilding from the source's LF array, so arrays are not shared.
            Initialize(rdlodcmb.GetLfData());
        }

        /// <summary>
        ///     RDRESREF(Result data output reference) to which the RBLODCMB is connected.
        /// </summary>
        [InputRef]
        public int Ires { get; set; }

        public int Icompl { get; set; }

        public int Nblc { get; set; }

        public int[] Llc { get; private set; }

        public double[] Fact { get; private set; }

        public double[] Phase { get; private set; }

        /// <summary>
        ///     Gets one-dimensional array with data that is used when saving the FEM file.
        /// </summary>
        public override double[] GetLfData()
        {
            var dataArray = new double[Nfield];
            dataArray[0] = Nfield;
            dataArray[1] = Ires;
            dataArray[2] = Icompl;
            dataArray[3] = Nblc;

            // Each load case takes three slots after four header values: case number, factor,
            // phase.
            for (var i = 0; i < Nblc; i++)
            {
                var j = GetIndex(i);
                dataArray[j] = Llc[i];
                dataArray[j + 1] = Fact[i];
                dataArray[j + 2] = Phase[i];
            }

            return dataArray;
        }

        /// <summary>
        ///     Get an array with data to write to an SIF file.
        /// </summary>
        public override double[] GetSifDataArray()
        {
            return GetLfData();
        }

        /// <summary>
        ///     Initialize the object with the data in the one-dimensional array.
        /// </summary>
        /// <param name="dataArray">The input data pased on an FEM file.</param>
        public sealed override void Initialize(double[] dataArray)
        {
            // The count and arrays come from the data; Nfield is trusted and not checked against 4
            // + 3 Nblc.
            Nfield = (int)dataArray[0];
            Ires = (int)dataArray[1];
            Icompl = (int)dataArray[2];
            Nblc = (int)dataArray[3];

            Llc = new int[Nblc];
            Fact = new double[Nblc];
            Phase = new double[Nblc];

            for (var i = 0; i < Nblc; i++)
            {
                var j = GetIndex(i);
                Llc[i] = (int)dataArray[j];
                Fact[i] = dataArray[j + 1];
                Phase[i] = dataArray[j + 2];
            }
        }

        /// <summary>
        /// SIF data use the same layout as LF here, including the leading field count.
        /// </summary>
        public override void InitializeSif(double[] dataArray)
        {
            Initialize(dataArray);
        }

        /// <summary>
        ///     Gets the text representation for the object.
        /// </summary>
        public override string GetSifText()
        {
            var str = string.Empty;
            str = str + "Nfield = " + Nfield + Environment.NewLine;
            str = str + "Ires = " + Ires + Environment.NewLine;
            str = str + "Icompl = " + Icompl + Environment.NewLine;
            str = str + "Nblc = " + Nblc + Environment.NewLine;
            str += GetString("Llc", Llc);
            str += GetString("Fact", Fact);
            str += GetString("Phase", Phase);
            return str.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///     Gets the start index of the i-th load case in the data array.
        /// </summary>
        private static int GetIndex(int i)
        {
            // For example the third load case, i = 2, starts at index 10.
            return (4 + i * 3);
        }
    }
}
