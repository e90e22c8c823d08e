namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils
{
    /// <summary>What a colour plot of the structure colours by (checks, properties, results).</summary>
    public enum VerificationColorCase
    {
        Default,
        BendingEffectiveness,
        BendingSpan,
        ConstructionType,
        Continuity,
        EndConnections,
        EndFixity,
        GeometrySide,
        Lock,
        Material,
        PSMWebAngle,
        PanelName,
        PlateBendingEffectiveness,
        PlateName,
        PlateShearEffectiveness,
        PlateWatertight,
        PositionCode,
        Profile,
        ProfileAndMaterial,
        RestoreDefault,
        ShearConnections,
        ShearEffectiveness,
        ShearSpan,
        Spacing,
        SpacingForCrossSection,
        Span,
        SteelType,
        StiffenerConnectionBackingBracket,
        StiffenerConnectionDetail,
        StiffenerPenetrationSlotAndLug,
        Thickness,
        ThicknessAndMaterial,
        Watertight,
        WebAngle,
        WeldLengthBrktAndAttachment,
        WeldLengthEndConnections,
        WeldLengthPenetration,
        WeldLengthShearConnections,
        WeldTgap,
        ColorPlotDataNoColorCoding,
        // welding leg sizes of the direct and shear connections, at the aft and forward ends
        AftDirectConnectionLegSize,
        AftShearConnectionLegSize,
        FwdDirectConnectionLegSize,
        FwdShearConnectionLegSize,
        // the cases the scantlings plugin's legends (189) tell apart
        BendingMomentVerification,
        BendingMomentVerification2,
        ShearVerification,
        ShearVerification2,
        GeometryPartType,
        GeometryPartType2,
        MaterialType,
        Combined,
        CombinedCsis,
        DisplayFormat,
        Spacing2,
        SpacingOfLongitudinalStiffeners,
        Span2,
        StiffenerConnectionDifferentMaterial,
        StiffenerConnectionDirectContinuity,
        StiffenerConnectionSameMaterial,
        WeldLengthEndConnections2,
        WeldLengthShearConnections2
    }

    /// <summary>How a colour plot colours the elements.</summary>
    public enum ElementColorCase
    {
        None,
        ElementColor,
        IntersectionColor,
        DiscreteResults,
        SpecialResultColumn,
        SpecialResultColumnYesNo,
        SpecialResultColumnRootNoRoot,
        Utilization,
        MaxUtilization,
        FailureMode,
        DistanceToUtilization,
        // the scantlings plugin's legends (189): verification results, percent of rule value, global data, no or filtered results
        VerifyModelDesign,
        VerifyModelUltimate,
        VerifyModelBuckle,
        PercentModel,
        NoResult,
        FilteredElements,
        GlobalData
    }

    /// <summary>Which structural parts a colour plot covers.</summary>
    public enum ColorCodeStructuralPartMode
    {
        CrossSectionPartOnly,
        GlobalModel,
        GlobalModelCrossSectionPartOnly,
        GlobalModelInPlaneOnly,
        /// <summary>Only the panels of transverse bulkheads.</summary>
        TransverseBulkheadOnly
    }

    /// <summary>The colour table a ColorTable is built from.</summary>
    public enum ColorTableStyle
    {
        Percent,
        Pressure,
        RootNoRoot,
        Steeltype,
        V20,
        Watertight,
        YesNo,
        Discrete,
        Regular,
        Rainbow_Blue2Red,
        // red for the low values to green for the high ones (the scantlings plugin's verification legends, 189)
        StartRedEndGreen,
        StartRedEndGreenStepThrough,
        StartRedAndHighValuesGreenStepHigh
    }
}
