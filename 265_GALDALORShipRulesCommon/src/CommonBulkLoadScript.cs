/*
 * Builds a JavaScript-like load function, as one text block, that an FE model evaluates point by
 * point to get the pressure or shear traction from dry or liquefied bulk cargo on a hold boundary.
 * The one public method reads cargo data from the compartment load record, hold and hatch geometry
 * from the parent load-condition object, and centre of gravity and accelerations from its caller.
 * Values that are fixed for the compartment are written as constant assignments. Terms that depend
 * on position (x, y, z, nz, topOfCompartment) are left as script expressions that the evaluator
 * fills in. Under CSR, the heading factor is either written as a constant or taken from the
 * sea-pressure helper given at construction, and normal-pressure calls also log a summary of their
 * inputs.
 */
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using System;
using System.Linq;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Keeps only the two collaborators set in the constructor and no state per compartment, so one
    /// instance can produce scripts for any number of compartment loads.
    /// </summary>
    public class CommonBulkLoadScript
    {
        //########################################################################
        //###################### Definition of attributes ########################
        //########################################################################
        #region attributes
        protected FEMCommands_LoadConditions FemLoadCondParent { get; set; }
        /// <summary>
        /// Consulted only when CSR rules apply and fBeta is negative; it then writes script that
        /// computes f_Beta.
        /// </summary>
        protected CommonSeaPressureScript SeaPressureClass { get; set; }
        #endregion attributes

        /// <summary>
        /// Chooses what the generated function returns: normal pressure, shear on sloped plating,
        /// or shear along the inner bottom in x or in y.
        /// </summary>
        public enum LoadDirectionEnum
        {
            NormalPressure = 0,
            VerticalTraction = 1,
            LongitudinalTraction = 2,
            TransverseTraction = 3
        }

        public CommonBulkLoadScript(FEMCommands_LoadConditions loadCondParent, CommonSeaPressureScript seaPressureClass)
        {
            FemLoadCondParent = loadCondParent;
            SeaPressureClass = seaPressureClass;
        }

        /// <summary>
        /// Returns the full script text, built by plain string concatenation. Every number is
        /// formatted with the invariant culture, so the decimal separator is a point whatever the
        /// machine locale. A negative fBeta means f_Beta is computed inside the script rather than
        /// fixed. csrRuleVersion selects which K_c formula is written.
        /// </summary>
        public string GetScriptForBulkCompartmentLoad(HSRLoadCaseEnum loadCase, HSRLoadScenarioEnum loadScenarioHsr, Ship shipHullModel,
            CCompartment csisComp, CCompLoad csisCompLoad, CLoadCondition loadingCondition, FEMCommands_LoadConditions loadCondCommand
                , bool isForFatigue, LoadDirectionEnum loadDirection
                , double xCogInMeter, double yCogInMeter, double zCogInMeter
                , double axRule, double ayRule, double azRule, double fBeta = 0, int csrRuleVersion = 0)
        {
            string jsScript = "";

            // Origin of x coordinate system used after the Load type script is moved into the Load Case script.
            string xOrigoOffset = "x";
            // XGlobalToXmlInMeter(0) gives where global x = 0 lies in the coordinates the script
            // is evaluated in. When that origin is non-zero, every x in the script becomes an
            // offset expression; for example, an origin at 12.5 gives "(x - 12.5 m)". The 1e-6
            // tolerance treats round-off as no shift.
            double xOrigo = loadCondCommand.XGlobalToXmlInMeter(0.0);
            if (Math.Abs(xOrigo) > 1e-6)
            {
                xOrigoOffset = "(x - "
                    + xOrigo.ToString(System.Globalization.CultureInfo.InvariantCulture)
                    + " m)";
            }

            // Origin of y coordinate system used after the Load type script is moved into the Load Case script.
            string yOrigoOffset = "y";
            // Same origin handling as for x, applied to the transverse coordinate used in the a_y
            // term.
            double yOrigo = loadCondCommand.YGlobalToXmlInMeter(0.0);
            if (Math.Abs(yOrigo) > 1e-6)
            {
                yOrigoOffset = "(y - "
                    + yOrigo.ToString(System.Globalization.CultureInfo.InvariantCulture)
                    + " m)";
            }

            // Origin of z coordinate system used after the Load type script is moved into the Load Case script.
            string zOrigoOffset = "z";
            // Same origin handling for z, used in every height difference against the cargo
            // surface z_c.
            double zOrigo = loadCondCommand.ZGlobalToXmlInMeter(0.0);
            if (Math.Abs(zOrigo) > 1e-6)
            {
                zOrigoOffset = "(z - "
                    + zOrigo.ToString(System.Globalization.CultureInfo.InvariantCulture)
                    + " m)";
            }

            // The HSR scenario is passed on unchanged as a CSR scenario (same stored number).
            CSRHLoadScenarioEnum loadScenario = (CSRHLoadScenarioEnum)loadScenarioHsr;

            // The angle of repose is in degrees. The type code is compared with CompLoadTypeEnum
            // values throughout. The dynamic flag only decides whether centre of gravity and
            // accelerations are logged.
            double floAngleOfRepose = FEMCommands_LoadConditions.GetCSISCompartmentLoadAngleOfRepose(csisCompLoad);
            int typeCsisCompLoad = FEMCommands_LoadConditions.GetCSISCompartmentLoadType(csisCompLoad);
            bool isDynamicCompLoad = FEMCommands_LoadConditions.GetCSISLoadConditionIsDynamic(csisCompLoad.CLoadCondition);
            
            // From CCompLoadAttr:
            HsrFillingHeightCalcEnum fillingHeightType = HsrFillingHeightCalcEnum.NhDefault;
            double floadFillingHeightTopOfHatch = 0;
            // Only the first attribute row is read. With no rows, or with null fields, the mode
            // stays NhDefault and the specified height stays 0. The specified height is divided by
            // 1000 further down, so it is held in millimetres.
            CCompLoadAttr[] compLoadAttr = csisCompLoad.GetCCompLoadAttrRows();
            if (compLoadAttr != null && compLoadAttr.Length > 0)
            {
                if (!compLoadAttr[0].IsmPressureTypeNull())
                    fillingHeightType = (HsrFillingHeightCalcEnum)compLoadAttr[0].mPressureType;
                if (!compLoadAttr[0].IsmFillingHeightTopOfHatchNull())
                    floadFillingHeightTopOfHatch = compLoadAttr[0].mFillingHeightTopOfHatch;
            }
            
            // Under CSR, every dynamic term in the script is prefixed with f_Beta.
            bool isCSR = shipHullModel.ApplicableRules.IsCSR;

            jsScript += "// Dry cargo bulk pressure function, according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 [3] and CSR BC&OT Pt.1 Ch.4 Sec.6 [2.3]: \n";

            #region Written in load type script, but substitutes are made if value is fixed. Can have to be moved into load type script if value is modified in GUI comparison later.


            // Only the three liquefied types get a tag line; it is a script comment and does not
            // change the result.
            if (typeCsisCompLoad == (int)CompLoadTypeEnum.BCLIQ1)
                jsScript += "//    BCLIQ, Cat1\n";
            else if (typeCsisCompLoad == (int)CompLoadTypeEnum.BCLIQ2)
                jsScript += "//    BCLIQ, Cat2\n";
            else if (typeCsisCompLoad == (int)CompLoadTypeEnum.BCLIQ2_R)
                jsScript += "//    BCLIQ, Cat2R\n";

            jsScript += "// Gravity acceleration according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 1 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 1:\n";
            // Written as a fixed script variable, so the script does not rely on any gravity
            // constant in the evaluator.
            jsScript += "g = 9.81 m/s2;\n";

            var cargoMass = FEMCommands_LoadConditions.GetCSISCompartmentLoadBulkCargoMass(csisCompLoad);
            var density = FEMCommands_LoadConditions.GetCSISCompartmentLoadDensity(csisCompLoad);

            jsScript += "// Dry bulk cargo mass and density according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 [3.3.3] and CSR BC&OT Pt.1 Ch.4 Sec.6 [2.3.3]:\n";
            jsScript += "rho_c = " + Convert.ToDouble(density).ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " tonne/m3;\n";
            jsScript += "M = " + Convert.ToDouble(cargoMass).ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " tonne;\n";

            jsScript += "// Bulk cargo pressure coefficients:\n";
            jsScript += "// Angle of response in degrees (30 in general, 35 for iron ore, 25 for cement):\n";
            // Written in degrees; the script converts it to radians wherever it takes a sine or a
            // tangent.
            jsScript += "angleOfRepose = " + floAngleOfRepose.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + ";\n";

            // K_c is written only for the two directions that use it; the horizontal shear
            // branches use h_c and never K_c.
            if (loadDirection == LoadDirectionEnum.NormalPressure || loadDirection == LoadDirectionEnum.VerticalTraction)
            {
                jsScript += "// Angle between plate and horizontal plane:\n";
                // Treats nz as the cosine of the angle between the plate and the horizontal; nz =
                // 1 gives 0 degrees and a vertical plate gives 90 degrees.
                jsScript += "alphaRad = Math.acos(nz);\n";
                jsScript += "alphaDeg = alphaRad*180.0/Math.PI;\n";
                // Older rule versions use a single formula up to 91 degrees and zero above it.
                // With repose 30, a horizontal plate gives K_c = 1 and a vertical plate gives 0 +
                // (1 - 0.5) * 1 = 0.5.
                if (csrRuleVersion < 202301)
                {
                    jsScript += "if (alphaDeg <= 91.0)\n";
                    jsScript += "   K_c = Math.pow(Math.cos(alphaRad), 2) + (1.0 - Math.sin(angleOfRepose/180.0*Math.PI))*Math.pow(Math.sin(alphaRad),2);\n";
                    jsScript += "else\n";
                    jsScript += "   K_c = 0.0;\n";
                }
                else
                {
                    // The newer formula is piecewise in alpha: zero once alpha plus the repose
                    // angle reaches 180, the full formula up to 90, only the sin² term up to 120,
                    // then a linear fall to zero at 180 minus the repose angle. With repose 30,
                    // both expressions give 0.375 at 120 degrees, so K_c has no jump there. The
                    // half-degree margins stop round-off on boundary angles from switching branch.
                    jsScript += "if (alphaDeg + angleOfRepose >= 180.5)\n";
                    jsScript += "   K_c = 0.0;\n";
                    jsScript += "else if (alphaDeg <= 90.5)\n";
                    jsScript += "   K_c = Math.pow(Math.cos(alphaRad), 2) + (1.0 - Math.sin(angleOfRepose/180.0*Math.PI))*Math.pow(Math.sin(alphaRad),2);\n";
                    jsScript += "else if (alphaDeg <= 120.5)\n";
                    jsScript += "   K_c = (1.0 - Math.sin(angleOfRepose/180.0*Math.PI)) * Math.pow(Math.sin(alphaRad), 2.0);\n";
                    jsScript += "else\n";
                    jsScript += "   K_c = 0.75 * (1.0 - Math.sin(angleOfRepose/180.0*Math.PI)) * (1 - (alphaDeg - 120.0) / (60.0 - angleOfRepose));\n";
                }
            }
            #endregion Written in load type script, but substitutes are made if value is fixed. Can have to be moved into load type script if value is modified in GUI comparison later.

            jsScript += "// Dry bulk cargo hold geometry constants according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 Symbols and CSR BC&OT Pt.1 Ch.4 Sec.6 Symbols:\n";
            GALDALOR.Nauticus.Hull.Model.CompartmentData holdAndHatch;
            FEMCommands_Compartments compCmds = FemLoadCondParent.CompCmd;
            FEMCommands_LoadConditions.CrossSectionHoldDimensionClass crossSectionHoldDimension;
            // Fills hold and hatch geometry from the parent's compartment commands. Cross-section
            // values come in millimetres and are divided by 1000, while holdAndHatch values are
            // used as metres. ok only guards the full-hold calculation; breadth and inner-bottom
            // height are read whatever its value.
            bool ok = FemLoadCondParent.CalculateBulkHoldDimensions(compCmds, out holdAndHatch, out crossSectionHoldDimension);
            // Uses the mean hold breadth. It is the divisor for h_0 and the quarter-breadth limit
            // in the sloping-surface formula.
            double breadhOfHolds = crossSectionHoldDimension.bHoldMean / 1000;
            jsScript += "B_h = " + breadhOfHolds.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";

            double lengthOfHolds = holdAndHatch.Length;
            double lengthOfHatch = holdAndHatch.LengthOfHatch;
            double breadthOfHatch = holdAndHatch.BreadthOfHatch;

            double zDeckHatch = crossSectionHoldDimension.zDeckHatch / 1000.0;
            double topOfHatch = holdAndHatch.TopOfHatch;
            // Volume of the hatch above the deck-at-hatch level; for example, a 15 m by 12 m hatch
            // whose top is 2 m above that level gives 360 m3.
            double hatchVolume = lengthOfHatch * breadthOfHatch * (topOfHatch - zDeckHatch);
            // These defaults of zero stay in force when ok is false, so a full hold then gets h_c
            // = 0.
            double h_cl = 0;
            double hotlFilledLowerPart = 0;   // Without hatch volume.
            double hcfullFilledNewLower = 0;  // With hatch volume.
            double h_clLowerPart = 0;
            double h_HPU = 0;

            if (typeCsisCompLoad == (int)CompLoadTypeEnum.Bulk)
            {
                if (ok)
                {
                    // For a full hold, h_HPU runs from the inner bottom at the centreline up to
                    // the underside of the topside tank. S_0 = q1 + q2 is the section area between
                    // that level and the deck at the hatch, worked out from the topside tank
                    // corner coordinates. Adding hatch volume per hold length and dividing by B_h
                    // gives h_0. For example, with YTS values 10 and 6, ZTS values 25 and 19, and
                    // the deck at 25: q1 = 24 and q2 = 72, so S_0 = 96. A 360 m3 hatch over a 30 m
                    // hold adds 12, giving 108, and 108 / 27 m gives h_0 = 4 m.
                    h_HPU = (crossSectionHoldDimension.ZTopsideBottom - crossSectionHoldDimension.InnerBottomHeightCL) / 1000;
                    double ZTS = crossSectionHoldDimension.ZTopsideTop / 1000.0;
                    double ZTINew = crossSectionHoldDimension.ZTopsideBottom / 1000.0;
                    double smallYTS = crossSectionHoldDimension.YTopsideTop / 1000.0;
                    double bigYTS = crossSectionHoldDimension.YTopsideBottom / 1000.0;
                    double q1 = (bigYTS - smallYTS) * (ZTS - ZTINew);
                    double q2 = 2 * smallYTS * (zDeckHatch - ZTINew);
                    hotlFilledLowerPart = q1 + q2;
                    hcfullFilledNewLower = (hotlFilledLowerPart + (hatchVolume / lengthOfHolds)) / breadhOfHolds;
                    h_cl = h_HPU + hcfullFilledNewLower;
                }

            }
            else
            {
                double fillingHeightBasedOnCargoMass = 0;
                // Other types get a filling height derived from the cargo mass, returned in
                // millimetres through the ref argument. It starts at 0, so if nothing is set h_cl
                // stays 0.
                FemLoadCondParent.PrescriptiveLoadCommand.CalculateHeavyBulkLoadFillingHeight(csisCompLoad, ref fillingHeightBasedOnCargoMass);
                h_cl = fillingHeightBasedOnCargoMass / 1000;
            }
            // Inner-bottom height at the centreline, in metres. Every branch that writes h_DB uses
            // this value.
            h_clLowerPart = crossSectionHoldDimension.InnerBottomHeightCL / 1000;

            // Defines the cargo surface before h_c is finalised. In the specified mode, the user
            // height minus h_DB is written as h_c for Bulk and as h_c_cl for the other types. In
            // the default mode, Bulk gets the full-hold derivation as comments only, and the other
            // types get the mass-based h_c_cl. In the topOfCompartment mode this block is skipped.
            if (fillingHeightType != HsrFillingHeightCalcEnum.GenieCalc)
            {
                if (fillingHeightType == HsrFillingHeightCalcEnum.Specified)
                {
                    jsScript += "// Definition of the specified filling height for upper surface of dry bulk cargo for fully or partially filled holds according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 [3.3.2] and CSR BC&OT Pt.1 Ch.4 Sec.6 [2.3.2]:\n";
                    double fillingHeightTopOfHatch = floadFillingHeightTopOfHatch / 1000;
                    jsScript += "h_DB = " + h_clLowerPart.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
                    if (typeCsisCompLoad == (int)CompLoadTypeEnum.Bulk)
                        jsScript += "h_c = " + fillingHeightTopOfHatch.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m - h_DB;\n";
                    else
                        jsScript += "h_c_cl = " + fillingHeightTopOfHatch.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m - h_DB;\n";
                }
                else if (typeCsisCompLoad == (int)CompLoadTypeEnum.Bulk)
                {
                    jsScript += "// Definition of the upper surface of dry bulk cargo for full cargo holds according to  MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 [3.3.1] and CSR BC&OT Pt.1 Ch.4 Sec.6 [2.3.1]:\n";
                    // These lines are script comments only and do not affect evaluation. The value
                    // they document is written as h_c in the second pass below.
                    jsScript += "// L_h = " + lengthOfHolds.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
                    jsScript += "// V_HC = " + hatchVolume.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m3;\n";

                    jsScript += "// S_0 = " + hotlFilledLowerPart.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m2;\n";
                    jsScript += "// S_a = S_0 + V_HC / L_h = " + hotlFilledLowerPart.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m2;\n";
                    jsScript += "// h_0 = S_a / B_h = " + hcfullFilledNewLower.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";

                    jsScript += "// h_HPU = " + h_HPU.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
                    jsScript += "// h_c = h_HPU + h_0;\n";
                }
                else
                {
                    jsScript += "// Definition of the upper surface of dry bulk cargo for partially filled holds according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 [3.3.2] and CSR BC&OT Pt.1 Ch.4 Sec.6 [2.3.2]:\n";
                    jsScript += "h_DB = " + h_clLowerPart.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
                    jsScript += "h_c_cl = " + h_cl.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m - h_DB;\n";
                }
            }

            // Second pass that writes h_c. The topOfCompartment mode takes the surface from the
            // evaluating context. Default-mode Bulk writes the precomputed h_cl, and Bulk in the
            // specified mode already has h_c. Partial and liquefied types slope the surface down
            // outside the central half breadth. For example, with B_h 24 m, |y| = 10 m and repose
            // 30, the drop is 4 * tan 15° ≈ 1.07 m.
            if (fillingHeightType == HsrFillingHeightCalcEnum.GenieCalc)
            {
                jsScript += "h_DB = " + h_clLowerPart.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
                jsScript += "h_c = topOfCompartment - h_DB;\n";
            }
            else if (typeCsisCompLoad == (int)CompLoadTypeEnum.Bulk && fillingHeightType != HsrFillingHeightCalcEnum.Specified)
            {
                jsScript += "h_c = " + h_cl.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
            }
            else if (typeCsisCompLoad == (int)CompLoadTypeEnum.HeavyBulk ||
                typeCsisCompLoad == (int)CompLoadTypeEnum.BCLIQ2 ||
                typeCsisCompLoad == (int)CompLoadTypeEnum.BCLIQ1 ||
                typeCsisCompLoad == (int)CompLoadTypeEnum.BCLIQ2_R)
            {
                jsScript += "if(Math.abs(y) <= B_h / 4.0)\n";
                jsScript += "   h_c = h_c_cl;\n";
                jsScript += "else\n";
                jsScript += "    h_c = h_c_cl - (Math.abs(y) - B_h / 4.0) * Math.tan(angleOfRepose/2.0 * Math.PI/180.0);\n";
            }

            // Writes h_DB for the default-mode Bulk path, which has not set it yet; z_c below
            // cannot be evaluated without it.
            if (fillingHeightType != HsrFillingHeightCalcEnum.Specified &&
                fillingHeightType != HsrFillingHeightCalcEnum.GenieCalc &&
                typeCsisCompLoad != (int)CompLoadTypeEnum.HeavyBulk &&
                typeCsisCompLoad != (int)CompLoadTypeEnum.BCLIQ2 &&
                typeCsisCompLoad != (int)CompLoadTypeEnum.BCLIQ1 &&
                typeCsisCompLoad != (int)CompLoadTypeEnum.BCLIQ2_R)
            {
                jsScript += "h_DB = " + h_clLowerPart.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
            }

            // Cargo surface height; for example, h_DB 2 m plus h_c 20 m gives z_c = 22 m.
            jsScript += "z_c = h_DB + h_c;\n";

            string fBetaOnStaticPressTerm = "";
            // Outside CSR, f_Beta is neither defined nor referenced, because the prefix stays
            // empty. The default fBeta of 0 takes the constant branch and writes f_Beta = 0.0.
            if (isCSR)
            {
                fBetaOnStaticPressTerm = "f_Beta * ";
                if (fBeta >= 0.0)
                {
                    jsScript += "// Heading correction factor according to CSR Bc&Ot Pt.1 Ch.4 Sec.4 Symbols:\n";
                    jsScript += "f_Beta = " + fBeta.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + ";\n";
                }
                else
                {
                    // The fBeta script is moved from the Load type script to the Load case script
                    jsScript += SeaPressureClass.GetScriptForHeadingCorrectionFactorFBeta(loadCase, loadScenario, isForFatigue);
                }
            }

            jsScript += "// Dry cargo factor according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 Symbols and CSR BC&OT Pt.1 Ch.4 Sec.6 Symbols:\n";
            // Fatigue cases halve the vertical dynamic term only; the 0.25 weights on the
            // horizontal terms are unchanged.
            if (!isForFatigue)
                jsScript += "f_dc = 1.0;\n";
            else
                jsScript += "f_dc = 0.5;\n";
            jsScript += "// Centre of gravity of the fully filled cargo hold according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 Symbols and CSR BC&OT Pt.1 Ch.4 Sec.6 Symbols:\n";

            // The centre of gravity is written as constants; the dynamic pressure uses it as the
            // lever-arm reference for a_x and a_y.
            double x_g = xCogInMeter;
            double y_g = yCogInMeter;
            double z_g = zCogInMeter;

            jsScript += "x_g = " + x_g.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
            jsScript += "y_g = " + y_g.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
            jsScript += "z_g = " + z_g.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";

            jsScript += "// Accelerations in CoG as defined in MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.2 [3.2] and CSR BC&OT Pt.1 Ch.4 Sec.3 [3.2]:\n";
            jsScript += "a_x = " + axRule.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m/s2;\n";
            jsScript += "a_y = " + ayRule.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m/s2;\n";
            jsScript += "a_z = " + azRule.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m/s2;\n";


            if (loadDirection == LoadDirectionEnum.NormalPressure)
            {
                jsScript += "// Static pressure according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 [3.4.2] and CSR BC&OT Pt.1 Ch.4 Sec.6 [2.4.2]:\n";
                // Static pressure grows with depth below z_c and is clipped at zero above it. For
                // example, with rho_c 1.0, K_c 1, z_c 22 m and a point at z = 12 m with no offset:
                // 1.0 * 9.81 * 10 = 98.1 kN/m2.
                jsScript += "P_bs = Math.max(0.0 kN/m2, rho_c * g * K_c * (z_c - " + zOrigoOffset + "));\n";
                jsScript += "// Dynamic pressure according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 [3.4.3] and CSR BC&OT Pt.1 Ch.4 Sec.6 [2.4.3]:\n";
                // The dynamic term is zero for points above the cargo surface. Below it,
                // horizontal accelerations act on the distance from the centre of gravity with a
                // weight of 0.25, and the vertical acceleration acts on depth with f_dc and K_c.
                jsScript += "if (" + zOrigoOffset + " > z_c)\n";
                jsScript += "   P_bd = 0.0 kN/m2;\n";
                jsScript += "else\n";
                jsScript += "   P_bd = " + fBetaOnStaticPressTerm + "rho_c * (0.25 * a_x * (x_g - " + xOrigoOffset + ") + 0.25 * a_y * (y_g - " + yOrigoOffset + ") + f_dc * K_c * a_z * (z_c - " + zOrigoOffset + "));\n";

                jsScript += "// Total pressure according to  MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 [3.4.1] and CSR BC&OT Pt.1 Ch.4 Sec.6[2.4.1]:\n";
                jsScript += "P = P_bs + P_bd;\n";
            }
            else if (loadDirection == LoadDirectionEnum.VerticalTraction)
            {
                jsScript += "// Static shear load on the hopper tank and lower stool plating according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 [3.5.2] and CSR BC&OT Pt.1 Ch.4 Sec.6 [2.5.2]:\n";
                // Only sloped plates get shear: nz between 0.01 and 0.99 excludes near-vertical
                // and near-horizontal plates, where the tangent in the divisor tends to infinity
                // or to zero.
                jsScript += "if (nz > 0.01 && nz < 0.99)\n";
                jsScript += "   P_bs_s = rho_c * g * (1 - K_c) *(z_c - " + zOrigoOffset + ")/ (Math.tan(alphaRad));\n";
                jsScript += "else\n";
                jsScript += "   P_bs_s = 0.0 kN/m2;\n";
                jsScript += "// Dynamic shear load on the hopper tank and lower stool plating according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 [3.5.3] and CSR BC&OT Pt.1 Ch.4 Sec.6 [2.5.3]:\n";
                jsScript += "if (nz > 0.01 && nz < 0.99)\n";
                jsScript += "   P_bs_d = " + fBetaOnStaticPressTerm + "rho_c * a_z * (1 - K_c) *(z_c - " + zOrigoOffset + ")/ (Math.tan(alphaRad));\n";
                jsScript += "else\n";
                jsScript += "   P_bs_d = 0.0 kN/m2;\n";
                jsScript += "// Total shear load on the hopper tank and lower stool plating according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 [3.5.1] and CSR BC&OT Pt.1 Ch.4 Sec.6 [2.5.1]:\n";
                jsScript += "P = P_bs_s + P_bs_d;\n";
            }
            else if (loadDirection == LoadDirectionEnum.LongitudinalTraction)
            {
                jsScript += "// Dynamic shear load along the inner bottom plating for FE analyses according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 [3.5.4] and CSR BC&OT Pt.1 Ch.4 Sec.6 [2.5.4]:\n";
                // Only the near-horizontal inner bottom (nz > 0.99) gets this shear. It is
                // proportional to cargo height and a_x, and its sign follows -0.75 * a_x.
                jsScript += "if (nz > 0.99)\n";
                jsScript += "   P_bs_dx = -0.75 * " + fBetaOnStaticPressTerm + "rho_c * a_x * h_c;\n";
                jsScript += "else\n";
                jsScript += "   P_bs_dx = 0.0 kN/m2;\n";
                jsScript += "// Total shear load along the inner bottom plating for FE analyses according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 [3.5.1] and CSR BC&OT Pt.1 Ch.4 Sec.6 [2.5.1]:\n";
                jsScript += "P = P_bs_dx;\n";
            }
            else if (loadDirection == LoadDirectionEnum.TransverseTraction)
            {
                jsScript += "// Dynamic shear load along the inner bottom plating for FE analyses according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 [3.5.4] and CSR BC&OT Pt.1 Ch.4 Sec.6 [2.5.4]:\n";
                // Same rule as the longitudinal case, driven by a_y instead of a_x.
                jsScript += "if (nz > 0.99)\n";
                jsScript += "   P_bs_dy = -0.75 * " + fBetaOnStaticPressTerm + "rho_c * a_y * h_c;\n";
                jsScript += "else\n";
                jsScript += "   P_bs_dy = 0.0 kN/m2;\n";
                jsScript += "// Total shear load along the inner bottom plating for FE analyses according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 [3.5.1] and CSR BC&OT Pt.1 Ch.4 Sec.6 [2.5.1]:\n";
                jsScript += "P = P_bs_dy;\n";
            }
            else
            {
                jsScript += "P = 0.0 kN/m2;\n";
            }

            // Negative normal pressure and negative sloped-plate shear are returned as zero. The
            // horizontal shear results keep their sign, since the sign carries the direction.
            if (loadDirection == LoadDirectionEnum.NormalPressure || loadDirection == LoadDirectionEnum.VerticalTraction)
            {
                jsScript += "if (0.0 kN/m2 > P)\n";
                jsScript += "   return 0.0 kN/m2;\n";
                jsScript += "else\n";
                jsScript += "   return P;\n";
            }
            else
            {
                jsScript += "return P;\n";

            }

            // Logging runs only on normal-pressure calls, so traction calls for the same
            // compartment add no further log entries.
            if (loadDirection == LoadDirectionEnum.NormalPressure)
            {
                FemLoadCondParent.LogFileNewLine(2);
                FemLoadCondParent.LogFileHeader2("Compartment load", 1);
                FemLoadCondParent.LogFileText("Compartment", csisComp.mName, "", 0);

                // Any type code not matched below is logged as "Unknown".
                string typeText = "Unknown";
                if (typeCsisCompLoad == (int)CompLoadTypeEnum.Bulk)
                    typeText = "Dry bulk cargo (cargo hold fully filled)";
                else if (typeCsisCompLoad == (int)CompLoadTypeEnum.HeavyBulk)
                    typeText = "Dry bulk cargo (cargo hold partially filled)";
                else if (typeCsisCompLoad == (int)CompLoadTypeEnum.BCLIQ1)
                    typeText = "Liquefied bulk cargo";
                else if (typeCsisCompLoad == (int)CompLoadTypeEnum.BCLIQ2)
                    typeText = "Liquefied bulk cargo";
                else if (typeCsisCompLoad == (int)CompLoadTypeEnum.BCLIQ2_R)
                    typeText = "Liquefied bulk cargo";
                FemLoadCondParent.LogFileText("Load type", typeText, "", 0);

                FemLoadCondParent.LogFileDouble("Top of hatch", topOfHatch, "m", 3, 0);
                FemLoadCondParent.LogFileDouble("Breadth of hatch", breadthOfHatch, "m", 3, 0);
                FemLoadCondParent.LogFileDouble("Length of hatch", lengthOfHatch, "m", 3, 0);
                FemLoadCondParent.LogFileDouble("Bulk cargo mass", cargoMass, "t", 1, 0);
                FemLoadCondParent.LogFileDouble("Angle of repose", floAngleOfRepose, "deg", 1, 0);

                // Centre of gravity and accelerations are logged only for dynamic load conditions.
                // The label says whether the centre of gravity is that of the cargo volume or of
                // the whole compartment.
                if (isDynamicCompLoad)
                {
                    if (typeCsisCompLoad == (int)CompLoadTypeEnum.HeavyBulk ||
                        typeCsisCompLoad == (int)CompLoadTypeEnum.BCLIQ1 ||
                        typeCsisCompLoad == (int)CompLoadTypeEnum.BCLIQ2 ||
                        typeCsisCompLoad == (int)CompLoadTypeEnum.BCLIQ2_R)
                        FemLoadCondParent.LogFileText("Cargo volume centre of gravity", "", "", 0);
                    else
                        FemLoadCondParent.LogFileText("Compartment centre of gravity", "", "", 0);


                    // Longitudinal position is logged as a frame number, converted by mToFrameNo,
                    // while Y and Z stay in metres.
                    FemLoadCondParent.LogFileText("   COG X", FemLoadCondParent.mToFrameNo(xCogInMeter), "", 0);
                    FemLoadCondParent.LogFileDouble("   COG Y", yCogInMeter, "m", 3, 0);
                    FemLoadCondParent.LogFileDouble("   COG Z", zCogInMeter, "m", 3, 0);

                    if (typeCsisCompLoad == (int)CompLoadTypeEnum.HeavyBulk ||
                        typeCsisCompLoad == (int)CompLoadTypeEnum.BCLIQ1 ||
                        typeCsisCompLoad == (int)CompLoadTypeEnum.BCLIQ2 ||
                        typeCsisCompLoad == (int)CompLoadTypeEnum.BCLIQ2_R)
                        FemLoadCondParent.LogFileText("Accelerations in COG of cargo volume", "", "", 0);
                    else
                        FemLoadCondParent.LogFileText("Accelerations in COG of compartment", "", "", 0);

                    FemLoadCondParent.LogFileDouble("   ax", axRule, "m/s^2", 4, 0);
                    FemLoadCondParent.LogFileDouble("   ay", ayRule, "m/s^2", 4, 0);
                    FemLoadCondParent.LogFileDouble("   az", azRule, "m/s^2", 4, 0);
                }
            }

            return jsScript;
        }
    }
}
