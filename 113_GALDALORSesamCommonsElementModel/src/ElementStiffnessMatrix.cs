using System;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    public class ElementStiffnessMatrix
    {
        /// <summary>
        /// Gets or sets the StiffnessMatrix.
        /// </summary>
        public double[,] StiffnessMatrix { get; set; }

        /// <summary>
        /// Scale all parameters with the given factor(s).
        /// </summary>
        /// <param name="lengthScaleFactor">Scale factor of the element length.</param>
        /// <param name="densityScaleFactor">Scale factor of the density.</param>
        public void Scale(double lengthScaleFactor, double densityScaleFactor)
        {
            // f is density times length to the fourth. The translational 3x3 block scales by f/L,
            // the rotational block by f·L, and the coupling blocks by f.
            var f = densityScaleFactor * (lengthScaleFactor * lengthScaleFactor * lengthScaleFactor) * lengthScaleFactor;
            var dim0 = StiffnessMatrix.GetLength(0);
            var dim1 = StiffnessMatrix.GetLength(1);

            // This code assumes a 6x6 matrix
            if (dim0 != 6 || dim1 != 6)
            {
                throw new ArgumentException($"Matrix dimension is not 6x6.");
            }
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (i < 3 && j < 3)
                    {
                        StiffnessMatrix[i, j] = StiffnessMatrix[i, j] * f / lengthScaleFactor;
                    }
                    else if (i >= 3 && j >= 3)
                    {
                        StiffnessMatrix[i, j] = StiffnessMatrix[i, j] * f * lengthScaleFactor;
                    }
                    else
                    {
                        StiffnessMatrix[i, j] = StiffnessMatrix[i, j] * f;
                    }
                }
            }
        }
    }
}
