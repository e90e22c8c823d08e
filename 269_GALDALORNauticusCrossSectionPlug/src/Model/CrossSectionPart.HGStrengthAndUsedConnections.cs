/*
 * Holds hull girder strength settings for a cross-section part and reconciles end connections
 * after copy/paste. The parameters are lazily created relational properties, each paired with a
 * string accessor that reads or writes its expression. Derived views gather the part's reference
 * surfaces and panels, and supply hull breadth and depth expressions. The Used* lists are filled
 * elsewhere. ClearTempConnectionsAndMaterials resets them. UpdateLibraryFromUsedConnections merges
 * UsedEndConnections into the ship data library through HmxHelper, then rewrites each longitudinal
 * stiffener's end connection string with the library ids that the merge returns.
 */
using ActiproSoftware.Windows;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using GALDALOR.Commons.Geometry;
using System.Reflection;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Commons.StructuralModel.Analyses;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.ShipData.Plugin;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    public partial class CrossSectionPart : StructuralPartModel, IParametricWorkspaceItem, ICrossSectionPart,
        // These interfaces are to make Export Image work
        IOpenable, IModel3DFacade, IHasUserNotes
    {
        /// <summary>
        /// Builds a new list on each read from the Value of every entry, in this order: deck,
        /// bottom/side, mirrored deck, then mirrored bottom/side. XmlIgnore keeps this derived view
        /// out of serialization.
        /// </summary>
        [XmlIgnore]
        public List<SurfaceConceptBase> ReferenceSurfaces
        {
            get
            {
                List<SurfaceConceptBase> RefList = new List<SurfaceConceptBase>();
                RefList.AddRange(DeckReferences.Select(s => s.Value));
                RefList.AddRange(BottomSideReferences.Select(s => s.Value));
                RefList.AddRange(DeckReferencesMirrored.Select(s => s.Value));
                RefList.AddRange(BottomSideReferencesMirrored.Select(s => s.Value));

                return RefList;
            }
        }

        /// <summary>
        /// The relational property is created on first access. The default of true is applied only
        /// at that moment, so later reads return whatever value or expression has been set since.
        /// </summary>
        public BoolParameter UseDefaultMaterialForHGStrengthCalc
        {
            get
            {
                if (useDefaultMaterialForHGStrengthCalc == null)
                {
                    useDefaultMaterialForHGStrengthCalc = new RelationalProperty<BoolParameter>(this, "UseDefaultMaterialForHGStrengthCalc", CreateParameter<BoolParameter>);
                    useDefaultMaterialForHGStrengthCalc.Value.Value = true;
                }
                return useDefaultMaterialForHGStrengthCalc.Value;
            }
        }

        /// <summary>
        /// Reading or writing the expression goes through the getter above, so it creates the
        /// parameter if it does not yet exist.
        /// </summary>
        public string UseDefaultMaterialForHGStrengthCalcExpression
        {
            get
            {
                return UseDefaultMaterialForHGStrengthCalc.Expression;
            }
            set
            {
                UseDefaultMaterialForHGStrengthCalc.Expression = value;
            }
        }

        /// <summary>
        /// Unlike UseDefaultMaterialForHGStrengthCalc, no value is assigned after creation, so the
        /// parameter starts with whatever CreateParameter produces.
        /// </summary>
        public BoolParameter HTSteelZoneLetProgramDetect
        {
            get
            {
                if (hTSteelZoneLetProgramDetect == null)
                {
                    hTSteelZoneLetProgramDetect = new RelationalProperty<BoolParameter>(this, "HTSteelZoneLetProgramDetect", CreateParameter<BoolParameter>);
                }
                return hTSteelZoneLetProgramDetect.Value;
            }
        }

        public string HTSteelZoneLetProgramDetectExpression
        {
            get
            {
                return HTSteelZoneLetProgramDetect.Expression;
            }
            set
            {
                HTSteelZoneLetProgramDetect.Expression = value;
            }
        }

        /// <summary>
        /// Created lazily, like the other parameters, under its own property name.
        /// </summary>
        public BoolParameter ContStrengthMembAboveDeckLetProgramDetect
        {
            get
            {
                if (contStrengthMembAboveDeckLetProgramDetect == null)
                {
                    contStrengthMembAboveDeckLetProgramDetect = new RelationalProperty<BoolParameter>(this, "ContStrengthMembAboveDeckLetProgramDetect", CreateParameter<BoolParameter>);
                }
                return contStrengthMembAboveDeckLetProgramDetect.Value;
            }
        }

        public string ContStrengthMembAboveDeckLetProgramDetectExpression
        {
            get
            {
                return ContStrengthMembAboveDeckLetProgramDetect.Expression;
            }
            set
            {
                ContStrengthMembAboveDeckLetProgramDetect.Expression = value;
            }
        }
        
        /// <summary>
        /// Created lazily on first read; no default value is set here.
        /// </summary>
        public BoolParameter ContStrengthMembAboveDeck
        {
            get
            {
                if (contStrengthMembAboveDeck == null)
                {
                    contStrengthMembAboveDeck = new RelationalProperty<BoolParameter>(this, "ContStrengthMembAboveDeck", CreateParameter<BoolParameter>);
                }
                return contStrengthMembAboveDeck.Value;
            }
        }

        public string ContStrengthMembAboveDeckExpression
        {
            get
            {
                return ContStrengthMembAboveDeck.Expression;
            }
            set
            {
                ContStrengthMembAboveDeck.Expression = value;
            }
        }

        /// <summary>
        /// The name string passed to RelationalProperty repeats this property's spelling exactly,
        /// while the backing field and the expression accessor below use other spellings.
        /// </summary>
        public LengthParameter ContStrenghtMemb_DistFromCL
        {
            get
            {
                if (contStrength_DistFromCL == null)
                {
                    contStrength_DistFromCL = new RelationalProperty<LengthParameter>(this, "ContStrenghtMemb_DistFromCL", CreateParameter<LengthParameter>);
                }
                return contStrength_DistFromCL.Value;
            }
        }

        public string ContStrengthMemb_DistFromCLExpression
        {
            get
            {
                return ContStrenghtMemb_DistFromCL.Expression;
            }
            set
            {
                ContStrenghtMemb_DistFromCL.Expression = value;
            }
        }

        /// <summary>
        /// Created lazily on first read, with the property name passed as the relational key.
        /// </summary>
        public LengthParameter ContStrengthMemb_HeightAboveBL
        {
            get
            {
                if (contStrength_HeightAboveBL == null)
                {
                    contStrength_HeightAboveBL = new RelationalProperty<LengthParameter>(this, "ContStrengthMemb_HeightAboveBL", CreateParameter<LengthParameter>);
                }
                return contStrength_HeightAboveBL.Value;
            }
        }

        public string ContStrengthMemb_HeightAboveBLExpression
        {
            get
            {
                return ContStrengthMemb_HeightAboveBL.Expression;
            }
            set
            {
                ContStrengthMemb_HeightAboveBL.Expression = value;
            }
        }

        /// <summary>
        /// Returns a fresh list of the part's own GeneralPanel3DBase surfaces followed by the
        /// panels inside each combined panel. Duplicates are not filtered.
        /// </summary>
        [XmlIgnore]
        public List<GeneralPanel3DBase> GeneralPanel3Ds
        {
            get
            {
                var allPanel3Ds = Surfaces.OfType<GeneralPanel3DBase>().ToList();

                foreach (var combinedPanel in CombinedPanels)
                    allPanel3Ds.AddRange(combinedPanel.Panels);

                return allPanel3Ds;
            }
        }

        /// <summary>
        /// Returns a new parameter on each read, holding only an expression. With no current ship
        /// data, or under rules other than HSLC or RUNAV, the expression is "B". For example, a
        /// ship under HSLC rules gets "Bwl".
        /// </summary>
        public LengthParameter HullBreadth
        {
            get
            {
                var shipData = ShipData.Plugin.Model.ShipData.CurrentInstance();

                if (shipData == null)
                    return new LengthParameter { Expression = "B" };
                else if (shipData.ApplicableRules.IsObbeBexHSLC)
                {
                    return new LengthParameter { Expression = "Bwl" };
                }
                else if (shipData.ApplicableRules.IsObbeBexRUNAV)
                {
                    return new LengthParameter { Expression = "Bwl" };
                }
                else
                    return new LengthParameter { Expression = "B" };
            }
        }

        /// <summary>
        /// Always a new parameter with the expression "D", whatever the ship data.
        /// </summary>
        public LengthParameter HullDepth
        {
            get       
            {
                return new LengthParameter { Expression = "D" };
            }
        }

        /// <summary>
        /// Returns the first structural object, or null when the list is empty.
        /// </summary>
        [XmlIgnore]
        public StructuralObject LongitudinalStructure
        {
            get
            {
                if (StructuralObjects.Count > 0)
                    return StructuralObjects[0];

                return null;
            }
        }

        /// <summary>
        /// Not created on demand, unlike the template lists. ClearTempConnectionsAndMaterials and
        /// UpdateLibraryFromUsedConnections dereference it, so it must be assigned before they run.
        /// </summary>
        public List<GALDALOR.Nauticus.Hull.ExportImportHMX.EndConnection> UsedEndConnections
        {
            get
            {
                return _usedEndConnections;
            }
            set
            {
                _usedEndConnections = value;
            }
        }

        /// <summary>
        /// Same rule as UsedEndConnections: the list must be assigned before
        /// ClearTempConnectionsAndMaterials is called.
        /// </summary>
        public List<GALDALOR.Nauticus.Hull.ExportImportHMX.Slot> UsedShearConnections
        {
            get
            {
                return _usedShearConnections;
            }
            set
            {
                _usedShearConnections = value;
            }
        }

        /// <summary>
        /// Created empty on first read, so callers can add to it without a null check.
        /// </summary>
        public List<string> UsedSlotTemplates
        {
            get
            {
                if (_usedSlotTemplates == null)
                    _usedSlotTemplates = new List<string>();
                return _usedSlotTemplates;
            }
        }
        public List<string> UsedBracketTemplates
        {
            get
            {
                if (_usedBracketTemplates == null)
                    _usedBracketTemplates = new List<string>();
                return _usedBracketTemplates;
            }
        }

        /// <summary>
        /// XmlSerializer calls ShouldSerialize methods by naming convention. A null list makes the
        /// comparison false, so both null and empty lists are left out of the output.
        /// </summary>
        public bool ShouldSerializeUsedSlotTemplates()
        {
            return _usedSlotTemplates?.Count > 0;
        }

        public bool ShouldSerializeUsedBracketTemplates()
        {
            return _usedBracketTemplates?.Count > 0;
        }

        /// <summary>
        /// Plain accessor with no lazy creation; it must be non-null before it is cleared.
        /// </summary>
        public List<GALDALOR.Nauticus.Hull.ExportImportHMX.Material> UsedMaterials
        {
            get
            {
                return _usedMaterials;
            }
            set
            {
                _usedMaterials = value;
            }
        }

        /// <summary>
        /// The template lists create themselves if missing. The material, end connection and shear
        /// connection lists throw if they were never assigned.
        /// </summary>
        public void ClearTempConnectionsAndMaterials()
        {
            UsedMaterials.Clear();
            UsedEndConnections.Clear();
            UsedShearConnections.Clear();
            UsedSlotTemplates.Clear();
            UsedBracketTemplates.Clear();
        }

        public void UpdateLibraryFromUsedConnections()
        {
            // Nothing is done unless at least one end connection was collected.
            if (UsedEndConnections.Count > 0)
            {
                // Resolves the current workspace and takes its first ShipData child. That child
                // may be null and is passed to the helper as is.
                var workspace = (PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace;
                var shipDataPart = workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();

                // The helper reports the original names of connections it added and a map from
                // used ids to library ids. When it returns false, no stiffener strings are
                // rewritten.
                if (!HmxHelper.UpdateLibraryFromUsedEndConnections(UsedEndConnections, shipDataPart, out List<string> origNamesOfAddedConns,
                    out Dictionary<int, int> mapUsedEndConnectionIdsToLibraryIds))
                {
                    //There was no new connections to add to the library
                    return;
                }

                var sb = new StringBuilder();
                // Logs an info message only when new connections were actually added.
                if (origNamesOfAddedConns.Count > 0)
                {
                    sb.Append("Missing end connections added to library:");
                    foreach (string name in origNamesOfAddedConns)
                    {
                        sb.Append(" " + name);
                    }
                    LogService.InfoMessage("Copy/Paste", sb.ToString());
                }

                List<int> idsMissingFromLibrary = new List<int>();
                // This distribution spans XStart to XEnd in meters and is used here only to parse
                // each stiffener's distribution string.
                EndConnectionDistribution entireBeam = new EndConnectionDistribution(XStart.ValueInMeter, XEnd.ValueInMeter, 0.0);
                var stiffPanels = GetDescendantsOfTypeGeneralPanel3DBase().ToList();
                foreach (GeneralPanel3DBase panel in stiffPanels)
                {
                    var panelScantling = panel.GetScantlingsPanel();
                    // Only longitudinal stiffeners, taken from every stiffener group of each
                    // descendant panel, are remapped.
                    var longStiffeberGroup = panelScantling.StiffenerGroups.SelectMany(x => x.LongitudinalStiffeners).ToList();
                    foreach (Stiffener longStiffener in longStiffeberGroup)
                    {
                        string connectionString = longStiffener.Connections.Value.EndConnectionDistributionString;
                        IEnumerable<EndConnectionDistribution.IEndConnPos> endConnectionPositions = entireBeam.ParseDistributionString(connectionString);

                        StringBuilder newDistibString = new StringBuilder();
                        foreach (EndConnectionDistribution.IEndConnPos connect in endConnectionPositions)
                        {
                            // Positions with negative ids are left out of the rebuilt string. Ids
                            // missing from the map are recorded and also left out. For example,
                            // parsed ids 3 and 7 with the map {3→12} give "12", and 7 goes to the
                            // missing list.
                            if (connect.EndConnectionId >= 0)
                            {
                                if (!mapUsedEndConnectionIdsToLibraryIds.TryGetValue(connect.EndConnectionId, out int updatedEndConnectionId))
                                {
                                    idsMissingFromLibrary.Add(connect.EndConnectionId);
                                }
                                else
                                {
                                    newDistibString.Append(updatedEndConnectionId.ToString() + " ");
                                }
                            }
                        }
                        // Trim drops the trailing space from the last appended id. The string is
                        // written back only when it differs from the current one.
                        string newEndConnections = newDistibString.ToString().Trim();
                        if (longStiffener.Connections.Value.EndConnectionDistributionString != newEndConnections)
                        {
                            longStiffener.Connections.Value.EndConnectionDistributionString = newEndConnections;
                        }
                    }
                }

                // One warning lists every missing id in the order found. The same id may appear
                // more than once if several stiffeners use it.
                if (idsMissingFromLibrary.Count > 0)
                {
                    StringBuilder message = new StringBuilder();
                    message.Append("End connection(s) missing in Library:");

                    foreach (int connectionId in idsMissingFromLibrary)
                    {
                        message.Append(" " + connectionId.ToString());
                    }

                    message.Append(". Please check end connections!");

                    LogService.WarningMessage("Copy/Paste", message.ToString());

                }
            }
        }
    }
}
