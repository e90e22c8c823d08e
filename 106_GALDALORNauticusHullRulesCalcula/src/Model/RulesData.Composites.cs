using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.RuleInprocService.RuleBase;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    public partial class RulesData
    {
        /// <summary>
        /// Fills MatrixTable with one row per matrix enum value as InitRuYachtPt3Ch5Sect6FibreTable fills the fibres:
        /// user-defined matrices start at zero, the others take the rule values; rows already present are kept.
        /// </summary>
        public void InitRuYachtPt3Ch5Sect6MatrixTable()
        {
            foreach (RuYachtMatrixTypeClass.ERuYachtMatrixType eMatrixType in Enum.GetValues(typeof(RuYachtMatrixTypeClass.ERuYachtMatrixType)))
            {
                var name = new RuYachtMatrixTypeClass(eMatrixType).Name;
                if (MatrixTable.FirstOrDefault(p => p.Name == name) != null)
                    continue;
                if (eMatrixType.ToString().Contains("UserDefined"))
                {
                    MatrixTable.Add(new FibreOrMatrixLine() { Name = name, Rho = 0, EParallel = 0, EPerpendicular = 0, G12 = 0, Nue = 0 });
                }
                else if (OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_3_4_RuleMatrices(1, (int)eMatrixType,
                    out var rho, out var em, out var g12, out var nue, out var errorCode, messageLog))
                {
                    // a matrix is isotropic: one modulus both ways
                    MatrixTable.Add(new FibreOrMatrixLine() { Name = name, Rho = rho, EParallel = em, EPerpendicular = em, G12 = g12, Nue = nue });
                }
            }
        }

        /// <summary>
        /// Thickness-weighted mean modulus of the plies of the given layer tables, in the longitudinal direction or across
        /// it: a ply laid at orientation 0 gives E11 along and E22 across, as in GetEMeanInclWidth. 0 when no ply is known.
        /// </summary>
        private double GetEMean(bool isLongitudinal, List<RelationalList<PlyLayer>> lists)
        {
            double sumEt = 0.0, sumT = 0.0;
            foreach (var itemLayer in lists.SelectMany(l => l))
            {
                var plyResult = PlyTable.FirstOrDefault(p => p.Name == itemLayer.PlyName);
                if (plyResult == null)
                    continue;
                var e = ((itemLayer.PlyOrientation == 0) == isLongitudinal) ? plyResult.E11 : plyResult.E22;
                sumEt += e * itemLayer.PlyTotalThickness;
                sumT += itemLayer.PlyTotalThickness;
            }
            return sumT != 0 ? sumEt / sumT : 0.0;
        }

        /// <summary>
        /// Thickness-weighted mean in-plane shear modulus G12 of the plies of the given layer tables; 0 when no ply is known.
        /// </summary>
        private double GetGMean(List<RelationalList<PlyLayer>> lists)
        {
            double sumGt = 0.0, sumT = 0.0;
            foreach (var itemLayer in lists.SelectMany(l => l))
            {
                var plyResult = PlyTable.FirstOrDefault(p => p.Name == itemLayer.PlyName);
                if (plyResult == null)
                    continue;
                sumGt += plyResult.G12 * itemLayer.PlyTotalThickness;
                sumT += itemLayer.PlyTotalThickness;
            }
            return sumT != 0 ? sumGt / sumT : 0.0;
        }
        /// <summary>
        /// The fibres and matrices as the rule engine takes them: one constituent per row of FibreTable or MatrixTable.
        /// </summary>
        private static CompositeConstituentMaterials ToConstituents(IEnumerable<FibreOrMatrixLine> lines)
        {
            var materials = new CompositeConstituentMaterials();
            foreach (var line in lines)
                materials.Materials.Add(new CompositeConstituentMaterial { Name = line.Name, Rho = line.Rho, EParallel = line.EParallel,
                    EPerpendicular = line.EPerpendicular, G12 = line.G12, Nue = line.Nue });
            return materials;
        }

        /// <summary>
        /// The constituents' table: one row per property (density, moduli, Poisson's ratio) with a column per fibre and matrix,
        /// taken from FibreTable and MatrixTable after they are filled with the rule values.
        /// </summary>
        private bool RefreshRuYachtPt3Ch5Sect6MaterialProperties(string propertyName)
        {
            InitRuYachtPt3Ch5Sect6FibreTable();
            InitRuYachtPt3Ch5Sect6MatrixTable();
            Func<RelationalList<FibreOrMatrixLine>, string, Func<FibreOrMatrixLine, double>, double> value =
                (table, name, get) => table.Where(l => l.Name == name).Select(get).FirstOrDefault();
            FibreAndMatrixTable.Clear();
            foreach (var property in new (string Name, Func<FibreOrMatrixLine, double> Get)[]
                { ("Rho", l => l.Rho), ("EParallel", l => l.EParallel), ("EPerpendicular", l => l.EPerpendicular), ("G12", l => l.G12), ("Nue", l => l.Nue) })
            {
                FibreAndMatrixTable.Add(new FibreAndMatrixLine
                {
                    Name = property.Name,
                    EGlass = value(FibreTable, new RuYachtFibreTypeClass(RuYachtFibreTypeClass.ERuYachtFibreType.EGlass).Name, property.Get),
                    Aramid = value(FibreTable, new RuYachtFibreTypeClass(RuYachtFibreTypeClass.ERuYachtFibreType.Aramid).Name, property.Get),
                    HSCarbon = value(FibreTable, new RuYachtFibreTypeClass(RuYachtFibreTypeClass.ERuYachtFibreType.HSCarbon).Name, property.Get),
                    HMCarbon = value(FibreTable, new RuYachtFibreTypeClass(RuYachtFibreTypeClass.ERuYachtFibreType.HMCarbon).Name, property.Get),
                    Polyester = value(MatrixTable, new RuYachtMatrixTypeClass(RuYachtMatrixTypeClass.ERuYachtMatrixType.Polyester).Name, property.Get),
                    Epoxy = value(MatrixTable, new RuYachtMatrixTypeClass(RuYachtMatrixTypeClass.ERuYachtMatrixType.Epoxy).Name, property.Get),
                });
            }
            return true;
        }

        /// <summary>
        /// Each layer's thickness from its fibre mass per area and fibre mass content (Pt.3 Ch.5 Sec.6 2.2.3), for the layers of
        /// every ply (FullLayerTable, which LayerTable shows for the current ply).
        /// </summary>
        private bool RefreshRuYachtPt3Ch5Sect6Ply(string propertyName)
        {
            base.RulesInfo = "Ply values";
            var fibres = ToConstituents(FibreTable);
            var matrices = ToConstituents(MatrixTable);
            foreach (var layer in FullLayerTable)
            {
                OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_2_3_ti(1, layer.Psi, layer.FibreType, layer.MatrixType, fibres, matrices, layer.M_Fi,
                    out var ti, out var errorCode, messageLog);
                layer.Thickness = ti;
            }
            return true;
        }

        /// <summary>
        /// Each ply's laminate values from its layers: thickness, fibre mass and volume content, density and the
        /// thickness-weighted stiffness matrix of the layers (Pt.3 Ch.5 Sec.6 2.4.3), and from that matrix the ply's moduli
        /// and Poisson's ratio.
        /// </summary>
        private bool RefreshRuYachtPt3Ch5Sect6UpdatePlyTableData(string propertyName)
        {
            var fibres = ToConstituents(FibreTable);
            var matrices = ToConstituents(MatrixTable);
            for (int ply = 0; ply < PlyTable.Count; ply++)
            {
                var plyResult = PlyTable[ply];
                var layers = FullLayerTable.Where(l => l.PlyIndex == ply).ToList();
                double t = layers.Sum(l => l.Thickness);
                double fibreMass = layers.Sum(l => l.M_Fi);
                double mass = layers.Sum(l => l.Psi != 0 ? l.M_Fi / l.Psi : 0.0);
                double vf = 0, q11 = 0, q12 = 0, q21 = 0, q22 = 0, q33 = 0;
                foreach (var layer in layers)
                {
                    OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_4_3(1, layer.Psi, layer.Alpha, layer.FibreType, layer.MatrixType, fibres, matrices,
                        out var phi, out var l11, out var l12, out var l13, out var l21, out var l22, out var l23, out var l31, out var l32, out var l33,
                        out var errorCode, messageLog);
                    vf += phi * layer.Thickness;
                    q11 += l11 * layer.Thickness;
                    q12 += l12 * layer.Thickness;
                    q21 += l21 * layer.Thickness;
                    q22 += l22 * layer.Thickness;
                    q33 += l33 * layer.Thickness;
                }
                plyResult.Thickness = t;
                plyResult.Wf = mass != 0 ? fibreMass / mass : 0.0;
                plyResult.Vf = t != 0 ? vf / t : 0.0;
                plyResult.RhoSpec = t != 0 ? mass / t : 0.0;
                plyResult.Q11_m = t != 0 ? q11 / t : 0.0;
                plyResult.Q12_m = t != 0 ? q12 / t : 0.0;
                plyResult.Q21_m = t != 0 ? q21 / t : 0.0;
                plyResult.Q22_m = t != 0 ? q22 / t : 0.0;
                plyResult.Q33_m = t != 0 ? q33 / t : 0.0;
                // the in-plane engineering constants of the ply from its stiffness matrix
                plyResult.E11 = plyResult.Q22_m != 0 ? plyResult.Q11_m - plyResult.Q12_m * plyResult.Q21_m / plyResult.Q22_m : 0.0;
                plyResult.E22 = plyResult.Q11_m != 0 ? plyResult.Q22_m - plyResult.Q12_m * plyResult.Q21_m / plyResult.Q11_m : 0.0;
                plyResult.Nue12 = plyResult.Q22_m != 0 ? plyResult.Q12_m / plyResult.Q22_m : 0.0;
                plyResult.G12 = plyResult.Q33_m;
            }
            return true;
        }

        /// <summary>
        /// A layer's ply thickness as its ply gives it, and the layer's total thickness over its number of plies; a layer
        /// whose ply is unknown gets zero.
        /// </summary>
        private void UpdatePlyLayerThickness(IEnumerable<PlyLayer> layers)
        {
            foreach (var layer in layers)
            {
                var plyResult = PlyTable.FirstOrDefault(p => p.Name == layer.PlyName);
                layer.PlyThickness = plyResult?.Thickness ?? 0.0;
                layer.PlyTotalThickness = layer.NoOfPlies * layer.PlyThickness;
            }
        }

        private bool RefreshRuYachtPt3Ch5Sect6UpdatePanelTableData(string propertyName)
        {
            UpdatePlyLayerThickness(InnerLayerTable.Concat(OuterLayerTable));
            return true;
        }

        private bool RefreshRuYachtPt3Ch5Sect6UpdateBeamTableData(string propertyName)
        {
            UpdatePlyLayerThickness(PadLayerTable.Cast<PlyLayer>().Concat(InnerSkinLayerTable).Concat(OuterSkinLayerTable)
                .Concat(WebsVerticalLayerTable).Concat(WebBondingLayerTable).Concat(CappingLayerTable));
            return true;
        }

        /// <summary>
        /// The panel's bending values, as the beam's are found in RefreshRuYachtPt3Ch5Sect6BeamProperties: aspect ratio of its
        /// sides and its correction by the bending stiffnesses both ways (which also tells whether the panel carries the load
        /// across), curvature factor, mean modulus, ply strains and stresses, shear forces and the core's shear strengths.
        /// </summary>
        private bool RefreshRuYachtPt3Ch5Sect6PlateFacts(string propertyName)
        {
            base.RulesInfo = "Panel values";
            var sx = mRuYacht_CompositeSx.ValueInMillimeter;
            var sy = mRuYacht_CompositeSy.ValueInMillimeter;
            // the panel spans its shorter side
            var s = Math.Min(sx, sy);
            mAspectRatio = s != 0.0 ? Math.Max(sx, sy) / s : 0.0;
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_3_2_8_rc(1, mCurvature.ValueInMillimeter, s, out var rc, out var convError, messageLog);
            mRplateRc = rc;
            mRplateRelative = s != 0.0 ? mCurvature.ValueInMillimeter / s : 0.0;

            var lists = new List<RelationalList<PlyLayer>> { InnerLayerTable, OuterLayerTable };
            var eL = GetEMean(true, lists);
            var eT = GetEMean(false, lists);
            mRuYacht_Emean = eL;
            var eiL = GetIcorr(true, eL, out var nL, out var outerL, out var innerL) * eL;
            var eiT = GetIcorr(false, eT, out var nT, out var outerT, out var innerT) * eT;
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_3_2_4_ar_corr_CLT(1, mAspectRatio, eiL, eiT, out var arCorr, out var isTransverse, out convError, messageLog);
            mAspectRatioCorrected = arCorr;
            mIsTransverseGlobalLoadAbsorption = isTransverse;

            var isLongitudinal = !isTransverse;
            SetStrainAndStress(isLongitudinal, s, eiL, eiT, nL, nT, isLongitudinal ? outerL : outerT, isLongitudinal ? innerL : innerT, out var mbmax);
            mRuYacht_Mbmax = mbmax;
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_3_3_5_Fqmax(1, mBoundaryCondition, mAspectRatioCorrected, mPDesign, s, out var fqmax, out var fqmax2nd, out convError, messageLog);
            mRuYacht_Fqmax = fqmax;
            mRuYacht_Fqmax2nd = fqmax2nd;
            SetCoreStress(fqmax, fqmax2nd, InnerLayerTable.Sum(l => l.PlyTotalThickness), OuterLayerTable.Sum(l => l.PlyTotalThickness));
            return true;
        }
    }
}
