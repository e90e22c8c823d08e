using System;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// The UNITS card.
    /// Defines the length, force and temperature units used for the current analysis.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Nfield = {Nfield}   Id = {Id}   Lenfac = {Lenfac}   Forfac = {Forfac}   Tempfac = {" + nameof(Tempfac) + "}")]
    public class Units : Card
    {
        /// <inheritdoc />
        /// Initialize an Units object with an ID.
        public Units(int id): base("UNITS   ")
        {
            // Factors of 1.0 mean meter, newton and a unit temperature scale, as the unit set
            // lists.
            Id = id;
            Lenfac = 1.0;
            Forfac = 1.0;
            Tempfac = 1.0;
        }
    
        /// <inheritdoc />
        /// Initialize a Units object with an data array.
        public Units(double[] data) : base("UNITS   ")
        {
            Initialize(data);
        }

        /// <summary>
        /// Unit sets (lUnits,fUnits,tUnits) which are translated into factors.
        /// </summary>
        public enum UnitSet
        {
            /// <summary>
            /// Meter -> lenfac = 1
            /// </summary>
            m = 0,

            /// <summary>
            /// millimeter-> lenfac = 0.001
            /// </summary>
            mm = 1,

            /// <summary>
            /// inches -> lenfac = 0.0254
            /// </summary>
            inc = 2,

            /// <summary>
            /// feet -> lenfac = 0.3048 
            /// </summary>
            ft = 3,

            /// <summary>
            /// Newton -> forfac =  1
            /// </summary>
            N = 4,

            /// <summary>
            /// kilo-newton-> forfac = 1000
            /// </summary>
            kN = 5,

            /// <summary>
            /// mega-newton->forfac = 1000000
            /// </summary>
            MN = 6,

            /// <summary>
            /// pound-force -> forfac 4.4482216
            /// </summary>
            lbf = 7,

            /// <summary>
            /// kip-force -> forfac 4448.2216
            /// </summary>
            kipf = 8,

            /// <summary>
            /// Celcius temperature -> tempfac = 1
            /// </summary>
            C = 9,

            /// <summary>
            /// Kelvin temperature -> tempfac = 1
            /// </summary>
            K = 10,

            /// <summary>
            /// Nperm2 (N/m2) -> pressfac = 1
            /// </summary>
            Nperm2 = 11,

            /// <summary>
            /// Npermm2 (N/mm2) -> pressfac = 1000000
            /// </summary>
            Npermm2 = 12,

            /// <summary>
            /// MNperm2 (MN/m2) -> pressfac = 1000000
            /// </summary>
            MNperm2 = 13,

            /// <summary>
            /// MNpermm2 (MN/mm2) -> pressfac = 1E12
            /// </summary>
            MNpermm2 = 14,

            /// <summary>
            /// Dummy units
            /// </summary>
            NotSet = 15,
           
        }

        /// <summary>
        /// UNITS ID
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Length factor for the given unit
        /// </summary>
        public double Lenfac { get; private set; }
       
        /// <summary>
        /// Force factor for the given unit
        /// </summary>
        public double Forfac { get; private set; }
        
        /// <summary>
        /// Temperature factor for the given unit
        /// </summary>
        public double Tempfac { get; private set; }
        

        /// <inheritdoc />
        public override double[] GetLfData()
        {
            double[] dataArray = new double[Nfield];

            dataArray[0] = Nfield;      //1  <- Index into dataArray
            dataArray[1] = Id;          //2
            dataArray[2] = Lenfac;      //3
            dataArray[3] = Forfac;      //4
            dataArray[4] = Tempfac;     //5

            return dataArray;
        }
        
        /// <inheritdoc />
        public override double[] GetSifDataArray()
        {
            return GetLfData();
        }
        
        /// <inheritdoc />
        public sealed override void Initialize(double[] dataArray)
        {
            // Only an empty array is rejected; fewer than 5 values still throws on indexing.
            if (dataArray.Length == 0)
            {
                throw new ApplicationException("UNITS.Initialize -- Incomplete data - cannot build units - Data set is incomplete or missing");
            }

            Nfield = (int)dataArray[0];   // Index into dataArray      1
            Id = (int) dataArray[1];            // 2
            Lenfac = dataArray[2];       // 3
            Forfac = dataArray[3];       // 4
            Tempfac = dataArray[4];      // 5
        }

        /// <inheritdoc />
        public override void InitializeSif(double[] dataArray)
        {
            Initialize(dataArray);
        }
    } //Units
} // end namespace
