/*
 * Holds the inputs and results of an in-plane plate buckling check as a flat set of properties,
 * with named long constants for the integer codes stored in them. AddInputData fills the input
 * side from one long argument list. Along the way it derives the aspect ratio, zeroes the opening
 * offsets and normalises some codes. The copy constructor duplicates those inputs into a new
 * object. Result properties such as the lambda, K, C and eta values are only declared here and are
 * written by other code. Panel and load names pass through RemoveForbiddenCharacters, so they are
 * stored without semicolons.
 */
using System;
using System.Linq;
namespace GALDALOR.Nauticus.WpfBucklingWindows;

internal class IPlanePlateBuckling
{
    /// <summary>
    /// Codes to compare with DesignCondAcceptanceCriteria; the property is a plain long, so nothing
    /// limits it to these values.
    /// </summary>
    internal const long OtherOrNotApplicableAcceptaneCriteria = 0L;

    internal const long Ac3AcceptanceCriteria = 5L;

    /// <summary>
    /// Edge rotation codes for the four boundary_* properties, which AddInputData copies from its
    /// rotationBound arguments without any range check.
    /// </summary>
    internal const long FreeEdge = 1L;

    internal const long HingedEdge = 2L;

    internal const long ClampedEdge = 3L;

    /// <summary>
    /// Stiffener type codes for StiffTypeLongEdge1 and StiffTypeLongEdge2; AddInputData stores -1,
    /// the unstiffened code, as 0, so neither property holds -1 after it runs.
    /// </summary>
    internal const long StiffenerTypeUnStiffened = -1L;

    internal const long StiffenerTypeUndefined = 0L;

    internal const long StiffenerTypeFlatBar = 1L;

    internal const long StiffenerTypeBulb = 2L;

    internal const long StiffenerTypeRolledAngles = 3L;

    internal const long StiffenerTypeTBar = 4L;

    internal const long StiffenerTypeGirder = 5L;

    internal const long StiffenerTypeL2Prof = 6L;

    internal const long StiffenerTypeL3Prof = 7L;

    internal const long StiffenerTypeUProf = 8L;

    /// <summary>
    /// Case numbers Case1 to Case_13, spanning the values 1 to 13.
    /// </summary>
    internal const long Case1 = 1L;

    internal const long Case_2 = 2L;

    internal const long Case_3 = 3L;

    internal const long Case_4 = 4L;

    internal const long Case_5 = 5L;

    internal const long Case_6 = 6L;

    internal const long Case_7 = 7L;

    internal const long Case_8 = 8L;

    internal const long Case_9 = 9L;

    internal const long Case_10 = 10L;

    internal const long Case_11 = 11L;

    internal const long Case_12 = 12L;

    internal const long Case_13 = 13L;

    internal const long DirectLoads = 1L;

    internal const long BendingGeneral = 2L;

    internal const long BendingExtreme = 3L;

    /// <summary>
    /// Opening codes; AddInputData stores its psmOpeningOption argument in openingInPsm as given,
    /// so a value outside -1 to 4 passes through unchanged.
    /// </summary>
    internal const long NoOpening = -1L;

    internal const long OtherNotPsmOpening = 0L;

    internal const long PsmOpeningModelled = 1L;

    internal const long PsmOpeningModelledEdgeReinf = 2L;

    internal const long PsmOpeningNotModelled = 3L;

    internal const long PsmOpeningNotModelledEdgeReinf = 4L;

    public long BucklingOption { get; set; }

    public double t_p { get; set; }

    public double a { get; set; }

    public double b { get; set; }

    /// <summary>
    /// Set equal to b by AddInputData, not supplied separately.
    /// </summary>
    public double s { get; set; }

    /// <summary>
    /// Ratio a / b set by AddInputData; it stays 1.0 when b is zero or negative.
    /// </summary>
    public double alpha { get; set; }

    public double d_a { get; set; }

    public double d_b { get; set; }

    public double ecce_a { get; set; }

    public double ecce_b { get; set; }

    public double R_hole { get; set; }

    public long openingInPsm { get; set; }

    public long SubPanelLocation { get; set; }

    public double shear_a { get; set; }

