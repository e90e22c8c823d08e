/*
 * Holds the inputs, intermediate values and results of a stiffener buckling check in
 * assembly-visible fields and properties. A caller runs Initialize first, which zeroes computed
 * values and sets defaults, and then the Add*InputData methods, which load geometry, material,
 * loads and neighbouring plate and edge data. Running Initialize afterwards would overwrite nu,
 * the boundary codes and the flags that AddMaterialInputData sets from the safety factor. Geometry
 * input also derives the areas and the aspect ratio, while the computed fields are left for other
 * code to fill.
 */
using System;
namespace GALDALOR.Nauticus.WpfBucklingWindows;

internal class IStiffenerBuckling
{
    /// <summary>
    /// Category codes for stiffCategory, which AddGeometricInputData copies from stiffCat without
    /// checking it against them.
    /// </summary>
    internal const long Longitudinal = 1L;

    internal const long Transverse = 2L;

    internal const long PrimSuppMemb = 3L;

    internal const long StiffOnPrimSuppMemb = 4L;

    internal long profileType;

    internal long stiffCategory;

    internal string bucklingMode;

    /// <summary>
    /// Mode codes; bucklingMode itself is a string, and AddGeometricInputData sets it to "2", the
    /// text of PlateInduced's value.
    /// </summary>
    internal const long StiffenerInduced = 1L;

    internal const long PlateInduced = 2L;

    /// <summary>
    /// End constraint codes for endConstraint, which AddGeometricInputData takes from stiffBound
    /// unchecked.
    /// </summary>
    internal const long Simply = 1L;

    internal const long SimplyFixed = 2L;

    internal const long FixedFixed = 3L;

    internal long endConstraint;

    internal bool exposed_local_loads;

    internal bool bulk_carrier_stiffener;

    internal bool isTransFramedEPPofSingleSideBC;

    internal double h_w;

    internal double b_f;

    internal double t_w;

    internal double t_f;

    internal double angleWebToPlPerp;

    internal double angleFlangeToWeb;

    internal double A_w;

    internal double A_f;

    internal double A_s;

    internal double l_stf;

    internal double l_tor;

    internal double P;

    internal double E;

    internal double spacPrev;

    internal double spacNext;

    internal double spacing;

    internal double t_p;

    internal double R_eH_stiff;

    internal double R_eH_plate;

    internal double y_w;

    internal double e_f;

    internal double l_eff;

    internal double b_eff;

    internal double Z;

    internal double I_P;

    internal double I_T;

    internal double I_w;

    internal double i;

    internal double I_minReq;

    internal double I_used;

    internal double C_x1;

    internal double C_x2;

    internal double w_0;

    internal double w_na;

    internal double w_1;

    internal double w;

    internal double epsilon;

    internal double sigma_warping;

    internal double sigma_b;

    internal double sigma_x;

    internal double R_eH;

    internal double sigma_a;

    internal double M_0;

    internal double M_1;

    internal double C_i;

    internal double F_E;

    internal double P_z;

    internal double c_f;

    internal double c_factor;

    internal double sigma_y1;

    internal double sigma_y2;

    internal double tau;

    internal double tau_1;

    internal double sigma_xl;

    internal double sigma_ET;

    internal double Sfact;

    internal double gamma_c;

    internal double eta_act;

    internal double alpha;

    internal double m1;

    internal double m2;

    internal long iterations;

    internal bool validState;

    internal double b_f_req;

    internal double t_f_req;

    internal double h_w_req;

    internal double t_w_req;

    internal double t_p_req;

    internal double eta_all;

    internal double Z_req;

    internal double nu;

    internal string stiffenerName;

    internal long boundary_long_edge1 { get; set; }

    internal long boundary_long_edge2 { get; set; }

    internal long boundary_short_edge1 { get; set; }

    internal long boundary_short_edge2 { get; set; }

    internal double longEdgeRadius { get; set; }

    internal double shortEdgeRadius { get; set; }

    internal bool isCurvedSingleField { get; set; }

    internal string loadId { get; set; }

    internal long profType_Prev { get; set; }

    internal long profType_Next { get; set; }

    internal double t_p_Prev { get; set; }

    internal double t_p_Next { get; set; }

    internal double t_w_Prev { get; set; }

    internal double t_w_Next { get; set; }

    internal double psi_x_plate_Prev { get; set; }

    internal double psi_x_plate_Next { get; set; }

    /// <summary>
    /// Starts at 1.0 from its initializer; none of the methods below, Initialize included, changes
    /// it.
    /// </summary>
    internal double psi = 1.0;

    internal double uProfile_b1 { get; set; }

    /// <summary>
    /// Initializes data fields of the stiffener to empty, zero, or sensible default values.
    /// </summary>
    internal void Initialize()
    {
        // Only computed values and flags are reset; geometry, material and load inputs such as
        // h_w, E, P and sigma_x keep their values.
        exposed_local_loads = false;
        bulk_carrier_stiffener = false;
        isTransFramedEPPofSingleSideBC = false;
        y_w = 0.0;
        e_f = 0.0;
        Z = 0.0;
        I_P = 0.0;
        I_T = 0.0;
        I_w = 0.0;
        i = 0.0;
        I_minReq = 0.0;
        I_used = 0.0;
        C_x1 = 0.0;
        C_x2 = 0.0;
        w_0 = 0.0;
        w_na = 0.0;
        w_1 = 0.0;
        w = 0.0;
        epsilon = 0.0;
        sigma_warping = 0.0;
        sigma_b = 0.0;
        R_eH = 0.0;
        sigma_a = 0.0;
        M_0 = 0.0;
        M_1 = 0.0;
        C_i = 0.0;
        F_E = 0.0;
        P_z = 0.0;
        c_f = 0.0;
        c_factor = 0.0;
        tau_1 = 0.0;
        sigma_xl = 0.0;
        sigma_ET = 0.0;
        gamma_c = 0.0;
        m1 = 0.0;
        m2 = 0.0;
        iterations = 0L;
        validState = true;
        // Required sizes start at -1.0, not at 0.0 like the other computed values.
        t_p_req = -1.0;
        b_f_req = -1.0;
        t_f_req = -1.0;
        h_w_req = -1.0;
        t_w_req = -1.0;
        Z_req = -1.0;
        // nu and the four boundary codes get defaults here, so calling Initialize after
        // AddMaterialInputData or AddCxInputData overwrites what those methods stored.
        eta_all = 1.0;
        nu = 0.3;
        boundary_short_edge1 = 1L;
        boundary_short_edge2 = 1L;
        boundary_long_edge1 = 1L;
        boundary_long_edge2 = 1L;
        stiffenerName = string.Empty;
    }

