using System;


namespace GALDALOR.Nauticus.Hull.SinglePanelFatigueModel
{
    public class FEMFatigueStressTransformation
    {
        /// <summary>
        /// Aligns the local x-direction in the FEM mesh with the direction of the weld-normal-line. Used to prepare for calculating membrane x-stress
        /// and membrane y-stress.
        /// </summary>
        public void AlignXWithWeldNormalLine(FEMFatigueStresses elStresses, Matrix3D locToGlobTransformation, double[] weldNormalGlobDir)
        {
            double[] xDir = { 1d, 0d, 0d };

            //Transform the weldNormalGlobalDir to the local coordinate system of the element
            double[] weldNormalLocalDir = locToGlobTransformation.GetTranspose() * weldNormalGlobDir;

            //Check that the weld-normal-line is in the plane of the element
            double z = Math.Abs(weldNormalLocalDir[2]) / Math.Sqrt(Dot(weldNormalLocalDir, weldNormalLocalDir));
            // Accepts up to 5% out of plane, roughly 2.9 degrees of tilt.
            if (z > 0.05)
                throw new Exception("The weld-normal-line vector is not in the plane of the flange (z-value = " + weldNormalLocalDir[2].ToString() + ")");

            // Cosine of the angle between local x and the weld normal; for (0, 1, 0) it is 0,
            // giving 90 degrees.
            double temp = Dot(xDir, weldNormalLocalDir) / (Math.Sqrt(Dot(xDir, xDir) * Dot(weldNormalLocalDir, weldNormalLocalDir)));
            // Acos only returns 0 to pi, so the sign of the y component sets the rotation
            // direction; a zero y gives theta 0 even when the normal points along -x.
            var theta = Math.Sign(weldNormalLocalDir[1]) * Math.Acos(temp);

            //Transform the local direction to the weld-normal-line-direction
            Matrix3D traMat = new Matrix3D(0, 0, theta);

            // Rotation is about local z, so the tauXZ and tauYZ fields are rotated with the same matrix.
            TransformStresses(elStresses, traMat);

        }



        /// <summary>
        /// Transforms the X, Y and  XY stresses, and the XZ and YZ shears with them
        /// </summary>
        /// <param name="elStresses"></param>
        /// <param name="stressTransformation"></param>
        private void TransformStresses(FEMFatigueStresses elStresses, Matrix3D stressTransformation)
        {
            //First stress tensor
            Matrix3D stressTensor = new Matrix3D();
            // The normal stress in z stays zero.
            stressTensor[0, 0] = elStresses.sigX;
            stressTensor[1, 1] = elStresses.sigY;
            stressTensor[0, 1] = elStresses.tauXY;
            stressTensor[1, 0] = elStresses.tauXY;
            stressTensor[0, 2] = elStresses.tauXZ;
            stressTensor[2, 0] = elStresses.tauXZ;
            stressTensor[1, 2] = elStresses.tauYZ;
            stressTensor[2, 1] = elStresses.tauYZ;

            // Rotation of the stress tensor, T transpose times sigma times T.
            Matrix3D transStress = stressTransformation.GetTranspose() * stressTensor * stressTransformation;

            elStresses.sigX = transStress[0, 0];
            elStresses.sigY = transStress[1, 1];
            elStresses.tauXY = transStress[1, 0];
            elStresses.tauXZ = transStress[0, 2];
            elStresses.tauYZ = transStress[1, 2];

            //Then membrane stress tensor
            stressTensor = new Matrix3D();
            stressTensor[0, 0] = elStresses.sigXmemb;
            stressTensor[1, 1] = elStresses.sigYmemb;
            stressTensor[0, 1] = elStresses.tauXYmemb;
            stressTensor[1, 0] = elStresses.tauXYmemb;

            transStress = stressTransformation.GetTranspose() * stressTensor * stressTransformation;

            elStresses.sigXmemb = transStress[0, 0];
            elStresses.sigYmemb = transStress[1, 1];
            elStresses.tauXYmemb = transStress[0, 1];


        }

        /// <summary>
        /// Uses only the first three components of each vector.
        /// </summary>
        private double Dot(double[] v1, double[] v2)
        {
            double res = 0;
            for (int i = 0; i < 3; i++)
                res = res + v1[i] * v2[i];

            return res;
        }
    }


}
