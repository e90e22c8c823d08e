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
        WeldLengthShearConnections2,
        // the verification results the hull geometry figures' colour plot menu (176) offers
        BucklingAndYielding,
        PlateBucklingPanelCollapse,
        PlateBuckling,
        SideloadBuckling,
        WebBuckling,
        Yielding,
        CsrhLocalBuckling,
        CsrhColumnBuckling,
        DistanceToFillet2,
        FilletWeldHeight,
        FilletWeldHeight2,
        Distance,
        GreaterFilletWeldHeight,
        SmallerFilletWeldHeight,
        BearingMargin,
        StiffenerCrossSectionAndYieldingMargins,
        WebStiffenerSpacingRatio,
        LocalBucklingSenterlinesPressureSideTopFlangeStiffener,
        LocalBucklingSenterlinesPressureSideWebPlate,
        LocalBucklingSenterlinesPressureSideBottomFlangeStiffener,
        GlobalCheckCentralPartTensileStress,
        GlobalCheckCentralPartBucklingStress,
        GlobalCheckEndPartTensileStress,
        GlobalCheckEndPartBucklingStress,
        Csr5StructuralPlatingCorrosionWastageMargins,
        Csr5StructuralPlatingCorrosionTotalVerticalGirderForce,
        Csr5StructuralPlatingCorrosionTotalHorizontalGirderForce,
        Csr5StructuralPlatingCorrosionBendingMomentOnVerticalGirder,
        Csr5StructuralPlatingCorrosionBendingMomentOnHorizontalGirder,
        Csr5StructuralPlatingCorrosionShearForceOnVerticalGirder,
        Csr5StructuralPlatingCorrosionShearForceOnHorizontalGirder,
        SandPlateSigmaYield,
        SandStiffenerMZ,
        SandStiffenerMY,
        SandPlateEAA,
        SandStiffenerEA,
        // the results tree (157): the scantlings' yes/no rule check, and a colour plot that is not to be drawn
        ScantlingYesNo,
        DoNotPlot,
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
        GlobalData,
        // the verification results the hull geometry figures' colour plot menu (176) offers
        VerificationPlot,
        // the verify-model legend of the scantlings 2D editor (189)
        VerifyModel,
        // the result plots of the scantlings 2D editor (189): the results view's default, stress, buckling, minimum plate thickness
        Results, Stress, Buckling, MinimumPlateThickness,
        // the import results grid (105): a deformation plot
        Deform,
        // the results tree (157): a plot by priority, which clears the grid's plotted columns
        Priority,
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