    internal void AddGeometricInputData(long profType, long stiffCat, long stiffBound, double hwebNet, double bflangeNet,
        double twebNet, double tflangeNet, double lstiff, double lplate, double ltor, double stiffSpacing,
        double spacingPrev, double spacingNext, double tplateNet, double webAngle, double flangeAngle)
    {
        // Plate length over spacing: lplate = 3200 and stiffSpacing = 800 give 4.0, while a zero
        // or negative spacing leaves the ratio at 1.0.
        var aspectRatio = 1.0;
        if (stiffSpacing > 0.0) aspectRatio = lplate / stiffSpacing;
        // Stored as the string "2", formatted with the invariant culture, rather than as a long.
        bucklingMode = 2L.ToString(System.Globalization.CultureInfo.InvariantCulture);
        profileType = profType;
        stiffCategory = stiffCat;
        h_w = hwebNet;
        b_f = bflangeNet;
        t_w = twebNet;
        t_f = tflangeNet;
        // Areas come from the net sizes: a 300 x 12 web and a 100 x 15 flange give A_w 3600, A_f
        // 1500 and A_s 5100.
        A_w = h_w * t_w;
        A_f = t_f * b_f;
        A_s = A_w + A_f;
        // lplate goes to l_stf and lstiff to l_eff, so the two lengths must be passed in this
        // parameter order.
        l_stf = lplate;
        l_tor = ltor;
        l_eff = lstiff;
        // Both neighbouring spacings default to the panel spacing and are replaced only by
        // positive arguments, so 0 or a negative value means stiffSpacing is used.
        spacPrev = stiffSpacing;
        spacNext = stiffSpacing;
        spacing = stiffSpacing;
        if (spacingPrev > 0.0) spacPrev = spacingPrev;
        if (spacingNext > 0.0) spacNext = spacingNext;
        t_p = tplateNet;
        alpha = aspectRatio;
        // A web angle within 1E-06 of zero becomes 1E-05, so angleWebToPlPerp comes out as
        // 89.99999 rather than exactly 90.0.
        if (Math.Abs(webAngle) < 1E-06) webAngle = 1E-05;
        angleWebToPlPerp = 90.0 - webAngle;
        angleFlangeToWeb = flangeAngle;
        endConstraint = stiffBound;
    }

    internal void AddMaterialInputData(double elasticEmodule, double stiffYieldReH, double plateYieldReH,
        double safetyFactorS, double crossContraction)
    {
        E = elasticEmodule;
        R_eH_stiff = stiffYieldReH;
        R_eH_plate = plateYieldReH;
        Sfact = safetyFactorS;
        // A safety factor within 0.001 of 1.15 sets bulk_carrier_stiffener; failing that, one near
        // 1.1 sets exposed_local_loads. Neither flag is cleared here, so a second call with
        // another factor keeps a flag set by the first unless Initialize runs in between.
        if (Math.Abs(Sfact - 1.15) < 0.001)
        {
            bulk_carrier_stiffener = true;
        }
        else if (Math.Abs(Sfact - 1.1) < 0.001)
        {
            exposed_local_loads = true;
        }

        nu = crossContraction;
    }

    internal void AddLoadInputData(double pressure, double sigmaX, double sigmaY1, double sigmaY2, double shearStress,
        string loadCaseId)
    {
        P = pressure;
        sigma_x = sigmaX;
        sigma_y1 = sigmaY1;
        sigma_y2 = sigmaY2;
        tau = shearStress;
        // Cleaned with the plate class's helper, so semicolons become colons and a null loadCaseId
        // throws.
        loadId = IPlanePlateBuckling.RemoveForbiddenCharacters(loadCaseId);
    }

    internal void AddCxInputData(long rotationBoundUpper, long rotationBoundLower, long rotationBoundLeft,
        long rotationBoundRight, double longEdgeRadi, double shortEdgeRadi, long profTypePrev, long profTypeNext,
        double plateThkPrev, double plateThkNext, double webThickPrev, double webThickNext, double platePsiPrev,
        double platePsiNext)
    {
        // Stores the edge codes, radii and previous and next plate, web and psi data as given,
        // with no checks; the psi field is not touched.
        boundary_long_edge1 = rotationBoundUpper;
        boundary_long_edge2 = rotationBoundLower;
        boundary_short_edge1 = rotationBoundLeft;
        boundary_short_edge2 = rotationBoundRight;
        longEdgeRadius = longEdgeRadi;
        shortEdgeRadius = shortEdgeRadi;
        profType_Prev = profTypePrev;
        profType_Next = profTypeNext;
        t_p_Prev = plateThkPrev;
        t_p_Next = plateThkNext;
        t_w_Prev = webThickPrev;
        t_w_Next = webThickNext;
        psi_x_plate_Prev = platePsiPrev;
        psi_x_plate_Next = platePsiNext;
    }
}
