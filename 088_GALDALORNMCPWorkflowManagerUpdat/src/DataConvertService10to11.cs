/*
 * Converts documents saved by one release into the next release's format. Gear rating documents
 * are edited in place: the first ten Class nodes named _items each get a new _commonClassNoteData
 * class holding their listed children, later _items nodes are removed, and the Version property is
 * rewritten. Shaft alignment documents are saved to a temp file and loaded into the old DataModel.
 * Each operating condition, shaft element, bearing and propeller is copied into a new
 * ShaftAlignmentModel.DataModel, with lengths divided by 1000. The result is serialized through
 * another temp file by SaveToFile and reloaded as a new XmlDocument. The other methods return
 * their input.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;

using GALDALOR.NMCP.Common.Core;

using ShaftAlignmentModel = GALDALOR.NMCP.ShaftAlignment.Model;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    /// <summary>
    ///     DataConvertService10to11
    ///     Convert old data from R10 to R11
    /// </summary>
    public class DataConvertService10to11 : IDataConvertService
    {
        /// <summary>
        /// Moves the listed children of each _items class into a new child class and drops any
        /// _items node past the tenth, in document order. The document is changed in place, so a
        /// caller that gets null back may still hold a partly changed document.
        /// </summary>
        public XmlDocument ConvertGearRating(XmlDocument doc)
        {
            if (doc == null)
            {
                // A null document yields null, the same result as a failed conversion.
                return null;
            }

            // Any exception returns null. This includes an input with no _items node, where xnl[0]
            // gives no parent node to read.
            try
            {
                // Find items
                var xnl = doc.SelectNodes("//Class[@Name='_items']");

                // Get parent
                var parentNode = xnl[0].ParentNode;

                // Find the indices
                var commonClassNoteData = new[]
                {
                    "_PLoadDescription", "_WLoadDescription", "_PStressInfluenceFactorYM",
                    "_WStressInfluenceFactorYM", "_PTangShrinkfitPrestress", "_WTangShrinkfitPrestress",
                    "_PStressRatio", "_WStressRatio", "_PDirectionChanges", "_WDirectionChanges", "_K_gamma", "_Cprim",
                    "_Cgamma", "_KvMethod", "_DynamicFactor", "_Beff",                                               //MeshData
                    "_MeshGearWithWeb", "_PMeshInsideDiameter", "_WMeshInsideDiameter", "_PMeshRimDiameter",
                    "_WMeshRimDiameter", "_PMeshWebThickness", "_WMeshWebThickness", "_PMeshRimThickness",
                    "_WMeshRimThickness", // MeshGearData
                    "_InertiaMassInfo", "_PInertiaGearWithWeb", "_WInertiaGearWithWeb", "_PInertiaInsideDiameter",
                    "_WInertiaInsideDiameter", "_PInertiaRimDiameter", "_WInertiaRimDiameter", "_PInertiaWebThickness",
                    "_WInertiaWebThickness", "_PInertiaRimThickness", "_WInertiaRimThickness",  // InertiaGearData
                    "_CalculatedKv",  // KvFactors  
                    "_PMassOuterDiameter", "_WMassOuterDiameter", "_PMassInnerDiameter", "_WMassInnerDiameter",
                    "_PMassWidth", "_WMassWidth", "_PMassInertia", "_WMassInertia",  // MassData
                    "_1stOrderCS", "_2ndOrderCS", "_3rdOrderCS", "_PMassApproxInertia", "_WMassApproxInertia"     // StiffnessData
                };

                // Position of the current _items node in selection order. For example, with 12
                // matches, nodes 0 to 9 are regrouped and nodes 10 and 11 are removed from the
                // first node's parent.
                var count = 0;
                foreach (XmlNode xmlNode in xnl.Cast<XmlNode>().ToList())
                {
                    if (count < 10)
                    {
                        // Add class
                        var element = doc.CreateElement("Class");

                        // Add attributes
                        var nameAttribute = doc.CreateNode(XmlNodeType.Attribute, "Name", string.Empty);
                        // Fixed name of the class that receives the moved children.
                        nameAttribute.Value = "_commonClassNoteData";
                        element.Attributes.SetNamedItem(nameAttribute);

                        // Clone() is a deep copy, so this child list stays unchanged while
                        // matching children are moved out of the live list below, and index i
                        // keeps pointing at the next original child.
                        var cloneNode = xmlNode.Clone().ChildNodes;
                        var node = xmlNode.ChildNodes;

                        for (var i = 0; i < cloneNode.Count; i++)
                        {
                            // Only the first attribute of each child is compared with the name
                            // list.
                            if (cloneNode[i].Attributes != null && commonClassNoteData.Contains(cloneNode[i].Attributes[0].Value))
                            {
                                // Searches the live children for the first one whose first
                                // attribute equals the cloned child's. Children with the same name
                                // are moved one per cloned entry, so all of them are moved.
                                foreach (XmlNode childNode in node)
                                {
                                    if (childNode != null && childNode.Attributes != null && childNode.Attributes[0] != null && childNode.Attributes[0].Value != null && childNode.Attributes[0].Value == cloneNode[i].Attributes[0].Value)
                                    {
                                        // Detaches the child before appending it to the new class.
                                        // The break right after is needed because the foreach is
                                        // over the list that was just changed.
                                        xmlNode.RemoveChild(childNode);
                                        element.AppendChild(childNode);
                                        break;
                                    }
                                }
                            }
                        }

                        // The new class goes in as the last child of the _items node it was built
                        // from.
                        xmlNode.AppendChild(element);
                    }
                    else
                    {
                        // Removing the current node during foreach is possible here because
                        // the loop walks a snapshot list of the selected nodes, not the live child list.
                        parentNode.RemoveChild(xmlNode);
                    }

                    // Counted for both branches, so removal starts at the eleventh node whatever
                    // the earlier nodes held.
                    count++;
                }

                // Update Version Info
                var xmlNodeVersion = doc.SelectSingleNode("//Property[@Name='Version']");

                // Only the first Version property in the document is updated. If there is none,
                // the document keeps its old version text.
                if (xmlNodeVersion != null)
                {
                    xmlNodeVersion.InnerText = VersionService.GetVersionInfo();
                }
            }
            catch (Exception)
            {
                return null;
            }

            return doc;
        }

        public XmlDocument ConvertTorsionalVibration(XmlDocument doc, XmlDocument docYVC)
        {
            // No conversion required

            return doc;
        }

        /// <summary>
        /// Rewinds the stream, reads Length bytes into a buffer and writes them to fileName. The
        /// stream must support Length and Seek. FileMode.Create overwrites an existing file.
        /// </summary>
        public void SaveToFile(Stream stream, string fileName)
        {
            var data = new byte[stream.Length];
            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(data, 0, (int)stream.Length);
            using (var fs = new FileStream(fileName, FileMode.Create))
            {
                fs.Write(data, 0, (int)stream.Length);
            }
        }

        /// <summary>
        /// Unlike gear rating, this method has no try/catch, so load, serialization or file errors
        /// reach the caller.
        /// </summary>
        public XmlDocument ConvertShaftAlignment(XmlDocument doc)
        {
            if (doc == null)
            {
                return null;
            }

            // The old document is saved to a temp file so that ObjectXMLSerializer can load it as
            // the R10 model. The file is deleted once the model is in memory.
            var tempR10 = FileVisitor.GetTempFileName();
            doc.Save(tempR10);
            var r10Data = ObjectXMLSerializer<DataModel>.Load(tempR10);
            // Run on the R10 model before any of its values are read, so the copy below takes the
            // values as they stand after this call.
            r10Data.UpdateShaftProperties(false);

            FileVisitor.DeleteFile(tempR10);

            // first convert all operating conditions
            var r11Data = new ShaftAlignmentModel.DataModel();

            // The scope covers all copying and the final save and reload. It is disposed when the
            // method returns from inside it.
            using (new IsSerializingScope())
            {
                // Conditions are added in R10 order under their R10 names, before any element, so
                // the index list read next is complete.
                foreach (var r10OperatingCondition in r10Data.OperatingConditions)
                {
                    var r11OperatingCondition = r11Data.AddOperatingCondition(r10OperatingCondition.Name);

                    r11OperatingCondition.Active = r10OperatingCondition.Active;
                    r11OperatingCondition.OptimizeOffsets = r10OperatingCondition.OptimizeOffsets;
                    r11OperatingCondition.Type = r10OperatingCondition.Type;
                    r11OperatingCondition.Submersion = r10OperatingCondition.Submersion;
                    r11OperatingCondition.AmbientTemperature = r10OperatingCondition.AmbientTemperature;
                    r11OperatingCondition.OperationSpeed = r10OperatingCondition.OperationSpeed;
                    r11OperatingCondition.WhirlingVibrationOrder = r10OperatingCondition.WhirlingVibrationOrder;
                    r11OperatingCondition.WhirlingAndAxialAnalysis = r10OperatingCondition.WhirlingAndAxialAnalysis;
                    r11OperatingCondition.OptimizeOffsets = r10OperatingCondition.OptimizeOffsets;
                    r11OperatingCondition.NumberOfFrequencies = r10OperatingCondition.NumberOfFrequencies;
                }

                // Each shaft element and bearing gets one conditional input per entry of this
                // list.
                var operatingConditions = r11Data.GetOperatingConditionsWithIndex();

                // Set to the shaft element whose forward end lies at the propeller position; the
                // propeller is attached to it later.
                ShaftAlignmentModel.Shaft propellerShaft = null;
                foreach (var element in r10Data.Elements)
                {
                    ShaftAlignmentModel.Shaft r11Element = null;
                    // GetType() equality matches exact types only. An element of any other type, a
                    // subclass included, leaves r11Element null and is not converted.
                    if (element.GetType() == typeof(Shaft)) { r11Element = new ShaftAlignmentModel.Shaft(); }

                    if (element.GetType() == typeof(Flange)) { r11Element = new ShaftAlignmentModel.Flange(); }

                    if (element.GetType() == typeof(Joint)) { r11Element = new ShaftAlignmentModel.Joint(); }

                    if (element.GetType() == typeof(ShrinkFit)) { r11Element = new ShaftAlignmentModel.ShrinkFit(); }

                    if (element.GetType() == typeof(Spacerring)) { r11Element = new ShaftAlignmentModel.Spacerring(); }

                    if (r11Element != null)
                    {
                        r11Element.Description = element.Description;

                        // Every length is divided by 1000; for example, Length 2500 becomes 2.5.
                        r11Element.Length = new Brix.Units.Length(element.Length / 1000);
                        r11Element.DiameterInner = new Brix.Units.Length(element.DiamInner / 1000);
                        r11Element.DiameterOuterAft = new Brix.Units.Length(element.DiamOuterAft / 1000);
                        r11Element.DiameterOuterFwd = new Brix.Units.Length(element.DiamOuterFwd / 1000);

                        r11Element.Type = element.Type;
                        r11Element.Position = new Brix.Units.Length(element.Position / 1000);
                        r11Element.PositionFwd = new Brix.Units.Length(element.PositionFwd / 1000);
                        // A zero diametral inertia is replaced by half the polar inertia; for
                        // example, polar 40 with diametral 0 gives 20. Any other value is copied
                        // as is.
                        r11Element.DiametralMassMomentOfInertia = new Brix.Units.MassMomentOfInertia(
                            element.MassDiametralInertia == 0.0 ?
                            element.MassPolarInertia / 2.0 :
                            element.MassDiametralInertia);

                        // Masses and inertias are copied without scaling, unlike lengths.
                        r11Element.MassCalculated = new Brix.Units.Mass(element.Mass);
                        r11Element.MassConcentrated = new Brix.Units.Mass(element.MassConcentrated);
                        r11Element.PolarMassMomentOfInertia = new Brix.Units.MassMomentOfInertia(element.MassPolarInertia);
                        if (element.GetType() == typeof(Joint))
                        {
                            ((ShaftAlignmentModel.Joint)r11Element).BendingStiffness = new Brix.Units.RotationalStiffness(((Joint)element).BendingStiffness);
                            ((ShaftAlignmentModel.Joint)r11Element).ShearStiffness = new Brix.Units.TranslationalStiffness(((Joint)element).ShearStiffness);
                            ((ShaftAlignmentModel.Joint)r11Element).AxialStiffness = new Brix.Units.TranslationalStiffness(((Joint)element).AxialStiffness);
                        }

                        if (element.GetType() == typeof(ShrinkFit))
                        {
                            // The chained assignment keeps the converted aft and forward lengths
                            // for the shift check below.
                            var r11FitAftLength = ((ShaftAlignmentModel.ShrinkFit)r11Element).AftLength = new Brix.Units.Length(((ShrinkFit)element).AftLength / 1000);
                            var r11FitForwardLength = ((ShaftAlignmentModel.ShrinkFit)r11Element).ForwardLength = new Brix.Units.Length(((ShrinkFit)element).ForwardLength / 1000);
                            var r11FitShift = new Brix.Units.Length(((ShrinkFit)element).Shift / 1000);
                            // A shift at or above zero but shorter than the aft length is raised
                            // to the aft length. A negative shift shorter than the forward length
                            // is pushed to minus the forward length. For example, aft 200 and
                            // shift 50 give 0.2, not 0.05. Forward 100 and shift -30 give -0.1. A
                            // shift of 300 stays at 0.3.
                            if (r11FitShift.Amount >= 0 && r11FitShift.Amount < r11FitAftLength.Amount)
                            {
                                r11FitShift.Amount = r11FitAftLength.Amount;
                                ((ShaftAlignmentModel.ShrinkFit)r11Element).Shift = r11FitShift;
                            }
                            else if (r11FitShift.Amount < 0 && Math.Abs(r11FitShift.Amount) < r11FitForwardLength.Amount)
                            {
                                r11FitShift.Amount = -r11FitForwardLength.Amount;
                                ((ShaftAlignmentModel.ShrinkFit)r11Element).Shift = r11FitShift;
                            }
                            else
                            {
                                ((ShaftAlignmentModel.ShrinkFit)r11Element).Shift = new Brix.Units.Length(((ShrinkFit)element).Shift / 1000);
                            }
                        }


                        // Without material properties, the R11 element keeps its own material
                        // defaults.
                        if (element.MaterialProperties != null)
                        {
                            r11Element.Density = new Brix.Units.MassDensity(element.MaterialProperties.Density);
                            r11Element.ElasticModulus = new Brix.Units.Stress(element.MaterialProperties.ElasticModulus);
                            r11Element.ShearModulus = new Brix.Units.Stress(element.MaterialProperties.ShearModulus);
                            r11Element.MaterialName = element.MaterialProperties.Type;

                            // Buoyancy codes 2 and 3 map to the two named corrections. Any other
                            // code maps to NA.
                            if (element.MaterialProperties.Buoyancy == 2)
                            {
                                r11Element.BuoyancyCorrection = ShaftAlignmentModel.MaterialProperties.BuoyancyEnum.Semisubmersible;
                            }
                            else if (element.MaterialProperties.Buoyancy == 3)
                            {
                                r11Element.BuoyancyCorrection = ShaftAlignmentModel.MaterialProperties.BuoyancyEnum.Submersible;
                            }
                            else
                            {
                                r11Element.BuoyancyCorrection = ShaftAlignmentModel.MaterialProperties.BuoyancyEnum.NA;
                            }
                        }

                        // Matches when PositionFwd is within 0.0001 of the propeller X position
                        // divided by 1000. If several elements match, the last one converted wins.
                        if (r10Data.Propeller != null && Math.Abs(r11Element.PositionFwd.Amount - r10Data.Propeller.XPosition / 1000.0) < 0.0001)
                        {
                            propellerShaft = r11Element;
                        }

                        // Every condition gets a default input first, so conditions with no R10
                        // data still have an entry.
                        for (var i = 0; i < operatingConditions.Count; i++)
                        {
                            var r11ConditionalInput = new ShaftAlignmentModel.ConditionDependentPropertiesShaft(operatingConditions[i], r11Element);
                            r11Element.AddConditionalInput(r11ConditionalInput);
                        }

                        for (var i = 0; i < element.ConditionalInput.Count; i++)
                        {
                            var elementConditionalInput = element.ConditionalInput[i];
                            // Old inputs are matched by OperatingConditionIndex. An index with no
                            // R11 condition is skipped, and a repeated index overwrites the
                            // earlier copy.
                            var r11ConditionalInput = r11Element.ConditionalInput.Where(t => t.OperatingConditionIndex == elementConditionalInput.OperatingConditionIndex).FirstOrDefault();
                            if (r11ConditionalInput != null)
                            {
                                r11ConditionalInput.GapSag = elementConditionalInput.GapSag;
                                r11ConditionalInput.Jack = elementConditionalInput.Jack;
                                r11ConditionalInput.TemporarySupport = elementConditionalInput.TemporarySupport;
                                // Only the support offset is a length and divided by 1000. The
                                // masses, forces and moments are copied unscaled.
                                r11ConditionalInput.TemporarySupportOffset = new Brix.Units.Length(elementConditionalInput.TemporarySupportOffset / 1000);
                                r11ConditionalInput.MassInWater = new Brix.Units.Mass(elementConditionalInput.MassInWater);
                                r11ConditionalInput.EntrainedWaterMass = new Brix.Units.Mass(elementConditionalInput.EntrainedWaterMass);
                                r11ConditionalInput.EntrainedPolarMassMoment = new Brix.Units.MassMomentOfInertia(elementConditionalInput.EntrainedPolarMassMoment);
                                r11ConditionalInput.EntrainedDiametralMassMoment = new Brix.Units.MassMomentOfInertia(elementConditionalInput.EntrainedDiametralMassMoment);
                                r11ConditionalInput.ExternalLoadVertical = new Brix.Units.Force(elementConditionalInput.ExternalLoadVertical);
                                r11ConditionalInput.ExternalLoadHorizontal = new Brix.Units.Force(elementConditionalInput.ExternalLoadHorizontal);
                                r11ConditionalInput.ExternalMomentVertical = new Brix.Units.MomentOfForce(elementConditionalInput.ExternalMomentVertical);
                                r11ConditionalInput.ExternalMomentHorizontal = new Brix.Units.MomentOfForce(elementConditionalInput.ExternalMomentHorizontal);
                                r11ConditionalInput.DistributedLoadVertical = new Common.Unit.DistributedLoad(elementConditionalInput.DistributedLoadVertical);
                            }
                        }

                        r11Data.AddShaft(r11Element, true);
                    }
                }

                // Bearings are converted without a type filter, after all shaft elements.
                foreach (var bearing in r10Data.Bearings)
                {
                    var r11Bearing = new ShaftAlignmentModel.Bearing();

                    r11Bearing.Description = bearing.Description;

                    // The R11 position is the R10 position plus the reaction point distance from
                    // the aft edge. For example, 5000 plus 150 gives 5.15.
                    r11Bearing.Position = new Brix.Units.Length((bearing.Position + bearing.PositionReactionPointFromAft) / 1000);
                    // Inner and outer diameters are plain numbers here, not Length values, but are
                    // still divided by 1000.
                    r11Bearing.DiamInner = bearing.DiamInner / 1000;
                    r11Bearing.DiamOuter = bearing.DiamOuter / 1000;

                    r11Bearing.Clearance = new Brix.Units.Length(bearing.Clearance / 1000);
                    r11Bearing.OffsetVertical = new Brix.Units.Length(bearing.OffsetVerticalAftEdge / 1000);
                    r11Bearing.OffsetHorizontal = new Brix.Units.Length(bearing.OffsetHorizontalMid / 1000);

                    r11Bearing.Extension = new Brix.Units.Length(bearing.Extension / 1000);
                    r11Bearing.AftExtension = new Brix.Units.Length(bearing.PositionReactionPointFromAft / 1000);
                    r11Bearing.StiffnessAxial = new Brix.Units.TranslationalStiffness(bearing.AxialStiffnessOfThrustBearing);
                    r11Bearing.StiffnessOilFilm = new Brix.Units.TranslationalStiffness(bearing.OilFilmStiffness);
                    r11Bearing.StiffnessStructuralVertical = new Brix.Units.TranslationalStiffness(bearing.StructuralStiffessVerticalAft);
                    r11Bearing.StiffnessStructuralHorizontal = new Brix.Units.TranslationalStiffness(bearing.StructuralStiffessHorizontal);
                    r11Bearing.StiffnessStructuralHorizontal = new Brix.Units.TranslationalStiffness(bearing.StructuralStiffessHorizontal);
                    // Uses exact floating-point equality; for example, extension 400 and reaction
                    // point 200 give 0.4 and 0.2, so the bearing is symmetrical.
                    r11Bearing.IsSymmetrical = 2 * r11Bearing.AftExtension.Amount == r11Bearing.Extension.Amount;

                    // Same default-then-fill pattern as for shaft conditional inputs.
                    for (var i = 0; i < operatingConditions.Count; i++)
                    {
                        var r11ConditionalInput = new ShaftAlignmentModel.ConditionDependentPropertiesBearing(operatingConditions[i], r11Bearing);
                        r11Bearing.AddConditionalInput(r11ConditionalInput);
                    }

                    for (var i = 0; i < bearing.ConditionalInput.Count; i++)
                    {
                        var elementConditionalInput = bearing.ConditionalInput[i];
                        var r11ConditionalInput = r11Bearing.ConditionalInput.Where(t => t.OperatingConditionIndex == elementConditionalInput.OperatingConditionIndex).FirstOrDefault();
                        if (r11ConditionalInput != null)
                        {
                            // Thermal expansions and the reaction point correction are lengths, so
                            // they are divided by 1000.
                            r11ConditionalInput.ThermalExpansionVertical = new Brix.Units.Length(elementConditionalInput.ThermalExpansionVertical / 1000);
                            r11ConditionalInput.ThermalExpansionHorizontal = new Brix.Units.Length(elementConditionalInput.ThermalExpansionHorizontal / 1000);
                            r11ConditionalInput.PositionReactionPointCorrection = new Brix.Units.Length(elementConditionalInput.PositionReactionPointFromAftCorrection / 1000);
                        }
                    }

                    r11Data.AddBearing(r11Bearing, true);
                }

                // Without an R10 propeller, the R11 model has none.
                if (r10Data.Propeller != null)
                {
                    // Like the other lengths, the propeller position is divided by 1000.
                    var r11Propeller = new ShaftAlignmentModel.Propeller
                    {
                        Position = new Brix.Units.Length(r10Data.Propeller.XPosition / 1000),
                        NumberOfBlades = r10Data.Propeller.BladeCount,
                        MassInAir = new Brix.Units.Mass(r10Data.Propeller.MassInAir),
                        DiameterHub = new Brix.Units.Length(r10Data.Propeller.HubDiameter / 1000),
                        DiameterBlade = new Brix.Units.Length(r10Data.Propeller.PropellerDiameter / 1000),
                        SkewType = r10Data.Propeller.Skew,
                        MassEntrainedWater = r10Data.Propeller.MassEntrainedWater,
                        PolarMassMomentOfInertia = new Brix.Units.MassMomentOfInertia(r10Data.Propeller.PolarMassInAir),
                        PolarMassEntrainedWater = r10Data.Propeller.PolarMassEntrainedWater,
                        DiametralMassMomentOfInertia = new Brix.Units.MassMomentOfInertia(r10Data.Propeller.DiametralMassInAir == 0.0 ? r10Data.Propeller.PolarMassInAir / 2.0 : r10Data.Propeller.DiametralMassInAir),
                        DiametralMassEntrainedWater = r10Data.Propeller.DiametralMassEntrainedWater,
                    };

                    // The per-condition lists are copied entry by entry, in the same order,
                    // without scaling.
                    foreach (var massInWater in r10Data.Propeller.MassInWater)
                    {
                        r11Propeller.MassInWater.Add(massInWater);
                    }

                    foreach (var thrustMomentVertical in r10Data.Propeller.ThrustMomentVertical)
                    {
                        r11Propeller.ThrustMomentVertical.Add(thrustMomentVertical);
                    }

                    foreach (var thrustMomentHorizontal in r10Data.Propeller.ThrustMomentHorizontal)
                    {
                        r11Propeller.ThrustMomentHorizontal.Add(thrustMomentHorizontal);
                    }

                    // If no shaft element matched the propeller position, the propeller just built
                    // is not attached anywhere.
                    if (propellerShaft != null)
                    {
                        r11Propeller.DataModel = r11Data;
                        propellerShaft.Propeller = r11Propeller;
                        r11Data.Propeller = r11Propeller;
                    }
                }

                // These steps run once every condition, shaft, bearing and propeller has been
                // added. References are linked before UpdateShaftProperties, mirroring the call
                // made on the R10 model.
                r11Data.UnitQuantity = r10Data.UnitQuantity;
                r11Data.IsSerializing = true;
                r11Data.FixCircularReferencesAfterDeSerialize();
                r11Data.UpdateShaftProperties(false);

                string tempFileName = FileVisitor.GetTempFileName();

                // Serializes the R11 model, writes it to a temp file and reloads it, so the caller
                // gets a new XmlDocument rather than the input.
                using (var stream = ObjectXMLSerializer<ShaftAlignmentModel.DataModel>.Save(r11Data))
                {
                    SaveToFile(stream, tempFileName);
                }

                var r11Doc = new XmlDocument();
                r11Doc.Load(tempFileName);

                FileVisitor.DeleteFile(tempFileName);

                return r11Doc;
            }
        }

        public XmlDocument ConvertCrankShaftFatigue(XmlDocument doc)
        {
            // No conversion required
            return doc;
        }

        public XmlDocument ConvertShaftFatigue(XmlDocument doc)
        {
            // No conversion required
            return doc;
        }

        public XmlDocument ConvertPropellerBlade(XmlDocument doc)
        {
            return doc;
        }

        public XmlDocument ConvertControllablePitchMechanism(XmlDocument doc)
        {
            // No conversion required
            return doc;
        }
    }
}