    public double shear_b { get; set; }

    public bool StiffenedPanel { get; set; }

    internal long boundary_long_edge1 { get; set; }

    internal long boundary_long_edge2 { get; set; }

    internal long boundary_short_edge1 { get; set; }

    internal long boundary_short_edge2 { get; set; }

    internal long AssessmentMethod { get; set; }

    internal long DesignCondAcceptanceCriteria { get; set; }

    internal long StructureTypeForReductionFactor { get; set; }

    internal bool IsTransFramedEppOfSingleSideBc { get; set; }

    internal long NumberOfTrippingBrackets { get; set; }

    internal long StiffTypeLongEdge1 { get; set; }

    internal long StiffTypeLongEdge2 { get; set; }

    internal bool ContinuousStiffLongEdge1 { get; set; }

    internal bool ContinuousStiffLongEdge2 { get; set; }

    internal double t_w1 { get; set; }

    internal double t_w2 { get; set; }

    internal double E { get; set; }

    internal double nu { get; set; }

    public double R_eH_P { get; set; }

    public double sigma_x1 { get; set; }

    public double sigma_x2 { get; set; }

    /// <summary>
    /// None of the result properties from here on is set by AddInputData or copied by the copy
    /// constructor.
    /// </summary>
    public double psi_x { get; set; }

    public long tableCase_x { get; set; }

    public double sigma_y1 { get; set; }

    public double sigma_y2 { get; set; }

    public double psi_y { get; set; }

    public long tableCase_y { get; set; }

    public double tau { get; set; }

    public long tableCase_tau { get; set; }

    public double Sfact { get; set; }

    public double eta_all { get; set; }

    public double sigma_E { get; set; }

    public double lambda_x { get; set; }

    public double lambda_y { get; set; }

    public double lambda_tau { get; set; }

    public double K_x { get; set; }

    public double K_y { get; set; }

    public double K_tau { get; set; }

    public double F_long { get; set; }

    public double C_x { get; set; }

    public double C_y { get; set; }

    public double C_tau { get; set; }

    public double sigma_cx { get; set; }

    public double sigma_cy { get; set; }

    public double tau_c { get; set; }

    public double cs_x { get; set; }

    public double cs_y { get; set; }

    public double lambda_c_x { get; set; }

    public double lambda_c_y { get; set; }

    public double R { get; set; }

    public double F { get; set; }

    public double lambda_p_sqr { get; set; }

    public double c_1 { get; set; }

    public double H { get; set; }

    public double T { get; set; }

    public double Bfact { get; set; }

    public double gamma_c { get; set; }

    public double eta_act { get; set; }

    public double t_p_req { get; set; }

    public double longEdgeRadius { get; set; }

    public double shortEdgeRadius { get; set; }

    public bool isCurvedSingleField { get; set; }

    public string loadId { get; set; }

    public string panelName { get; set; }

    /// <summary>
    /// uProfile_b1, uProfile_b2 and F_tran0 are not set by AddInputData, so callers assign them
    /// directly; the copy constructor does copy them.
    /// </summary>
    public double uProfile_b1 { get; set; }

    public double uProfile_b2 { get; set; }

    public double F_tran0 { get; set; }

