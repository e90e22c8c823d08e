using System;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Result record for soil layer
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Nfield = {Nfield}   SoilProfileId = {" + nameof(SoilProfileId) + "}   SoilLayerId = {" + nameof(SoilLayerId) + "}   ZbotmM = {" + nameof(ZbotmM) + "}   ZLay = {" + nameof(ZLay) +
                     "}   Depth = {" + nameof(Depth) + "}   GameEff = {" + nameof(GameEff) + "}   Phir = {" + nameof(Phir) + "}   Sured = {" + nameof(Sured) + "}   SigZRes = {" + nameof(SigZRes) +
                     "}   DSigZ = {" + nameof(DSigZ) + "}   PoisSz = {" + nameof(PoisSz) + "}   EMod = {" + nameof(EMod) + "}   GMod = {" + nameof(GMod) + "}   PyCode = {" + nameof(PyCode) + "}   TzCode = {" +
                     nameof(TzCode) + "}   QzCode = {" + nameof(QzCode) + "}")]
    public class Rvsoilay : Card
    {
        /// <inheritdoc />
        public Rvsoilay() : base("RVSOILAY")
        {
        }

        /// <summary>
        /// SOIL PROFILE ID
        /// </summary>
        public int SoilProfileId { get; set; }

        /// <summary>
        /// SOIL LAYER ID
        /// </summary>
        public int SoilLayerId { get; set; }

        /// <summary>
        /// Boundary between RVLAYER and RVLAYER+1 - should be positive and increasing down (M)
        /// </summary>
        public double ZbotmM { get; set; }

        /// <summary>
        /// Depth of entered point
        /// </summary>
        public double ZLay { get; set; }

        /// <summary>
        /// Depth of this RVLAYER - should be positive (M)
        /// </summary>
        public double Depth { get; set; }

        /// <summary>
        /// Effective Layer Unit weight ,can be 0 (kN/M**3)
        /// </summary>
        public double GameEff { get; set; }

        /// <summary>
        /// Average angle of internal friction (deg)
        /// </summary>
        public double Phir { get; set; }

        /// <summary>
        /// Cohesion ASTM STP 740 (kN/M**2)
        /// </summary>
        public double Sured { get; set; }

        /// <summary>
        /// Residual shear strength at Zbotm ,can be 0 (kN/M**2)
        /// </summary>
        public double SigZRes { get; set; }

        /// <summary>
        /// yield shear strength at Zbotm (Sured + DSigZ) ,can be 0 (kN/M**2)
        /// </summary>
        public double DSigZ { get; set; }

        /// <summary>
        /// shear Hoaverstorsloev and Sumer 2003 (-)
        /// </summary>
        public double PoisSz { get; set; }

        /// <summary>
        /// Soil elasticity Gibson indicates a sand with Phi=32 degrees will have 15,000 kN/m2 (kN/M**2)
        /// </summary>
        public double EMod { get; set; }

        /// <summary>
        /// Shear modulus below 100MPa for sand and below 3MPa for clay (kN/M**2)
        /// </summary>
        public double GMod { get; set; }

        /// <summary>
        /// Code of PY-curves JRCP
        /// </summary>
        public int PyCode { get; set; }

        /// <summary>
        /// Code of TZ-curves SAND=0,CLAY=1
        /// </summary>
        public int TzCode { get; set; }

        /// <summary>
        /// Code of Q-Z curves SAND=0 , CLAY=1
        /// </summary>
        public int QzCode { get; set; }

        /// <inheritdoc />
        public override double[] GetLfData()
        {
            // Both array forms share one layout, so the LF and SIF outputs are always identical.
            return GetSifDataArray();
        }

        /// <inheritdoc />
        public override double[] GetSifDataArray()
        {
            // Nfield must be at least 17 for the writes below to fit; it is whatever was last read
            // or set.
            double[] dataArray = new double[Nfield];

            dataArray[0] = Nfield;
            dataArray[1] = SoilProfileId;
            dataArray[2] = SoilLayerId;
            dataArray[3] = ZbotmM;
            dataArray[4] = ZLay;
            dataArray[5] = Depth;
            dataArray[6] = GameEff;
            dataArray[7] = Phir;
            dataArray[8] = Sured;
            dataArray[9] = SigZRes;
            dataArray[10] = DSigZ;
            dataArray[11] = PoisSz;
            dataArray[12] = EMod;
            dataArray[13] = GMod;
            dataArray[14] = PyCode;
            dataArray[15] = TzCode;
            dataArray[16] = QzCode;
            
            return dataArray;
        }
        
        /// <inheritdoc />
        public override void Initialize(double[] dataArray)
        {
            // Both entry points read the same layout, keeping Initialize and InitializeSif in step
            // with the two writers.
            InitializeSif(dataArray);
        }
        
        /// <inheritdoc />
        public override void InitializeSif(double[] dataArray)
        {
            // The array must hold 17 values; there are no length checks, so a shorter record
            // throws.
            Nfield =  (int) dataArray[0];
            SoilProfileId = (int) dataArray[1];
            SoilLayerId = (int) dataArray[2];
            ZbotmM = dataArray[3];
            ZLay = dataArray[4];
            Depth = dataArray[5];
            GameEff = dataArray[6];
            Phir = dataArray[7];
            Sured = dataArray[8];
            SigZRes = dataArray[9];
            DSigZ = dataArray[10];
            PoisSz = dataArray[11];
            EMod = dataArray[12];
            GMod = dataArray[13];
            // The curve codes are truncated by the cast, so a stored 1.0 reads as 1.
            PyCode = (int)dataArray[14];
            TzCode = (int)dataArray[15];
            QzCode = (int) dataArray[16];
        }
    } // End class Rvsoilay
}
