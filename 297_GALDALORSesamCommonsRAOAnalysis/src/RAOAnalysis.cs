/*
 * Converts motion response amplitude operators given at a motion reference point into complex
 * accelerations at a superelement origin. Accrib.AccribCalc takes every input from the static
 * DataStorage it shares, which must be filled, including its Logger, before the call. It builds a
 * 6x6 rigid-body transformation with the Mathematics helpers and logs it. Then, for each RAOValue,
 * it Doppler-shifts the frequency and writes real and imaginary accelerations back into that same
 * object. Mathematics works on plain double arrays indexed [row, column] and does no dimension
 * checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;

using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.RAO.Analysis
{
    /// <summary>
    /// Base class of Accrib and DataStorage, giving them unqualified access to the nested frame
    /// type and the gravity constant.
    /// </summary>
    public class Common
    {
        public const double DefaultGravitationalConstant = 9.81;

        // Local, Global and Local2Global Coordinates for superelement and motion point

        public class LocalCoordinatesInGlobalCoordinates
        {
            /// <summary>
            /// All three axes start flagged as not defined. AccribCalc reads the X, Y and Z vectors
            /// without consulting these flags, so the vectors themselves must be set before it
            /// runs.
            /// </summary>
            public LocalCoordinatesInGlobalCoordinates()
            {
                this.XIsDefined = false;
                this.YIsDefined = false;
                this.ZIsDefined = false;
            }
            /// <summary>
            /// Each axis vector is placed unchanged as a row or column of a rotation matrix in
            /// Mathematics, and nothing normalises it. For a proper rotation the three vectors
            /// should be unit length and mutually perpendicular.
            /// </summary>
            public Vector3D X { get; set; }
            public bool XIsDefined { get; set; }
            public Vector3D Y { get; set; }
            public bool YIsDefined { get; set; }
            public Vector3D Z { get; set; }
            public bool ZIsDefined { get; set; }
        }
    }

    public class Accrib : Common
    {
        /// <summary>
        /// Static state shared by every call to AccribCalc; it must be assigned before the call,
        /// because the method dereferences it and its frames, list and logger without null checks.
        /// </summary>
        public static DataStorage DataStorage { get; set; }

        /// <summary>
        /// Requires every RAOValue to have Amplitude and PhaseRad with at least six entries, and
        /// RealAcceleration and ImaginaryAcceleration already allocated with six entries. Results
        /// are written into those objects in place, along with DopplerShiftedWaveFrequency. An
        /// empty RaoValues list only produces the log output.
        /// </summary>
        public static void AccribCalc()
        {
            // Scratch arrays reused for every RAO; each iteration overwrites all six entries
            // before reading them, so no values carry over between iterations.
            double[] acceleration = new double[6];
            double[] accelerationImaginary = new double[6];

            List<RAOValue> raoValues = DataStorage.RaoValues;

            double froudeNumber = DataStorage.FroudeNumber;
            bool calculateFluctuatingGravity = DataStorage.CalculateFluctuatingGravity;
            String calculateFluctuatingGravityRadOrSin = DataStorage.CalculateFluctuatingGravityRadOrSin;
            double characteristicLengthOfHydroModel = DataStorage.CharacteristicLengthOfHydroModel;
            Vector3D superElementOriginInGlobalCoordinates = DataStorage.SuperElementOriginInGlobalCoordinates;
            Vector3D motionReferencePointInGlobalCoordinates = DataStorage.MotionReferencePointInGlobalCoordinates;
            double gravity = DataStorage.Gravity;

            Vector3D motionReferencePointUnitX = DataStorage.MotionReferencePointUnitCoordinatesInGlobalCoordinates.X;
            Vector3D motionReferencePointUnitY = DataStorage.MotionReferencePointUnitCoordinatesInGlobalCoordinates.Y;
            Vector3D motionReferencePointUnitZ = DataStorage.MotionReferencePointUnitCoordinatesInGlobalCoordinates.Z;

            Vector3D superElementUnitX = DataStorage.SuperElementUnitCoordinatesInGlobalCoordinates.X;
            Vector3D superElementUnitY = DataStorage.SuperElementUnitCoordinatesInGlobalCoordinates.Y;
            Vector3D superElementUnitZ = DataStorage.SuperElementUnitCoordinatesInGlobalCoordinates.Z;

            Vector3D[] motionReferenceUnitCoordinatesGlobal = { motionReferencePointUnitX, motionReferencePointUnitY, motionReferencePointUnitZ };
            Vector3D[] superElementUnitCoordinatesGlobal = { superElementUnitX, superElementUnitY, superElementUnitZ };

            // Only logged; the offset is in global axes and is not rotated into either local
            // frame.
            Vector3D preDiff = Vector3D.Subtract(superElementOriginInGlobalCoordinates, motionReferencePointInGlobalCoordinates);

            string baseMessageString = String.Empty;
            DataStorage.Logger.WriteLine(baseMessageString);
            baseMessageString = String.Format(CultureInfo.CurrentCulture,"Super element origin from motion reference point in global coordinates: x = {0}, y = {1}, z = {2}", preDiff.X, preDiff.Y, preDiff.Z);
            DataStorage.Logger.WriteLine(baseMessageString);
            // The columns are the motion reference axes, so this matrix maps local to global. Its
            // transpose maps global to motion reference local and is used only to rotate gravity
            // below.
            double[,] rotationMatrix = Mathematics.GetRotationMatrix3DLocalToGlobal(motionReferencePointUnitX, motionReferencePointUnitY, motionReferencePointUnitZ);
            double[,] rotationMatrixTranspose = Mathematics.Transpose(rotationMatrix);
            // The matrix maps a six-component motion (translations 0 to 2, rotations 3 to 5) at
            // the motion reference point, in its axes, to the superelement origin in superelement
            // axes.
            double[,] transformationMatrix = Mathematics.GetTransformationMatrixForResponseAmplitudeOperators(motionReferenceUnitCoordinatesGlobal, motionReferencePointInGlobalCoordinates, superElementUnitCoordinatesGlobal, superElementOriginInGlobalCoordinates);

            baseMessageString = String.Empty;
            DataStorage.Logger.WriteLine(baseMessageString);
            baseMessageString = String.Format(CultureInfo.CurrentCulture, "Transformation matrix, motion reference coordinates to super element coordinates");
            DataStorage.Logger.WriteLine(baseMessageString);
            baseMessageString = String.Format(CultureInfo.CurrentCulture, "M[1,1] = {0}, M[1,2] = {1}, M[1,3] = {2}, M[1,4] = {3}, M[1,5] = {4}, M[1,6] = {5} ", 
                                                    transformationMatrix[0, 0] ,transformationMatrix[0, 1] ,transformationMatrix[0, 2] ,transformationMatrix[0, 3] ,transformationMatrix[0, 4] ,transformationMatrix[0, 5] );
            DataStorage.Logger.WriteLine(baseMessageString);
            baseMessageString = String.Format(CultureInfo.CurrentCulture, "M[2,1] = {0}, M[2,2] = {1}, M[2,3] = {2}, M[2,4] = {3}, M[2,5] = {4}, M[2,6] = {5} ", 
                                                    transformationMatrix[1, 0], transformationMatrix[1, 1], transformationMatrix[1, 2], transformationMatrix[1, 3], transformationMatrix[1, 4], transformationMatrix[1, 5]);
            DataStorage.Logger.WriteLine(baseMessageString);
            baseMessageString = String.Format(CultureInfo.CurrentCulture, "M[3,1] = {0}, M[3,2] = {1}, M[3,3] = {2}, M[3,4] = {3}, M[3,5] = {4}, M[3,6] = {5} ", 
                                                    transformationMatrix[2, 0], transformationMatrix[2, 1], transformationMatrix[2, 2], transformationMatrix[2, 3], transformationMatrix[2, 4], transformationMatrix[2, 5]);
            DataStorage.Logger.WriteLine(baseMessageString);               
            baseMessageString = String.Format(CultureInfo.CurrentCulture, "M[4,1] = {0}, M[4,2] = {1}, M[4,3] = {2}, M[4,4] = {3}, M[4,5] = {4}, M[4,6] = {5} ", 
                                                    transformationMatrix[3, 0], transformationMatrix[3, 1], transformationMatrix[3, 2], transformationMatrix[3, 3], transformationMatrix[3, 4], transformationMatrix[3, 5]);
            DataStorage.Logger.WriteLine(baseMessageString);
            baseMessageString = String.Format(CultureInfo.CurrentCulture, "M[5,1] = {0}, M[5,2] = {1}, M[5,3] = {2}, M[5,4] = {3}, M[5,5] = {4}, M[5,6] = {5} ", 
                                                    transformationMatrix[4, 0], transformationMatrix[4, 1], transformationMatrix[4, 2], transformationMatrix[4, 3], transformationMatrix[4, 4], transformationMatrix[4, 5]);
            DataStorage.Logger.WriteLine(baseMessageString);
            baseMessageString = String.Format(CultureInfo.CurrentCulture, "M[6,1] = {0}, M[6,2] = {1}, M[6,3] = {2}, M[6,4] = {3}, M[6,5] = {4}, M[6,6] = {5} ", 
                                                    transformationMatrix[5, 0], transformationMatrix[5, 1], transformationMatrix[5, 2], transformationMatrix[5, 3], transformationMatrix[5, 4], transformationMatrix[5, 5]);
            DataStorage.Logger.WriteLine(baseMessageString);
            // Gravity points down the global Z axis and is rotated into the motion reference axes.
            // This is done once, since it does not depend on the RAO.
            Vector3D x = new Vector3D(0.0, 0.0, -gravity);
            Vector3D y = Mathematics.MatMulVec(1.0, rotationMatrixTranspose, x);

            for (int i = 0; i < raoValues.Count; i++) 
            {
                double waveDirection = raoValues[i].HeadingRad;
                double omega = raoValues[i].WaveFrequency;
                double[] a = raoValues[i].Amplitude;
                double[] angle = raoValues[i].PhaseRad;

                // Amplitude and phase are turned into a complex value; for example a = 2 and phase
                // = π/2 gives a real part of about 0 and an imaginary part of 2.
                for (int j = 0; j < 3; j++)
                {
                    acceleration[j] = a[j] * Math.Cos(angle[j]);
                    accelerationImaginary[j] = a[j] * Math.Sin(angle[j]);
                }

                // Rotational entries 3 to 5 are divided by the characteristic length before use; a
                // zero length makes them infinite or NaN.
                for (int j = 3; j < 6; j++)
                {
                    acceleration[j] = a[j] * Math.Cos(angle[j]) / characteristicLengthOfHydroModel;
                    accelerationImaginary[j] = a[j] * Math.Sin(angle[j]) / characteristicLengthOfHydroModel;
                }

                // Doppler shifting of frequencies ω = ω + ω^2 * sqrt(L/g) * FN * cos(β)

                double dopplerShiftedOmega = omega + Math.Pow(omega,2.0) * Math.Sqrt(characteristicLengthOfHydroModel / gravity) * froudeNumber * Math.Cos(waveDirection);
                // The encounter frequency from the line above is stored on the RAO. For example, ω
                // = 0.5, L = 100, g = 9.81, Fn = 0.2 and β = 0 gives 0.5 + 0.25 × 3.193 × 0.2 ≈
                // 0.660. With β = π it gives ≈ 0.340, and β = π/2 leaves ω unchanged.
                raoValues[i].DopplerShiftedWaveFrequency = dopplerShiftedOmega;
                // For harmonic motion the acceleration is -ω² times the displacement, so -ω² is
                // passed as the scale factor of MatMulVec. Because T is real, the real and
                // imaginary parts are transformed separately.
                double omega2 = Math.Pow(dopplerShiftedOmega, 2.0);
                double[] realAcceleration = Mathematics.MatMulVec(-omega2, transformationMatrix, acceleration);
                double[] imagAcceleration = Mathematics.MatMulVec(-omega2, transformationMatrix, accelerationImaginary);

                // Adds the change in gravity seen in the tilted body frame. This term is added
                // after the -ω² scaling and is not itself multiplied by the frequency.
                if (calculateFluctuatingGravity)
                {
                    // Only the exact, case-sensitive string "SIN" takes this branch. It replaces
                    // the rotations with sin(a/L) times the phase factor; for example a/L = 0.1
                    // gives 0.0998 in place of 0.1. Any other value keeps the linear rotations
                    // from the division loop above.
                    if (calculateFluctuatingGravityRadOrSin == "SIN")
                    {
                        for (int j = 3; j < 6; j++)
                        {
                            acceleration[j] = Math.Sin(a[j] / characteristicLengthOfHydroModel) * Math.Cos(angle[j]);
                            accelerationImaginary[j] = Math.Sin(a[j] / characteristicLengthOfHydroModel) * Math.Sin(angle[j]);
                        }
                    }

                    // The cross product of the rotation with the local gravity vector gives the
                    // first-order change of gravity components in the motion reference axes.
                    Vector3D smallk = new Vector3D(acceleration[3], acceleration[4], acceleration[5]);

                    Vector3D temp1 = Vector3D.CrossProduct(smallk, y);

                    // The rotational slots are zero, and the lower-left block of T is zero. As a
                    // result, the transformed gravity term changes only the three translational
                    // accelerations.
                    double[] vector1 = { temp1.X, temp1.Y, temp1.Z, 0.0, 0.0, 0.0 };
                    double[] vector2 = Mathematics.MatMulVec(1.0, transformationMatrix, vector1);
                    realAcceleration = Mathematics.AddVec(1.0, vector2, 1.0, realAcceleration);

                    // The same gravity term is repeated with the imaginary rotation, so real and
                    // imaginary parts each receive their own contribution.
                    smallk = new Vector3D(accelerationImaginary[3], accelerationImaginary[4], accelerationImaginary[5]);

                    Vector3D temp2 = Vector3D.CrossProduct(smallk, y);

                    double[] vector3 = { temp2.X, temp2.Y, temp2.Z, 0.0, 0.0, 0.0 };
                    double[] vector4 = Mathematics.MatMulVec(1.0, transformationMatrix, vector3);
                    imagAcceleration = Mathematics.AddVec(1.0, vector4, 1.0, imagAcceleration);
                }

                // Values are copied into the RAO's existing arrays rather than replacing them, so
                // those arrays must already hold at least six entries.
                for (int j = 0; j < 6; j++)
                {
                    raoValues[i].RealAcceleration[j] = realAcceleration[j];
                    raoValues[i].ImaginaryAcceleration[j] = imagAcceleration[j];
                }
            }
        }

        
    }

    /// <summary>
    /// One record per heading and wave frequency. AccribCalc reads only HeadingRad, WaveFrequency,
    /// Amplitude and PhaseRad, and writes DopplerShiftedWaveFrequency and the two acceleration
    /// arrays. Array entries 0 to 2 are translations and 3 to 5 are rotations, in the order T
    /// expects.
    /// </summary>
    public class RAOValue
    {
        public double Heading;
        public double HeadingRad;
        public double WaveFrequency;
        public double DopplerShiftedWaveFrequency;
        public double[] Amplitude;
        public double[] Phase;
        public double[] PhaseRad;
        public double[] RealAcceleration;
        public double[] ImaginaryAcceleration;
    }

    /// <summary>
    /// Holds the inputs and settings read by AccribCalc through its static DataStorage property;
    /// the parameterless constructor leaves every member at its default.
    /// </summary>
    public class DataStorage : Common
    {
        public DataStorage()
        {
        }

        /// <summary>
        /// Stores only file, delimiter and logger settings and clears FatalErrorOccurred. Gravity,
        /// lengths, frames and RaoValues must still be assigned before AccribCalc runs.
        /// </summary>
        public DataStorage(string inputFilePrefix, string inputFileName, char delimiter, string outputFilePrefix, StreamWriter logger)
        {
            this.InputFilePrefix = inputFilePrefix;
            this.InputFileName = inputFileName;
            this.Delimiter = delimiter;
            this.OutputFilePrefix = outputFilePrefix;
            this.Logger = logger;
            this.FatalErrorOccurred = false;
        }

        /// <summary>
        /// Used both in the sqrt(L/g) Doppler term and as the magnitude of the gravity vector; zero
        /// makes the Doppler term divide by zero.
        /// </summary>
        public double Gravity { get; set; }
        public double FroudeNumber { get; set; }
        public double CharacteristicLengthOfHydroModel { get; set; }
        public List<RAOValue> RaoValues { get; set; } 
        public bool ResponseAmplitudeOperatorsAreInRadians { get; set; }
        public Vector3D MotionReferencePointInGlobalCoordinates { get; set; }
        public Vector3D SuperElementOriginInGlobalCoordinates { get; set; }
        public int OffsetInLoadCaseNumber { get; set; }

        public Common.LocalCoordinatesInGlobalCoordinates MotionReferencePointUnitCoordinatesInGlobalCoordinates  { get; set; }
        
        public Common.LocalCoordinatesInGlobalCoordinates SuperElementUnitCoordinatesInGlobalCoordinates { get; set; }

        public string InputFilePrefix { get; set; }
        public string InputFileName { get; set; }
        public string OutputFilePrefix { get; set; }
        public char Delimiter { get; set; } 
        public bool CalculateFluctuatingGravity { get; set; }
        /// <summary>
        /// AccribCalc compares this to "SIN" only; any other value, including null, selects the
        /// linear rotation values.
        /// </summary>
        public string CalculateFluctuatingGravityRadOrSin { get; set; }
        public int SuperElementNo { get; set; }
        public double WaterDepth { get; set; }
        public StreamWriter Logger { get; set; }
        public bool FatalErrorOccurred { get; set; }
    }

    /// <summary>
    /// Dense helpers on double arrays indexed [row, column]. Callers must pass arrays of matching
    /// size, because none of the methods checks dimensions.
    /// </summary>
    public static class Mathematics
    {
        /// <summary>
        /// Cofactor expansion along the first row. For example, the identity gives 1, and swapping
        /// two rows of it gives -1.
        /// </summary>
        public static double Determinant3D(double[,] mat)
        {
            double a = mat[0, 0] * (mat[1, 1] * mat[2, 2] - mat[2, 1] * mat[1, 2]);
            double b = -mat[0, 1] * (mat[1, 0] * mat[2, 2] - mat[2, 0] * mat[1, 2]);
            double c = mat[0, 2] * (mat[1, 0] * mat[2, 1] - mat[2, 0] * mat[1, 1]);
            double det = a + b + c;

            return det;
        }

        /// <summary>
        /// Works for rectangular input: an m by n array becomes n by m.
        /// </summary>
        public static double[,] Transpose(double[,] mat)
        {
            int m = mat.GetLength(0);
            int n = mat.GetLength(1);

            double[,] t = new double[n, m];

            for (int i = 0; i < m; ++i)
            {
                for (int j = 0; j < n; ++j)
                {
                    t[j, i] = mat[i, j];
                }
            }

            return t;
        }

        /// <summary>
        /// The new array starts at zero, so only the diagonal needs setting.
        /// </summary>
        public static double[,] GetUnitMatrix(int n)
        {
            double[,] mat = new double[n, n];

            for (int i = 0; i < n; ++i)
            {
                mat[i, i] = 1.0;
            }

            return mat;
        }

        /// <summary>
        /// Each axis becomes a row, so the product with a global vector gives its components along
        /// the local axes (dot products with each axis).
        /// </summary>
        public static double[,] GetRotationMatrix3DGlobalToLocal(Vector3D unitX, Vector3D unitY, Vector3D unitZ)
        {
            double[,] mat = new double[3, 3];

            mat[0, 0] = unitX.X;
            mat[0, 1] = unitX.Y;
            mat[0, 2] = unitX.Z;

            mat[1, 0] = unitY.X;
            mat[1, 1] = unitY.Y;
            mat[1, 2] = unitY.Z;

            mat[2, 0] = unitZ.X;
            mat[2, 1] = unitZ.Y;
            mat[2, 2] = unitZ.Z;

            return mat;
        }

        /// <summary>
        /// Each axis becomes a column, which is the transpose of the global-to-local matrix built
        /// from the same axes.
        /// </summary>
        public static double[,] GetRotationMatrix3DLocalToGlobal(Vector3D unitX, Vector3D unitY, Vector3D unitZ)
        {
            double[,] mat = new double[3, 3];

            mat[0, 0] = unitX.X;
            mat[1, 0] = unitX.Y;
            mat[2, 0] = unitX.Z;

            mat[0, 1] = unitY.X;
            mat[1, 1] = unitY.Y;
            mat[2, 1] = unitY.Z;

            mat[0, 2] = unitZ.X;
            mat[1, 2] = unitZ.Y;
            mat[2, 2] = unitZ.Z;

            return mat;
        }

        /// <summary>
        /// The size comes from x.Length, so only the top-left n by n part of mat is used. The scale
        /// a is applied after each row sum; AccribCalc passes -ω² here.
        /// </summary>
        public static double[] MatMulVec(double a, double[,] mat, double[] x)
        {
            int n = x.Length;
            double[] y = new double[n];

            for (int i = 0; i < n; ++i)
            {
                double sum = 0.0;

                for (int j = 0; j < n; ++j)
                {
                    sum += mat[i, j] * x[j];
                }

                y[i] = a * sum;
            }

            return y;
        }

        /// <summary>
        /// Fixed three-dimensional version that reads and writes through the Vector3D indexer.
        /// </summary>
        public static Vector3D MatMulVec(double a, double[,] mat, Vector3D x)
        {
            Vector3D y = new Vector3D();

            for (int i = 0; i < 3; ++i)
            {
                double sum = 0.0;

                for (int j = 0; j < 3; ++j)
                {
                    sum += mat[i, j] * x[j];
                }

                y[i] = a * sum;
            }

            return y;
        }

        /// <summary>
        /// Computes c = a × b for square n by n inputs; the outer loop order does not change the
        /// result.
        /// </summary>
        public static double[,] MatMul(double[,] a, double[,] b, int n)
        {
            double[,] c = new double[n, n];


            for (int j = 0; j < n; ++j)
            {
                for (int i = 0; i < n; ++i)
                {
                    double sum = 0.0;

                    for (int k = 0; k < n; ++k)
                    {
                        sum += a[i, k] * b[k, j];
                    }

                    c[i, j] = sum;
                }
            }

            return c;
        }

        /// <summary>
        /// Returns the new vector αx + βy with the length of x; y must have at least as many
        /// entries.
        /// </summary>
        public static double[] AddVec(double alpha, double[] x, double beta, double[] y)
        {
            int n = x.Length;
            double[] z = new double[n];

            for (int i = 0; i < n; ++i)
            {
                z[i] = alpha * x[i] + beta * y[i];
            }

            return z;
        }

        public static Vector3D AddVector(double alpha, Vector3D x, double beta, Vector3D y)
        {
            Vector3D z = new Vector3D() { X = alpha * x.X + beta * y.X, Y = alpha * x.Y + beta * y.Y, Z = alpha * x.Z + beta * y.Z };

            return z;
        }

        /// <summary>
        /// R = (to-frame rows) × (from-frame columns) re-expresses vectors from the from-frame in
        /// the to-frame. d is the origin offset rotated into the from-frame, and S satisfies S·w =
        /// w × d. The result is [[R, R·S], [0, ±R]], so new translations equal R(u + w × d). For
        /// example, with equal axes and d = (0,0,1), a rotation w = (0, 0.1, 0) adds 0.1 to the
        /// first translation.
        /// </summary>
        public static double[,] GetTransformationMatrixForResponseAmplitudeOperators(Vector3D[] fromCoordinates, Vector3D originFromCoordinates, Vector3D[] toCoordinates, Vector3D originToCoordinates)
        {
            double[,] matFromLocalToGlobal = Mathematics.GetRotationMatrix3DLocalToGlobal(fromCoordinates[0], fromCoordinates[1], fromCoordinates[2]);
            double[,] matToGlobalToLocal = Mathematics.GetRotationMatrix3DGlobalToLocal(toCoordinates[0], toCoordinates[1], toCoordinates[2]);
            double[,] rotationMatMutliplication = Mathematics.MatMul(matToGlobalToLocal, matFromLocalToGlobal, 3 /* dim. of matrices */  );   
            Vector3D localVecDiff = Mathematics.AddVector(1.0, originToCoordinates, -1.0, originFromCoordinates);
            double[,] matGlobalToLocal = Mathematics.GetRotationMatrix3DGlobalToLocal(fromCoordinates[0], fromCoordinates[1], fromCoordinates[2]);
            Vector3D localVecDiffFromCoordinatesLocal = Mathematics.MatMulVec(1.0, matGlobalToLocal, localVecDiff);

            double[,] wXvecDiffLocal = new double[3, 3];
            wXvecDiffLocal[0, 0] = 0.0;
            wXvecDiffLocal[0, 1] = localVecDiffFromCoordinatesLocal.Z;
            wXvecDiffLocal[0, 2] = -localVecDiffFromCoordinatesLocal.Y;
            wXvecDiffLocal[1, 0] = -localVecDiffFromCoordinatesLocal.Z;
            wXvecDiffLocal[1, 1] = 0.0;
            wXvecDiffLocal[1, 2] = localVecDiffFromCoordinatesLocal.X;
            wXvecDiffLocal[2, 0] = localVecDiffFromCoordinatesLocal.Y;
            wXvecDiffLocal[2, 1] = -localVecDiffFromCoordinatesLocal.X;
            wXvecDiffLocal[2, 2] = 0.0;

            double[,] linearPartTransformationMatrixToLocal = Mathematics.MatMul(rotationMatMutliplication, wXvecDiffLocal, 3 /* dim of matrices */);

            // For orthonormal axes this is +1, or -1 when exactly one frame is left-handed.
            // Rotations then change sign, while translations keep R unchanged.
            double matDeterminant = Mathematics.Determinant3D(rotationMatMutliplication);
            // Only a strictly positive determinant keeps the sign; zero or negative gives -1.
            double signAngularPart = matDeterminant > 0.0 ? 1.0 : -1.0;

            // The new array is zero-filled, so the lower-left block stays zero and translations
            // never feed into the rotational outputs.
            double[,] transformationMatrix = new double[6, 6];
            for (int i = 0; i < 3; ++i)
            {
                for (int j = 0; j < 3; ++j)
                {
                    transformationMatrix[i, j] = rotationMatMutliplication[i, j];
                    transformationMatrix[i, j + 3] = linearPartTransformationMatrixToLocal[i, j];
                    transformationMatrix[i + 3, j + 3] = signAngularPart * rotationMatMutliplication[i, j];
                }
            }

            return transformationMatrix;
        }

    }
}
