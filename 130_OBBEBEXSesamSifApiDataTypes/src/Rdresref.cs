using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using static System.Environment;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    //
    // $RESREF - defines a results case
    //

    /// <summary>
    /// RDRESREF  Definition of a result source, results reference
    /// 
    /// Icalty: 
    ///   0 - statics
    ///   1 - free har response analysis
    ///   2 - subspace modal analysis
    ///   3 - time history direct analysis
    ///   4 - time history modal analysis
    ///   5 - random vibration modal analysis
    ///   6 - foldering
    ///   7 - buckling eigenproblem analysis
    ///  
    /// Irefty:
    ///   1 - frequencies,
    ///   2 - time, 5 - wave direction
    ///   10-15 - acc. direction
    /// 
    /// Irref:
    ///   Pointer to RDLOAD/RDCOMB or RDMODE
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Nfield = {Nfield}   Ires = {Ires}   Irno = {Irno}   Ieres = {Ieres}   Icalty = {Icalty}   Icompl = {Icompl}   Numtyp = {Numtyp}")]
    public class Rdresref : Card
    {
        public Rdresref()
            : base("RDRESREF")
        {
        }

        public Rdresref(IEnumerable<float> data)
            : base("RDRESREF")
        {
            Initialize(data.Select(i => (double)i).ToArray());
        }

        public Rdresref(double[] data)
            : base("RDRESREF")
        {
            Initialize(data);
        }

        public Rdresref(Rdresref rdresref)
            : base("RDRESREF")
        {
            // Copies through the flat record, so the new instance shares no arrays with the
            // source.
            Initialize(rdresref.GetLfData());
        }

        /// <summary>
        /// Result case index
        /// </summary>
        [InputRef]
        public int Ires { get; set; }

        /// <summary>
        /// If < 0 refer to result input file (negative of file id) 
        /// If > 0 refer to reference file (RESULT) 
        /// </summary>
        public int Irno { get; set; }

        /// <summary>
        /// Result case of internal forces
        /// O if linear combination
        /// </summary>
        [InputRef]
        public int Ieres { get; set; }

        /// <summary>
        /// Analysis type index
        /// </summary>
        public int Icalty { get; protected set; }

        /// <summary>
        /// If result case refer to time detendant analysis
        /// </summary>
        public bool IsTimeDomainAnalysis
        {
            get
            {
                // Codes 3, 5 and 6 count as time domain here; 4 does not, even though the header
                // lists it as a time history.
                if (Icalty == 3 || Icalty == 5 || Icalty == 6)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Time instant if defined
        /// </summary>
        public double TimeInstant { get; set; }

        /// <summary>
        /// Wave direction if defined
        /// </summary>
        public double WaveDirection { get; private set; }

        /// <summary>
        /// If 1 results are complex psuedo-time values should always be 0
        /// </summary>
        public int Icompl { get; protected set; }

        /// <summary>
        /// Number of attributes
        /// </summary>
        public int Numtyp { get; protected set; }

        /// <summary>
        /// Attribute type indices. Ex 1=frequencies 10, 11 or 12 is for acc. dir.
        /// </summary>
        public int[] Idref { get; protected set; }

        /// <summary>
        /// Attribute reference numbers. Ex D1 value or frequency pointer
        /// </summary>
        public int[] Irefty { get; protected set; }

        /// <summary>
        /// Static attribute definitions
        /// </summary>
        public double[] Refdat { get; protected set; }

        #region IEquatable

        public override bool Compare(Card card)
        {
            // Attribute arrays are not compared, so two cases differing only in attributes count
            // as equal.
            var part = card as Rdresref;

            if (part != null &&
                Nfield == part.Nfield &&
                Ires == part.Ires &&
                Irno == part.Irno &&
                Ieres == part.Ieres &&
                Icalty == part.Icalty &&
                Icompl == part.Icompl &&
                Numtyp == part.Numtyp)
                return true;

            return false;
        }

        #endregion

        public override int GetTheSingleIntIndex()
        {
            return Ires;
        }

        public override double[] GetLfData()
        {
            // Nfield must be at least 7 + 3*Numtyp or the attribute loop writes past the end.
            var lfData = new double[Nfield];

            lfData[0] = Nfield;
            lfData[1] = Ires;
            lfData[2] = Irno;
            lfData[3] = Ieres;
            lfData[4] = Icalty;
            lfData[5] = Icompl;
            lfData[6] = Numtyp;

            for (var i = 0; i < Numtyp; i++)
            {
                // Each attribute is a triple in file order Irefty, Idref, Refdat; e.g. Numtyp 2
                // uses slots 7 to 12.
                lfData[7 + (i * 3)] = Irefty[i];
                lfData[8 + (i * 3)] = Idref[i];
                lfData[9 + (i * 3)] = Refdat[i];
            }

            return lfData;
        }

        public override double[] GetSifDataArray()
        {
            return GetLfData();
        }

        /// <summary>
        /// Derived from GetLfData
        /// References beautified
        /// </summary>
        /// <param name="dataArray"></param>
        public sealed override void Initialize(double[] dataArray)
        {
            Nfield = (int)dataArray[0];
            Ires = (int)dataArray[1];
            Irno = (int)dataArray[2];
            Ieres = (int)dataArray[3];
            Icalty = (int)dataArray[4];
            // Only sets the flag to true for code 1; it is never cleared, so reinitializing with
            // another Icalty keeps a previous true.
            SetAnalysisTypeBoolean(Icalty);
            Icompl = (int)dataArray[5];
            ComplexResultCase = Icompl != 0;
            Numtyp = (int)dataArray[6];
            Irefty = new int[Numtyp];
            Idref = new int[Numtyp];
            Refdat = new double[Numtyp];

            // Reset before the loop so a record without a time or wave attribute reads 0; if one
            // occurs twice the last value wins.
            TimeInstant = 0;
            WaveDirection = 0;

            for (var i = 0; i < Numtyp; i++)
            {
                Irefty[i] = (int)dataArray[7 + (i * 3)];
                Idref[i] = (int)dataArray[8 + (i * 3)];
                Refdat[i] = dataArray[9 + (i * 3)];
                if (Irefty[i] == 2) TimeInstant = Refdat[i]; //time
                if (Irefty[i] == 5) WaveDirection = Refdat[i];
            }
        }

        public override string GetSifText()
        {
            var sb = string.Empty;

            sb = sb + "Nfield = " + this.Nfield + NewLine;
            sb = sb + "Ires = " + this.Ires + NewLine;
            sb = sb + "Irno = " + this.Irno + NewLine;
            sb = sb + "Ieres = " + this.Ieres + NewLine;
            sb = sb + "Icalty = " + this.Icalty + NewLine;
            sb = sb + "Icompl = " + this.Icompl + NewLine;
            sb = sb + "Numtyp = " + this.Numtyp + NewLine;
            sb += CoreDefinitions.GetString("Irefty", this.Irefty);
            sb += CoreDefinitions.GetString("Idref", this.Idref);
            sb += CoreDefinitions.GetString("Refdat", this.Refdat);

            return sb.ToString(CultureInfo.InvariantCulture);
        }

        public override void InitializeSif(double[] dataArray)
        {
            Initialize(dataArray);
        }

        /// <summary>
        /// ComplexResultCase is True, if this ResultCase has Values for ZeroCos and ZeroSin
        /// </summary>
        public bool ComplexResultCase { get; private set; }

        /// <summary>
        /// FreeHarmonicResponseAnalysis is true, if result is based on Sine and Cosine
        /// this Method speeds up the test (int vs. string)
        /// </summary>
        public bool FreeHarmonicResponseAnalysis { get; private set; }


        /// <summary>
        /// Can be used to analyze the type of analysis.
        /// </summary>
        /// <param name="icalty"></param>
        private void SetAnalysisTypeBoolean(int icalty)
        {
            var analysisType = icalty;

            switch (analysisType)
            {
                case 1: // free harmonic response analysis
                    FreeHarmonicResponseAnalysis = true;
                    break;
            }
        }

        /// <summary>
        /// Returns the natural frequency, if the result case refers to a single frequency
        /// </summary>
        /// <returns></returns>
        public double NaturalFrequency()
        {
            double naturalFrequency = 0;
            //if some results are connected to the Modalanalysis, this should be the single frequency
            if (Irefty.Length == 1) 
            {
                if (Irefty[0] == 1)
                    naturalFrequency = Refdat[0];
            }
            return naturalFrequency;
        }
    }
}
