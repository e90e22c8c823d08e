/*
 * Emits generated JavaScript statements for an FE model export through WriteJsGeneral: wet surface
 * sets, shear connection slot/lug definitions, mesh options and HGLA step settings. It also maps a
 * face's surface function type to a FeaStructureTypeEnum. Both wet surface sets must be declared
 * before any face is assigned to them, and WriteJsMeshControl must emit the outer shell mesh
 * option before WriteJsSetQuadMesher writes statements that use it. The generated statements refer
 * to those objects by name. HGLA output depends on the _isGlobalModel and _isLocalModel flags and
 * on ValidateHglaPositions. Shear connections come from the first ShipData object found in the
 * plugin workspace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using System.Text.RegularExpressions;
using GALDALOR.Commons.Plugin.Service;
using FeaConstants = GALDALOR.Nauticus.Hull.FEAPlugin.Helpers.FeaConstants;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    public partial class ExportMain
    {
        /// <summary>
        /// Classifies a face from the first surface of its first referenced face only. The level-2
        /// function type is checked first, so it wins over the level-1 type: a surface with
        /// FunctionTypeLevel2 FLOOR and FunctionType GBOTTOM gives stFloor, not stBottom. Anything
        /// matching neither switch falls through to stOther.
        /// </summary>
        private FeaStructureTypeEnum GetFeaFaceStructureTypeEnum(FeaFace face)
        {
            FeaStructureTypeEnum surfaceFucType = FeaStructureTypeEnum.stOther;

            // Void faces and faces with no referenced faces return stOther here, before First() is
            // called on RefFaces, which would throw on an empty sequence.
            if (face.FeaFaceType == EnumFeaFaceType.Void || face.RefFaces.Count == 0)
            {
                return surfaceFucType;
            }

            var surface = face.RefFaces.First().Faces.First().Surface;
            switch (surface.FunctionTypeLevel2)
            {
                case EnumSurfaceFunctionTypeLevel2.CROSSTIE:
                    return FeaStructureTypeEnum.stCrossTie;
                case EnumSurfaceFunctionTypeLevel2.GIRDERFLG:
                    return FeaStructureTypeEnum.stFacePlateOfPSM;
                case EnumSurfaceFunctionTypeLevel2.FLOOR:
                    return FeaStructureTypeEnum.stFloor;
                case EnumSurfaceFunctionTypeLevel2.LGIRDER:
                    return FeaStructureTypeEnum.stLongitudinalGirder;
                case EnumSurfaceFunctionTypeLevel2.STRINGER:
                    return FeaStructureTypeEnum.stStringer;
                case EnumSurfaceFunctionTypeLevel2.TGIRDER:
                    return FeaStructureTypeEnum.stTransverseGirder;
                case EnumSurfaceFunctionTypeLevel2.TWEBFRAME:
                    return FeaStructureTypeEnum.stTransverseWebFrame;
                case EnumSurfaceFunctionTypeLevel2.VGIRDER:
                    return FeaStructureTypeEnum.stVerticalGirder;
                default:
                    break;
            }

            switch (surface.FunctionType)
            {
                case EnumSurfaceFunctionType.BILGE:
                    return FeaStructureTypeEnum.stBilge;
                case EnumSurfaceFunctionType.GBOTTOM:
                    return FeaStructureTypeEnum.stBottom;
                case EnumSurfaceFunctionType.FCLE_DECK:
                    return FeaStructureTypeEnum.stForecastleDeck;
                case EnumSurfaceFunctionType.HENDCOAMING:
                    return FeaStructureTypeEnum.stHatchEndCoaming;
                case EnumSurfaceFunctionType.HSIDECOAMING:
                    return FeaStructureTypeEnum.stHatchSideCoaming;
                case EnumSurfaceFunctionType.HOPPERTANKTOP:
                    return FeaStructureTypeEnum.stHopperTankTop;
                case EnumSurfaceFunctionType.INNERBOTT:
                    return FeaStructureTypeEnum.stInnerBottom;
                // The five numbered or positional inner-bottom variants all map to stInnerDeck.
                // Only INNERBOTT maps to stInnerBottom.
                case EnumSurfaceFunctionType.InnerBottom2:
                case EnumSurfaceFunctionType.InnerBottom3:
                case EnumSurfaceFunctionType.InnerBottomMid:
                case EnumSurfaceFunctionType.InnerBottomOuter:
                case EnumSurfaceFunctionType.InnerBottomShoulder:
                    return FeaStructureTypeEnum.stInnerDeck;
                case EnumSurfaceFunctionType.INNERSIDE:
                    return FeaStructureTypeEnum.stInnerSide;
                case EnumSurfaceFunctionType.LONGBHD:
                    return FeaStructureTypeEnum.stLongitudinalBulkhead;
                case EnumSurfaceFunctionType.LSTOOL_LBHD:
                    return FeaStructureTypeEnum.stLowerStoolLongitudinalBulkhead;
                case EnumSurfaceFunctionType.LSTOOL_TBHD:
                    return FeaStructureTypeEnum.stLowerStoolTransverseBulkhead;
                case EnumSurfaceFunctionType.PLATFORM:
                    return FeaStructureTypeEnum.stPlatformEngineDeck;
                case EnumSurfaceFunctionType.SIDE:
                    return FeaStructureTypeEnum.stSide;
                case EnumSurfaceFunctionType.USTOOLBOT_LBHD:
                    return FeaStructureTypeEnum.stStoolBottomLongitudinalBulkhead;
                case EnumSurfaceFunctionType.USTOOLBOT_TBHD:
                    return FeaStructureTypeEnum.stStoolBottomTransverseBulkhead;
                case EnumSurfaceFunctionType.LSTOOLTOP_LBHD:
                    return FeaStructureTypeEnum.stStoolTopLongitudinalBulkhead;
                case EnumSurfaceFunctionType.LSTOOLTOP_TBHD:
                    return FeaStructureTypeEnum.stStoolTopTransverseBulkhead;
                case EnumSurfaceFunctionType.STRDECK:
                    return FeaStructureTypeEnum.stStrengthDeck;
                case EnumSurfaceFunctionType.TopSideTankBottom:
                    return FeaStructureTypeEnum.stTopSideTankBottom;
                case EnumSurfaceFunctionType.TRANSVBHD:
                    return FeaStructureTypeEnum.stTransverseBulkhead;
                case EnumSurfaceFunctionType.USTOOL_LBHD:
                    return FeaStructureTypeEnum.stUpperStoolLongitudinalBulkhead;
                case EnumSurfaceFunctionType.USTOOL_TBHD:
                    return FeaStructureTypeEnum.stUpperStoolTransverseBulkhead;
                case EnumSurfaceFunctionType.WEATHERDECK:
                    return FeaStructureTypeEnum.stWeatherDeck;
                default:
                    break;
            }
            return surfaceFucType;
        }

        /// <summary>
        /// Returns stOther for every stiffener, whatever is passed in.
        /// </summary>
        private FeaStructureTypeEnum GetFeaStiffenerStructureTypeEnum(FeaStiffener stiffener)
        {
            return FeaStructureTypeEnum.stOther;
        }

        /// <summary>
        /// Does nothing unless the analysis has IncludeWetSurface set. Middle, stern and bow hull
        /// form faces all go to the outer shell set, and WetSurfaceDeck faces go to the deck set.
        /// The two declarations must come first because the assignments written below reference
        /// these names.
        /// </summary>
        internal void WriteJsWetSurface_3d()
        {
            if (!_feAnalysis.Extrude.IncludeWetSurface)
            {
                return;
            }

            WriteJsGeneral(FeaConstants.WetSurfacePropertyName_os + " = WetSurface();");
            WriteJsGeneral(FeaConstants.WetSurfacePropertyName_deck + " = WetSurface();");

            foreach (var face in this.GeoModel.MiddleHullFormFaces)
            {
                this.WriteJsSetWetSurfaceForFace(face, FeaConstants.WetSurfacePropertyName_os);
            }

            foreach (var face in this.GeoModel.SternHullFormFaces)
            {
                this.WriteJsSetWetSurfaceForFace(face, FeaConstants.WetSurfacePropertyName_os);
            }

            foreach (var face in this.GeoModel.BowHullFormFaces)
            {
                this.WriteJsSetWetSurfaceForFace(face, FeaConstants.WetSurfacePropertyName_os);
            }

            foreach (var face in this.GeoModel.WetSurfaceDeck)
            {
                this.WriteJsSetWetSurfaceForFace(face, FeaConstants.WetSurfacePropertyName_deck);
            }
        }

        internal void WriteJsSetWetSurfaceForFace(FeaFace face, string setName)
        {
            // Void faces are skipped. Each remaining face gets its own statement between
            // WriteJs_TryCatch_Start and WriteJs_TryCatch_End, so each assignment is bracketed
            // separately.
            if (face.FeaFaceType != EnumFeaFaceType.Void)
            {
                WriteJs_TryCatch_Start();
                WriteJsGeneral(face.JsName + ".front.wetSurface = " + setName + ";");
                WriteJs_TryCatch_End();
            }
        }

        /// <summary>
        /// Declaration step for the 2D path. Unlike the 3D writer, it does not check
        /// IncludeWetSurface, and it must run before the WriteJsWetSurface_2d overloads refer to
        /// these names.
        /// </summary>
        internal void WriteJsWetSurfaceGeneralInfo_2d()
        {
            WriteJsGeneral(FeaConstants.WetSurfacePropertyName_os + " = WetSurface();");
            WriteJsGeneral(FeaConstants.WetSurfacePropertyName_deck + " = WetSurface();");
        }

        /// <summary>
        /// Writes one assignment when the panel's function type maps to a set name, and nothing
        /// when GetWetSurfaceString returns empty. This overload does not wrap the statement in the
        /// try/catch writers.
        /// </summary>
        internal void WriteJsWetSurface_2d(GeneralPanel3DBase genPanel, string planteName)
        {
            var wetSurfaceStr = this.GetWetSurfaceString(genPanel.FunctionType);
            if (!string.IsNullOrEmpty(wetSurfaceStr))
            {
                WriteJsGeneral(planteName + ".front.wetSurface = " + wetSurfaceStr + ";");
            }
        }

        /// <summary>
        /// Panels whose first level-2 type is LGIRDER or STRINGER never get a wet surface, even if
        /// their level-1 type is SIDE or a deck. Otherwise only the first level-1 function type
        /// decides: a panel with FunctionTypes [SIDE, ...] gets the outer shell set.
        /// </summary>
        internal void WriteJsWetSurface_2d(GALDALOR.Commons.StructuralModel.Model.Panel panel, string planteName)
        {
            var functionTypes = panel.FunctionTypes;
            var functionTypesLevel2 = panel.FunctionTypesLevel2;
            if (functionTypesLevel2.Count > 0)
            {
                var functionType2 = functionTypesLevel2.First();
                if (functionType2 == EnumSurfaceFunctionTypeLevel2.LGIRDER ||
                    functionType2 == EnumSurfaceFunctionTypeLevel2.STRINGER)
                {
                    // no wet areas for these
                    return;
                }
            }

            // An empty FunctionTypes collection writes nothing.
            if (functionTypes.Count() > 0)
            {
                var functionType = functionTypes.First();
                var wetSurfaceStr = this.GetWetSurfaceString(functionType);
                if (!string.IsNullOrEmpty(wetSurfaceStr))
                {
                    WriteJs_TryCatch_Start();
                    WriteJsGeneral(planteName + ".front.wetSurface = " + wetSurfaceStr + ";");
                    WriteJs_TryCatch_End();
                }
            }
        }

        /// <summary>
        /// Maps STRDECK and WEATHERDECK to the deck set. UNDEFINED, GBOTTOM, BILGE, SIDE and
        /// HSIDECOAMING map to the outer shell set, so untyped surfaces are treated as outer shell.
        /// Every other type returns string.Empty, which both callers treat as "write nothing".
        /// </summary>
        internal string GetWetSurfaceString(EnumSurfaceFunctionType funcType)
        {
            string wetSurfaceStr = string.Empty;

            switch (funcType)
            {
                // deck surfaces:
                case EnumSurfaceFunctionType.STRDECK:
                case EnumSurfaceFunctionType.WEATHERDECK:
                    wetSurfaceStr = FeaConstants.WetSurfacePropertyName_deck;
                    break;
                case EnumSurfaceFunctionType.UNDEFINED:
                case EnumSurfaceFunctionType.GBOTTOM:
                case EnumSurfaceFunctionType.BILGE:
                case EnumSurfaceFunctionType.SIDE:
                case EnumSurfaceFunctionType.HSIDECOAMING:
                    wetSurfaceStr = FeaConstants.WetSurfacePropertyName_os;
                    break;
            }

            return wetSurfaceStr;
        }

        /// <summary>
        /// Writes one parametric slot/lug constructor call per slot of the first ShipData child of
        /// the plugin workspace. If there is no ShipData, nothing is written, not even the heading
        /// comment. Any exception is replaced by a new Exception that carries only the original
        /// message, with a fixed prefix.
        /// </summary>
        public void WriteJsShearConnections()
        {
            try
            {
                ShipData.Plugin.Model.ShipData shipData = GetPluginWorkspace().Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();

                if (shipData == null)
                {
                    return;
                }

                var slots = shipData.Slots.SlotList;
                WriteJsGeneral("// Create shear connections");
                // Collects every generated name. GetCleanSlotName uses its count as the running
                // sequence number.
                List<string> usedNames = new List<string>();

                foreach (var slot in slots)
                {
                    var currentName = GetCleanSlotName(slot.mItem, usedNames);

                    // make a slot/lug and save the properties in the variable named slotName
                    var rBot = slot.mRBot + " mm"; // This is actually just the length of the slot. The naming in this class are flipped.
                    // Each value is turned into literal script text with a " mm" unit: an mRBot of
                    // 120 becomes "120 mm". The position fields are passed on as the lug height
                    // and lug thickness arguments.
                    var rTop = slot.mRTop + " mm"; // This is actually just the depth of the slot. The naming in this class are flipped.
                    var tLug = slot.mPos2HTop + " mm";
                    var hp = slot.mPos2HBot + " mm";
                    string propertyName = "";
                    string code = "";

                    // Picks a script template by the slot short code. The "a" (asymmetric)
                    // variants append " - tf" to the depth and lug-thickness arguments. The direct
                    // variants with "a" also replace 'bf / 2 + tw / 2 + R4' with 'bf + R4'. The
                    // symbols bf, h, tw, tf and R1 to R4 are written as plain text inside quotes
                    // for the script side to evaluate. Because of the "as string" cast, a
                    // non-string short code becomes null and reaches the default case.
                    switch (slot.SlotShortString as string)
                    {
                        case "D":
                            propertyName = "ParametricSlotLug_DirectWithoutLug";
                            // Trace: with name SL1_A, rTop "80 mm" and rBot "120 mm", this
                            // produces SL1_A = ParametricSlotLug_DirectWithoutLug('bf + R3 + R4',
                            // 'h + R3', 'bf / 2 + tw / 2 + R4', '80 mm', '120 mm', 'R1', 'R1',
                            // 'R1');
                            code = currentName + " = " + propertyName + "('bf + R3 + R4', " + "'h + R3', 'bf / 2 + tw / 2 + R4', '" + rTop + "', '" + rBot + "', 'R1', 'R1', 'R1');";
                            break;
                        case "Da":
                            propertyName = "ParametricSlotLug_DirectWithoutLugAsym";
                            code = currentName + " = " + propertyName + "('bf + R3 + R4', " + "'h + R3', 'bf + R4', '" + rTop + " - tf', '" + rBot + "', 'R1', 'R1', 'R1');";
                            break;
                        case "DL":
                            propertyName = "ParametricSlotLug_DirectWithLug";
                            code = currentName + " = " + propertyName + "('bf + R3 + R4', " + "'h + R3', 'bf / 2 + tw / 2 + R4', '" + rTop + "', '" + hp + "', '" + tLug + "', '" + rBot + "', 'R1', 'R1', 'R1');";
                            break;
                        case "DLa":
                            propertyName = "ParametricSlotLug_DirectWithLugAsym";
                            code = currentName + " = " + propertyName + "('bf + R3 + R4', " + "'h + R3', 'bf + R4', '" + rTop + " - tf', '" + hp + "', '" + tLug + " - tf', '" + rBot + "', 'R1', 'R1', 'R1');";
                            break;
                        case "S":
                            propertyName = "ParametricSlotLug_Slit";
                            // Slit variants take two corner arguments instead of three and use 'bf
                            // + R3 * 2' as the width.
                            code = currentName + " = " + propertyName + "('bf + R3 * 2', " + "'h + R3', '" + rTop + "', '" + rBot + "', 'R1', 'R1');";
                            break;
                        case "Sa":
                            propertyName = "ParametricSlotLug_SlitAsym";
                            code = currentName + " = " + propertyName + "('bf + R3 * 2', " + "'h + R3', '" + rTop + " - tf', '" + rBot + "', 'R1', 'R1');";
                            break;
                        case "LL":
                            propertyName = "ParametricSlotLug_DoubleLug";
                            // Double-lug variants build width and height from R2 instead of R3,
                            // take no slot length or depth, and pass a fixed '50 mm' as the last
                            // argument.
                            code = currentName + " = " + propertyName + "('bf + 2 * R2', " + "'h + R2', '" + hp + "', '" + tLug + "', '50 mm');";
                            break;
                        case "LLa":
                            propertyName = "ParametricSlotLug_DoubleLugAsym";
                            code = currentName + " = " + propertyName + "('bf + 2 * R2', " + "'h + R2', '" + hp + "', '" + tLug + " - tf', '50 mm');";
                            break;
                        default:
                            // Unknown codes still produce a line, as a script comment inside the
                            // try/catch pair. The generated name is consumed anyway, so numbering
                            // of later slots is unaffected.
                            code = "//Unkown slot/lug type: " + slot.SlotShortString;
                            break;
                    }

                    WriteJs_TryCatch_Start();
                    WriteJsGeneral(code);
                    WriteJs_TryCatch_End();
                }
            }
            catch (Exception e)
            {
                throw new Exception("Error getting shear connections for export: " + e.Message);
            }
        }

        /// <summary>
        /// Builds a script identifier from "SL", the next sequence number, an underscore and the
        /// name with every non-alphanumeric character replaced by "_". The result is then recorded
        /// in usedNames. Trace with two names already used and "HP 200x10 / A": the replace step
        /// gives "HP_200x10___A", so the string becomes "SL3_HP_200x10___A", and the loop collapses
        /// it to "SL3_HP_200x10_A". The numeric prefix keeps names distinct even when two slots
        /// share the same mItem.
        /// </summary>
        private string GetCleanSlotName(string name, List<string> usedNames)
        {
            Regex rgx = new Regex("[^a-zA-Z0-9]");
            string result;

            result = "SL" + (usedNames.Count() + 1) + "_" + rgx.Replace(name, "_");

            // A single Replace pass turns "___" into "__", because matches don't overlap, so it
            // repeats until no double underscore is left.
            while (result.Contains("__"))
            {
                result = result.Replace("__", "_");
            }

            usedNames.Add(result);
            return result;
        }

        /// <summary>
        /// Write js for MeshDensity
        /// </summary>
        public void WriteJsMeshControl()
        {
            // Declares, inside one try/catch pair, the outer shell face option with the
            // patch-surface quad mesher and the hole option that removes elements inside holes. A
            // default mesh density is added only when IncludeMeshDensity is set.
            WriteJsGeneral("// Create mesh controls");
            WriteJs_TryCatch_Start();
            WriteJsGeneral(FeaConstants.MeshOptionName_Outershell + " = MeshOptionFace();");
            WriteJsGeneral(FeaConstants.MeshOptionName_Outershell + ".meshStrategy = PatchSurfQuadMesher;");
            WriteJsGeneral(FeaConstants.MeshOptionName_RemoveHole + " = MeshOptionHole(hmRemoveElementsFromInsideHole);");

            if (this._feAnalysis.Extrude.IncludeMeshDensity)
            {
                // The millimetre value is written bare: a density of 500 mm gives "mdDefault =
                // MeshDensity(500);", which setDefault then makes the model-wide default.
                string distance = this._feAnalysis.Extrude.MeshDensity.ValueInMillimeter.ToString();
                WriteJsGeneral("");
                WriteJsGeneral("mdDefault = MeshDensity(" + distance.ToString() + ");");
                WriteJsGeneral("mdDefault.setDefault();");
            }

            WriteJs_TryCatch_End();
        }

        /// <summary>
        /// Collects bow and stern hull form faces plus the single MiddleHullForm face, not the
        /// MiddleHullFormFaces list the wet surface code uses. It gives all of them the outer shell
        /// mesh option, and writes nothing when none exist.
        /// </summary>
        internal void WriteJsMeshOption()
        {
            var hullFaces = new List<FeaFace>();
            hullFaces.AddRange(this.GeoModel.BowHullFormFaces);
            hullFaces.AddRange(this.GeoModel.SternHullFormFaces);
            if (this.GeoModel.MiddleHullForm != null)
            {
                hullFaces.Add(this.GeoModel.MiddleHullForm);
            }

            if (hullFaces.Count > 0)
            {
                this.WriteJsSetQuadMesher(hullFaces.Select(x => x.JsName).ToList());
            }
        }

        internal void WriteJsSetQuadMesher(List<string> faceNames)
        {
            // Each face gets its own try/catch pair, so the assignment for one face is isolated
            // from the others. The option name must already have been declared by
            // WriteJsMeshControl.
            foreach (string faceName in faceNames)
            {
                WriteJs_TryCatch_Start();
                WriteJsGeneral(faceName + ".meshOption = " + FeaConstants.MeshOptionName_Outershell + ";");
                WriteJs_TryCatch_End();
            }
        }

        #region HGLA - Hold global longitudinal analysis

        /// <summary>
        /// HGLA settings are written only for a model that is neither global nor local, and only
        /// when all four bulkhead positions are filled in. They go into Analysis1.step(2) as
        /// bulkhead positions, torsional reference height and ship region.
        /// </summary>
        internal void WriteJsHgla()
        {
            if (_isGlobalModel || _isLocalModel)
            {
                return;
            }

            // On failure, validation has already logged a warning, so this method silently writes
            // nothing.
            if (!ValidateHglaPositions())
            {
                return;
            }

            WriteJsGeneral("//\n// HGLA information:\n//\n");
            WriteJs_TryCatch_Start();

            var stepVar = "Analysis1.step(2)";
            var hglaShipRegionString = GetGenieHglaShipRegion(_feAnalysis.GeneralSettings.CargoHoldRegion);

            // set torsional ref z
            var zPos = _feAnalysis.BoundaryConditions.GetDefaultValueOfVTorsionalRef() + " m";


            // Converts the frame-number strings from General Settings into millimetre values for
            // the script.
            var bhdPosition = new Helpers.XPositionStringHelper();

            // The array order is aftMost, aftTarget, fwdTarget, fwdMost, each followed by " mm",
            // for example "Array(a mm, b mm, c mm, d mm)".
            var BHDString = "Array(" +
                    bhdPosition.ConvertFromFrameNoToDoubleInmm(_feAnalysis.GeneralSettings.BHDPosition.aftMost).ToString() + " mm, " +
                    bhdPosition.ConvertFromFrameNoToDoubleInmm(_feAnalysis.GeneralSettings.BHDPosition.aftTarget).ToString() + " mm, " +
                    bhdPosition.ConvertFromFrameNoToDoubleInmm(_feAnalysis.GeneralSettings.BHDPosition.fwdTarget).ToString() + " mm, " +
                    bhdPosition.ConvertFromFrameNoToDoubleInmm(_feAnalysis.GeneralSettings.BHDPosition.fwdMost).ToString() + " mm)";


            WriteJsGeneral(stepVar + ".BulkheadPositions = " + BHDString + ";");
            WriteJsGeneral(stepVar + ".TorsionalReferenceZ = " + zPos + ";");
            WriteJsGeneral(stepVar + ".ShipRegion = " + hglaShipRegionString + ";");

            WriteJs_TryCatch_End();
        }

        /// <summary>
        /// Switches on the _feAnalysis field rather than on the shipRegionEnum parameter; in
        /// WriteJsHgla both hold the same value. Unlisted values fall back to hglaMidship, as
        /// MidshipCargoArea does.
        /// </summary>
        private string GetGenieHglaShipRegion(Nauticus.Hull.CsisModel.Enums.CargoRegionEnum shipRegionEnum)
        {
            switch (_feAnalysis.GeneralSettings.CargoHoldRegion)
            {
                case Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.AftmostCargoHold:
                    return "hglaAftmost";
                case Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.AftRegion:
                    return "hglaAft";
                case Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.ForemostCargoHold:
                    return "hglaForemost";
                case Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.ForwardRegion:
                    return "hglaForward";
                case Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.MidshipCargoArea:
                    return "hglaMidship";
                default:
                    return "hglaMidship";
            }
        }

        internal bool ValidateHglaPositions()
        {
            bool result = true;

            // A local model passes without checking the positions; WriteJsHgla has already
            // returned for local models before calling this.
            if (_isLocalModel)
            {
                return result;
            }

            // Any null or empty entry among the four bulkhead positions fails validation. A single
            // warning is logged and false is returned, so HGLA output is skipped entirely instead
            // of writing a partial array.
            if (string.IsNullOrEmpty(_feAnalysis.GeneralSettings.BHDPosition.aftMost) ||
                string.IsNullOrEmpty(_feAnalysis.GeneralSettings.BHDPosition.aftTarget) ||
                string.IsNullOrEmpty(_feAnalysis.GeneralSettings.BHDPosition.fwdTarget) ||
                string.IsNullOrEmpty(_feAnalysis.GeneralSettings.BHDPosition.fwdMost))
            {
                string message = "Bulkhead positions under 'General Settings' tab has empty values.";
                LogService.WarningMessage(GALDALOR.Commons.Plugin.Service.Model.Constants.LogServiceFEManagerCategory, "HGLA information is not exported due to: " + message, true);
                result = false;
            }

            return result;
        }


        #endregion

        #region boundary condition parameters
        /// <summary>
        /// Plain holder of script text fragments for boundary condition degrees of freedom and
        /// end-beam properties; it has no behaviour of its own.
        /// </summary>
        public class BoundaryConditionParameters
        {
            //Aft support
            public string Nay;     //Dof 2
            public string NayStr;  //Hinged string
            public string Naz;     //Dof 3
            public string NazStr;  //Fixed string

            //Fwd support
            public string SupportCurveDofStr_aft; // Dofs string for aft support curves
            public string SupportCurveDofStr_fwd; // Dofs string for fwd support curves

            //RigidLink: Fixing nodes on cross section assembly to ibject position on deck.
            public string RigidLinkDofStr_aft; //Dofs string for aft, to set 4, 5, 6 dofs fixed.
            public string RigidLinkDofStr_fwd; //Dofs string for fwd, to set 4, 5, 6 dofs fixed.

            // For global model only
            public string IntersectPointDofStr; // Dof = 1 | 2 | 3 | 4 | 5 | 6
            public string EndBeamMoiStr;
            public string EndBeamAreaStr;
        }
        #endregion

    }
}
