using System;

namespace GALDALOR.Sesam.Commons.RAO.IO
{
    /// <summary>
    /// Class for load definition.
    /// </summary>
    public class Lohi
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Lohi"/> class.
        /// </summary>
        public Lohi()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Lohi"/> class
        /// for load combination and time series with wind effect.
        /// </summary>
        /// <param name="idLohi"><see cref="IdLohi"/>.</param>
        /// <param name="incono"><see cref="Incono"/>.</param>
        /// <param name="opt"><see cref="Opt"/>.</param>
        /// <param name="idLcom"><see cref="IdLcom"/>.</param>
        /// <param name="idHist"><see cref="IdHist"/>.</param>
        /// <param name="idTout"><see cref="IdTout"/>.</param>
        /// <param name="idIndt"><see cref="IdIndt"/>.</param>
        /// <param name="idSono"><see cref="IdSono"/>.</param>
        public Lohi(int idLohi, int incono, int opt, int idLcom, int idHist, int idTout, int idIndt, int idSono)
        {
            IdLohi = idLohi;
            Incono = incono;
            IdLcom = idLcom;
            IdHist = idHist;
            IdTout = idTout;
            IdIndt = idIndt;
            IdSono = idSono;
            Opt = opt;
            // Eight fields: the header in 0 to 2 and IdLcom, IdHist, IdTout, IdIndt and IdSono in
            // 3 to 7. GetDataArray fills them in this layout only when Opt is 1.
            NField = 8;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Lohi"/> class
        /// for load combination and time series.
        /// </summary>
        /// <param name="idLohi"><see cref="IdLohi"/>.</param>
        /// <param name="incono"><see cref="Incono"/>.</param>
        /// <param name="opt"><see cref="Opt"/>.</param>
        /// <param name="idLcom"><see cref="IdLcom"/>.</param>
        /// <param name="idTilo"><see cref="IdTilo"/>.</param>
        /// <param name="idTout"><see cref="IdTout"/>.</param>
        /// <param name="idIndt"><see cref="IdIndt"/>.</param>
        /// <param name="idSono"><see cref="IdSono"/>.</param>
        /// <param name="idSeas"><see cref="IdSeas"/>.</param>
        /// <param name="idWind"><see cref="IdWind"/>.</param>
        public Lohi(int idLohi, int incono, int opt, int idLcom, int idTilo, int idTout, int idIndt, int idSono, int idSeas, int idWind)
        {
            IdLohi = idLohi;
            Incono = incono;
            IdLcom = idLcom;
            IdTilo = idTilo;
            IdTout = idTout;
            IdIndt = idIndt;
            IdSono = idSono;
            IdSeas = idSeas;
            IdWind = idWind;
            Opt = opt;
            // Ten fields, used by GetDataArray when Opt is 2, 12 or 13, with IdSeas in slot 8 and
            // IdWind in slot 9.
            NField = 10;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Lohi"/> class
        /// for load combination and frequency response.
        /// </summary>
        /// <param name="idLohi"><see cref="IdLohi"/>.</param>
        /// <param name="incono"><see cref="Incono"/>.</param>
        /// <param name="opt"><see cref="Opt"/>.</param>
        /// <param name="idLcom"><see cref="IdLcom"/>.</param>
        /// <param name="idFrlo"><see cref="IdFrlo"/>.</param>
        /// <param name="idSeas"><see cref="IdSeas"/>.</param>
        public Lohi(int idLohi, int incono, int opt, int idLcom, int idFrlo, int idSeas)
        {
            IdLohi = idLohi;
            Incono = incono;
            IdLcom = idLcom;
            IdFrlo = idFrlo;
            IdSeas = idSeas;
            Opt = opt;
            // Nine fields, used by GetDataArray when Opt is 6 or 7. IdFrlo goes in slot 4, slots 5
            // to 7 are written as zero, and IdSeas goes in slot 8.
            NField = 9;
        }



        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the number used to reference a load in static analysis.
        /// </summary>
        /// <value>
        /// The number used to reference a load in static analysis,
        /// Must be less than 1000 and greater than 0.
        /// </value>
        public int IdLohi { get; set; }

        /// <summary>
        /// Gets or sets the INCONO field.
        /// </summary>
        /// <value>
        /// The INCONO field.
        /// </value>
        public int Incono { get; set; }

        /// <summary>
        /// Gets or sets the type of load definition.
        /// </summary>
        /// <value>
        /// Load type option.
        /// </value>
        public int Opt { get; set; } //; Load type option = 1 (load combination) = 2 (load combination and time series) = 3 (instantaneous linear and angular acceleration when motion response is available) = 4 (instantaneous linear and angular acceleration when motion response is not available) = 5 (instantaneous linear and angular acceleration) = 6 (irregular seastate motion amidships) = 7 (irregular seastate motion CoG)
               
        /// <summary>
        /// Gets or sets the load combination id.
        /// </summary>
        /// <value>
        /// The load combination id.
        /// </value>
        public int IdLcom { get; set; }

        /// <summary>
        /// Gets or sets the time histories id.
        /// </summary>
        /// <value>
        /// The time histories id.
        /// </value>
        public int IdHist { get; set; }

        /// <summary>
        /// Gets or sets the time lines id.
        /// </summary>
        /// <value>
        /// The time lines id.
        /// </value>
        public int IdTilo { get; set; }

        /// <summary>
        /// Gets or sets the frequencies id.
        /// </summary>
        /// <value>
        /// The frequencies id.
        /// </value>
        public int IdFrlo { get; set; }

        /// <summary>
        /// Gets or sets the total output.
        /// </summary>
        /// <value>
        /// The total output.
        /// </value>
        public int IdTout { get; set; }

        /// <summary>
        /// Gets or sets the incidents id.
        /// </summary>
        /// <value>
        /// The incidents id.
        /// </value>
        public int IdIndt { get; set; }

        /// <summary>
        /// Gets or sets the sonar id.
        /// </summary>
        /// <value>
        /// The sonar id.
        /// </value>
        public int IdSono { get; set; }

        /// <summary>
        /// Gets or sets the season id.
        /// </summary>
        /// <value>
        /// The season id.
        /// </value>
        public int IdSeas { get; set; }

        /// <summary>
        /// Gets or sets the wind id.
        /// </summary>
        /// <value>
        /// The wind id.
        /// </value>
        public int IdWind { get; set; }

        /// <summary>
        /// Gets name of the pattern.
        /// </summary>
        /// <value>
        /// "LOHI"
        /// </value>
        public string Name => "LOHI";

        /// <summary>
        /// Gets the card format.
        /// </summary>
        public SestraCardFormat Format => SestraCardFormat.Type2;

        /// <summary>
        /// Gets or sets the number of fields of this card.
        /// Will vary depending on what Opt is selected.
        /// </summary>
        private int NField { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the data of this LOHI.
        /// </summary>
        /// <returns>Array containing LOHI.</returns>
        public double[] GetDataArray()
        {
            // NField has to match the layout for Opt. With the default constructor it is 0, and
            // the writes below throw. An Opt that does not match the constructor used can index
            // past the end of the array.
            var dataArray = new double[NField];
            dataArray[0] = IdLohi;
            dataArray[1] = Incono;
            dataArray[2] = Opt;
            switch (Opt)
            {
                case 1:
                    dataArray[3] = IdLcom;
                    dataArray[4] = IdHist;
                    dataArray[5] = IdTout;
                    dataArray[6] = IdIndt;
                    dataArray[7] = IdSono;
                    break;
                case 2:
                // Opt 12 and 13 are not in the Opt list on the property, but they share the
                // 10-field layout of Opt 2.
                case 12:
                case 13:
                    dataArray[3] = IdLcom;
                    dataArray[4] = IdTilo;
                    dataArray[5] = IdTout;
                    dataArray[6] = IdIndt;
                    dataArray[7] = IdSono;
                    dataArray[8] = IdSeas;
                    dataArray[9] = IdWind;
                    break;
                case 6:
                case 7:
                    dataArray[3] = IdLcom;
                    dataArray[4] = IdFrlo;
                    // Slots 5 to 7 are written as explicit zeros so that IdSeas ends up in slot 8.
                    dataArray[5] = 0.0;
                    dataArray[6] = 0.0;
                    dataArray[7] = 0.0;
                    dataArray[8] = IdSeas;
                        break;
                // Opt 3 to 5 write only the header. Any other fields stay zero.
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }

            return dataArray;
        }

        /// <summary>
        /// Inverse of GetDataArray. NField is set from Opt and not from data.Length, so data must
        /// be at least as long as the layout for that Opt.
        /// </summary>
        public void Initialize(double[] data)
        {
            IdLohi = (int)data[0];
            Incono = (int)data[1];
            Opt = (int)data[2];

            switch (Opt)
            {
                case 1:
                    IdLcom = (int)data[3];
                    IdHist = (int)data[4];
                    IdTout = (int)data[5];
                    IdIndt = (int)data[6];
                    IdSono = (int)data[7];
                    NField = 8;
                    break;
                case 2:
                case 12:
                case 13:
                    IdLcom = (int)data[3];
                    IdTilo = (int)data[4];
                    IdTout = (int)data[5];
                    IdIndt = (int)data[6];
                    IdSono = (int)data[7];
                    IdSeas = (int)data[8];
                    IdWind = (int)data[9];
                    NField = 10;
                    break;
                case 6:
                case 7:
                    IdLcom = (int)data[3];
                    IdFrlo = (int)data[4];
                    // Slots 5 to 7 are skipped, in line with the zeros written by GetDataArray.
                    IdSeas = (int)data[8];
                    NField = 9;
                    break;
                // For Opt 3 to 5 NField is kept, but made at least the three header fields. For any
                // unknown Opt NField is not changed. In both cases only the header is read.
                case 3:
                case 4:
                case 5:
                NField = Math.Max(NField, 3);
                break;
            }    

        }

        #endregion
    }
}
