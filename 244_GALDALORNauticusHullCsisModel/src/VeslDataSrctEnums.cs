namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>
    /// Abstarct vertical position relative to room structure.
    /// </summary>
    public enum VerticalAbsoluteType
    {
        /// <summary>
        /// There are no explicit values, so the members number 0 to 4 in declaration order;
        /// reordering them changes any stored numbers.
        /// </summary>
        Unknown,
        mmAboveBaseline,
        mmBelowBaseline,
        mmAboveDeck,
        mmBelowDeck
    }

    /// <summary>
    /// Vertical position relative to room structure.
    /// </summary>
    public enum VerticalPositions
    {
        Unknown = 0,
        /// <summary>
        /// The values are 1 to 3 in the order U, L, M, not in top-to-bottom order.
        /// </summary>
        U = 1,      // Upper
        L = 2,      // Lower
        M = 3       // Middle
    }

    /// <summary>
    /// Abstarct transverse position relative to room structure.
    /// </summary>
    public enum TransversalAbsoluteType
    {
        /// <summary>
        /// There are no explicit values, so the members number 0 to 2 in declaration order.
        /// </summary>
        Unknown,
        mmPortOfCenterline,
        mmStarboardOfCenterline
    }

    /// <summary>
    /// Transverse position relative to room structure.
    /// </summary>
    public enum TransversalPositions
    {
        Unknown = 0,
        P = 1,      // Port
        S = 2,      // Starboard
        C = 4,      // Centre
        I = 8,      // Inner
        O = 16      // Outer 
    }

    /// <summary>
    /// Contains all rule categories enum.
    /// </summary>
    public enum RuleCategories
    {
        /// <summary>
        /// DNVmin and DNVmax bound a range of 0 to 20; the other categories step by 10 from 30 to
        /// 100, each outside that range.
        /// </summary>
        DNVmin = 0,
        DNVmax = 20,
        CSR_Tank = 30,
        CSR_Bulk = 40,
        CSR_H = 50,
        GALRETO = 60,
        OBBEBEX_Offshore = 70,
        OBBEBEX_HSLC = 80,
        OBBEBEX_RUNAV = 90,
        OBBEBEX_RUYACHT = 100,
        // Ship rule editions the cross-section commands name; they lie in the DNVmin to DNVmax range, numbered by year
        // around the load-condition editor's categories 3 to 7 below.
        SHIPRULES_1998 = 1,
        DNVSHIPRULES_2013 = 2,
        DNVSHIPRULES_KVA2013 = 8,
        SHIPRULES_2018_1 = 9,
        SHIPRULES_2018_2 = 10,
        // The inert variant of the DNVGL CSR that the rule client factory (229) names; no client
        // provider serves it.
        DNVGLCSR_INERT = 61,
        // Names the GALRETO prescriptive load commands (259) use, numbered on from the last code.
        Loading = 101,
        // Names the ship data plugin (226) uses for the categories above, and its other categories numbered on.
        DNVRULE_HSCHF = 102,
        DNVRULE_HULL_GRP = 103,
        All_OT = 104,
        otehr_ice_class = 105,
        // Names the prescriptive model (128) uses; no evidence for their codes: appended.
        ECSR_ContainerShips = 200,
        ECSR_Passenger = 201,
        ECSR_RoRo = 202,
        EIRClass = 203,
        ETDolwinTooql = 204,
        JackUp = 205,
        OFFSH_REG_3 = 206,
        SCantling_Ordinary_structure_SHIP_GLOAD_102_RULEBASED = 207,
        Scantling_BulkheadPlate_Transverse_S11A_2016 = 208,
        Scantling_DeckPlate_Longitudinal_S11A_2016 = 209,
        Scantling_DeckPlate_Transverse_S11A_2016 = 210,
        Scantling_Ordinary_plate_S11A_2016 = 211,
        Scantling_ShellPlate_Longitudinal_S11A_2016 = 212,
        Scantling_ShellPlate_Transverse_S11A_2016 = 213,
        Scantling_SideShellPlate_Longitudinal_S11A_2016 = 214,
        Scantling_SideShellPlate_Transverse_S11A_2016 = 215,
        SelfElevatingDrilling = 216,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        MELVENIX_RV30 = 217,
        // Names the load-condition editor (218) uses. Its own tests read the ship's category 3 as the HSR
        // cargo rules and 4 to 7 as the RV5 family the GALRETO commands serve (4 dry cargo, 5 with the age at
        // conversion); the others have no evidence for their codes: appended.
        NewHsrCargo = 3,
        NewCsrContainer = 4,
        NewCsrCommon = 5,
        NewCsrOilTanker = 6,
        NewCsrBulk = 7,
        HSR = 218,
        CSR = 219,
        Fatigue = 220,
        FatigueEnergyEfficiency = 221,
        MELVENIX = 222,
        CsrOilTanker = 226,
        NewHsrPassenger = 229,
        NewHsrDocking = 230,
        // Names the rule calculator (155) uses; no evidence for their codes: appended.
        RuleF = 231,
        RuleS = 232,
        // Names the results tree (157) uses that have no category above; no evidence for their codes: appended.
        ObbeBexTanker = 233,
        ExceptionalOperation = 234,
        Basic_green = 235,
    }

    /// <summary>
    /// Rule class codes enum.
    /// </summary>
    public enum RuleClassCodes
    {
        /// <summary>
        /// Zero is the default, so an unset class code reads as Undefined.
        /// </summary>
        Undefined = 0,
        SmallShip = 1,
        LargeShip = 2
    }

    /// <summary>
    /// MELVENIX rule service notations.
    /// </summary>
    public enum RuleEditionsMELVENIXEnum
    {
        /// <summary>
        /// Each value is the year times 100 plus the month; for example, July1997 is 1997 * 100 + 7
        /// = 199707, so editions sort in date order.
        /// </summary>
        January1997 = 199701,
        July1997 = 199707,
        January1998 = 199801,
        July1998 = 199807,
        January1999 = 199901,
        July1999 = 199907,
        January2000 = 200001,
        July2000 = 200007,
        January2001 = 200101,
        July2001 = 200107,
        January2002 = 200201,
        July2002 = 200207,
        January2003 = 200301,
        July2003 = 200307,
        January2004 = 200401,
        July2004 = 200407,
        January2005 = 200501,
        July2005 = 200507,
        January2006 = 200601,
        July2006 = 200607,
        January2007 = 200701,
        July2007 = 200707,
        January2008 = 200801,
        July2008 = 200807,
        January2009 = 200901,
        July2009 = 200907,
        January2010 = 201001,
        July2010 = 201007,
        January2011 = 201101,
        July2011 = 201107,
        January2012 = 201201,
        July2012 = 201207,
        January2013 = 201301,
        July2013 = 201307,
        January2014 = 201401,
        July2014 = 201407,
        January2015 = 201501,
        July2015 = 201507
    }

    /// <summary>
    /// CSR Bulk rule service notations.
    /// </summary>
    public enum RuleEditionsCSRBulkEnum
    {
        /// <summary>
        /// The same year-times-100-plus-month encoding is used here; for example, April2006 is
        /// 200604.
        /// </summary>
        April2006 = 200604,
        January2008 = 200801,
        July2008 = 200807,
        January2009 = 200901,
        July2009 = 200907,
        January2010 = 201001,
        July2010 = 201007,
        January2011 = 201101,
        July2011 = 201107,
        January2012 = 201201,
        July2012 = 201207
    }

    /// <summary>
    /// CSR Tank rule service notations.
    /// </summary>
    public enum RuleEditionsCSRTankEnum
    {
        April2006 = 200604,
        April2007 = 200704,
        January2008 = 200801,
        July2008 = 200807,
        January2009 = 200901,
        July2009 = 200907,
        /// <summary>
        /// Febr2010 is 201002, with the month taken as February under the same encoding.
        /// </summary>
        Febr2010 = 201002,
        July2010 = 201007,
        January2011 = 201101,
        July2011 = 201107,
        January2012 = 201201,
        July2012 = 201207
    }

    /// <summary>
    /// CSR-H rule service notations.
    /// </summary>
    public enum RuleEditionsCSR_HEnum
    {
        /// <summary>
        /// These values also encode year and month, so comparing them as numbers compares the
        /// edition dates.
        /// </summary>
        January2015 = 201501,
        January2017 = 201701,
        January2018 = 201801,
        January2019 = 201901,
        January2020 = 202001,
        January2021 = 202101,
        January2022 = 202201,
        January2023 = 202301,
        January2024 = 202401
    }

    /// <summary>
    /// MELVENIX HSLC rule service notations.
    /// </summary>
    public enum RuleEditionsOBBEBEX_HSLCEnum
    {
        /// <summary>
        /// This has one member and no zero value, so a default-initialised field matches no
        /// edition.
        /// </summary>
        July2019 = 201907
    }

    /// <summary>
    /// MELVENIX Offshore rule service notations.
    /// </summary>
    public enum RuleEditionsOBBEBEX_OffshoreEnum
    {
        /// <summary>
        /// The values are year times 100 plus 7, so they rise by exactly 100 per edition.
        /// </summary>
        July2018 = 201807,
        July2019 = 201907,
        July2020 = 202007,
        July2021 = 202107,
        July2022 = 202207,
        July2023 = 202307,
        July2024 = 202407,
        July2025 = 202507
    }

    /// <summary>
    /// MELVENIX RUNAV rule service notations.
    /// </summary>
    public enum RuleEditionsOBBEBEX_RUNAVEnum
    {
        /// <summary>
        /// This has one member and no zero value, so a default-initialised field matches no
        /// edition.
        /// </summary>
        July2024 = 202407
    }

    /// <summary>
    /// MELVENIX RU YACHT rule service notations.
    /// </summary>
    public enum RuleEditionsOBBEBEX_RUYACHTEnum
    {
        /// <summary>
        /// The value uses the year-and-month encoding; for example, September2021 is 2021 * 100 + 9
        /// = 202109.
        /// </summary>
        September2021 = 202109
    }

    /// <summary>
    /// MELVENIX-RV5_H rule service notations.
    /// </summary>
    public enum RuleEditionsGALRETO_HEnum
    {
        /// <summary>
        /// The editions follow the year-and-month encoding, so a numeric comparison gives the
        /// edition order.
        /// </summary>
        July2016 = 201607,
        January2017 = 201701,
        July2017 = 201707,
        January2018 = 201801,
        July2018 = 201807,
        July2019 = 201907,
        July2020 = 202007,
        July2021 = 202107,
        July2022 = 202207,
        July2023 = 202307,
        July2024 = 202407,
        July2025 = 202507
    }
}
