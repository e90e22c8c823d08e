///
/// @file Constants.cs
///
/// @brief
/// This file contains all constants that are in use in PreFEM Prepost.
/// Given constants are not to be changed.
/// These constants are aimed to be used instead of MAGIC_NUMBERS that hinders code readability and maintainability.
/// These numbers are all read only, as not to change.
///
/// Created on : 04.05.2016
///
namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System;

    /// <summary>
    /// Provides finite element numerical constants
    /// </summary>
    public static class NumericalConstants
    {
        ///
        /// Finite Element constants
        /// Defined by ENU.
        ///

        ///
        /// ZERO,ONE,TWO,THREE,FOUR,FIVE, etc signifies their respective numbers
        /// E.g.: ZERO means 0 , TWO means 2 etc
        /// 
        public const double PI = Math.PI;
        /// <summary>
        /// Every value from ZERO up to FOHATWENTY is a compile-time const, so other assemblies bake
        /// the number in at build time; changing one here only reaches them when they are rebuilt.
        /// </summary>
        public const double ZERO = 0d;
        public const double ONE = 1d;
        public const double TWO = 2d;
        public const double THREE = 3d;
        public const double FOUR = 4d;
        public const double FIVE = 5d;
        public const double SIX = 6d;
        public const double SEVEN = 7d;
        public const double EIGHT = 8d;
        public const double NINE = 9d;
        public const double TEN = 10d;
        public const double ELEVEN = 11d;
        public const double TWELVE = 12d;
        public const double THIRTEEN = 13d;
        public const double FOURTEEN = 14d;
        public const double FIFTEEN = 15d;
        public const double SIXTEEN = 16d;
        public const double EIGHTTEEN = 18d;
        public const double TWENTY = 20d;
        public const double TWENTYFOUR = 24d;
        public const double THIRTY = 30d;
        public const double THIRTYTWO = 32d;
        public const double THIRTYFIVE = 35d;
        public const double FORTHY = 40d;
        public const double FORTHYTWO = 42d;
        public const double SIXTY = 60d;
        public const double SIXTYFOUR = 64d;
        public const double SEVENTY = 70d;
        public const double SEVENTYTWO = 72d;
        public const double ONEHUNDRED = 100d;
        public const double HAFIVE = 105d;
        public const double HATWENTY = 120d;
        public const double HAFORTHY = 140d;
        public const double HAEIGHTY = 180d;
        public const double TWHATEN = 210d;
        public const double FOHATWENTY = 420d;

        /// <summary>
        /// 
        /// QUAD2-type constants
        /// Gaussian points are two in each direction. They are defined as below.
        /// Also, four difference numerical cases are defined according to location of these gaussian points.
        /// This is done to avoid possible loss of accuracy.
        ///
        /// HALF signifies constant = 1/2
        /// 
        /// </summary>
        public const double HALF = 1d / 2d;
        /// <summary>
        /// THIRD is 1/3 evaluated as double division, about 0.3333333333333333; it is not exact, so
        /// sums of three THIRDs may differ from 1 in the last bit.
        /// </summary>
        public const double THIRD = 1d / 3d;

        /// <summary>
        /// 
        /// QUAD3-type constants
        /// Gaussian points are two in each direction. They are defined as below.
        /// Also, four difference numerical cases are defined according to location of these gaussian points.
        /// This is done to avoid possible loss of accuracy.
        ///
        /// FRAC signifies constants = 1/a, where FRAC14 = 1/4, FRAC35 = 3/5, etc
        ///
        /// </summary>
        public const double FRAC14 = 1d / 4d;
        public const double FRAC15 = 1d / 5d;
        public const double FRAC25 = 2d / 5d;
        public const double FRAC16 = 1d / 6d;
        public const double FRAC18 = 1d / 8d;
        public const double FRA110 = 1d / 10d;
        public const double FRA115 = 1d / 15d;
        public const double FRA120 = 1d / 20d;
        public const double FRA124 = 1d / 24d;

        public const double FRAC34 = 3d / 4d;
        public const double FRAC35 = 3d / 5d;
        public const double FRAC32 = 3d / 2d;
        public const double FRAC59 = 5d / 9d;
        public const double FRAC89 = 8d / 9d;
        public const double FRA340 = 3d / 40d;
        public const double FRA940 = 9d / 40d;
        /// <summary>
        /// 
        /// Triangle constants
        ///
        /// QCTET
        ///   2 points on a quarter sircle between green and blue in TRIA4 element
        ///
        /// GAU2
        ///   Weights and Coordinates for Gauss 1 and 2 element shape in Quad2 and Quad3
        ///
        /// TRI13
        ///   1 point  - Tria 1 point integration
        ///
        /// TRI23
        ///   3 points - Tria 3 point integration
        ///
        /// TRI33
        ///   3 points + 3points - Tria 6 point integration
        ///
        /// TRI14
        ///   3 points + 1 point - Tria 4 point integration
        ///
        /// TRI24
        ///   full tria based on reduced - Tria 4 point integration
        ///
        /// TRI15
        ///   3 points + 3 points + 1 point - Tria 7 point integration
        /// 
        /// </summary>
        public const double QCTET1 = 0.585410196625d;
        /// <summary>
        /// QCTET1 and QCTET2 sum to 0.72360679775, and QCTET1 minus QCTET2 is 0.4472135955; the
        /// pair is used together, so edit both together.
        /// </summary>
        public const double QCTET2 = 0.138196601125d;

        /// <summary>
        /// GAU2A1 is 1/sqrt(3), about 0.57735, the two-point Gauss abscissa on [-1, 1], used with
        /// weight GAU2W1 = 1 at both +GAU2A1 and -GAU2A1.
        /// </summary>
        public const double GAU2A1 = 0.5773502691896257d;
        public const double GAU2W1 = 1d;

        /// <summary>
        /// T13W1 is negative (-0.5625 = -27/48) and T13WA is 25/48; with three points at T13WA the
        /// weights sum to -27/48 + 3*25/48 = 1.
        /// </summary>
        public const double T13W1 = -0.5625d;
        public const double T13WA = 0.5208333333333334d;

        /// <summary>
        /// The three T23C6 coordinates sum to 1.0 (0.65902762 + 0.23193337 + 0.10903901), as area
        /// coordinates of one point must.
        /// </summary>
        public const double T23C61 = 0.65902762d;
        public const double T23C62 = 0.23193337d;
        public const double T23C63 = 0.10903901d;

        public const double T33WA = 0.3d;
        public const double T33WB = 0.03d;

        /// <summary>
        /// For each point family, C1 + 2*C2 = 1: 0.81684757 + 2*0.09157621 = 1 and 0.10810302 +
        /// 2*0.44594849 = 1.
        /// </summary>
        public const double T14CA1 = 0.8168475729804585d;
        public const double T14CA2 = 0.09157621350977074d;
        /// <summary>
        /// 3*T14WA + 3*T14WB = 0.32985523 + 0.67014477 = 1.0, so the two weight families must be
        /// edited together.
        /// </summary>
        public const double T14WA = 0.1099517436553218d;

        public const double T14CB1 = 0.1081030181680702d;
        public const double T14CB2 = 0.4459484909159649d;
        public const double T14WB = 0.2233815896780115d;

        public const double T24W1 = 3.0d / 8.0d;
        /// <summary>
        /// The T24C6 coordinates sum to 1.0 (0.7367125 + 0.23793237 + 0.02535513); T24W6 is 5/48
        /// and T24W1 is 3/8.
        /// </summary>
        public const double T24C61 = 0.7367125d;
        public const double T24C62 = 0.23793237d;
        public const double T24C63 = 0.02535513d;
        public const double T24W6 = 0.10416666666666667d;

        /// <summary>
        /// T15 values keep C1 + 2*C2 = 1 for each family, e.g. 0.79742699 + 2*0.10128651 = 1 and
        /// 0.05971587 + 2*0.47014206 = 1.
        /// </summary>
        public const double T15CA1 = 0.7974269853530873d;
        public const double T15CA2 = 0.10128650732345634d;
        public const double T15WA = 0.12593918054482714d;

        public const double T15CB1 = 0.05971587178976983d;
        public const double T15CB2 = 0.4701420641051151d;
        public const double T15WB = 0.1323941527885062d;

        /// <summary>
        /// 
        /// Definition of numbers of different orders that are of interest during tolerance calculation
        ///
        /// E.g. BIG8 = 10^8, EPSM8 = 10^-8
        /// 
        /// </summary>
        public static double BIG0 = ONE * Math.Pow(10, ONE);
        public static double BIG1 = ONE * Math.Pow(10, TWO);
        public static double BIG2 = ONE * Math.Pow(10, THREE);
        public static double BIG3 = ONE * Math.Pow(10, FOUR);
        public static double BIG4 = ONE * Math.Pow(10, FIVE);
        public static double BIG5 = ONE * Math.Pow(10, SIX);
        public static double BIG6 = ONE * Math.Pow(10, SEVEN);
        public static double BIG7 = ONE * Math.Pow(10, EIGHT);
        public static double BIG8 = ONE * Math.Pow(10, NINE);
        public static double BIG9 = ONE * Math.Pow(10, TEN);
        public static double BIG10 = ONE * Math.Pow(10, ELEVEN);
        public static double BIG11 = ONE * Math.Pow(10, TWELVE);
        public static double BIG12 = ONE * Math.Pow(10, THIRTEEN);
        public static double BIG13 = ONE * Math.Pow(10, FOURTEEN);
        public static double BIG14 = ONE * Math.Pow(10, FIFTEEN);
        public static double BIG15 = ONE * Math.Pow(10, SIXTEEN);
        /// <summary>
        /// From BIG16 on the exponent is a literal because there are no named constants above
        /// SIXTEEN.
        /// </summary>
        public static double BIG16 = ONE * Math.Pow(10, 17);
        public static double BIG17 = ONE * Math.Pow(10, 18);
        public static double BIG18 = ONE * Math.Pow(10, 19);
        public static double BIG19 = ONE * Math.Pow(10, 20);

        /// <summary>
        /// These fields are static but not readonly or const, so any caller can overwrite them at
        /// runtime; the initializer order in this file matters because each one reads fields
        /// declared above it.
        /// </summary>
        public static double EPSM1 = ONE / BIG0;
        public static double EPSM2 = ONE / BIG1;
        public static double EPSM3 = ONE / BIG2;
        public static double EPSM4 = ONE / BIG3;
        public static double EPSM5 = ONE / BIG4;
        public static double EPSM6 = ONE / BIG5;
        public static double EPSM7 = ONE / BIG6;
        public static double EPSM8 = ONE / BIG7;
        public static double EPSM10 = ONE / BIG9;
        public static double EPSM12 = ONE / BIG11;
        public static double EPSM15 = ONE / BIG14;
        public static double EPSM17 = ONE / BIG16;
        public static double EPSM20 = ONE / BIG19;

        /// <summary>
        /// Define "zero" tolerances in different dimensional settings in SIF files
        /// </summary>
        public static double EPSSIF = 0.1 * EPSM8;
        public static double EPSDIR = 0.1 * EPSM4;

        /// <summary>
        /// Definition of minimum value of outer Ext data in connectivity given as a separate tolerance.
        /// </summary>
        public static double EPSLEN = EPSSIF * ONEHUNDRED;
    }
}