    /// <summary>
    /// This method is called by the intialization routine of all child classes derived from IPlanePlateBuckling.
    /// It populates the input variables of the general parent class IPlanePlateBuckling.
    /// </summary>
    internal void AddInputData(string runPanelName, string loadCaseId, double plateThick, double panelLongSide,
        double panelShortSide, double openingDimLongSide, double openingDimShortSide, long psmOpeningOption,
        double shearPanelLength, double shearPanelWidth, bool hasStiffeners, long assessmentMet,
        long structureType, long trippingBrackets, long stiffTypeLongEdgeSide1, long stiffTypeLongEdgeSide2,
        bool continuousStiffLongEdge1, bool continuousStiffLongEdge2, double stiffLongEdgeWebThickness1,
        double stiffLongEdgeWebThickness2, double elasticityEmodule, double poissonCoeff, double plateYieldStress,
        double sigmaX1, double sigmaX2, double sigmaY1, double sigmaY2, double shearStress, double safetyFactorS,
        long rotationBoundUpper, long rotationBoundLower, long rotationBoundLeft, long rotationBoundRight,
        double longEdgeRadi, double shortEdgeRadi, double allowUsagFactor, long designCondAcceptCrit)
    {
        // Both names are cleaned first. A null runPanelName or loadCaseId throws here, because
        // RemoveForbiddenCharacters calls Contains on it.
        panelName = RemoveForbiddenCharacters(runPanelName);

        loadId = RemoveForbiddenCharacters(loadCaseId);

        // Reset on every call, so values left from earlier use of the same object are cleared
        // rather than kept.
        BucklingOption = 0L;
        isCurvedSingleField = false;

        // The spacing s is taken to be the short side. For a = 2400 and b = 800 the ratio becomes
        // 3.0. If b is 0 or negative, the division is skipped and alpha stays 1.0, so no division
        // by zero and no negative ratio occur.
        var spacingValue = panelShortSide;
        var aspectRatio = 1.0;
        if (panelShortSide > 0.0) aspectRatio = panelLongSide / panelShortSide;
        t_p = plateThick;
        a = panelLongSide;
        b = panelShortSide;
        s = spacingValue;
        alpha = aspectRatio;
        d_a = openingDimLongSide;
        d_b = openingDimShortSide;
        // Opening eccentricities, hole radius and SubPanelLocation are not parameters; they are
        // zeroed here and must be set afterwards if other values are needed.
        ecce_a = 0.0;
        ecce_b = 0.0;
        R_hole = 0.0;
        openingInPsm = psmOpeningOption;
        SubPanelLocation = 0L;
        shear_a = shearPanelLength;
        shear_b = shearPanelWidth;
        StiffenedPanel = hasStiffeners;
        AssessmentMethod = assessmentMet;
        StructureTypeForReductionFactor = structureType;
        // Only structure type 1 sets the flag and keeps the bracket count; for any other type the
        // count is forced to 0, whatever trippingBrackets holds.
        if (structureType == 1L)
        {
            IsTransFramedEppOfSingleSideBc = true;
            NumberOfTrippingBrackets = trippingBrackets;
        }
        else
        {
            IsTransFramedEppOfSingleSideBc = false;
            NumberOfTrippingBrackets = 0L;
        }

        StiffTypeLongEdge1 = stiffTypeLongEdgeSide1;
        // -1 equals StiffenerTypeUnStiffened and is replaced by 0, the StiffenerTypeUndefined
        // value; every other code is kept as given.
        if (stiffTypeLongEdgeSide1 == -1L) StiffTypeLongEdge1 = 0L;
        StiffTypeLongEdge2 = stiffTypeLongEdgeSide2;
        if (stiffTypeLongEdgeSide2 == -1L) StiffTypeLongEdge2 = 0L;
        ContinuousStiffLongEdge1 = continuousStiffLongEdge1;
        ContinuousStiffLongEdge2 = continuousStiffLongEdge2;
        t_w1 = stiffLongEdgeWebThickness1;
        t_w2 = stiffLongEdgeWebThickness2;
        E = elasticityEmodule;
        nu = poissonCoeff;
        R_eH_P = plateYieldStress;
        // Upper and lower go to the long edges, left and right to the short edges, so the argument
        // order in a call decides which edge gets which code.
        boundary_long_edge1 = rotationBoundUpper;
        boundary_long_edge2 = rotationBoundLower;
        boundary_short_edge1 = rotationBoundLeft;
        boundary_short_edge2 = rotationBoundRight;
        sigma_x1 = sigmaX1;
        sigma_x2 = sigmaX2;
        sigma_y1 = sigmaY1;
        sigma_y2 = sigmaY2;
        tau = shearStress;
        Sfact = safetyFactorS;
        eta_all = allowUsagFactor;
        longEdgeRadius = longEdgeRadi;
        shortEdgeRadius = shortEdgeRadi;
        DesignCondAcceptanceCriteria = designCondAcceptCrit;
    }

