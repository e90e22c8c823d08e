/*
 * Holds fixed default values in two internal classes: term counts, tolerances, grid point counts
 * and other numeric settings in one, and slenderness values in the other. Each value sits in a
 * private static field set by its initializer and is read through an instance getter with no
 * setter. Every instance therefore reports the same numbers, and nothing in these classes changes
 * them after type initialization.
 */
using System;

namespace GALDALOR.ShipRules.Common.Puls
{
    /// <summary>
    /// Most settings exist twice, once with a Stiff suffix and once with Unstiff. The Unstiff term
    /// and grid counts come as a Longest and Shortest pair rather than numbered directions. An
    /// instance is needed only to reach the getters, because the data itself is shared statically.
    /// </summary>
    class PNumericalSettings
    {
        static private int _def_NumTerms1Stiff = 10;
        static private int _def_NumTerms2Stiff = 30;

        static private int _def_LocSinNumTerms1Stiff = 25;
        static private int _def_LocSinNumTerms2Stiff = 7;
        /// <summary>
        /// Both LocCos counts default to 0, unlike the LocSin pair at 25 and 7.
        /// </summary>
        static private int _def_LocCosNumTerms1Stiff = 0;
        static private int _def_LocCosNumTerms2Stiff = 0;
        
        static private int _def_NumTermsLongestUnstiff = 28;
        static private int _def_NumTermsShortestUnstiff = 5;
        static private int _def_NumTermsAspectRatioAdditionUnstiff = 8;

        /// <summary>
        /// The two tolerances start equal at 0.5 but are separate fields, so changing one leaves
        /// the other as it is.
        /// </summary>
        static private double _def_ConvergenceToleranceStiff = 0.5;
        static private double _def_ConvergenceToleranceUnstiff = 0.5;

        static private double _def_EtaStiff = 0.02;
        static private double _def_EtaUnstiff = 0.04;

        static private int _def_MaxNiStiff = 15000;
        static private int _def_MaxNiUnstiff = 1000;

        static private int _def_NumGridPointsX1Stiff = 41;
        static private int _def_NumGridPointsPerStiffenerSpacingX2Stiff = 9;
        static private int _def_NumGridPointsX3Stiff = 5;

        static private int _def_NumLS = 6;

        static private int _def_NumGridPointsLongestUnstiff = 41;
        static private int _def_NumGridPointsShortestUnstiff = 21;

        /// <summary>
        /// Def_NumLS is the only getter that keeps a Def_ prefix; like the others, it just reads
        /// its shared default, here 6.
        /// </summary>
        public int Def_NumLS { get { return _def_NumLS; } }
        public int NumTerms1Stiff { get { return _def_NumTerms1Stiff; } }
        public int NumTerms2Stiff { get { return _def_NumTerms2Stiff; } }
        public int LocSinNumTerms1Stiff { get { return _def_LocSinNumTerms1Stiff; } }
        public int LocSinNumTerms2Stiff { get { return _def_LocSinNumTerms2Stiff; } }
        public int LocCosNumTerms1Stiff { get { return _def_LocCosNumTerms1Stiff; } }
        public int LocCosNumTerms2Stiff { get { return _def_LocCosNumTerms2Stiff; } }

        public int NumTermsLongestUnstiff { get { return _def_NumTermsLongestUnstiff; } }
        public int NumTermsShortestUnstiff { get { return _def_NumTermsShortestUnstiff; } }
        public double ConvergenceToleranceStiff { get { return _def_ConvergenceToleranceStiff; } }
        public double ConvergenceToleranceUnstiff { get { return _def_ConvergenceToleranceUnstiff; } }
        public double EtaStiff { get { return _def_EtaStiff; } }
        public double EtaUnstiff { get { return _def_EtaUnstiff; } }
        public int MaxNiStiff { get { return _def_MaxNiStiff; } }
        public int MaxNiUnstiff { get { return _def_MaxNiUnstiff; } }

        public int NumGridPointsLongestUnstiff { get { return _def_NumGridPointsLongestUnstiff; } }
        public int NumGridPointsShortestUnstiff { get { return _def_NumGridPointsShortestUnstiff; } }
        public int NumGridPointsX1Stiff { get { return _def_NumGridPointsX1Stiff; } }
        public int NumGridPointsPerStiffenerSpacingX2Stiff { get { return _def_NumGridPointsPerStiffenerSpacingX2Stiff; } }
        public int NumGridPointsX3Stiff { get { return _def_NumGridPointsX3Stiff; } }

        public int NumTermsAspectRatioAdditionUnstiff { get { return _def_NumTermsAspectRatioAdditionUnstiff; } }
    }

    /// <summary>
    /// Follows the same pattern as PNumericalSettings, but with Double values: primary values,
    /// Sec-prefixed counterparts, one WebFlange value and one Plate value. The class only supplies
    /// the numbers; no comparison against them happens here.
    /// </summary>
    class PSlendernessRequirements
    {
        static private Double m_def_FlangeSlendernessReq = 15;
        static private Double m_def_WebSlendernessReq = 90;
        static private Double m_def_WebFlatSlendernessReq = 35;

        /// <summary>
        /// The Sec values keep the primary flange value of 15 but have lower web values: 33 against
        /// 90, and 15 against 35.
        /// </summary>
        static private Double m_def_SecFlangeSlendernessReq = 15;
        static private Double m_def_SecWebSlendernessReq = 33;
        static private Double m_def_SecWebFlatSlendernessReq = 15;

        static private Double m_def_WebFlangeSlendReq = 4.5;

        static private Double m_def_PlateSlendernessReq = 200;

        public Double FlangeSlendernessReq { get { return m_def_FlangeSlendernessReq; } }
        public Double WebSlendernessReq { get { return m_def_WebSlendernessReq; } }
        public Double WebFlatSlendernessReq { get { return m_def_WebFlatSlendernessReq; } }

        public Double SecFlangeSlendernessReq { get { return m_def_SecFlangeSlendernessReq; } }
        public Double SecWebSlendernessReq { get { return m_def_SecWebSlendernessReq; } }
        public Double SecWebFlatSlendernessReq { get { return m_def_SecWebFlatSlendernessReq; } }

        public Double WebFlangeSlendReq { get { return m_def_WebFlangeSlendReq; } }

        public Double PlateSlendernessReq { get { return m_def_PlateSlendernessReq; } }
    }

}
