using GALDALOR.Sesam.Converters.Sesam.Sif.Eccentricity;
using GALDALOR.Sesam.Converters.Sesam.Sif.IdentificationData;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;
using GALDALOR.Sesam.Converters.Common.Services;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Model;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Elements
{
    /// <summary>
    /// This class is used to structure the Gelref1 structure in a sesam sif file. However, custom storage fields are added.
    /// </summary>
    public class Gelref1 : IEccentricityHolder
    {
        /// <summary>
        /// Used ti creata a GELREF1 object used to hold the link between a GELEMNT1 object and property and eccentricity etc...
        /// </summary>
        /// <param name="elno">Reference to GELEMNT1 object</param>
        /// <param name="matno">Reference to GMATNL1 object / MATNO Number referened in MATERIAL 1D beam description CARD</param>
        /// <param name="geono">Reference to GCROSS object / ELNO Number referened in PBEAM 1D beam property CARD</param>
        public Gelref1(int elno, int matno, int geono)
        {
            // TRANSNO keeps its default of 0 in this constructor. In the getters, 0 means no
            // orientation, so they return a zero vector.
            ELNO = elno;
            MATNO = matno;
            GEONO = geono;
        }

        /// <summary>
        /// Used ti creata a GELREF1 object used to hold the link between a GELEMNT1 object and property and eccentricity etc...
        /// </summary>
        /// <param name="elno">Reference to GELEMNT1 object</param>
        /// <param name="matno">Reference to GMATNL1 object</param>
        /// <param name="geono">Reference to GCROSS object</param>
        /// <param name="transno">Reference to VEKT object</param>
        public Gelref1(int elno, int matno, int geono, int transno) : this(elno, matno, geono)
        {
        TRANSNO = transno;
        }
        

        /// <summary>
        /// Default constructor
        /// </summary>
        public Gelref1()
        {
        }

        public double ADDNO; /* ADDNO */
        public int ELNO; /* ELNO */
        public double FIXNO; /* FIXNO */
        /// <summary>
        /// The integer geono is widened to double here, while ELNO and MATNO stay int.
        /// </summary>
        public double GEONO; /* GEONO */
        public double INTNO; /* INTNO */
        public int MATNO; /* MATNO */
        public double MINTNO; /* MINTNO */
        public double STRANO; /* STRANO */
        public double STRENO; /* STRENO */
        public double STREPONO; /* STREPONO */
        public int TRANSNO; /* TRANSNO */

        #region Implementation of IEccentricityHolder

        /// <summary>
        /// Gets or sets the geometry NO (GEONO) inputs 
        /// </summary>
        public int[] GEONOS { get; set; }

        /// <summary>
        /// Gets or sets the transno (TRANSNO) inputs
        /// </summary>
        public int[] TRANSNOS { get; set; }

        /// <summary>
        /// Gets or sets the eccentricity number (ECCNO) input
        /// </summary>
        public int ECCNO { get; set; }

        /// <summary>
        /// Gets or sets the eccentricity number (ECCNO) inputs for each node
        /// </summary>
        public int[] ECCNOS { get; set; }


        /// <summary>
        /// Gets the eccentricity vector based on the the internal ECCNO value.
        /// </summary>
        /// <param name="wrapper">Wrapper used to access the SesamObjectModel</param>
        /// <param name="nodeNumber">Node whos eccentricity is requested.</param>
        /// <returns>Eccentricity vector for this gelref1.</returns>
        public Vector3D GetEccentricityVectorForNode(SesamModelWrapper wrapper, int nodeNumber)
        {
            // ECCNO set to -1 means each node has its own eccentricity number, taken from ECCNOS.
            // Any other value applies to all nodes.
            int eccentricityNumber = GetOptForNode(ECCNO, ECCNOS, nodeNumber);
            // Number 0 means no eccentricity, so a zero vector is returned without going to the
            // wrapper.
            return OptIsDefault(eccentricityNumber)
                ? new Vector3D(0d, 0d, 0d)
                : wrapper.GetEccentricity(eccentricityNumber).GetVector();
        }

        private static bool OptIsDefault(int eccno)
        {
            return eccno == 0;
        }

        private int GetOptForNode(int opt, int[] opts, int nodeNumber)
        {
            if (SpecifiedForEachNode(opt))
            {
                // A node index outside ECCNOS or TRANSNOS throws instead of falling back to the
                // shared value. A null array throws a NullReferenceException here.
                if (nodeNumber < opts.Length)
                {
                    return opts[nodeNumber];
                }
                throw new System.ArgumentOutOfRangeException(
                    $"Impossible to ask for opt of node id {nodeNumber}");
            }
            return opt;
        }

        private bool SpecifiedForEachNode(int opt)
        {
            // A value of -1 is the marker for "one entry per node in the array".
            return opt == -1;
        }

        /// <summary>
        /// Gets the orientation vector based on the the internal TRANSNO value.
        /// </summary>
        /// <param name="wrapper">Wrapper used to access the SesamObjectModel</param>
        /// <param name="nodeNumber">Node whos orientation is requested.</param>
        /// <returns>Orientation vector for this gelref1.</returns>
        public Vector3D GetOrientationVectorForNode(SesamModelWrapper wrapper, int nodeNumber)
        {
            // This follows the same -1 and 0 rules as the eccentricity, but uses TRANSNO/TRANSNOS
            // and looks up the web vector.
            int orientationNumber = GetOptForNode(TRANSNO, TRANSNOS, nodeNumber);

            return OptIsDefault(orientationNumber)
                ? new Vector3D(0d, 0d, 0d)
                : wrapper.GetWebVector(orientationNumber).GetVector();
        }        

        #endregion
    }
}