    /// <summary>
    /// Exchanges the two referenced variables through a temporary; both arguments must be
    /// assignable locations because they are passed by ref.
    /// </summary>
    private void SwapDoubles(ref double dbl1, ref double dbl2)
    {
        var temp = dbl1;
        dbl1 = dbl2;
        dbl2 = temp;
    }

    private void SwapLongs(ref long lng1, ref long lng2)
    {
        var temp = lng1;
        lng1 = lng2;
        lng2 = temp;
    }

    /// <summary>
    /// Replaces every semicolon with a colon, so "Deck;1" becomes "Deck:1"; a string without one is
    /// returned as the same instance. A null argument throws NullReferenceException. The method is
    /// static and internal, so IStiffenerBuckling uses it too.
    /// </summary>
    internal static string RemoveForbiddenCharacters(string name)
    {
        if (name.Contains(";")) return name.Replace(";", ":");
        return name;
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    public IPlanePlateBuckling()
    {
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    public IPlanePlateBuckling(IPlanePlateBuckling otherPlate)
    {
        // Copies every input that AddInputData sets, plus uProfile_b1, uProfile_b2 and F_tran0.
        // Result properties such as psi_x, the tableCase values, K_x or eta_act are not copied and
        // keep their defaults. A null otherPlate throws on this first access.
        panelName = otherPlate.panelName;
        loadId = otherPlate.loadId;

        BucklingOption = otherPlate.BucklingOption;

        isCurvedSingleField = otherPlate.isCurvedSingleField;

        t_p = otherPlate.t_p;
        a = otherPlate.a;
        b = otherPlate.b;
        s = otherPlate.s;
        alpha = otherPlate.alpha;
        d_a = otherPlate.d_a;
        d_b = otherPlate.d_b;
        ecce_a = otherPlate.ecce_a;
        ecce_b = otherPlate.ecce_b;
        R_hole = otherPlate.R_hole;
        openingInPsm = otherPlate.openingInPsm;
        SubPanelLocation = otherPlate.SubPanelLocation;
        shear_a = otherPlate.shear_a;
        shear_b = otherPlate.shear_b;
        StiffenedPanel = otherPlate.StiffenedPanel;
        AssessmentMethod = otherPlate.AssessmentMethod;
        StructureTypeForReductionFactor = otherPlate.StructureTypeForReductionFactor;
        IsTransFramedEppOfSingleSideBc = otherPlate.IsTransFramedEppOfSingleSideBc;
        NumberOfTrippingBrackets = otherPlate.NumberOfTrippingBrackets;
        StiffTypeLongEdge1 = otherPlate.StiffTypeLongEdge1;
        StiffTypeLongEdge2 = otherPlate.StiffTypeLongEdge2;
        ContinuousStiffLongEdge1 = otherPlate.ContinuousStiffLongEdge1;
        ContinuousStiffLongEdge2 = otherPlate.ContinuousStiffLongEdge2;
        t_w1 = otherPlate.t_w1;
        t_w2 = otherPlate.t_w2;
        E = otherPlate.E;
        nu = otherPlate.nu;
        R_eH_P = otherPlate.R_eH_P;
        boundary_long_edge1 = otherPlate.boundary_long_edge1;
        boundary_long_edge2 = otherPlate.boundary_long_edge2;
        boundary_short_edge1 = otherPlate.boundary_short_edge1;
        boundary_short_edge2 = otherPlate.boundary_short_edge2;
        sigma_x1 = otherPlate.sigma_x1;
        sigma_x2 = otherPlate.sigma_x2;
        sigma_y1 = otherPlate.sigma_y1;
        sigma_y2 = otherPlate.sigma_y2;
        tau = otherPlate.tau;
        Sfact = otherPlate.Sfact;
        eta_all = otherPlate.eta_all;
        longEdgeRadius = otherPlate.longEdgeRadius;
        shortEdgeRadius = otherPlate.shortEdgeRadius;
        DesignCondAcceptanceCriteria = otherPlate.DesignCondAcceptanceCriteria;
        uProfile_b1 = otherPlate.uProfile_b1;
        uProfile_b2 = otherPlate.uProfile_b2;
        F_tran0 = otherPlate.F_tran0;
    }
}
