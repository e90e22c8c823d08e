using System;
using System.Linq;
using GALDALOR.Commons.Geometry;

namespace GALDALOR.Sesam.Commons.RAO.IO
{
    public class Ident
    {
        #region Public Properties

        /// <summary>
        /// Super element level.
        /// </summary>
        /// <value>
        /// 1 = SUPEL15, 2 = SUPEL250, 3 = SUPEL1000. 
        /// </value>
        public int SupElLevel { get; set; }

        /// <summary>
        /// Super element type.
        /// </summary>
        /// <value>
        /// 1 = HYDRODYNAMIC, 2 = STRUCTURAL. 
        /// </value>
        public int SupElType { get; set; }

        /// <summary>
        /// Super element mode number.
        /// </summary>
        /// <value>
        /// Eigenvalue analysis (modes) number
        /// </value>
        public int SupElMod { get; set; }

        /// <summary>
        /// Gets name of the pattern.
        /// </summary>
        /// <value>
        /// "IDENT"
        /// </value>
        public string Name => "IDENT";

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the data of this IDENT.
        /// </summary>
        /// <returns>Array containing values from IDENT card.</returns>
        public double[] GetDataArray()
        {
            // The three fields have no gaps between them, unlike the other cards, so the index of
            // each slot is its position in this array.
            return new double[] { SupElLevel, SupElType, SupElMod };
        }

        /// <summary>
        /// Initializes IDENT from the data array.
        /// </summary>
        /// <param name="dataArray">The data array.</param>
        public void Initialize(double[] dataArray)
        {
            // dataArray needs at least three entries, and the values are truncated to int.
            SupElLevel = (int)dataArray[0];
            SupElType = (int)dataArray[1];
            SupElMod = (int)dataArray[2];
        }

        #endregion
    }
}
