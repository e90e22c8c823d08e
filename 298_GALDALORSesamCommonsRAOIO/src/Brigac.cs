using System;
using System.Linq;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.RAO.IO
{
    /// <summary>
    /// Basic BRIGAC class for DET processing.
    /// </summary>
    public class Brigac
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the load condition set number.
        /// </summary>
        /// <value>
        /// The load condition set number. Must be 9923. 
        /// </value>
        public int Llc { get; set; }

        /// <summary>
        /// Gets or sets the number of complex acceleration sets.
        /// </summary>
        /// <value>
        /// The (complex) ACCXYZ. For each extra complex set requested a larger set of ACCXYZ is read in.
        /// </value>
        public int Complex { get; set; }

        /// <summary>
        /// X, Y and Z acceleration components of the brick, divided by the Gravitation constant. 
        /// </summary>
        /// <value>
        /// Unitless.
        /// </value>
        public Vector3D Accxyz { get; set; }

        /// <summary>
        /// Gets or sets the acceleration amplitudes.
        /// </summary>
        /// <value>
        /// The acceleration along axes 1 to 6. Translational accelerations are nondimensionalized by dividing by g*SIN(theta). 
        /// The angular accelerations are nondimensionalized by dividing by g*SIN(theta)/L. Theta is the cross-flow incident angle of wave.
        /// </value>
        public double[] AccReal { get; set; }

        /// <summary>
        /// Gets or sets the acceleration phases.
        /// </summary>
        /// <value>
        /// The acceleration phases along axes 1 to 6.
        /// </value>
        public double[] AccImag { get; set; }

        /// <summary>
        /// Gets name of the pattern.
        /// </summary>
        /// <value>
        /// "BRIGAC"
        /// </value>
        public string Name => "BRIGAC";

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the data of this BRIGAC.
        /// </summary>
        /// <returns>Array containing values from BRIGAC card.</returns>
        public double[] GetDataArray()
        {
            // Fields are positional: 14 slots for real accelerations only, 20 when the imaginary
            // part is appended at 14 to 19. Slots 1, 3 and 7 are never set and stay 0.
            var dataArray = Complex == 0 ? new double[14] : new double[20];
            dataArray[0] = Llc;
            dataArray[2] = Complex;
            dataArray[4] = Accxyz[0];
            dataArray[5] = Accxyz[1];
            dataArray[6] = Accxyz[2];
            dataArray[8] = AccReal[0];
            dataArray[9] = AccReal[1];
            dataArray[10] = AccReal[2];
            dataArray[11] = AccReal[3];
            dataArray[12] = AccReal[4];
            dataArray[13] = AccReal[5];
            // Only Complex equal to 1 writes AccImag. Any other nonzero value gets the 20-slot
            // array, but slots 14 to 19 stay zero, so AccImag may then be null.
            if (Complex == 1)
            {
                dataArray[14] = AccImag[0];
                dataArray[15] = AccImag[1];
                dataArray[16] = AccImag[2];
                dataArray[17] = AccImag[3];
                dataArray[18] = AccImag[4];
                dataArray[19] = AccImag[5];
            }
            return dataArray;
        }

        /// <summary>
        /// Initializes BRIGAC from the data array.
        /// </summary>
        /// <param name="dataArray">The data array.</param>
        public void Initialize(double[] dataArray)
        {
            // This is the inverse of GetDataArray and uses the same slot layout. dataArray needs
            // at least 14 entries, and 20 when slot 2 is 1.
            Llc = (int) dataArray[0];
            Complex = (int) dataArray[2];
            Accxyz = new Vector3D(dataArray[4], dataArray[5], dataArray[6]);
            AccReal = new[]
            {
                dataArray[8], dataArray[9], dataArray[10], dataArray[11], dataArray[12], dataArray[13]
            };
            // AccImag is left null unless Complex is 1. Callers that read it need to check Complex
            // first.
            AccImag = Complex == 1
                ? new[]
                {
                    dataArray[14], dataArray[15], dataArray[16], dataArray[17], dataArray[18], dataArray[19]
                }
                : null;
        }

        #endregion
    }
}
