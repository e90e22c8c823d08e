/*
 * Builds named groups of FEA faces for the GeniE export and handles starting GeniE with features
 * that depend on its version. The faces of a set are split into sub-sets named by frame position,
 * transverse side and offset, height, or cargo hold number; a sub-set whose generated name already
 * exists is merged into that set. The two hull girder sets start from the middle hull form, and
 * GetFeaSetListForFeaFaces later removes faces from them based on panel efficiency. Each version
 * check reloads the application version manager and compares the installed GeniE version with a
 * required minimum.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Service;
using System.Diagnostics;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using OBBEBEX.One.Geometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.FEAPlugin.Utils;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    /// <summary>
    /// This is the main class for GeniE Integration.
    /// </summary>
    public partial class ExportMain
    {
        #region Group names

        /// <summary>
        /// Splits the set's faces into connected groups and puts each group into the first list
        /// built so far whose bounding box contains the group's centre, within tol. Each resulting
        /// list then becomes a sub-set named by the parent's JsName plus a position suffix. Because
        /// only the first matching list is used, the result depends on the order in which the
        /// groups arrive.
        /// </summary>
        private void CreateSubSetsByXYZ(List<FeaSet> targetSetList, FeaSet setObj, double tol)
        {
            var groupByFaces = FeaGeometryHelper.GroupFacesByConnectionOrder(setObj.FeaFaces);
            var faceLists = new List<List<FeaFace>>();
            foreach (var faceGroup in groupByFaces)
            {
                var center = faceGroup.GetBoundingBox().GetCentre();
                // The bounding box is recomputed from each list's current contents, so a list that
                // has absorbed groups can match later groups it would not have matched before.
                var intersectLists = faceLists.Where(x => x.GetBoundingBox().Includes(center, tol)).ToList();
                if (intersectLists.Count > 0)
                {
                    intersectLists.First().AddRange(faceGroup);
                }
                else
                {
                    faceLists.Add(faceGroup);
                }
            }

            foreach (var faceList in faceLists)
            {
                var bb = faceList.GetBoundingBox();
                var newName = setObj.JsName;
                // Example for Y with centre Y = -3.2 and tol = 0.1: the suffix is "_SB_3200". For
                // any grouping other than X, Y or Z the name stays equal to the parent's JsName.
                switch (setObj.FeaSetGroupBy)
                {
                    case EnumFeaSetGroupBy.X:
                        var webFrPosition = GetWebOrBhdPositionInBb(bb);
                        newName += GetStringFromLongigudinalPosition(webFrPosition);
                        break;
                    case EnumFeaSetGroupBy.Y:
                        newName += TransPositionToName(bb.GetCentre().Y, tol);
                        break;
                    case EnumFeaSetGroupBy.Z:
                        newName += VerticalPositionToName(bb.GetCentre().Z);
                        break;
                }

                // Sub-sets with the same generated name are merged, including those produced from
                // earlier calls that write into the same target list.
                var sets = targetSetList.Where(x => x.JsName == newName).ToList();
                if (sets.Count > 0)
                {
                    sets.First().FeaFaces.AddRange(faceList);
                }
                else
                {
                    targetSetList.Add(new FeaSet(newName, EnumFeaSetGroupBy.None));
                    // The list object itself becomes the new set's face list, so later AddRange
                    // calls for the same name extend faceList.
                    targetSetList.Last().FeaFaces = faceList;
                }
            }
        }

        /// <summary>
        /// Assigns each face to the first hold in cargoHoldList whose first bounding box row spans
        /// the face's X range, with the range widened by tol at both ends. A face that fits no hold
        /// is left out of every sub-set. Example: set "Deck" and hold number 3 give "Deck_Hold3".
        /// </summary>
        private void CreateSubSetsByCargoHoldName(List<FeaSet> targetSetList, List<CCompartment> cargoHoldList, FeaSet setObj, double tol)
        {
            foreach (var face in setObj.FeaFaces)
            {
                var holds = cargoHoldList.Where(x =>
                face.BoundingBox.MaxPoint.X < x.GetCBoundingBoxRows().First().mBBoxMaxX + tol &&
                face.BoundingBox.MinPoint.X > x.GetCBoundingBoxRows().First().mBBoxMinX - tol
                ).ToList();

                if (holds.Count > 0)
                {
                    var newSetName = setObj.JsName + "_Hold" + holds.First().mHoldNo.ToString();
                    var hullMatchedSets = targetSetList.Where(s => s.JsName == newSetName).ToList();
                    if (hullMatchedSets.Count > 0)
                    {
                        hullMatchedSets.First().FeaFaces.Add(face);
                    }
                    else
                    {
                        targetSetList.Add(new FeaSet(newSetName, EnumFeaSetGroupBy.None));
                        targetSetList.Last().FeaFaces.Add(face);
                    }
                }
            }
        }

        /// <summary>
        /// Get list of cargolist from the model.
        /// </summary>
        private List<CCompartment> GetCargoHoldList(CsisShip ship)
        {
            // Keeps compartments, in table order, whose vessel area code is 1 and whose CSR type
            // code is 2, 3 or 12.
            var cargoholdlist = new List<CCompartment>();
            foreach (CCompartment comp in ship.CompAndLoads.DataSet.CCompartmentTable)
            {
                if (CompartmentsDSF.GetCSISCompartmentVesselArea(comp) == 1)
                {
                    if (CompartmentsDSF.GetCSISCompartmentCSRType(comp) == 3
                        || CompartmentsDSF.GetCSISCompartmentCSRType(comp) == 2
                        || CompartmentsDSF.GetCSISCompartmentCSRType(comp) == 12)
                    {
                        cargoholdlist.Add(comp);
                    }
                }
            }
            return cargoholdlist;
        }

        /// <summary>
        /// Both sets get the same function-type filters and start with the middle hull form, plus
        /// its mirrored copy when the model is mirrored. GetFeaSetListForFeaFaces recognises these
        /// sets by the start of their names.
        /// </summary>
        private void InitializeHglaSets()
        {
            FeaSet outerSet = new FeaSet(FeaConstants.FeaSetName_Hgla_Hgbe, EnumFeaSetGroupBy.None)
            {
                FunctionTypes = GetHglaSurfaceFunctionType(),
                FunctionTypesLevel2 = GetHglaSurfaceFunctionTypeLevel2()
            };

            FeaSet innerSet = new FeaSet(FeaConstants.FeaSetName_Hgla_Hgse, EnumFeaSetGroupBy.None)
            {
                FunctionTypes = GetHglaSurfaceFunctionType(),
                FunctionTypesLevel2 = GetHglaSurfaceFunctionTypeLevel2()
            };

            outerSet.FeaFaces.Add(GeoModel.MiddleHullForm);
            innerSet.FeaFaces.Add(GeoModel.MiddleHullForm);
            if (_isModelMirrored)
            {
                outerSet.FeaFaces.Add(GeoModel.MiddleHullForm_Mirrored);
                innerSet.FeaFaces.Add(GeoModel.MiddleHullForm_Mirrored);
            }

            FeaSets.Add(outerSet);
            FeaSets.Add(innerSet);
        }

        internal void WriteJsIncludeCopiesInSet()
        {
            // For GeniE versions older than the minimum, no script lines are written at all.
            if (!IsGenieVersionLaterOrEqual(FeaConstants.MinGenieVersion_IncludeCopiesInSet))
            {
                return;
            }

            foreach (FeaSet set in FeaSets)
            {
                WriteJsGeneral(set.GetJsCode_IncludeCopiesInSet());
            }
        }
        #endregion

        #region Helpers

        internal string GetStringFromLengthValue(double val)
        {
            // Converts metres to whole millimetres, drops the sign and rounds halves away from
            // zero. For example, -1.2345 becomes 1234.5 and then 1235.
            return ((int)Math.Round(Math.Abs(val * 1000), 0, MidpointRounding.AwayFromZero)).ToString().Replace("-", "_");
        }

        public string GetStringFromLongigudinalPosition(double positionInM)
        {
            // The position is passed on as absolute millimetres. The frame string the helper
            // returns is made usable as a name by replacing '#' with "Fr", turning '-' and '+'
            // into '_', removing 'm' and adding a leading '_'.
            int posInMm = (int)Math.Round(Math.Abs(positionInM * 1000), 0, MidpointRounding.AwayFromZero);
            XPositionStringHelper xPositionStringHelper = new XPositionStringHelper();
            string frNumber = xPositionStringHelper.ConvertFromDoubleToFrameNumber(posInMm);
            return "_" + frNumber.Replace("#", "Fr").Replace("-", "_").Replace("+", "_").Replace("m", "");
        }

        /// <summary>
        /// Transverse position is valid which is with paramter Y.
        /// </summary>
        public string TransPositionToName(double position, double tolCL)
        {
            string str;
            // Positions within tolCL of the centreline give "_CL" with no offset. Otherwise the
            // name is "_PO_" for positive Y or "_SB_" for negative Y, followed by the absolute
            // offset in millimetres.
            if (Math.Abs(position) < tolCL)
            {
                str = "_CL";
            }
            else
            {
                if (position > 0)
                {
                    str = "_PO_";
                }
                else
                {
                    str = "_SB_";
                }
                str += GetStringFromLengthValue(position);
            }
            return str;
        }

        /// <summary>
        /// Vertical position is valid which is with parameter Z, only BL Vertical is supported.
        /// </summary>
        public string VerticalPositionToName(double position)
        {
            // The sign is lost, so 0.5 and -0.5 both give "_Z_500".
            return "_Z_" + GetStringFromLengthValue(position);
        }

        /// <summary>
        /// Returns every set in FeaSets that holds a face with the same JsName as one of the given
        /// faces. When a panel is given, a hull girder set is handled first. If the first face is
        /// not on the hull form and the panel's bending efficiency (for the Hgbe set) or shear
        /// efficiency (for the Hgse set) is below 100, the faces are removed from that set and the
        /// set is not returned. This changes FeaSets, and faces must be non-empty when a panel is
        /// passed.
        /// </summary>
        internal List<FeaSet> GetFeaSetListForFeaFaces(List<FeaFace> faces, Panel panel = null)
        {
            List<FeaSet> matchedSets = new List<FeaSet>();
            foreach (var set in FeaSets)
            {
                if (panel != null)
                {
                    if (!faces.First().IsOnHullForm && set.JsName.IndexOf(FeaConstants.FeaSetName_Hgla_Hgbe) == 0 &&
                        panel.BendingEfficiency < 100)
                    {
                        foreach (var face in faces)
                        {
                            if (set.FeaFaces.Contains(face))
                            {
                                set.FeaFaces.Remove(face);
                            }
                        }
                        continue;
                    }
                    if (!faces.First().IsOnHullForm && set.JsName.IndexOf(FeaConstants.FeaSetName_Hgla_Hgse) == 0 &&
                        panel.ShearEfficiency < 100)
                    {
                        foreach (var face in faces)
                        {
                            if (set.FeaFaces.Contains(face))
                            {
                                set.FeaFaces.Remove(face);
                            }
                        }
                        continue;
                    }
                }

                // Faces are matched by JsName rather than by reference, and null entries in the
                // set are skipped.
                if (set.FeaFaces.Any(ff => ff != null && faces.Any(x => x.JsName == ff.JsName)))
                {
                    matchedSets.Add(set);
                }
            }
            return matchedSets;
        }

        private bool IsAtHatchWidthRegion(Point3D pt, CsisShip ship)
        {
            // Only holds whose first bounding box row strictly contains pt.X are considered.
            var comps = GetCargoHoldList(ship).Where(comp => comp.GetCBoundingBoxRows().First().mBBoxMaxX > pt.X
                && comp.GetCBoundingBoxRows().First().mBBoxMinX < pt.X).ToList();
            if (comps.Count > 0)
            {
                // The hold whose X-centre is closest to the point wins. Example: holds spanning
                // 10–40 and 35–60 with pt.X = 38 have centre distances of 13 and 9.5, so the
                // second hold is used.
                comps = comps.OrderBy<CCompartment, double>(c => Math.Abs(c.GetCBoundingBoxRows().First().mBBoxMaxX / 2 + c.GetCBoundingBoxRows().First().mBBoxMinX / 2 - pt.X)).ToList();
                CCompartment cargoHold = comps[0];
                double hatchWidth = CompartmentsDSF.GetCSISCompartmentBreadthOfHatch(cargoHold);
                double lowerStoolHeight = FEMCommands_Compartments.GetCSISCompartmentBoundingBoxHeight(cargoHold);
                // The point counts as inside when |Y| is below the hatch breadth value and Z is
                // above the compartment's bounding box height value. In every other case,
                // including when no hold is found, the result is false.
                if (Math.Abs(pt.Y) < hatchWidth && pt.Z > lowerStoolHeight)
                {
                    return true;
                }
            }
            return false;
        }

        private List<EnumSurfaceFunctionType> GetHglaSurfaceFunctionType()
        {
            // These function types are assigned to both hull girder sets through
            // InitializeHglaSets.
            List<EnumSurfaceFunctionType> lst = new List<EnumSurfaceFunctionType>
            {
                EnumSurfaceFunctionType.LongitudinalBulkhead1,  // Bulkhead
                EnumSurfaceFunctionType.LongitudinalBulkhead2,  // Bulkhead
                EnumSurfaceFunctionType.LongitudinalBulkhead3,  // Bulkhead
                EnumSurfaceFunctionType.LongitudinalBulkhead5,  // Bulkhead
                EnumSurfaceFunctionType.VerticalFrameOtherAreas,
                EnumSurfaceFunctionType.VerticalFramePumproomOuterBoundaries,
                EnumSurfaceFunctionType.VerticalFrameOtherAreas,
                EnumSurfaceFunctionType.VerticalFramePumproomOuterBoundaries,
                EnumSurfaceFunctionType.LongitudinalFrameOtherAreas,
                EnumSurfaceFunctionType.SecondaryStiffenerCargoHoldRegion,
                EnumSurfaceFunctionType.SecondaryStiffenerOtherAreas,
                EnumSurfaceFunctionType.SecondaryStiffenerHullAndWeatherDeck,
                EnumSurfaceFunctionType.VerticalFrameDoubleBottomIncSpaceAndCentreStiff,
                EnumSurfaceFunctionType.VerticalFrameSideTankAndTopsideFwd,
                EnumSurfaceFunctionType.AccessCutOut,
                EnumSurfaceFunctionType.LONGBHD,
                EnumSurfaceFunctionType.Girder,
                EnumSurfaceFunctionType.HopperTankWeb,
                EnumSurfaceFunctionType.Stringer,
                EnumSurfaceFunctionType.Girder
            };

            // WebFrameOuterBoundaries is added only when the model is not a bulk carrier.
            if (!FeaModelHelper.IsBulkCarrier())
            {
                lst.Add(EnumSurfaceFunctionType.WebFrameOuterBoundaries);
            }

            return lst;
        }

        private List<EnumSurfaceFunctionTypeLevel2> GetHglaSurfaceFunctionTypeLevel2()
        {
            // WingBulkhead is always included. The rounded gunwale and lower stool type is added
            // only for bulk carriers and container vessels.
            List<EnumSurfaceFunctionTypeLevel2> lst = new List<EnumSurfaceFunctionTypeLevel2>
            {
                EnumSurfaceFunctionTypeLevel2.WingBulkhead
            };

            if (FeaModelHelper.IsBulkCarrier() || FeaModelHelper.IsContainerVessel())
            {
                lst.Add(EnumSurfaceFunctionTypeLevel2.CargoHoldRegionRoundedGunwaleOrLowerStool);
            }

            return lst;
        }

        private EnumSurfaceFunctionType GetFunctionType(FeaFace face)
        {
            // A face with no reference faces has no surface to read from, so UNDEFINED is
            // returned. Otherwise the type comes from the surface of the first face of the first
            // reference face.
            if (face.RefFaces.Count == 0)
            {
                return EnumSurfaceFunctionType.UNDEFINED;
            }
            return face.RefFaces.First().Faces.First().Surface.FunctionType;
        }

        private EnumSurfaceFunctionTypeLevel2 GetFunctionTypeLevel2(FeaFace face)
        {
            // This follows the same path as GetFunctionType, but for the level-2 type.
            if (face.RefFaces.Count == 0)
            {
                return EnumSurfaceFunctionTypeLevel2.UNDEFINED;
            }
            return face.RefFaces.First().Faces.First().Surface.FunctionTypeLevel2;
        }

        private void SetGenieGnxName()
        {
            // Only a global model falls back to the default workspace name. A non-global model
            // with an empty name keeps it empty.
            _genieWorkspaceName = _feAnalysis.Extrude.GeniEWorkspaceName;
            if (_isGlobalModel && String.IsNullOrEmpty(_genieWorkspaceName))
            {
                _genieWorkspaceName = FeaConstants.GlobalGenieModelName;
            }
        }
        #endregion

        #region Process handling
        public void OpenGeniE()
        {
            // The workspace folder is created first, before GeniE is started.
            if (!Directory.Exists(_workspacePath))
            {
                Directory.CreateDirectory(_workspacePath);
            }

            var genieFullPath = HandleAVM.GetExecutableName("GeniE");
            // When the executable is not found, an error is logged and the method returns without
            // starting a process, so GenieProcess is not replaced.
            if (String.IsNullOrEmpty(genieFullPath))
            {
                LogService.ErrorMessage("GeniE export", "GeniE executable was not found. Please update GeniE path in Application Version Manager", true);
                return;
            }

            GenieProcess = new Process();
            // The gnx and script paths are quoted so that paths with spaces survive as single
            // arguments.
            string Arguments = "\"" + _gnxFilePath + "\" /NEW /COMPATIBILITY-VERSION=current /COMM=\"" + JsFileFullPath + "\" /LICENSE-WAIT=ON";
            // The ship mode text starts with a space, so it can be appended directly, or adds
            // nothing for older versions.
            Arguments += GetGenieShipModeArgument();

            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo()
            {
                WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal,
                FileName = genieFullPath,
                Arguments = Arguments
            };
            GenieProcess.StartInfo = startInfo;
            // Start returns without waiting for GeniE to finish.
            GenieProcess.Start();
        }
        #endregion

        #region Support of new Genie features
        public bool IsPlateSegmentPropertiesSupported(bool reportErrorMessage = true)
        {
            // Older versions return false, and by default a warning is logged.
            var supportingVersion = "8.2.39";
            if (IsGenieVersionLaterOrEqual(supportingVersion))
            {
                return true;
            }
            if (reportErrorMessage)
            {
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "GeniE version shall be v" + supportingVersion + " or later to support scantlings exporting.");
            }
            return false;
        }

        private bool IsShipModeArgumentSupported()
        {
            return IsGenieVersionLaterOrEqual(FeaConstants.MinGenieVersion_ShipMode);
        }

        public bool IsDualAssemblySupported()
        {
            return IsGenieVersionLaterOrEqual(FeaConstants.MinGenieVersion_DualAssembly);
        }

        private bool IsModellingGridAvailable()
        {
            return IsGenieVersionLaterOrEqual(FeaConstants.MinGenieVersion_ModellingGrid);
        }

        private bool IsGenieVersionLaterOrEqual(string supportingVersion)
        {
            // The application version manager is reloaded before every query, so each check reads
            // the current configuration, at the cost of one reload per call.
            HandleAVM.ReloadDefaultApps();
            var version = HandleAVM.GetExecutableVersion("GeniE");
            if (HandleAVM.IsVersionLaterOrEqual(supportingVersion, version))
            {
                return true;
            }
            return false;
        }

        public string GetGenieShipModeArgument()
        {
            string shipModeArguments = " /MODE=SHIP";
            if (IsShipModeArgumentSupported())
            {
                return shipModeArguments;
            }
            return string.Empty;
        }

        #endregion

    }
}
