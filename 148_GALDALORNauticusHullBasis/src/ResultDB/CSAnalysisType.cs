namespace GALDALOR.Nauticus.Hull.Basis.ResultDB
{
    /// <summary>
    /// Analysis type of a cross-section position; CSAnalysePositionList codes it as
    /// 1000000 × type + position ('R' = 0, 'A' = 1, 'F' = 2 in Contains(pos, char)).
    /// </summary>
    public enum CSAnalysisType
    {
        Regular = 0,
        AftOfTBHD = 1,
        FrwdOfTBHD = 2,
        PreProcessing,
        Prescriptive,
        Fatigue,
        ULS,
        SLS_ULS_LCP,
        PrescriptiveCheck,
        FatigueCheck,
        ULSCheck
    }
}
