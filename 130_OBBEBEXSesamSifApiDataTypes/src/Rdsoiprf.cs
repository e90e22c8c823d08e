namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;
    using System.Diagnostics;

    /// <summary> This card must be included if the soil model is used. </summary>
    [Serializable]
    [DebuggerDisplay("Nfield = {Nfield}   SoilProfileId = {SoilProfileId}   Revision = {Revision}   Zsurf = {Zsurf}   Srcgen = {Srcgen}   NumLay = {NumLay}   NumLayM = {NumLayM}   NumLayM = {NumLayM}   NumDsp = {NumDsp}   NumDia = {NumDia}   ESol0 = {ESol0}   ESol1 = {ESol1}   EvhRat = {EvhRat}   PosAvr = {PosAvr}")]
    public class Rdsoiprf : Card
    {
        /// <inheritdoc/>
        public Rdsoiprf()
            : base("RDSOIPRF")
        {
        }

        /// <returns> The unique id for the soil profile. </returns>
        public int SoilProfileId { get; set; }

        /// <summary> Gets or sets the Revision number of the profile. </summary>
        public int Revision { get; set; }

        /// <returns> Z coordinate of the seabed level. </returns>
        public double Zsurf { get; set; }

        /// <summary> Gets or sets the Scour depth. </summary>
        public double Srcgen { get; set; }

        /// <summary> Gets or sets the Number of soil layers. </summary>
        public int NumLay { get; set; }

        /// <summary> Gets or sets the Maximum number of soil layers. </summary>
        public int NumLayM { get; set; }

        /// <summary> Gets or sets the Number of displacements. </summary>
        public int NumDsp { get; set; }

        /// <summary> Gets or sets the Number of diameters. </summary>
        public int NumDia { get; set; }

        /// <summary> Gets or sets the Strain when half of ultimate shear strength is fully mobilised. </summary>
        public double ESol0 { get; set; }

        /// <summary> Gets or sets the Strain when ultimate shear strength is fully mobilised. </summary>
        public double ESol1 { get; set; }

        /// <summary> Gets or sets the Ratio between cyclic and static strain amplitudes. </summary>
        public double EvhRat { get; set; }

        /// <summary> Gets or sets the Position factor. </summary>
        public double PosAvr { get; set; }

        /// <inheritdoc/>
        public override double[] GetLfData()
        {
            // Lf and Sif layouts are identical for this card, so both paths share one writer.
            return this.GetSifDataArray();
        }

        /// <inheritdoc/>
        public override double[] GetSifDataArray()
        {
            // Revision has no slot, so it is neither written nor read and keeps its in-memory
            // value across a round trip. Nfield must be at least 12.
            var sifArray = new double[this.Nfield];
            sifArray[0] = this.Nfield;
            sifArray[1] = this.SoilProfileId;
            sifArray[2] = this.Zsurf;
            sifArray[3] = this.Srcgen;
            sifArray[4] = this.NumLay;
            sifArray[5] = this.NumLayM;
            sifArray[6] = this.NumDsp;
            sifArray[7] = this.NumDia;
            sifArray[8] = this.ESol0;
            sifArray[9] = this.ESol1;
            sifArray[10] = this.EvhRat;
            sifArray[11] = this.PosAvr;
            return sifArray;
        }

        /// <inheritdoc/>
        public override void Initialize(double[] dataArray)
        {
            // Same layout as the Sif form, so both entry points share one reader.
            this.InitializeSif(dataArray);
        }

        /// <inheritdoc/>
        public override void InitializeSif(double[] dataArray)
        {
            // Slot order must mirror GetSifDataArray. Counts are truncated to int, while
            // coordinates and strain values stay as doubles.
            this.Nfield = (int)dataArray[0];
            this.SoilProfileId = (int)dataArray[1];
            this.Zsurf = dataArray[2];
            this.Srcgen = dataArray[3];
            this.NumLay = (int)dataArray[4];
            this.NumLayM = (int)dataArray[5];
            this.NumDsp = (int)dataArray[6];
            this.NumDia = (int)dataArray[7];
            this.ESol0 = dataArray[8];
            this.ESol1 = dataArray[9];
            this.EvhRat = dataArray[10];
            this.PosAvr = dataArray[11];
        }
    }
}
