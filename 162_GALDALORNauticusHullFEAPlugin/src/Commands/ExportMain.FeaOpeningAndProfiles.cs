using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using OBBEBEX.One.Geometry;

using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Libraries.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    public partial class ExportMain
    {
        #region Methods: Protected, Internal, private

        /// <summary>
        /// Gets the FEA curves from a grid of points, one curve per row.
        /// </summary>
        /// <param name="pointGrid">The point grid.</param>
        /// <returns></returns>
        private List<FeaCurve> GetFeaCurvesFromPointGrid(List<List<CurvePoint>> pointGrid)
        {
            List<FeaCurve> curves = new List<FeaCurve>();
            foreach (List<CurvePoint> row in pointGrid)
            {
                // Every row becomes one spline through its points in order; rows are not checked
                // for length.
                FeaCurve curve = new FeaCurve(row.Select(x => new FeaPoint(x)).ToList(), EnumFeaCurveType.ShapePreservingCubicSpline);
                curves.Add(curve);
            }
            return curves;
        }

        /// <summary>
        /// Gets the valid mid hull area limits for response check
        /// </summary>
        /// <param name="aftValidMidHullLimit">The aft valid mid hull limit.</param>
        /// <param name="fwdValidMidHullLimit">The WFD valid mid hull limit.</param>
        /// <param name="surfaces">The surfaces.</param>
        internal void GetMidHullLimitsBySurfaces(out double aftValidMidHullLimit, out double fwdValidMidHullLimit, List<Surface> surfaces)
        {
            aftValidMidHullLimit = 0d;
            fwdValidMidHullLimit = 0d;

            // The form limits fill the two ref values; the model ends are then checked against the
            // surfaces' combined bounding box before the limits are clamped.
            GetMidHullFormLimits(ref aftValidMidHullLimit, ref fwdValidMidHullLimit, surfaces, true);

            // Seeded from the first surface, so an empty list throws here.
            BoundingBox surfaceBb = surfaces.First().BoundingBox;
            surfaces.ForEach(s => surfaceBb.Update(s.BoundingBox));
            // When the surfaces start aft of the current aft end, the aft end moves to the
            // surfaces' minimum X; the setter takes millimetres, hence the factor 1000. The
            // forward check below reads _fwdModelExtInM after this call, so the order matters.
            if (surfaceBb.MinPoint.X > _aftModelExtInM)
            {
                double newAftModelExt = Math.Round(surfaceBb.MinPoint.X * 1000d, 3);
                SetModelExtent_AftFwd(newAftModelExt, _fwdModelExtInmm);
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "Aft end of the model is set to " + newAftModelExt + " m.");
            }
            if (surfaceBb.MaxPoint.X < _fwdModelExtInM)
            {
                double newFwdModelExt = Math.Round(surfaceBb.MaxPoint.X * 1000d, 3);
                SetModelExtent_AftFwd(_aftModelExtInmm, newFwdModelExt);
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "Fwd end of the model is set to " + newFwdModelExt + " m.");
            }

            // A mid-hull limit inside the model extent is kept and reported; otherwise it is
            // clamped to the model end, so the result never lies outside [aft end, fwd end].
            if (aftValidMidHullLimit > _aftModelExtInM)
            {
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "Aft end of middle ship area set to " + aftValidMidHullLimit + " m.");

            }
            else // Use Aft Stern
            {
                aftValidMidHullLimit = _aftModelExtInM;
            }
            if (fwdValidMidHullLimit < _fwdModelExtInM)
            {
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "Fwd end of middle ship area set to " + fwdValidMidHullLimit + " m.");
            }
            else // Use Fwd Stem
            {
                fwdValidMidHullLimit = _fwdModelExtInM;
            }
        }

        /// <summary>
        /// Gets the hull form surfaces.
        /// For pure FE models, it should be the surfaces belong to FE Concept. Otherwise, it should be from NH concept
        /// </summary>
        /// <returns></returns>
        internal List<Surface> GetHullFormSurfaces()
        {
            // Only outer-shell surfaces that are not combined are taken.
            return GetWorkSpaceStructuralPart().Surfaces
                .Where(x => x.OuterShell && !x.IsCombined())
                .Select(x => x.Surface)
                .ToList();
        }


        /// <summary>
        /// Determines whether [is surfaces ps only] [the specified faces].
        /// </summary>
        /// <param name="faces">The faces.</param>
        /// <returns>
        ///   <c>true</c> if [is surfaces ps only] [the specified faces]; otherwise, <c>false</c>.
        /// </returns>
        internal bool IsSurfacesPsOnly(List<Surface> faces)
        {
            // True only when every surface's lowest Y lies above -Tolerance.Snap, i.e. nothing
            // crosses to negative Y beyond tolerance. An empty list gives true.
            return faces.All(x => x.BoundingBox.MinPoint.Y > -Tolerance.Snap);
        }

        /// <summary>
        /// Gets the hull form surfaces.
        /// For pure FE models, it should be the surfaces belong to FE Concept. Otherwise, it should be from CS concept
        /// </summary>
        /// <returns></returns>
        internal List<Surface> GetHullFormSurfaces(CrossSectionPart csPart)
        {
            var csSurfaces = new List<Surface>();

            foreach (var item in csPart.GetAllSurfaces())
            {
                csSurfaces.Add(item as Surface);
            }

            // The cross-section overload instead keeps faces that the geometry helper classifies
            // as outer shell, so the two overloads can select different surfaces for the same
            // hull.
            List<Surface> realOuterShell =  csSurfaces.Where(x => FeaGeometryHelper.IsFaceOnOuterShell(x, true)).ToList();

            if (realOuterShell.Count() == 0)
            {
                return new List<Surface>();
            }

            return realOuterShell;
        }
        #endregion

        #region FeaOpening and its StructuralSubModel: Methods
        /// <summary>
        /// This function will write the opening profiles/templates in java script.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public void WriteJsHoleProfiles()
        {
            try
            {
                // The header comment is written only when templates exist, but the try/catch
                // wrapper is always written, even when empty.
                if (FeaOpeningTemplates.Count > 0)
                {
                    WriteJsGeneral("// Create hole profiles");
                }

                WriteJs_TryCatch_Start();

                foreach (FeaOpeningTemplate openTemplate in FeaOpeningTemplates)
                {
                    WriteJsGeneral(openTemplate.JsCode);
                }

                WriteJs_TryCatch_End();
            }
            catch (Exception ex)
            {
                throw new Exception("Error getting shear connections for export: " + ex.Message);
            }
        }

        /// <summary>
        /// Get the Opening type (W,H,R) in millimeter.
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        private string GetOpeingTypeString(HeightWidthRadiusTemplateDefinition shape)
        {
            int width = (int)Math.Round(shape.Width.ValueInMillimeter, 0, MidpointRounding.AwayFromZero);
            int height = (int)Math.Round(shape.Height.ValueInMillimeter, 0, MidpointRounding.AwayFromZero);
            // Radius is read in metres and converted here, while width and height are already in
            // millimetres; all three are rounded half away from zero, e.g. 0.0255 m becomes 26 mm,
            // so near-equal shapes collapse to one key.
            int radMM = (int)Math.Round(shape.Radius * 1000d, 0, MidpointRounding.AwayFromZero);

            return shape.Type.ToString() + "_" + width + "_" + height + "_" + radMM;
        }

        /// <summary>
        /// Check the openings if they are on the faces.
        /// </summary>
        /// <param name="opening"></param>
        /// <param name="faces"></param>
        /// <returns></returns>
        public bool IsOpeningOnFeaFaces(CutOut opening, List<FeaFace> faces)
        {
            // A degenerate box at the opening's middle point; the test passes when that point lies
            // within 1e-3 of any face's bounding box, not whether it lies on the face itself.
            var openingBb = new BoundingBox(new List<Point3D>() { opening.MiddlePoint });
            openingBb.Update(opening.MiddlePoint);
            return faces.Any(f => f.BoundingBox.IsOverlappingOrTouching(openingBb, 1e-3));
        }

        /// <summary>
        /// Get the list of FeaOpenings from NH cut outs. (FEA topology)
        /// </summary>
        /// <param name="cutOuts"></param>
        /// <param name="feaPlateName"></param>
        /// <returns></returns>
        public List<FeaOpening> GetFeaOpeningsFromNhOpenings(List<CutOut> cutOuts, string feaPlateName)
        {
            List<FeaOpening> fEaOpenings = new List<FeaOpening>();

            foreach (CutOut cutOut in cutOuts)
            {
                FeaOpening fEaOpening = GetFeaOpeningFromNhOpening(cutOut, feaPlateName);
                if (fEaOpening != null)
                {
                    fEaOpenings.Add(fEaOpening);
                }
            }
            return fEaOpenings;
        }

        /// <summary>
        /// Get the FEA opening from NH opening. Only takes the opening created by HW&R.
        /// </summary>
        /// <param name="opening"></param>
        /// <returns></returns>
        private FeaOpening GetFeaOpeningFromNhOpening(CutOut opening,string feaPlateName)
        {
            // Assumes every cut-out is a GeneralCutOut; only paths made from a closed-loop
            // height/width/radius template become FEA openings, all others are logged and yield
            // null.
            var generalOpen = opening as GeneralCutOut;
            var hwOpening = generalOpen.Path as ClosedLoopTemplateAndReferencePointPath;
            if (hwOpening != null)
            {
                var doorway = hwOpening.Shape as HeightWidthRadiusTemplateDefinition;
                string typeString = GetOpeingTypeString(doorway);
                // Openings with equal rounded type, width, height and radius share one template,
                // so the type string is the identity key. A new template is numbered Count + 1,
                // giving 1-based indices in creation order.
                var feaOpeningTemps = FeaOpeningTemplates.Where(ft => ft.OpeningTypeString == typeString).ToList();
                FeaOpeningTemplate openTemplate;
                if (feaOpeningTemps.Count > 0)
                {
                    openTemplate = feaOpeningTemps.First();
                    return new FeaOpening(opening, openTemplate);
                }
                else //New opening
                {
                    openTemplate = new FeaOpeningTemplate(doorway, typeString, FeaOpeningTemplates.Count + 1);
                    FeaOpeningTemplates.Add(openTemplate);
                    return new FeaOpening(opening, openTemplate);
                }
            }
            else
            {
                var feaPoint = new FeaPoint(generalOpen.MiddlePoint);
                string warnMes = "Opening at " + feaPoint.JsCode + " on " + feaPlateName + " is not exported.";
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, warnMes);
            }
            return null;
        }

        public StiffenerProfile GetProfileOfStiffener(Stiffener stiff)
        {
            Libraries.Plugin.Model.Libraries pl = GetPluginWorkspace().Children.OfType<Libraries.Plugin.Model.Libraries>().FirstOrDefault();
            if (pl == null) return null;
            // Only the first profile property entry of the stiffener is used; a stiffener with
            // none is treated as having no profile.
            if (stiff.ProfilePropertyEntries.Count == 0) return null;
            ProfilePropertiesEntry stiffProfEntry = stiff.ProfilePropertyEntries.First();

            StiffenerProfile sp = null;
            var allProfiles = pl.GetAllProfiles();
            if (allProfiles == null) return null;
            var listWithSameProfileType = allProfiles.Where(x => ((int)x.ProfileType) == stiffProfEntry.Properties.ProfileType).ToList();
            bool allDimsEquals = false;
            // Linear search over profiles of the stiffener's type; the first one whose web height,
            // web thickness, flange width and flange thickness all lie within Tolerance.Snap in
            // metres wins. Library sizes are in millimetres, hence the division by 1e3 (e.g. 250
            // mm becomes 0.25 m).
            for (int i = 0; i < listWithSameProfileType.Count && sp == null; i++)
            {
                // Check ProfileType
                bool equalType = stiffProfEntry.Properties.ProfileType == (int)listWithSameProfileType[i].ProfileType;
                // Check WH
                bool equalWH = (Math.Abs(stiffProfEntry.Properties.WebHeight.ValueInMeter - listWithSameProfileType[i].Dimension.ProfileHeightInMillimeter / 1e3) < Tolerance.Snap);
                // Check WT
                bool equalWT = (Math.Abs(stiffProfEntry.Properties.WebThickness.ValueInMeter - listWithSameProfileType[i].Dimension.WebThicknessInMillimeter / 1e3) < Tolerance.Snap);
                // Check FW
                bool equalFW = (Math.Abs(stiffProfEntry.Properties.FlangeBreadth.ValueInMeter - listWithSameProfileType[i].Dimension.FlangeWidthInMillimeter / 1e3) < Tolerance.Snap);
                // Check FT
                bool equalFT = (Math.Abs(stiffProfEntry.Properties.FlangeThickness.ValueInMeter - listWithSameProfileType[i].Dimension.FlangeThicknessInMillimeter / 1e3) < Tolerance.Snap);

                if (equalType && equalWH && equalWT && equalFW && equalFT)
                {
                    sp = listWithSameProfileType[i];
                    allDimsEquals = true;
                    break;
                }
            }

            //The profile does not present in the library. Make a new profile
            if (!allDimsEquals && listWithSameProfileType.Count > 0)
            {
                //Create a basic dimension
                int profileType = stiffProfEntry.Properties.ProfileType;
                // Unreachable fallback: the enclosing check already requires a non-empty list, so
                // the base dimension always comes from the first library profile of the same type,
                // and only its four plate sizes are overwritten below.
                var baseDim = (listWithSameProfileType.Count > 0)
                    ? listWithSameProfileType.First().Dimension
                    : new DimensionsForTprofile();
                var dim = baseDim.CopyThis();

                dim.FlangeThicknessInMillimeter = stiffProfEntry.Properties.FlangeThickness.ValueInMillimeter;
                dim.FlangeWidthInMillimeter = stiffProfEntry.Properties.FlangeBreadth.ValueInMillimeter;
                dim.WebThicknessInMillimeter = stiffProfEntry.Properties.WebThickness.ValueInMillimeter;
                dim.ProfileHeightInMillimeter = stiffProfEntry.Properties.WebHeight.ValueInMillimeter;

                sp = new StiffenerProfile((ProfileType)profileType, dim, "");
            }

            return sp;
        }


        /// <summary>
        /// Map the HULLScantling to the FEA section.
        /// </summary>
        /// <param name="stiff"></param>
        /// <returns></returns>
        public FeaSection MapFeaSection(Stiffener stiff)
        {
            var sp = GetProfileOfStiffener(stiff);
            if (sp == null) return null; //No profile given toghether with the stiffener. Should not map with FEA section

            string profileJsName = FeaModelHelper.GetFeaSectionJsName(sp);
            // Returns null when the section list was built without this profile's script name,
            // e.g. before SetFeaSectionList ran.
            return FeaSections.Where(x => x.JsName == profileJsName).FirstOrDefault();
        }

        /// <summary>
        /// Write profiles in java script based on the FEA sections
        /// </summary>
        /// <returns></returns>
        public void WriteJsProfileSections()
        {
            WriteJs_TryCatch_Start();

            foreach (var sectionProp in FeaSections)
            {
                WriteJsGeneral(sectionProp.JsCode);
            }

            WriteJs_TryCatch_End();
        }

        /// <summary>
        /// Sets the fea section list to retristrict to stiffeners (pure scantlings). Ex: panels on Longitudinal bulkheads do not contain stiffeners physically.
        /// </summary>
        /// <param name="panels">The panels.</param>
        public void SetFeaSectionList(List<Panel> panels)
        {
            // This overload clears the section list first and only warns about stiffeners without
            // a profile; the cross-section overload below does not clear and throws instead.
            FeaSections.Clear();
            List<Stiffener> stiffeners = new List<Stiffener>();
            foreach (Panel panel in panels)
            {
                foreach (StiffenerGroup group in panel.StiffenerGroups)
                {
                    foreach (Stiffener stiffener in group.Stiffeners)
                    {
                        stiffeners.Add(stiffener);
                    }
                }
            }
            List<StiffenerProfile> profileList = new List<StiffenerProfile>();
            List<string> stiffenerWithNoProfile = new List<string>();
            GetProfilesFromStiffeners(stiffeners, profileList, stiffenerWithNoProfile);
            if (stiffenerWithNoProfile.Count > 0)
            {
                string mes = "Profile not defined for stiffener(s): \n";
                foreach (var item in stiffenerWithNoProfile)
                {
                    mes += item + "; ";
                }
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, mes);
            }
            SetFeaSectionList(profileList);
        }

        /// <summary>
        /// Sets the fea section list to retristrict to stiffeners (pure scantlings). Ex: panels on Longitudinal bulkheads do not contain stiffeners physically.
        /// </summary>
        /// <param name="csp">The CSP.</param>
        /// <exception cref="System.Exception"></exception>
        public void SetFeaSectionList(CrossSectionPart csp)
        {
            List<StiffenerProfile> profileList = new List<StiffenerProfile>();
            List<GeneralPanel3DBase> pans = csp?.GetLongitudinalPanels() ?? new List<GeneralPanel3DBase>();
            List<string> stiffenerWithNoProfile = new List<string>();
            foreach (GeneralPanel3DBase pan in pans)
            {
                var allStiffeners = pan.GetScantlingsPanel().StiffenerGroups.SelectMany(gp => gp.LongitudinalStiffeners).ToList();                
                GetProfilesFromStiffeners(allStiffeners, profileList, stiffenerWithNoProfile);
            }
            if (stiffenerWithNoProfile.Count > 0)
            {
                string mes = "Profile not defined for stiffener(s): \n";
                foreach (var item in stiffenerWithNoProfile)
                {
                    mes += item + "; ";
                }
                // Unlike the panel overload, a missing profile aborts the cross-section export,
                // and no sections are added because the throw comes before SetFeaSectionList.
                throw new Exception(mes);
            }
            SetFeaSectionList(profileList);
        }

        private void SetFeaSectionList(List<StiffenerProfile> profileList)
        {
            foreach (var stiffProfile in profileList)
            {
                if (stiffProfile != null)
                {
                    var feaSec = new FeaSection(stiffProfile);
                    FeaSections.Add(feaSec);
                }
            }
        }

        /// <summary>
        /// Determines profiles of stiffeners 
        /// </summary>
        public void GetProfilesFromStiffeners(List<Stiffener> stiffeners, List<StiffenerProfile> result, List<string> stiffenerWithNoProfile)
        {
            // Deduplication is by section script name, not by object, so two stiffeners with equal
            // dimensions contribute one profile even when the second one is a newly built, unnamed
            // profile.
            var profileJsNameList = result.Select(x => FeaModelHelper.GetFeaSectionJsName(x)).ToList();
            foreach (var stiff in stiffeners)
            {
                // Flat-bar stiffeners are skipped entirely: they are neither collected nor
                // reported as missing a profile.
                if (stiff.Purpose == StiffenerPurpose.FlatBar) continue;

                var p = GetProfileOfStiffener(stiff);
                if (p == null)
                {
                    // Entries are "stiffener@panel", used only to build the warning or error text.
                    stiffenerWithNoProfile.Add(stiff.Name + "@" + stiff.Panel.Name);
                    continue;
                }

                // Add distinct profiles
                string jsName = FeaModelHelper.GetFeaSectionJsName(p);
                if (!profileJsNameList.Contains(jsName))
                {
                    result.Add(p);
                    profileJsNameList.Add(jsName);
                }
            }
        }
        #endregion
    }
}
