/*
 * Computes bending stiffness properties of a layered laminate section and applies them per ply. A
 * panel with a core and laminate on each side uses GetIcorr and SetStrainAndStress. A stringer
 * beam built from pad, skin, web, bonding and capping tables uses
 * RefreshRuYachtPt3Ch5Sect6BeamProperties, GetIcorrBeam, GetGAWebsVertical and
 * SetShearStrainWebsVertical. fillValuelist turns table rows into arrays of modulus-scaled
 * stiffness, area, thickness and centroid position, so each section calculation can stack layers,
 * find the modulus-weighted neutral axis and sum a parallel-axis second moment. The results are
 * written back onto the layer rows as PlyStrain and PlyStress, and into the mRuYacht_* fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using System.Windows;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using System.Windows.Media.Converters;
using System.Linq.Expressions;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    public partial class RulesData : GenericDataBaseModel
    {

        #region Layer Methods
        /// <summary>
        /// Each value array is [E/e_mean (times width), t·width·E/e_mean, thickness t, centroid z],
        /// so the returned Icorr is a second moment with every layer turned into e_mean material.
        /// The out lists hold each layer's outer-face distance from the neutral axis n, indexed
        /// like OuterLayerTable and InnerLayerTable, and SetStrainAndStress checks those counts.
        /// </summary>
        private double GetIcorr( bool isLongitudinal, double e_mean, out double n, out List<double> outer_eineutral, out List<double> inner_eineutral)
        {
            var icorr = 0.0;
            var innerLayerList = new List<double[]>();
            var outerLayerList = new List<double[]>();

            inner_eineutral = new();
            outer_eineutral = new();

            // A core is used only when CoreLayerTable has exactly one row. With no rows or several
            // rows the core thickness is taken as 0, so the two laminates touch at z = 0.
            var core = (this.CoreLayerTable.Count == 1) ? this.CoreLayerTable[0] : null;


            // fillValuelist reads tablenames by running row position, so each row needs one name,
            // added in the same order as the lists.
            var lists = new List<List<PlyLayer>>();
            var tablenames = new List<string>();
            lists.Add(OuterLayerTable.ToList());

            foreach (var itemLayer in OuterLayerTable)
            {
                tablenames.Add("OuterLayerTable");
            }

            fillValuelist(isLongitudinal, false, e_mean, lists, tablenames, out outerLayerList);

            // Walks backwards because the last OuterLayerTable row is the one against the core,
            // and each earlier row sits further out on top of it. Example: core 20, two rows of t
            // = 2. Row 1 gets z = 10 + 1 = 11, and row 0 gets z = 11 + 1 + 1 = 13.
            for (int cnt = outerLayerList.Count - 1; cnt >= 0; cnt--)
            {
                var valueEntry = outerLayerList[cnt];
                if (cnt == outerLayerList.Count - 1) // Letzte Element, first from outside
                {
                    valueEntry[3] = ((core != null) ? core.CoreThickness : 0.0) / 2.0 + (valueEntry[2] / 2);
                }
                else
                {
                    // Stacking reads the entry already placed at cnt + 1, so the order of the loop
                    // must not change.
                    var nextentry = outerLayerList[cnt + 1];
                    valueEntry[3] = nextentry[3] + (nextentry[2] / 2) + (valueEntry[2] / 2);
                }
            }
            lists.Clear();
            tablenames.Clear();
            lists.Add(InnerLayerTable.ToList());
            foreach (var itemLayer in InnerLayerTable)
            {
                tablenames.Add("InnerLayerTable");
            }
            fillValuelist(isLongitudinal, false, e_mean, lists, tablenames, out innerLayerList);
            // Inner layers run forwards from the core into negative z. Example: core 20 and first
            // row t = 3 give z = -10 - 1.5 = -11.5.
            for (int cnt = 0; cnt < innerLayerList.Count; cnt++)
            {
                var valueEntry = innerLayerList[cnt];
                if (cnt == 0) // first from core to the inside 
                {
                    valueEntry[3] = -((core != null) ? core.CoreThickness : 0.0) / 2.0 -(valueEntry[2] / 2);
                }
                else
                {
                    var previousEntry = innerLayerList[cnt-1];
                    valueEntry[3] = previousEntry[3] - (previousEntry[2] / 2) - (valueEntry[2] / 2);
                }
            }

            // The neutral axis n = Σ(EA·z)/ΣEA is the stiffness-weighted centroid. With equal
            // moduli and the example above, areas 2 at 11, 2 at 13 and 3 at -11.5 give (22 + 26 -
            // 34.5)/7 ≈ 1.93.
            var savgz = 0.0;
            var sagz = 0.0;
            foreach (var valueEntry in outerLayerList)
            {
                savgz += valueEntry[1] * valueEntry[3];
                sagz += valueEntry[1];
            }
            foreach (var valueEntry in innerLayerList)
            {
                savgz += valueEntry[1] * valueEntry[3];
                sagz += valueEntry[1];
            }

            // When every entry has zero stiffness (no plies found, or e_mean 0), the sums are zero
            // and n falls back to 0 instead of dividing by zero.
            n = ((sagz != 0.0) ? savgz / sagz : 0.0);

            // Parallel-axis sum: each layer adds its own E·w·t³/12 plus its scaled area times the
            // squared offset from n.
            foreach (var valueEntry in outerLayerList)
            {
                icorr += valueEntry[0] * Math.Pow(valueEntry[2], 3) / 12 + valueEntry[1] * Math.Pow(valueEntry[3] - n, 2);
            }
            foreach (var valueEntry in innerLayerList)
            {
                icorr += valueEntry[0] * Math.Pow(valueEntry[2], 3) / 12 + valueEntry[1] * Math.Pow(valueEntry[3] - n, 2);
            }

            // The outer distances use the upper face (z + t/2) and the inner distances use the
            // lower face (z - t/2), so each value is the extreme fibre of its layer, measured from
            // n.
            foreach (var valueEntry in outerLayerList)
            {
                outer_eineutral.Add(valueEntry[3] + (valueEntry[2]/2) - n);
            }
            foreach (var valueEntry in innerLayerList)
            {
                inner_eineutral.Add(valueEntry[3] - (valueEntry[2] / 2) - n);
            }

            return icorr;
        }

        /// <summary>
        /// Flattens several row lists into one value list in row order, with index [3] left at 0
        /// for the caller to position. Width comes from GetWidth only in beam mode, using
        /// mRuYacht_Beff, so that field must be set before a beam call. tableNames must hold at
        /// least one name per row across all lists.
        /// </summary>
        private void fillValuelist(bool isLongitudinal, bool isBeamCalc,  double e_mean, List<List<PlyLayer>> lists, List<String> tableNames, out List<double[]> valueList)
        {

            double[] valueEntry = null;
            valueList = new List<double[]>();
            var nameIndex = 0;
            // Fill lists
            foreach (var listEntry in lists)
            {
                foreach (var itemLayer in listEntry)
                {
                    var plyresult = PlyTable.FirstOrDefault((p) => p.Name == itemLayer.PlyName);

                    // tableNames is indexed by the row's running position across all passed
                    // lists, so it holds one name per row in the same order as the lists.
                    double width = isBeamCalc ? GetWidth(tableNames[nameIndex], itemLayer, this.mRuYacht_Beff) : 1.0;
                    var thickness = GetThickness(tableNames[nameIndex], itemLayer);
                    nameIndex++;

                    // Each row gets a new array. A row whose ply name is not in PlyTable, or a
                    // call with e_mean 0, keeps all four values at 0, including thickness, so it
                    // adds no height when layers are stacked.
                    valueEntry = new double[4];

                    if ((plyresult != null) && (e_mean!=0.0))
                    {

                        // In beam mode only orientation 0 uses E11. In panel mode E11 is used when
                        // the ply's 0-orientation matches the bending direction: 0° plies for
                        // longitudinal bending and other plies for transverse bending. Every other
                        // case uses E22.
                        if  ( (isBeamCalc && (itemLayer.PlyOrientation == 0))
                               || (!isBeamCalc && (isLongitudinal == (itemLayer.PlyOrientation == 0))) )
                        {
                            // Index 0 omits thickness so that [0]·t³/12 becomes the layer's own
                            // bending term, while index 1 is the transformed area used for the
                            // centroid.
                            valueEntry[0] = plyresult.E11 / e_mean * width;
                            valueEntry[1] = thickness * width * plyresult.E11 / e_mean;
                            valueEntry[2] = thickness;
                        }
                        else
                        {
                            valueEntry[0] = plyresult.E22 / e_mean * width;
                            valueEntry[1] = thickness * width * plyresult.E22 / e_mean;
                            valueEntry[2] = thickness;
                        }

                    }
                    valueList.Add(valueEntry);
                }
            }
        }
        
        /// <summary>
        /// Returns false with Mbmax 0 when the distance lists do not line up with the layer tables.
        /// Otherwise it returns true after writing strain and stress onto every outer and inner
        /// row. EI_L or EI_T is chosen by direction.
        /// </summary>
        private bool SetStrainAndStress(bool IsLongitudinal, double S_eff, double EI_L, double EI_T, double n_L, double n_T, List<double> outer_ei, List<double> inner_ei, out double Mbmax)
        {
            var result = true;

            Mbmax = 0.0; 
            if (outer_ei.Count != OuterLayerTable.Count || inner_ei.Count != InnerLayerTable.Count)
            {
                return false;
            }

            double mt = 0.0;
            double strain = 0.0;
            double stress = 0.0;

            int qv = 0;

            foreach (var itemLayer in OuterLayerTable)
            {
                PlyResult plyResult = PlyTable.FirstOrDefault<PlyResult>((prop => prop.Name == itemLayer.PlyName));
                // Rows with no matching ply or with zero plies get strain and stress reset to 0,
                // so values left from an earlier run do not stay on them.
                if ((plyResult != null) && (itemLayer.NoOfPlies > 0))
                {
                    double EI;
                    if (IsLongitudinal)
                    {
                        EI = EI_L;
                    }
                    else
                    {
                        EI = EI_T;
                    }
                    // Uses the same modulus choice as panel mode in fillValuelist, so the stress
                    // matches the stiffness used to build the section.
                    double prefinal_emodulus = (((itemLayer.PlyOrientation == 0) == IsLongitudinal) ? plyResult.E11 : plyResult.E22);
                    // Curvature is passed in millimetres, converted from metres by the factor
                    // 1000. The distance passed is the row's extreme fibre, looked up by its
                    // position in OuterLayerTable.
                    RuleInprocService.RuleBase.OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_5_SigmaPly(1,
                        mBoundaryCondition, mAspectRatioCorrected, this.mPDesign, S_eff, mCurvature.ValueInMeter*1000.0,
                        outer_ei[OuterLayerTable.IndexOf(itemLayer)], EI, prefinal_emodulus, out mt, out strain, out stress, out qv, messageLog);

                    // Mbmax is overwritten on every qualifying row, so it ends up holding the
                    // value from the last such row processed, which is in the inner loop when that
                    // table has one.
                    Mbmax = mt;
                    // The strain is multiplied by 100 before it is stored.
                    itemLayer.PlyStrain = strain*100;
                    itemLayer.PlyStress = stress;
                }
                else
                {
                    itemLayer.PlyStrain = 0.0;
                    itemLayer.PlyStress = 0.0;
                }
            }
            // Same as the outer loop, but with distances from inner_ei, which are negative below
            // the neutral axis.
            foreach (var itemLayer in InnerLayerTable)
            {
                PlyResult plyResult = PlyTable.FirstOrDefault<PlyResult>((prop => prop.Name == itemLayer.PlyName));
                if ((plyResult != null) && (itemLayer.NoOfPlies > 0))
                {
                    double EI;
                    if (IsLongitudinal)
                    {
                        EI = EI_L;
                    }
                    else
                    {
                        EI = EI_T;
                    }
                    double prefinal_emodulus = (((itemLayer.PlyOrientation == 0) == IsLongitudinal) ? plyResult.E11 : plyResult.E22);

                    RuleInprocService.RuleBase.OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_5_SigmaPly(1,
                        mBoundaryCondition, mAspectRatioCorrected, this.mPDesign, S_eff,
                        mCurvature.ValueInMeter * 1000.0,
                        inner_ei[InnerLayerTable.IndexOf(itemLayer)], EI, prefinal_emodulus, out mt, out strain, out stress, out qv, messageLog);

                    Mbmax = mt;
                    itemLayer.PlyStrain = strain * 100;
                    itemLayer.PlyStress = stress;
                }
                else
                {
                    itemLayer.PlyStrain = 0.0;
                    itemLayer.PlyStress = 0.0;
                }
            }


            return result;
        }
       
        #endregion

        #region Core Methods

        /// <summary>
        /// Copies core shear strengths from CoreTable by matching CoreName. Rows with no match get
        /// zeros. The core's width-direction value is stored as the T strength. Always returns
        /// true.
        /// </summary>
        private bool SetCoreStress(double Fqmax, double Fqmax2nd, double InnerThickness, double OuterThickness)
        {
            foreach (var itemLayer in CoreLayerTable)
            {
                SingleCore core = this.CoreTable.FirstOrDefault<SingleCore>((prop => prop.Name == itemLayer.CoreName));
                if (core != null)
                {
                    itemLayer.ShearStrengthL = core.ShearStrengthL;
                    itemLayer.ShearStrengthT = core.ShearStrengthW;
                }
                else
                {
                    itemLayer.ShearStrengthL = 0.0;
                    itemLayer.ShearStrengthT = 0.0;
                }
            }
            return true;
        }
        #endregion

        #region RuYacht
        /// <summary>
        /// Runs the beam calculation in a fixed order. L1 and rc come first, then the effective
        /// width beff. beff must be in place before GetEMeanInclWidth and GetIcorrBeam, which read
        /// it through GetWidth. rc must be in place before SetShearStrainWebsVertical.
        /// </summary>
        private bool RefreshRuYachtPt3Ch5Sect6BeamProperties(string propertyName)
        {
            var result = true;
            var convError = 0;

            double bc_coeff = 0.0;
            double bc_coeff2 = 0.0;
            double bc_coeff3 = 0.0;
            

            base.RulesInfo = "Beam values";

            // The Tab4 rule returns three coefficients. The one kept depends on the boundary
            // condition: 0 keeps the first, 1 keeps the third, and any other value keeps the
            // second.
            RuleInprocService.RuleBase.OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_4_2_4_Tab4(1, mRuYacht_UnsupportedL.ValueInMillimeter, 1, mBoundaryCondition, out bc_coeff, out bc_coeff2, out bc_coeff3, out convError, messageLog);

            if (this.mBoundaryCondition == 0) {
                this.mRuYacht_L1.ValueInMillimeter = bc_coeff;
            }
            else if (this.mBoundaryCondition == 1) {
                this.mRuYacht_L1.ValueInMillimeter = bc_coeff3;
            }
            else { 
                this.mRuYacht_L1.ValueInMillimeter = bc_coeff2;
            }
            
            // The rc call reuses bc_coeff as its output, which is why L1 is stored before this
            // line.
            RuleInprocService.RuleBase.OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_3_2_8_rc(1, mCurvature.ValueInMillimeter, mRuYacht_UnsupportedL.ValueInMillimeter, out bc_coeff, out convError, messageLog);
            mRplateRc = bc_coeff;
            // The relative value is curvature over unsupported length, set to 0 when the length is
            // zero to avoid dividing by zero.
            mRplateRelative = (mRuYacht_UnsupportedL.ValueInMillimeter != 0.0) ? ((double) (mCurvature.ValueInMillimeter / mRuYacht_UnsupportedL.ValueInMillimeter)) : 0;

            // Only the two skin tables feed the E and G means used for the effective-width rule.
            // Pad, web and capping layers are left out here.
            var lists = new List<RelationalList<PlyLayer>>();
            lists.Add(this.InnerSkinLayerTable);
            lists.Add(this.OuterSkinLayerTable);
            var e_mean = GetEMean(true, lists);
            var g_mean = GetGMean(lists);

            
            RuleInprocService.RuleBase.OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_4_2_4_beff(1, e_mean, g_mean, this.mRuYacht_LoadWidth.ValueInMillimeter,  this.mRuYacht_L1.ValueInMillimeter, this.mRuYacht_StringerCoreW.ValueInMillimeter, out bc_coeff, out convError, messageLog);

            this.mRuYacht_Beff = bc_coeff;
            // Replaces the mean with an area-weighted mean over all beam tables, using the new
            // beff as the width of the skin rows.
            this.mRuYacht_Emean = GetEMeanInclWidth(mRuYacht_Beff);
            
            List<double> outer_ei;
            List<double> web_ei;
            List<double> inner_ei;
            // The calculation is always longitudinal here. Because fillValuelist runs in beam
            // mode, only PlyOrientation decides between E11 and E22.
            this.mRuYacht_Icorr = GetIcorrBeam( true, this.mRuYacht_Emean, out outer_ei, out web_ei, out inner_ei);
            // Icorr is expressed in e_mean material, so multiplying it by the same mean gives the
            // section's bending stiffness.
            var eix = this.mRuYacht_Icorr * this.mRuYacht_Emean;
            // The shear strain needs web GA. When GA is 0 the strain division inside
            // SetShearStrainWebsVertical gives infinity or NaN rather than an exception.
            var iGA = GetGAWebsVertical();
            SetShearStrainWebsVertical(iGA);
            SetStrainAndStressBeam(eix, outer_ei, web_ei, inner_ei, out bc_coeff);
            this.mRuYacht_Mbmax = bc_coeff;

            return result;
        }

        /// <summary>
        /// Returns a row's horizontal extent for the section. Vertical webs use their laminate
        /// thickness as width, since they stand upright. Unknown table names give 0.
        /// </summary>
        private double GetWidth(String tableName, PlyLayer row, double beff)
        {
            var result = 0.0;
            var plyname = row.PlyName;
            var plyResult = this.PlyTable.FirstOrDefault((p) => p.Name == plyname);

            switch (tableName)
            {
                case "PadLayerTable":
                    // Rows passed under this name must be PadPlyLayer instances for the cast to
                    // give a width.
                    result = (row as PadPlyLayer).PadPlyWidth;
                    break;
                case "InnerSkinLayerTable":
                case "OuterSkinLayerTable":
                case "InnerLayerTable":
                case "OuterLayerTable":
                    result = beff;
                    break;
                case "WebsVerticalLayerTable":
                    // Laminate thickness = ply thickness × NoOfPlies. A row with no matching ply
                    // gives 0.
                    result = (plyResult != null) ? plyResult.Thickness  * row.NoOfPlies : 0.0;
                    break;
                case "WebBondingLayerTable":
                    result = this.mRuYacht_WebBondingW.ValueInMillimeter;
                    break;
                case "CappingLayerTable":
                    result = this.mRuYacht_CappingW.ValueInMillimeter;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns a row's vertical extent. Ply thickness × NoOfPlies is used for every table
        /// except vertical webs, whose height is the stringer core height. Together with GetWidth
        /// this makes a web an upright rectangle. Returns 0 when the ply is missing or the name is
        /// unknown.
        /// </summary>
        private double GetThickness(String tableName, PlyLayer row)
        {
            var result = 0.0;
            var plyname = row.PlyName;
            var plyResult = this.PlyTable.FirstOrDefault((p) => p.Name == plyname);
            if (plyResult != null)
            {
                switch (tableName)
                {
                    case "PadLayerTable":
                        result = plyResult.Thickness * (row as PadPlyLayer).NoOfPlies;
                        break;
                    case "InnerSkinLayerTable":
                    case "OuterSkinLayerTable":
                    case "InnerLayerTable":
                    case "OuterLayerTable":
                    case "WebBondingLayerTable":
                    case "CappingLayerTable":
                        result = plyResult.Thickness * row.NoOfPlies;
                        break;
                    case "WebsVerticalLayerTable":
                        result = this.mRuYacht_StringerCoreH.ValueInMillimeter;
                        break;
                    default:
                        break;
                }
            }
            
            return result;
        }

        /// <summary>
        /// Area-weighted mean modulus Σ(E·t·w)/Σ(t·w) over all six beam tables. Example: areas 100
        /// at E 20000 and 50 at E 8000 give (2,000,000 + 400,000)/150 = 16000. Rows with no ply are
        /// skipped. Returns 0 when no area is found.
        /// </summary>
        private double GetEMeanInclWidth( double beff)
        {
            var emean = 0.0;
            double sumsxd = 0.0;
            double sumsx = 0.0;
            foreach (var itemLayer in PadLayerTable)
            {
                PlyResult plyResult = PlyTable.FirstOrDefault<PlyResult>((prop => prop.Name == itemLayer.PlyName));
                if (plyResult != null)
                {
                    // Orientation 0 takes E11 and every other orientation takes E22, the same rule
                    // as beam mode in fillValuelist.
                    var d =  (itemLayer.PlyOrientation == 0) ? plyResult.E11 : plyResult.E22;
                    sumsxd += d * GetThickness("PadLayerTable",itemLayer) * GetWidth("PadLayerTable", itemLayer, beff);
                    sumsx += GetThickness("PadLayerTable", itemLayer) * GetWidth("PadLayerTable", itemLayer, beff);
                }
            }
            foreach (var itemLayer in InnerSkinLayerTable)
            {
                PlyResult plyResult = PlyTable.FirstOrDefault<PlyResult>((prop => prop.Name == itemLayer.PlyName));
                if (plyResult != null)
                {
                    var d = (itemLayer.PlyOrientation == 0) ? plyResult.E11 : plyResult.E22;
                    sumsxd += d * GetThickness("InnerSkinLayerTable", itemLayer) * GetWidth("InnerSkinLayerTable", itemLayer, beff);
                    sumsx += GetThickness("InnerSkinLayerTable", itemLayer) * GetWidth("InnerSkinLayerTable", itemLayer, beff);
                }
            }
            foreach (var itemLayer in OuterSkinLayerTable)
            {
                PlyResult plyResult = PlyTable.FirstOrDefault<PlyResult>((prop => prop.Name == itemLayer.PlyName));
                if (plyResult != null)
                {
                    var d = (itemLayer.PlyOrientation == 0) ? plyResult.E11 : plyResult.E22;
                    sumsxd += d * GetThickness("OuterSkinLayerTable", itemLayer) * GetWidth("OuterSkinLayerTable", itemLayer, beff);
                    sumsx += GetThickness("OuterSkinLayerTable", itemLayer) * GetWidth("OuterSkinLayerTable", itemLayer, beff);
                }
            }
            foreach (var itemLayer in WebsVerticalLayerTable)
            {
                PlyResult plyResult = PlyTable.FirstOrDefault<PlyResult>((prop => prop.Name == itemLayer.PlyName));
                if (plyResult != null)
                {
                    var d = (itemLayer.PlyOrientation == 0) ? plyResult.E11 : plyResult.E22;
                    sumsxd += d * GetThickness("WebsVerticalLayerTable", itemLayer) * GetWidth("WebsVerticalLayerTable", itemLayer, beff);
                    sumsx += GetThickness("WebsVerticalLayerTable", itemLayer) * GetWidth("WebsVerticalLayerTable", itemLayer, beff);
                }
            }
            foreach (var itemLayer in WebBondingLayerTable)
            {
                PlyResult plyResult = PlyTable.FirstOrDefault<PlyResult>((prop => prop.Name == itemLayer.PlyName));
                if (plyResult != null)
                {
                    var d = (itemLayer.PlyOrientation == 0) ? plyResult.E11 : plyResult.E22;
                    // web bonding / Laminat zweimal vorhanden
                    sumsxd += d * GetThickness("WebBondingLayerTable", itemLayer) * 2 *  GetWidth("WebBondingLayerTable", itemLayer, beff);
                    // The factor 2 is applied to the area sum as well as the stiffness sum, so the
                    // doubled layer keeps the mean consistent.
                    sumsx += GetThickness("WebBondingLayerTable", itemLayer) * 2 * GetWidth("WebBondingLayerTable", itemLayer, beff);
                }
            }
            foreach (var itemLayer in CappingLayerTable)
            {
                PlyResult plyResult = PlyTable.FirstOrDefault<PlyResult>((prop => prop.Name == itemLayer.PlyName));
                if (plyResult != null)
                {
                    var d = (itemLayer.PlyOrientation == 0) ? plyResult.E11 : plyResult.E22;
                    sumsxd += d * GetThickness("CappingLayerTable", itemLayer) * GetWidth("CappingLayerTable", itemLayer, beff);
                    sumsx += GetThickness("CappingLayerTable", itemLayer) * GetWidth("CappingLayerTable", itemLayer, beff);
                }
            }
            // With all tables empty or no plies found, sumsx stays 0 and the mean stays 0.
            if (sumsx != 0)
            {
                emean = sumsxd / sumsx;
            }
            return emean;

        }
        
        /// <summary>
        /// Builds three groups: bonding plus capping stacked upwards from z = 0, vertical webs
        /// centred at half the core height, and pad plus skins stacked downwards from z = 0. It
        /// then applies the same neutral-axis and parallel-axis sums as GetIcorr and returns the
        /// extreme-fibre distances for each group.
        /// </summary>
        private double GetIcorrBeam(bool isLongitudinal, double e_mean, out List<double> outer_eineutral, out List<double> webVert_eineutral, out List<double> inner_eineutral)
        {
            var icorr = 0.0;
            var innerLayerList = new List<double[]>();
            var webVertLayerList = new List<double[]>();
            var outerLayerList = new List<double[]>();

            inner_eineutral = new();
            webVert_eineutral = new();
            outer_eineutral = new();

            var lists = new List<List<PlyLayer>>();
            var tablenames = new List<string>();
            lists.Add(WebBondingLayerTable.ToList());
            foreach (var itemLayer in WebBondingLayerTable)
            {
                tablenames.Add("WebBondingLayerTable");
            }
            lists.Add(CappingLayerTable.ToList());
            foreach (var itemLayer in CappingLayerTable)
            {
                tablenames.Add("CappingLayerTable");
            }


            // One combined list: web bonding rows first, then capping rows, so index
            // WebBondingLayerTable.Count is the first capping row.
            fillValuelist(isLongitudinal, true, e_mean, lists, tablenames, out outerLayerList);

            // Bonding rows stack upwards from 0, and capping starts on top of the core. Example:
            // one bonding row t = 1, capping t = 2, core height 50 give z = 0.5 and z = 51. When
            // there are no bonding rows, index 0 falls to the capping branch.
            for (int cnt = 0; cnt < outerLayerList.Count; cnt++)
            {
                var valueEntry = outerLayerList[cnt];
                if (cnt == 0 && WebBondingLayerTable.Count > 0)
                {
                    valueEntry[3] = ( valueEntry[2] / 2);
                }
                else if (cnt == WebBondingLayerTable.Count)
                {
                    valueEntry[3] = mRuYacht_StringerCoreH.ValueInMillimeter + (valueEntry[2] / 2);
                }
                else
                {
                    var previousEntry = outerLayerList[cnt - 1];
                    valueEntry[3] = previousEntry[3] + (previousEntry[2] / 2) + (valueEntry[2] / 2);
                }
            }

            lists.Clear();
            tablenames.Clear();
            lists.Add(WebsVerticalLayerTable.ToList());
            foreach (var itemLayer in WebsVerticalLayerTable)
            {
                tablenames.Add("WebsVerticalLayerTable");
            }
            fillValuelist(isLongitudinal, true, e_mean, lists, tablenames, out webVertLayerList);

            // Each web row is centred at mid-height. Its thickness from GetThickness is the full
            // core height, so its upper face lies at the core height.
            for (int cnt = 0; cnt < webVertLayerList.Count; cnt++)
            {
                var valueEntry = webVertLayerList[cnt];
                valueEntry[3] = mRuYacht_StringerCoreH.ValueInMillimeter / 2;
            }

            lists.Clear();
            tablenames.Clear();
            var listAll = new List<List<PlyLayer>>();
            // PadLayerTable rows are cast to PlyLayer so they fit the shared list type. Pad rows
            // come first in innerLayerList and the skin rows are appended after them.
            listAll.Add(PadLayerTable.Select(s => s as PlyLayer).ToList());
            foreach (var itemLayer in PadLayerTable)
            {
                tablenames.Add("PadLayerTable");
            }
            fillValuelist(isLongitudinal, true, e_mean, listAll, tablenames, out innerLayerList);
            lists.Clear();
            tablenames.Clear();
            lists.Add(InnerSkinLayerTable.ToList());
            foreach (var itemLayer in InnerSkinLayerTable)
            {
                tablenames.Add("InnerSkinLayerTable");
            }
            lists.Add(OuterSkinLayerTable.ToList());
            foreach (var itemLayer in OuterSkinLayerTable)
            {
                tablenames.Add("OuterSkinLayerTable");
            }
            List<double[]> skinLayerList;
            fillValuelist(isLongitudinal, true, e_mean, lists, tablenames, out skinLayerList);
            foreach (var valueEntry in skinLayerList)
            {
                innerLayerList.Add(valueEntry);
            }

            // Layers stack downwards from z = 0. At the first outer-skin row (index pad +
            // inner-skin count) an extra gap mRuYacht_SkinCoreT is subtracted for the skin core.
            // If both pad and inner skin are empty, that row is index 0 and takes the first branch
            // without the gap.
            for (int cnt = 0; cnt < innerLayerList.Count; cnt++)
            {
                var valueEntry = innerLayerList[cnt];
                if (cnt == 0)
                {
                    valueEntry[3] = - valueEntry[2] / 2;
                }
                else if (cnt == PadLayerTable.Count + InnerSkinLayerTable.Count)
                {
                    var previousEntry = innerLayerList[cnt - 1];
                    valueEntry[3] = previousEntry[3] - (previousEntry[2] / 2) - (valueEntry[2] / 2) - mRuYacht_SkinCoreT.ValueInMillimeter;
                }
                else
                {
                    var previousEntry = innerLayerList[cnt - 1];
                    valueEntry[3] = previousEntry[3] - (previousEntry[2] / 2) - (valueEntry[2] / 2);
                }
            }

            var savgz = 0.0;
            var sagz = 0.0;
            foreach (var valueEntry in outerLayerList)
            {
                savgz += valueEntry[1] * valueEntry[3];
                sagz += valueEntry[1];
            }
            foreach (var valueEntry in webVertLayerList)
            {
                savgz += valueEntry[1] * valueEntry[3];
                sagz += valueEntry[1];
            }
            foreach (var valueEntry in innerLayerList)
            { 
                savgz += valueEntry[1] * valueEntry[3];
                sagz += valueEntry[1];
            }
            // Neutral axis over all three groups together, with the same zero fallback as
            // GetIcorr.
            var n = ((sagz != 0.0) ? savgz / sagz : 0.0);

            foreach (var valueEntry in outerLayerList)
            {
                icorr += valueEntry[0] * Math.Pow(valueEntry[2], 3) / 12 + valueEntry[1] * Math.Pow(valueEntry[3] - n, 2);
            }
            foreach (var valueEntry in webVertLayerList)
            {
                icorr += valueEntry[0] * Math.Pow(valueEntry[2], 3) / 12 + valueEntry[1] * Math.Pow(valueEntry[3] - n, 2);
            }
            foreach (var valueEntry in innerLayerList)
            {
                icorr += valueEntry[0] * Math.Pow(valueEntry[2], 3) / 12 + valueEntry[1] * Math.Pow(valueEntry[3] - n, 2);
            }

            foreach (var valueEntry in outerLayerList)
            {
                outer_eineutral.Add(valueEntry[3] + (valueEntry[2] / 2) - n);
            }
            foreach (var valueEntry in webVertLayerList)
            {
                // Web distances are taken at the upper face, core height minus n, when a ply was
                // found for the row.
                webVert_eineutral.Add(valueEntry[3] + (valueEntry[2] / 2) - n);
            }
            foreach (var valueEntry in innerLayerList)
            {
                inner_eineutral.Add(valueEntry[3] - (valueEntry[2] / 2) - n);
            }

            return icorr;
        }
        
        /// <summary>
        /// Shear stiffness GA of the vertical webs: Σ(laminate thickness × G12 × core height). If
        /// any web row has no matching ply the whole result is 0, and an empty table also gives 0.
        /// </summary>
        private double GetGAWebsVertical()
        {
            var gam = 0.0;
            var dowehaveall = false;
            foreach (var itemLayer in WebsVerticalLayerTable)
            {
                PlyResult plyresult = PlyTable.FirstOrDefault((prop => prop.Name == itemLayer.PlyName));
                if (plyresult != null)
                {
                    gam += itemLayer.PlyTotalThickness * plyresult.G12 * mRuYacht_StringerCoreH.ValueInMillimeter;
                }
                else
                {
                    dowehaveall = true;
                }
            }
            if (dowehaveall)
            {
                gam = 0.0;
            }
            return gam;
        }
        
        /// <summary>
        /// Does nothing when there are no web rows, and always returns true.
        /// </summary>
        private bool SetShearStrainWebsVertical(double iGA)
        {
            if (WebsVerticalLayerTable.Count > 0)
            {

                // Shear force is pressure × load width × unsupported length, divided by 1,000,000.
                // Example: 10 × 500 × 1000 / 1e6 = 5. Boundary condition 1 keeps 5/8 of it
                // (3.125), and any other value keeps half (2.5).
                var tau_v = (mPDesign * mRuYacht_LoadWidth.ValueInMillimeter * mRuYacht_UnsupportedL.ValueInMillimeter) / 1000000.0;
                if (mBoundaryCondition == 1)
                {
                    tau_v = tau_v * 5/8;
                }
                else
                {
                    tau_v = tau_v / 2;
                }
                    

                foreach (PlyLayer itemLayer in WebsVerticalLayerTable)
                {
                    if (itemLayer.NoOfPlies > 0)
                    {

                        
                        // Strain is force over GA, scaled by the rc factor stored by the refresh
                        // method, by 1000, and by 100 for storage. Rows with zero plies are reset
                        // to 0.
                        itemLayer.PlyStrain = (tau_v / iGA) *  mRplateRc * 1000 * 100;
                    }
                    else
                    {
                        itemLayer.PlyStrain = 0.0;
                    }
                }
            }
            return true;
        }
        
        #endregion

    }
}
