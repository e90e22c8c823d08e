/*
 * Models the beam-based hydrodynamic part of a hydro model. It references an element model, keeps
 * a table of section properties in step with that model's beam sections, and owns child anchor,
 * TLP, 3D and pressure area elements. UpdateSectionList rebuilds the section rows and UpdateCore
 * fills in their blank fields, while AutoGeneratePressureAreaElements replaces every pressure area
 * child from beam-end geometry in one transaction. Export methods turn the children into sphere
 * lists, drag-only section lists, pressure area data and a point mass table, using node
 * coordinates shifted by Translation. Render methods draw the filtered beams and each child kind,
 * and the Validate methods report node, section and correspondence errors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.HydroD.HydroModeling.RenderHelper;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Hydro.Analysis.ElementModel;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using static GALDALOR.Sesam.Commons.Quantities.Direction3DExtensions;
using static GALDALOR.Sesam.Commons.Quantities.Position3DExtensions;
using Point3D=OBBEBEX.One.Geometry.Point3D;
using Vector3D=OBBEBEX.One.Geometry.Vector3D;
using Color = GALDALOR.Sesam.Commons.ConceptCore.Color;
using Severity = OBBEBEX.Sigma.ModelCore.Severity;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Combines the results-composite base with the element-model and rendering contracts. Display
    /// options and the element model reference live in the backing fields declared after the
    /// properties, and the child element lists are read from Children on demand.
    /// </summary>
    [ConceptMultiplicity(0, 1)]
    [ConceptIndex(3)]
    [RequiredParent(typeof (HydroModel))]
    public class MorisonModel : ResultsCompositeConcept, ICombinableElementModelBasedConcept, IRenderable
    {
        /// <summary>
        /// Keys used both for the two registered actions and for the localized validation messages
        /// built in the Validation region.
        /// </summary>
        private enum LocalizationKeys
        {
            AutoGeneratePressureAreaElements,
            UpdateSections,
            UnknownSections,
            MissingSections,
            InvalidNodeNumbers,
            DuplicateSectionNames,
            SectionHasCorrespondenceAndNotDragOnly,
            Morison3dElementHasCorrespondenceAndNotDragOnly
        }

        /// <summary>
        /// Registers the two actions once for the type and pairs each with its Can predicate as the
        /// enable condition: CanAutoGeneratePressureAreaElements for pressure area generation and
        /// CanUpdateSections for the section rebuild.
        /// </summary>
        static MorisonModel()
        {
            ConceptAction.Register<MorisonModel>(
                LocalizationKeys.AutoGeneratePressureAreaElements,
                x => x.AutoGeneratePressureAreaElements(),
                x => x.CanAutoGeneratePressureAreaElements(), true);

            ConceptAction.Register<MorisonModel>(
                LocalizationKeys.UpdateSections,
                x => x.UpdateSections(),
                x => x.CanUpdateSections(), true);
        }

        /// <summary>
        /// Enabled only when a reference is set and resolves to a non-null model; an unset
        /// reference, or one whose GetModel returns null, disables the action.
        /// </summary>
        private bool CanUpdateSections()
        {
            if (ElementModel.HasValue)
            {
                return ElementModel.Value.GetModel() != null;
            }
            return false;
        }

        /// <summary>
        /// Called from the ElementModelWithSections setter. When IsElementModelLoaded is false, the
        /// section table is left untouched, so sections are rebuilt only from a loaded single model
        /// or a combined model whose children are all loaded.
        /// </summary>
        private void UpdateSectionsFromGui()
        {
            if (IsElementModelLoaded)
            {
                BeginUpdateSectionsScope();
            }
        }

        /// <summary>
        /// Waits for pending results before rebuilding, so the rebuild reads a settled model; it
        /// then runs the same undo-scoped rebuild as the GUI path.
        /// </summary>
        public void UpdateSections()
        {
            WaitForResultsToUpdate();
            BeginUpdateSectionsScope();
        }

        /// <summary>
        /// Wraps UpdateSectionList in a method-invocation undo scope named after UpdateSections.
        /// Complete is called only after the rebuild returns, so an exception leaves the scope
        /// uncompleted when it is disposed.
        /// </summary>
        private void BeginUpdateSectionsScope()
        {
            using (var scope = BeginInvokeMethodUndoScope(null, this, nameof(UpdateSections)))
            {
                UpdateSectionList();
                scope.Complete();
            }
        }

        /// <summary>
        /// This form leaves every display flag false, every colour at its default value and
        /// NodeType at the zero enum value; the named constructor below sets the visible defaults.
        /// </summary>
        public MorisonModel() { }
        /// <summary>
        /// Defaults: beams drawn as wireframe, all four child kinds shown in their own colours,
        /// and, once nodes are turned on, nodes limited to those on Morison beams, as RenderModel
        /// applies for MorisonBeamsOnly.
        /// </summary>
        public MorisonModel(CompositeConcept parent, string name) : base(parent, name)
        {
            nodeType = MorisonNodeType.MorisonBeamsOnly;
            showBeamsAsWireframe = true;
            showMorison3DElements = true;
            morison3DElementColor = Colors.LightBlue;
            showAnchorElements = true;
            anchorElementColor = Colors.Green;
            showTLPElements = true;
            tLPElementColor = Colors.Yellow;
            showPressureAreaElements = true;
            pressureAreaElementColor = Colors.Coral;
        }

        /// <summary>
        /// Created lazily on first read and bound to this concept under the name "Sections". The
        /// change handler is attached only at creation, so it is registered once per instance.
        /// ValidateSections checks the rows.
        /// </summary>
        [DataMember]
        [Scriptable]
        [ValidationMethod("ValidateSections")]
        public RelationalList<MorisonSectionProperties> Sections
        {
            get
            {
                if (_Sections == null)
                {
                    _Sections = new RelationalList<MorisonSectionProperties>(this, "Sections");
                    _Sections.CollectionChanged += SectionsChanged;
                }
                return _Sections;
            }
        }

        /// <summary>
        /// Any change to the section list requests an update of this concept's results.
        /// </summary>
        private void SectionsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RequestUpdate();
        }

        /// <summary>
        /// Each of the four list getters filters Children by type and returns a new list, so
        /// callers get a snapshot: deleting children while iterating the returned list is allowed,
        /// and adding to it does not add a child. The lists have no backing field, so
        /// OnChildrenChanged raises their change notifications.
        /// </summary>
        [XmlIgnore]
        [ValidationMethod("ValidatePressureAreaElements")]
        public IList<PressureAreaElement> PressureAreaElements
        {
            get { return Children.OfType<PressureAreaElement>().ToList(); }
        }

        [XmlIgnore]
        [ValidationMethod("ValidateMorison3DElements")]
        public IList<Morison3DElement> Morison3DElements
        {
            get { return Children.OfType<Morison3DElement>().ToList(); }
        }

        [XmlIgnore]
        [ValidationMethod("ValidateAnchorElements")]
        public IList<AnchorElement> AnchorElements
        {
            get { return Children.OfType<AnchorElement>().ToList(); }
        }

        [XmlIgnore]
        [ValidationMethod("ValidateTLPElements")]
        public IList<TLPElement> TLPElements
        {
            get { return Children.OfType<TLPElement>().ToList(); }
        }

        /// <summary>
        /// True when a Correspondence concept can be found from this concept; it gates the
        /// correspondence checks in ValidateSections and ValidateMorison3DElements.
        /// </summary>
        public bool HasCorrespondence
        {
            get { return FindFirst<Correspondence>() != null; }
        }

        /// <summary>
        /// True when there are no rows at all, since All returns true on an empty sequence.
        /// </summary>
        [XmlIgnore]
        public bool AreAllMorisonSectionPropertiesDragOnly
        {
            get { return Sections.All(s => s.DragOnly); }
        }

        /// <summary>
        /// Same rule over the 3D element children, so it is also true when there are none.
        /// </summary>
        [XmlIgnore]
        public bool AreAllMorison3DSectionPropertiesDragOnly
        {
            get { return Morison3DElements.All(s => s.DragOnly); }
        }

        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();
            // Ensure only one registration of the event handler
            Children.CollectionChanged -= OnChildrenChanged;
            Children.CollectionChanged += OnChildrenChanged;
        }

        /// <summary>
        /// The element lists are computed from Children, so a child change is the signal that they
        /// changed. It requests a redraw, raises PropertyChanged for each list and then revalidates
        /// each one, so node-number errors appear or clear as children are added or removed.
        /// </summary>
        private void OnChildrenChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            this.RaiseRenderRequest();
            RaisePropertyChanged(nameof(AnchorElements));
            RaisePropertyChanged(nameof(TLPElements));
            RaisePropertyChanged(nameof(Morison3DElements));
            RaisePropertyChanged(nameof(PressureAreaElements));
            ValidateProperty(nameof(Morison3DElements));
            ValidateProperty(nameof(PressureAreaElements));
            ValidateProperty(nameof(TLPElements));
            ValidateProperty(nameof(AnchorElements));
        }

        /// <summary>
        /// One pressure area candidate at a beam end: the end node, the node at the other end of
        /// that beam that sets the direction, and the equivalent circular diameter.
        /// </summary>
        public record PressureAreaRecord(int NodeNumber, int GuideNumber, Length Diameter);

        /// <summary>
        /// Mirrors the beam filter in GetEligibleBeams at section level. The action needs an
        /// element model without errors and at least one section row that has a Morison 2D property
        /// and is not drag-only.
        /// </summary>
        public bool CanAutoGeneratePressureAreaElements()
        {
            if (!ElementModel.HasValue || ElementModel.Value.HasErrors)
                return false;
            return Sections.Any(x => x.Morison2DProperty.HasValue && !x.DragOnly);
        }

        /// <summary>
        /// Returns without changes if there is no workspace service or no top-level super element.
        /// Each eligible beam offers one candidate at each end. Candidates meeting at a node are
        /// paired when they point in exactly opposite directions, and HandleOppositeBeamEnds merges
        /// each pair into a net record. The surviving records then replace all existing pressure
        /// area children.
        /// </summary>
        public void AutoGeneratePressureAreaElements()
        {
            var workspaceService = this.GetWorkspaceService();
            if (workspaceService == null) return;
            var superElement = this.GetModel()?.TopLevelSuperElement;
            if (superElement == null) return;

            var candidatesByNode = new Dictionary<int, List<PressureAreaRecord>>();
            var skippedBeams = new List<string>();

            foreach (var beam in GetEligibleBeams(superElement))
            {
                // A beam with zero or one node has no second end to take a direction from, so it
                // adds no candidate.
                if (beam.NodeIndices.Length <= 1)
                    continue;

                try
                {
                    // Equivalent circle diameter from the outline area, d = sqrt(4A/π) in metres;
                    // for example, an outline area of 0.7854 m² gives about 1.0 m.
                    Length diameter = Math.Sqrt(4 * beam.Section.GetOutlineArea()/Math.PI)*Length.Metre;
                    // Only the first and last node of the beam are used, mapped from internal
                    // index to external node number; intermediate nodes create no candidates.
                    var node1 = superElement.ExternalNodeNumbers[beam.NodeIndices[0]];
                    var node2 = superElement.ExternalNodeNumbers[beam.NodeIndices[beam.NodeIndices.Length - 1]];

                    // Each end is registered with the other end as its guide, so the direction
                    // stored at node1 points along the beam toward node2, and the reverse for
                    // node2. If the second call throws, a record already added by the first call
                    // stays in the dictionary.
                    ProcessBeamEndCandidate(candidatesByNode, superElement, node1, node2, diameter);
                    ProcessBeamEndCandidate(candidatesByNode, superElement, node2, node1, diameter);
                }
                catch (InvalidOperationException e)
                {
                    // An InvalidOperationException, such as the one FindOppositeCandidate raises
                    // for overlapping co-linear beams, skips this beam with a note and the loop
                    // moves on to the next beam.
                    skippedBeams.Add($"Beam {beam.ElementNumber}: {e.Message}");
                }
            }

            // Skipped beams go only to trace output, listing at most five and counting the rest.
            // For example, eight skipped beams give five lines plus "... and 3 more". Generation
            // still goes ahead.
            if (skippedBeams.Count > 0)
            {
                var message = $"Skipped {skippedBeams.Count} beam(s) due to overlapping geometry:\n" +
                             string.Join("\n", skippedBeams.Take(5));
                if (skippedBeams.Count > 5)
                    message += $"\n... and {skippedBeams.Count - 5} more";
                Trace.WriteLine(message);
            }

            // Deleting the old children and creating the new ones share one transaction, so they
            // complete together. PressureAreaElements is a snapshot, so deleting children inside
            // the loop does not disturb the iteration.
            using (var transaction = BeginTransaction())
            {
                foreach (var pressureAreaElement in PressureAreaElements)
                    workspaceService.DeleteConcept(pressureAreaElement);
                CreatePressureAreaElements(workspaceService, candidatesByNode);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Keeps beams whose section name equals the name of a row that has a Morison 2D property
        /// and is not drag-only. The name comparison is direct, with no generated-name fallback as
        /// in the render filters.
        /// </summary>
        private IEnumerable<Beam> GetEligibleBeams(SuperElement superElement)
        {
            return superElement.Beams.Where(beam => beam.Section != null && Sections.Any(section =>
                section.SectionName == beam.Section.Name
                && section.Morison2DProperty.HasValue
                && !section.DragOnly));
        }

        /// <summary>
        /// Adds or merges one beam end at nodeNumber. Positions are looked up through the super
        /// element's external node list, and the direction is the unit vector from this node toward
        /// the guide node. Records already stored at the same node are searched for one pointing
        /// the opposite way.
        /// </summary>
        private static void ProcessBeamEndCandidate(
            Dictionary<int, List<PressureAreaRecord>> candidatesByNode,
            SuperElement superElement,
            int nodeNumber,
            int guideNumber,
            Length diameter)
        {
            // The first candidate at a node creates its list; later candidates at the same node
            // share it.
            if (!candidatesByNode.ContainsKey(nodeNumber))
                candidatesByNode[nodeNumber] = new List<PressureAreaRecord>();

            var candidates = candidatesByNode[nodeNumber];
            var nodePoint = superElement.GetNodePoint(superElement.ExternalNodeNumbers.IndexOf(nodeNumber));
            var direction = (superElement.GetNodePoint(superElement.ExternalNodeNumbers.IndexOf(guideNumber)) - nodePoint).Normalized();

            // FindOppositeCandidate throws if multiple opposite candidates are found
            var oppositeCandidate = FindOppositeCandidate(candidates, superElement, nodePoint, direction);

            // With no opposite record, the end is stored as it is. With one, the pair is resolved,
            // and the stored record is removed or replaced.
            if (oppositeCandidate == null)
            {
                candidates.Add(new PressureAreaRecord(nodeNumber, guideNumber, diameter));
            }
            else
            {
                HandleOppositeBeamEnds(candidates, oppositeCandidate, nodeNumber, guideNumber, diameter);
            }
        }

        /// <summary>
        /// Compares the new direction with the direction of every record stored at the same node,
        /// recomputed from that record's guide node. Returns null when none is opposite and the
        /// single match when one is. Two or more matches throw, and
        /// AutoGeneratePressureAreaElements catches this per beam.
        /// </summary>
        private static PressureAreaRecord FindOppositeCandidate(
            List<PressureAreaRecord> existingCandidates,
            SuperElement superElement,
            Point3D nodePoint,
            Vector3D direction)
        {
            var oppositeCandidates = new List<PressureAreaRecord>();

            foreach (var candidate in existingCandidates)
            {
                // The 1e-4 tolerance on dot + 1 means the angle between the two directions must be
                // within about 0.81 degrees of 180, since 1 + cos(179.19°) ≈ 1e-4.
                var candidateDirection = (superElement.GetNodePoint(superElement.ExternalNodeNumbers.IndexOf(candidate.GuideNumber)) - nodePoint).Normalized();

                // Check if beams are pointing in exactly opposite directions (dot product = -1)
                if (Math.Abs(Vector3D.DotProduct(direction, candidateDirection) + 1) < 0.0001)
                {
                    oppositeCandidates.Add(candidate);
                }
            }

            if (oppositeCandidates.Count > 1)
            {
                throw new InvalidOperationException(
                    $"Node {nodePoint} has {oppositeCandidates.Count} beams pointing in exactly opposite directions. " +
                    $"This indicates overlapping co-linear beams, which is invalid geometry.");
            }

            // The count is 0 or 1 here, so SingleOrDefault returns null or the one match.
            return oppositeCandidates.SingleOrDefault();
        }

        /// <summary>
        /// Merges two opposite beam ends at one node by subtracting circular areas. The stored
        /// record is always removed. If the diameters differ by more than 1e-8 m, a record with
        /// diameter sqrt(d_big² − d_small²) is added, pointing the way of the larger beam. Equal
        /// diameters cancel and leave no record for this pair.
        /// </summary>
        private static void HandleOppositeBeamEnds(
            List<PressureAreaRecord> candidates,
            PressureAreaRecord oppositeCandidate,
            int nodeNumber,
            int guideNumber,
            Length diameter)
        {
            candidates.Remove(oppositeCandidate);

            if (Math.Abs(oppositeCandidate.Diameter.Value - diameter.Value) > 1e-8)
            {
                if (oppositeCandidate.Diameter.Value > diameter.Value)
                {
                    // The stored end is larger, so it keeps its node and guide and gets the
                    // reduced diameter; for example, stored 2.0 m against new 1.0 m gives sqrt(4 −
                    // 1) ≈ 1.732 m.
                    var adjustedDiameter = Math.Sqrt(Math.Pow(oppositeCandidate.Diameter.Value, 2) - Math.Pow(diameter.Value, 2));
                    candidates.Add(oppositeCandidate with {Diameter = adjustedDiameter*Length.Metre});
                }
                else
                {
                    // The new end is larger, so a fresh record with the new end's node and guide
                    // is added instead; for example, new 1.5 m against stored 0.9 m gives
                    // sqrt(2.25 − 0.81) = 1.2 m.
                    var adjustedDiameter = Math.Sqrt(Math.Pow(diameter.Value, 2) - Math.Pow(oppositeCandidate.Diameter.Value, 2));
                    candidates.Add(new PressureAreaRecord(nodeNumber, guideNumber, adjustedDiameter*Length.Metre));
                }
            }
        }

        /// <summary>
        /// Creates one PressureAreaElement under this concept for each surviving record across all
        /// nodes. A creation call that does not yield a PressureAreaElement is skipped without
        /// setting values.
        /// </summary>
        private void CreatePressureAreaElements(
            IWorkspaceService workspaceService,
            Dictionary<int, List<PressureAreaRecord>> candidatesByNode)
        {
            foreach (var node in candidatesByNode.Values)
            {
                foreach (var candidate in node)
                {
                    var pressureAreaElement = workspaceService.CreateConcept(
                        typeof(PressureAreaElement), this, null) as PressureAreaElement;
                    if (pressureAreaElement != null)
                    {
                        pressureAreaElement.NodeNumber = candidate.NodeNumber;
                        pressureAreaElement.GuideNodeNumber = candidate.GuideNumber;
                        pressureAreaElement.Diameter = candidate.Diameter;
                    }
                }
            }
        }

        /// <summary>
        /// Per-node export record: the Id of the first pressure area element seen at the node, the
        /// node number, a position one metre from the node along the combined direction, and the
        /// combined diameter.
        /// </summary>
        public record PressureAreaElementData(string NodeId, int NodeNumber, Position3D NodePosition, Length Diameter);

        /// <summary>
        /// Groups pressure area children by node and combines each group into one record. Node and
        /// guide positions come from the top-level super element, shifted by Translation. Nodes
        /// missing from that super element, and nodes rejected by ShouldNodeBeIgnored, produce
        /// nothing. Returns an empty list when there is no top-level super element.
        /// </summary>
        [Browsable(false)]
        public List<PressureAreaElementData> GetPressureAreaElementDataList(Matrix3D inputToGlobal)
        {
            var elementDataList = new List<PressureAreaElementData>();
            var superElement = this.GetModel()?.TopLevelSuperElement;
            if (superElement == null)
                return elementDataList;

            // Group PressureAreaElements by NodeNumber
            var nodeNoToPressureAreaElementDict = new Dictionary<int, List<PressureAreaElement>>();
            // The two parallel lists keep the first-seen order of nodes, so the output follows
            // child order, and nodeId is the Id of the first element found at each node.
            var uniqueNodeNumbers = new List<int>();
            var uniqueNodeIds = new List<string>();
            
            foreach (var el in PressureAreaElements)
            {
                int nodeNo = el.NodeNumber;
                if (!nodeNoToPressureAreaElementDict.ContainsKey(nodeNo))
                {
                    uniqueNodeNumbers.Add(nodeNo);
                    uniqueNodeIds.Add(el.Id.ToString());
                    nodeNoToPressureAreaElementDict.Add(nodeNo, new List<PressureAreaElement>());
                }
                nodeNoToPressureAreaElementDict[nodeNo].Add(el);
            }

            // Get translation offset
            var translationDir = new Direction3D(0, 0, 0, Length.Metre);
            if (Translation.HasValue)
                translationDir = (Direction3D) Translation;

            for (int i = 0; i < uniqueNodeNumbers.Count; i++)
            {
                int nodeNo = uniqueNodeNumbers[i];
                string nodeId = uniqueNodeIds[i];

                if (nodeNoToPressureAreaElementDict.ContainsKey(nodeNo))
                {
                    int nodeIndex = superElement.ExternalNodeNumbers.IndexOf(nodeNo);
                    if (nodeIndex >= 0)
                    {
                        var nodePosition = superElement.GetNodePoint(nodeIndex) + translationDir.ToVector3D(Length.Metre);

                        if (!ShouldNodeBeIgnored(inputToGlobal, nodePosition, nodeNoToPressureAreaElementDict, nodeNo))
                        {
                            // Calculate direction vector
                            Vector3D directionVector = default(Vector3D);

                            // Each element adds its direction weighted by d², which is
                            // proportional to its area, so the vector sum is a net area direction.
                            // Example: two 1 m elements toward +X and +Y sum to (1, 1, 0) with
                            // length √2, giving a diameter of sqrt(√2) ≈ 1.19 m along the
                            // diagonal. Elements whose guide node is not found add nothing.
                            foreach (var el in nodeNoToPressureAreaElementDict[nodeNo])
                            {
                                int guideNodeNo = el.GuideNodeNumber;
                                int guideNodeIndex = superElement.ExternalNodeNumbers.IndexOf(guideNodeNo);
                                
                                if (guideNodeIndex >= 0)
                                {
                                    var guidePosition = superElement.GetNodePoint(guideNodeIndex) + translationDir.ToVector3D(Length.Metre);
                                    var elementDirection = (guidePosition - nodePosition).Normalized();
                                    directionVector += Math.Pow(el.Diameter.ConvertTo(Length.Metre), 2) * elementDirection;
                                }
                            }

                            // The weights are squared diameters, so the square root of the vector
                            // length turns the summed weight back into a diameter. Equal opposite
                            // elements sum to zero length and diameter zero.
                            var diameter = Math.Sqrt(directionVector.Length) * Length.Metre;
                            var direction = directionVector.Normalized();
                            // The reported position is offset one metre along the combined
                            // direction from the node.
                            var position = (nodePosition + direction).ToPosition3D(Length.Metre);
                            elementDataList.Add(new PressureAreaElementData(nodeId, nodeNo, position, diameter));
                        }
                    }
                }
            }

            return elementDataList;
        }

        /// <summary>
        /// Nodes whose position after inputToGlobal has negative Z are always kept. Nodes at or
        /// above Z = 0 are ignored unless the correspondence table references one of the pressure
        /// area elements grouped at that node. With no correspondence or no table, they are
        /// ignored.
        /// </summary>
        private bool ShouldNodeBeIgnored(Matrix3D inputToGlobal, Point3D nodePosition, Dictionary<int, List<PressureAreaElement>> nodeNoToPressureAreaElementDict, int nodeNo)
        {
            if (inputToGlobal.Transform(nodePosition).Z < 0)
                return false;
            
            var correspondenceTable = GetCorrespondence()?.CorrespondenceTable;
            if (correspondenceTable == null)
                return true;

            return !correspondenceTable.Any(corr => corr.PressureAreaElement.Value != null &&
                                                   nodeNoToPressureAreaElementDict[nodeNo].Any(pae => Equals(pae, corr.PressureAreaElement.Value)));
        }

        #region Nastran

        /// <summary>
        /// Fills in blank derived section values first, then lists every drag-only row with its
        /// super element, name and number; rows that are not drag-only are left out.
        /// </summary>
        public List<MorionsSectionData> GetNonBuoyancySectionList()
        {
            UpdateReadOnlyValuesOnSections();
            var sectionDataList = new List<MorionsSectionData>();
            foreach (var section in Sections)
            {
                if (section.DragOnly)
                {
                    sectionDataList.Add(new MorionsSectionData()
                    {
                        SuperelementNumber = section.SuperelementNumber,
                        SectionName = section.SectionName,
                        SectionNumber = section.SectionNumber
                    });
                }
            }
            return sectionDataList;
        }

        /// <summary>
        /// Adds one sphere per 3D element that is not drag-only and has a 3D property, centred at
        /// the translated node coordinate with the radius converted to metres. Elements whose node
        /// cannot be found are skipped, and with no model the list is empty.
        /// </summary>
        public List<SphereData> GetBuoyancySphereList()
        {
            var sphereDataList = new List<SphereData>();
            var elementModel = this.GetModel();
            if (elementModel == null)
                return sphereDataList;

            foreach (var m3dEl in Morison3DElements)
            {
                if (m3dEl.DragOnly)
                    continue;
                if (!m3dEl.Morison3DProperty.HasValue)
                    continue;

                int nodeNo = m3dEl.NodeNumber;

                var coordinate = GetNodeCoordinate(nodeNo);
                var radius = m3dEl.Morison3DProperty.Value.Radius.ConvertTo(Length.Metre);
                if (!Point3D.IsUndefined(coordinate))
                    sphereDataList.Add(new SphereData(){Center = coordinate, Radius = radius});
            }
           
            return sphereDataList;
        }

        /// <summary>
        /// Builds a point mass table whose masses are the vertical pretension components of the
        /// anchor and TLP elements divided by gravity; anchor masses come first, then TLP masses.
        /// </summary>
        public MassModel GetMooringForceMassModelRepresentation(Acceleration gravity)
        {
            var massModel = new MassModel(){MassModelType = MassModelType.PointMassTable};
            massModel.PointMasses.AddRange(GetAnchorElementPointMasses(gravity));
            massModel.PointMasses.AddRange(GetTlpElementPointMasses(gravity));

            return massModel;
        }

        /// <summary>
        /// Same lookup as HasCorrespondence, returning the concept itself or null.
        /// </summary>
        public Correspondence? GetCorrespondence()
        {
            return FindFirst<Correspondence>();
        }

        /// <summary>
        /// For each anchor with a found fairlead node and a property, mass =
        /// PreTension·sin(AngleSeaSurface)/g, placed at the translated fairlead in metres. Example:
        /// 981 kN at 30° with g = 9.81 m/s² gives 981000·0.5/9.81 = 50 000 kg.
        /// </summary>
        private List<PointMass> GetAnchorElementPointMasses(Acceleration? gravity)
        {
            var anchorElementPointMasses = new List<PointMass>();

            foreach (var anchorElement in AnchorElements)
            {
                var nodePosition = GetNodeCoordinate(anchorElement.FairleadNode);

                if (Point3D.IsUndefined(nodePosition))
                    continue;

                var anchorProperty = anchorElement.AnchorProperty.Value;
                if (anchorProperty != null)
                {
                    double alpha = anchorProperty.AngleSeaSurface.ConvertTo(Angle.Radian);
                    var elementPointMass = new PointMass()
                    {
                        X = nodePosition.X*Length.Metre,
                        Y = nodePosition.Y*Length.Metre,
                        Z = nodePosition.Z*Length.Metre,
                        Mass = anchorProperty.PreTension.ConvertTo(Force.Newton)*Math.Sin(alpha)/
                               gravity.Value.ConvertTo(Acceleration.MetrePerSecondSquared)*
                               Mass.Kilogram
                    };
                    anchorElementPointMasses.Add(elementPointMass);
                }

                
            }
            return anchorElementPointMasses;
        }

        /// <summary>
        /// Each TLP tether runs from the node with a horizontal offset r = sqrt(OffsetX² +
        /// OffsetY²) and total Length L, so its vertical part is sqrt(L² − r²). Example: offsets 3
        /// and 4 m with L = 13 m give r = 5, a vertical part of 12 and direction Z = −12/13. A 130
        /// kN pretension then gives 120 kN, about 12 232 kg at g = 9.81.
        /// </summary>
        private List<PointMass> GetTlpElementPointMasses(Acceleration gravity)
        {
            var tlpElementPointMasses = new List<PointMass>();
            foreach (var tlpElement in TLPElements)
            {
                var tlpProperty = tlpElement.TLPProperty.Value;
                if (tlpProperty != null)
                {
                    var lengthUnit = Length.Metre;
                    double offsetXInM = tlpProperty.OffsetX.ConvertTo(lengthUnit);
                    double offsetYInM = tlpProperty.OffsetY.ConvertTo(lengthUnit);
                    double lengthInMetre = tlpProperty.Length.ConvertTo(lengthUnit);
                    var nodePosition = GetNodeCoordinate(tlpElement.Node);

                    if (Point3D.IsUndefined(nodePosition))
                        continue;

                    double radicant = Math.Sqrt(Math.Pow(offsetXInM, 2) + Math.Pow(offsetYInM, 2));
                    if (radicant > lengthInMetre) // avoid NaN in tether's direction calculation
                        continue;

                    double offsetZInM = Math.Sqrt(Math.Pow(lengthInMetre, 2) - Math.Pow(radicant, 2));

                    var direction = new Vector3D(-offsetXInM, -offsetYInM, -offsetZInM);
                    direction = direction.Normalized();

                    // direction.Z is negative for any tether with a vertical part, so the leading
                    // minus makes the force positive; a purely horizontal tether, with r equal to
                    // L, gives zero mass.
                    var forceInNewton = -tlpProperty.PreTension.ConvertTo(Force.Newton)*direction.Z;
                    var elementPointMass = new PointMass()
                    {
                        X=nodePosition.X*lengthUnit,
                        Y=nodePosition.Y*lengthUnit,
                        Z=nodePosition.Z*lengthUnit,
                        Mass = forceInNewton/gravity.ConvertTo(Acceleration.MetrePerSecondSquared)*Mass.Kilogram
                    };
                    tlpElementPointMasses.Add(elementPointMass);
                }
            }
            return tlpElementPointMasses;
        }

        /// <summary>
        /// Returns the node position in metres with Translation added. It returns Point3D.Undefined
        /// when no model is loaded or the node number is not found, and the exporters and renderers
        /// that call it check for that value and skip the element.
        /// </summary>
        public Point3D GetNodeCoordinate(int nodeNumber)
        {
            var elementModel = this.GetModel();
            if (elementModel == null)
                return Point3D.Undefined;

            SuperElement superElement = null;
            int nodeIndex = -1;
            
            // For combined element models, search all super elements
            if (elementModel.Root.Children.Any())
            {
                // Super elements are scanned in dictionary order and the first one that lists the
                // node number wins, so a node number shared by two super elements resolves to
                // whichever comes first.
                foreach (var pair in elementModel.SuperElements)
                {
                    var se = pair.Value;
                    var nodeIdx = se.ExternalNodeNumbers.IndexOf(nodeNumber);
                    if (nodeIdx >= 0)
                    {
                        nodeIndex = nodeIdx;
                        superElement = se;
                        break;
                    }
                }
            }
            else
            {
                // For single storage models, use TopLevelSuperElement
                superElement = this.GetModel()?.TopLevelSuperElement;
                if (superElement == null)
                    return Point3D.Undefined;
                nodeIndex = superElement.ExternalNodeNumbers.IndexOf(nodeNumber);
            }
            
            // Covers both branches: an unsuccessful search leaves nodeIndex at −1 or superElement
            // null.
            if (nodeIndex < 0 || superElement == null)
                return Point3D.Undefined;
            
            var nodePoint = superElement.GetNodePoint(nodeIndex);
            // Translation components are converted to metres to match the metre-based node points.
            if (Translation.HasValue)
            {
                var x = nodePoint.X + Translation.Value.X.ConvertTo(Length.Metre);
                var y = nodePoint.Y + Translation.Value.Y.ConvertTo(Length.Metre);
                var z = nodePoint.Z + Translation.Value.Z.ConvertTo(Length.Metre);
                return new  Point3D(x,y,z);
            }
            return nodePoint;
        }

        #endregion

        /// <summary>
        /// Does nothing until the workspace services are initialized; otherwise it fills in blank
        /// section fields.
        /// </summary>
        protected override void UpdateCore(CancellationToken ct)
        {
            if (!this.AreServicesInitialized())
                return;

            UpdateReadOnlyValuesOnSections();
        }

        /// <summary>
        /// Fills blank or zero fields on section rows from a freshly generated list, inside an undo
        /// suspension scope. It returns early unless some row has a blank name or type, or a zero
        /// area, number, diameter or super element number. Rows are paired with generated entries
        /// by position through Zip, not by name, and pairing stops at the shorter list; only the
        /// empty fields of each row are overwritten.
        /// </summary>
        private void UpdateReadOnlyValuesOnSections()
        {
            using (new UndoSuspensionScope(this.GetUndoRedoService()))
            {
                if (Sections == null)
                    return;

                if (!Sections.Any(s => s.SectionName.IsNullOrEmptyOrBlank()
                                      || s.SectionArea.Value == 0
                                      || s.SectionNumber == 0
                                      || s.SectionType.IsNullOrEmptyOrBlank()
                                      || s.Diameter == 0.Metre()
                                      || s.SuperelementNumber == 0))
                    return;
                
                var sectionPropertiesList = GetSectionPropertiesList(this.GetModel(), true);
                foreach (var sections in Sections.Zip(sectionPropertiesList, (s1, s2) => new {Sections = s1, SectionPropertiesList = s2}))
                {
                    if (sections.Sections.SectionName.IsNullOrEmptyOrBlank())
                        sections.Sections.SectionName = sections.SectionPropertiesList.SectionName;
                    if (sections.Sections.SectionArea.Value == 0)
                        sections.Sections.SectionArea = sections.SectionPropertiesList.SectionArea;
                    if (sections.Sections.SectionNumber == 0)
                        sections.Sections.SectionNumber = sections.SectionPropertiesList.SectionNumber;
                    if (sections.Sections.SectionType.IsNullOrEmptyOrBlank())
                        sections.Sections.SectionType = sections.SectionPropertiesList.SectionType;
                    if (sections.Sections.Diameter == 0.Metre())
                        sections.Sections.Diameter = sections.SectionPropertiesList.Diameter;
                    if (sections.Sections.SuperelementNumber == 0)
                        sections.Sections.SuperelementNumber = sections.SectionPropertiesList.SuperelementNumber;
                }
            }
        }

        /// <summary>
        /// Refuses any child type assignable to FolderType before the base rules run, so the base
        /// check, and any exception it throws, is reached only for non-folder types.
        /// </summary>
        public override bool CanAdd(Type childType, bool throwException = false, bool includeMultiplicityCheck = true)
        {
            return !FolderType.IsAssignableFrom(childType) && base.CanAdd(childType, throwException, includeMultiplicityCheck);
        }

        /// <summary>
        /// When the referenced element model changes state, the reference is rebuilt from its Id
        /// through the ElementModel setter, which also raises change notifications for
        /// ElementModelWithSections and Sections.
        /// </summary>
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);
            if (source is ElementModel)
            {
                ElementModel = Reference<IElementModelConcept>.Parse(source.Id);
            }
        }


        /// <summary>
        /// Draws the element model's beams through one ElementModelRenderer, then each child kind
        /// and the beam axes. The renderer transform is the Translation matrix times inputToGlobal,
        /// using the identity when that is omitted. Plates, solids and point masses are turned off,
        /// so only beams and nodes come from the element model.
        /// </summary>
        public void RenderModel(IGraphicsFactory factory, RenderContext context, RenderOptions options, Matrix3D? inputToGlobal = null)
        {
            if (!ElementModel.HasValue)
                return;

            var elRenderer = context.Create<ElementModelRenderer>(factory,
                1);
            elRenderer.ShowBeams = true;
            elRenderer.ShowBeamsAsWireframe = ShowBeamsAsWireframe;
            elRenderer.ShowPointMasses = false;
            elRenderer.ShowSolids = false;
            elRenderer.ShowPlates = false;
            elRenderer.LineThicknessScaling = options.Convert(options.ViewSettings.LineThicknessScale);
            elRenderer.BeamStyle =
                options.GetHydroViewSetting(v => v.GetBeamStyle(), HydroViewSetting.GetDefaultBeamStyle());
            elRenderer.SetLoadCase(0);
            elRenderer.Transform = Translation.ToTranslationMatrix3D(Length.Metre)*(inputToGlobal??Matrix3D.Identity);
            elRenderer.ShowNodes = ShowNodes;
            // Both beams-only node types limit node display to nodes on drawn beams; the other
            // node types do not set this limit.
            elRenderer.ShowOnlyNodesConnectedToBeams = NodeType == MorisonNodeType.MorisonBeamsOnly ||
                                                       NodeType == MorisonNodeType.MorisonModelWithoutSubElements;
            // Visible rows are copied once, so the filters below, which run per element, search
            // only that list.
            var visibleSections = new List<MorisonSectionProperties>(Sections.Where(x => x.Visible));
            // A beam is drawn when its section name matches a visible row, or when the section has
            // no name and a visible row carries its generated name; every non-beam element is
            // filtered out.
            elRenderer.ElementFilter = (_, _, e) =>
            {
                if (!(e is Beam beam))
                    return false;

                return beam.Section != null && visibleSections
                           .Any(properties => properties.SectionName == beam.Section.Name || (beam.Section.Name == null && properties.SectionName == beam.Section.GenerateName()));
            };
            // In beams-only mode, nodes are taken only from beams that pass the visibility test
            // and whose row also has a Morison 2D property.
            if (NodeType == MorisonNodeType.MorisonBeamsOnly)
            {
                elRenderer.BeamsForNodesFilter = (_, _, e) =>
                {
                    if (!(e is Beam beam))
                        return false;

                    return beam.Section != null && visibleSections
                               .Any(properties => properties.Morison2DProperty.HasValue && (properties.SectionName == beam.Section.Name || (beam.Section.Name == null && properties.SectionName == beam.Section.GenerateName())));
                };
            }

            if (ShowNodeLabels)
            {
                elRenderer.ShowBeamNodeLabels = true;
                elRenderer.NodeStyle.LabelStyle = options.ViewSettings.GetLabelStyle(true);
            }
            if (ShowBeamLabels)
            {
                // Beam labels are element numbers formatted with the invariant culture, so they
                // read the same in every locale.
                elRenderer.BeamStyle.LabelFunction =
                    (_, _, e, _) => e.ElementNumber.ToString(CultureInfo.InvariantCulture);
                elRenderer.BeamStyle.LabelStyle = options.ViewSettings.GetLabelStyle(true);
            }
            elRenderer.Model = ElementModel.Value.GetModel();
            context.AddModel(elRenderer, elRenderer.BeamStyle.Color);

            RenderMorison3DElements(factory, context, options);
            RenderAnchorElements(factory, context, options);
            RenderTLPElements(factory, context, options);
            RenderPressureAreaElements(factory, context, options);
            RenderBeamLocalCoordinateSystem(factory, context, options);
        }

        /// <summary>
        /// Draws one local axis triad per segment of each beam in the top-level super element,
        /// centred at the segment midpoint, and skips beams whose row is not visible. First needs a
        /// matching row for every beam that has a section, matched by super element number and by
        /// name or generated name.
        /// </summary>
        public void RenderBeamLocalCoordinateSystem(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            if (!ShowBeamLocalCoordinateSystem)
                return;
            var elementModel = this.GetModel();
            if (elementModel == null)
                return;
            var t = Translation.ToTranslationMatrix3D(Length.Metre);
            var superElement = elementModel.TopLevelSuperElement;
            foreach (var beam in superElement.Beams)
            {
                if (beam.Section == null)
                    continue;
                var properties = Sections.First(x => x.SuperelementNumber == superElement.SuperElementTypeNumber && (x.SectionName == beam.Section.Name || (string.IsNullOrEmpty(beam.Section.Name) && x.SectionName == beam.Section.GenerateName())));
                if (!properties.Visible) // Render the local coordinate systems only on visible elements
                    continue;
                var beamEcs = beam.GetNodesWithEccentricity(superElement);
                // Segments run between consecutive eccentric node positions after Translation, so
                // a two-node beam gives one triad.
                for (int l = 0; l < beamEcs.Length - 1; l++) 
                {
                    var v0 = t.Transform(beamEcs[l]);
                    var v1 = t.Transform(beamEcs[l + 1]);
                    // Local X follows the segment, Z comes from the beam's stored LocalZ, and Y =
                    // Z × X completes the frame. The matrix rows are X, Y, Z and the segment
                    // midpoint as the translation row.
                    var localX = (v1 - v0).Normalized();
                    var localZ = beam.LocalZ.Normalized();
                    var localY = Vector3D.CrossProduct(localZ, localX).Normalized();
                    var cylinderTransform = new Matrix3D(
                        localX.X, localX.Y, localX.Z, 0, 
                        localY.X, localY.Y, localY.Z, 0, 
                        localZ.X, localZ.Y, localZ.Z, 0, 
                        0.5*(v0.X + v1.X), 0.5*(v0.Y + v1.Y), 0.5*(v0.Z + v1.Z), 1);

                    // Render the local coordinate system
                    var colorCube = context.Create<CoordinateSystemModel>(factory, "LocalCoordinate" + beam.ElementNumber.ToString() + "-" + l.ToString());
                    // Each triad is created under a name built from the element number and segment
                    // index, so every segment gets its own model; the axis length of 0.9 and
                    // diameter of 0.15 are fixed.
                    colorCube.Length = .9;
                    colorCube.Diameter = .15;
                    if (ShowBeamLocalCoordinateSystemLabel)
                    {
                        colorCube.TextX = "X";
                        colorCube.TextY = "Y";
                        colorCube.TextZ = "Z";
                        colorCube.TextSize = 10;
                        colorCube.TextColor = Colors.DarkGray;
                    }
                    colorCube.Transform = cylinderTransform;
                    context.AddModel(colorCube);
                }
            }
        }

        /// <summary>
        /// Draws each pressure area element as a thin disc of its diameter at the node, 0.01 thick
        /// toward the guide node, plus a styled arrow pointing into the node from the side opposite
        /// the guide. Elements are skipped if their diameter is not positive, their node or guide
        /// is unknown, their guide equals their node, or the highlight context says to skip them.
        /// </summary>
        public void RenderPressureAreaElements(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            if (!ShowPressureAreaElements) return;

            var material = new ColorMaterial(factory, PressureAreaElementColor);
            var highlightMaterial = new ColorMaterial(factory, Colors.Yellow);
            var arrowStyle = options.GetHydroViewSetting(v => v.GetHydroPressureArrowStyle(),
                                                         HydroViewSetting.GetDefaultHydroPressureArrowStyle(
                                                             options.ViewSettings));
            var highlightContext = new HighlightContext<PressureAreaElement, (int, int)>(
                options, p => (p.NodeNumber, p.GuideNodeNumber));

            foreach (var pae in PressureAreaElements)
            {
                var diameter = options.Convert(pae.Diameter);
                if(diameter <= 0)
                    continue;

                var nodeNumber = pae.NodeNumber;
                var nodePoint = GetNodeCoordinate(nodeNumber);
                if (Point3D.IsUndefined(nodePoint))
                    continue;

                var guideNodeNumber = pae.GuideNodeNumber;
                if (guideNodeNumber == nodeNumber)
                    continue;

                var guideNodePoint = GetNodeCoordinate(guideNodeNumber);
                if (Point3D.IsUndefined(guideNodePoint))
                    continue;

                if (highlightContext.ShouldSkip(pae, (nodeNumber, guideNodeNumber)))
                    continue;

                var mat = highlightContext.IsHighlighted(pae) ? highlightMaterial : material;

                var direction = (guideNodePoint - nodePoint).Normalized();
                var cone = context.Create<ConeModel>(factory, pae.Id.ToString());
                cone.BeginInit();
                cone.Material = mat;
                cone.Bottom = nodePoint;
                cone.BottomDiameter = diameter;
                // Top and bottom share one diameter, so the cone renders as a flat cylinder 0.01
                // thick along the direction.
                cone.Top = nodePoint + direction * 0.01;
                cone.TopDiameter = diameter;
                cone.EndInit();
                context.AddModel(cone);

                var arrow = context.Create<ArrowModel>(factory, pae.Id.ToString() + "Arrow");
                arrow.BeginInit();
                arrow.Material = mat;
                arrow.Diameter = arrowStyle.Diameter;
                // The arrow starts arrowStyle.Length behind the node, on the side away from the
                // guide, and ends at the node.
                arrow.Start = nodePoint - direction * arrowStyle.Length;
                arrow.End = nodePoint;
                arrow.Divisions = arrowStyle.Divisions;
                arrow.EndInit();
                context.AddModel(arrow);
            }
        }

        /// <summary>
        /// Single creation key shared by every part of every anchor element.
        /// </summary>
        private enum RenderParts
        {
            AnchorElements
        }

        /// <summary>
        /// Draws each 3D element that has a 3D property with a positive radius as a sphere of
        /// diameter 2·radius at its node. Both the node coordinates and the radius pass through
        /// options.Convert for display units.
        /// </summary>
        public void RenderMorison3DElements(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            if (!ShowMorison3DElements)
                return;

            var material = new ColorMaterial(factory, Morison3DElementColor);
            var highlightMaterial = new ColorMaterial(factory, Colors.Yellow);
            int divisions = options.GetSphereDivisions();
            var highlightContext = new HighlightContext<Morison3DElement, int>(
                options, e => e.NodeNumber);

            foreach (var m3de in Morison3DElements)
            {
                if (!m3de.Morison3DProperty.HasValue)
                    continue;

                var radius = options.Convert(m3de.Morison3DProperty.Value.Radius);
                if (radius <= 0)
                    continue;

                var nodeNumber = m3de.NodeNumber;
                var nodePoint = GetNodeCoordinate(nodeNumber);
                if (Point3D.IsUndefined(nodePoint))
                    continue;

                if (highlightContext.ShouldSkip(m3de, nodeNumber))
                    continue;

                var mat = highlightContext.IsHighlighted(m3de) ? highlightMaterial : material;
                var x = options.Convert(nodePoint.X * Length.Metre);
                var y = options.Convert(nodePoint.Y * Length.Metre);
                var z = options.Convert(nodePoint.Z * Length.Metre);

                var sphere = context.Create<SphereModel>(factory, m3de.Id.ToString());
                sphere.BeginInit();
                sphere.Material = mat;
                sphere.Diameter = 2 * radius;
                sphere.Divisions = divisions;
                sphere.Center = new Point3D(x, y, z);
                sphere.EndInit();
                context.AddModel(sphere);
            }
        }

        /// <summary>
        /// Draws each anchor that has a found fairlead and windlass node and a property. It draws a
        /// 1 m pipe from fairlead to windlass when the two differ, a sphere at the fairlead, and an
        /// arrow 10 m long from the fairlead along the mooring direction.
        /// </summary>
        public void RenderAnchorElements(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            if (!ShowAnchorElements)
                return;

            var material = new ColorMaterial(factory, AnchorElementColor);
            var highlightMaterial = new ColorMaterial(factory, Colors.Yellow);
            int divisions = options.GetSphereDivisions();
            var highlightContext = new HighlightContext<AnchorElement, (int, int, Angle)>(
                options, a => (a.FairleadNode, a.WindlassNode, a.XaxisAngle));

            foreach (var ae in AnchorElements)
            {
                var fairleadNodePoint = GetNodeCoordinate(ae.FairleadNode);
                var windlassNodePoint = GetNodeCoordinate(ae.WindlassNode);

                if (Point3D.IsUndefined(fairleadNodePoint) || Point3D.IsUndefined(windlassNodePoint))
                    continue;

                if (!ae.AnchorProperty.HasValue)
                    continue;

                if (highlightContext.ShouldSkip(ae, (ae.FairleadNode, ae.WindlassNode, ae.XaxisAngle)))
                    continue;

                var highlighted = highlightContext.IsHighlighted(ae);
                var mat = highlighted ? highlightMaterial : material;
                var mainColor = highlighted ? Colors.Yellow : (GALDALOR.Commons.Graphics.Color)AnchorElementColor;

                var alpha = ae.AnchorProperty.Value.AngleSeaSurface.ConvertTo(Angle.Radian);
                var beta = ae.XaxisAngle.ConvertTo(Angle.Radian);

                Vector3D direction;

                // The direction is (cos β, sin β, −tan α): one unit horizontally along the X-axis
                // angle β and tan α downward, so the line dips α below horizontal for positive α.
                // Example: α = 45° and β = 0 give (1, 0, −1)/√2. When cos α is exactly zero, tan α
                // is not used, and a vertical direction is taken with its sign set by α.
                if (Math.Cos(alpha) == 0)
                    direction = new Vector3D(0, 0, alpha > 0 ? -1 : 1);
                else
                    direction = new Vector3D(Math.Cos(beta), Math.Sin(beta), -Math.Tan(alpha));

                direction = direction.Normalized();

                var lengthUnit = Length.Metre;
                var spearPoint = (fairleadNodePoint + direction * 10).ToPosition3D(lengthUnit);
                var point1 = fairleadNodePoint.ToPosition3D(lengthUnit);
                var point2 = windlassNodePoint.ToPosition3D(lengthUnit);
                var diameter = options.Convert(1.0*lengthUnit);

                // Equal fairlead and windlass nodes would give a zero-length pipe, so in that case
                // only the sphere and arrow are drawn.
                if (ae.FairleadNode != ae.WindlassNode)
                {
                    var pipe = context.Create<PipeModel>(factory, RenderParts.AnchorElements);
                    pipe.BeginInit();
                    pipe.Start = options.Convert(point1);
                    pipe.End = options.Convert(point2);
                    pipe.InnerDiameter = 0;
                    pipe.OuterDiameter = diameter;
                    pipe.Material = mat;
                    pipe.EndInit();
                    context.AddModel(pipe, mainColor);
                }

                var sphereModel = context.Create<SphereModel>(factory, RenderParts.AnchorElements);
                sphereModel.BeginInit();
                sphereModel.Center = options.Convert(point1);
                sphereModel.Diameter = diameter;
                sphereModel.Divisions = divisions;
                sphereModel.Material = mat;
                sphereModel.EndInit();
                context.AddModel(sphereModel, mainColor);

                var arrowModel = context.Create<ArrowModel>(factory, RenderParts.AnchorElements);
                arrowModel.BeginInit();
                arrowModel.Start = options.Convert(point1);
                arrowModel.End = options.Convert(spearPoint);
                arrowModel.Diameter = diameter;
                arrowModel.Material = mat;
                arrowModel.EndInit();
                context.AddModel(arrowModel, mainColor);
            }
        }

        /// <summary>
        /// Draws each TLP element with a found node and a property as a 0.1 m pipe from the node
        /// along (OffsetX, OffsetY, −Length), normalized and scaled to Length. It also draws a
        /// sphere 1.5 times the pipe diameter at the node.
        /// </summary>
        public void RenderTLPElements(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            if (!ShowTLPElements)
                return;

            var lengthUnit = Length.Metre;
            var material = new ColorMaterial(factory, TLPElementColor);
            var highlightMaterial = new ColorMaterial(factory, Colors.Yellow);
            int divisions = options.GetSphereDivisions();
            var highlightContext = new HighlightContext<TLPElement, int>(
                options, t => t.Node);

            foreach (var tlpe in TLPElements)
            {
                if (Point3D.IsUndefined(GetNodeCoordinate(tlpe.Node)))
                    continue;

                if (!tlpe.TLPProperty.HasValue)
                    continue;

                if (highlightContext.ShouldSkip(tlpe, tlpe.Node))
                    continue;

                var highlighted = highlightContext.IsHighlighted(tlpe);
                var mat = highlighted ? highlightMaterial : material;
                var mainColor = highlighted ? Colors.Yellow : (GALDALOR.Commons.Graphics.Color)TLPElementColor;

                double offsetXInM = tlpe.TLPProperty.Value.OffsetX.ConvertTo(lengthUnit);
                double offsetYInM = tlpe.TLPProperty.Value.OffsetY.ConvertTo(lengthUnit);
                double lengthInM = tlpe.TLPProperty.Value.Length.ConvertTo(lengthUnit);

                // The node coordinate is fetched again here; the first lookup only decides whether
                // to skip.
                var nodePoint = GetNodeCoordinate(tlpe.Node);
                var spearPoint = nodePoint.ToPosition3D(lengthUnit);
                if (Point3D.IsUndefined(nodePoint))
                    continue;

                if (tlpe.TLPProperty.HasValue)
                {
                    var direction = new Vector3D(offsetXInM, offsetYInM, -lengthInM);
                    direction = direction.Normalized();

                    var point1 = nodePoint.ToPosition3D(lengthUnit);
                    var point2 = (nodePoint + direction * lengthInM).ToPosition3D(lengthUnit);
                    var diameter = options.Convert(0.1*lengthUnit);

                    // The loop body runs once, with i = 0, so the pipe and sphere are named by the
                    // element Id with the suffixes 1 and 2.
                    for (int i = 0; i < 1; i++)
                    {
                        var pipe = context.Create<PipeModel>(factory,
                            tlpe.Id.ToString() + (i+1));
                        pipe.BeginInit();
                        pipe.Start = options.Convert(point1);
                        pipe.End = options.Convert(point2);
                        pipe.InnerDiameter = 0;
                        pipe.OuterDiameter = diameter;
                        pipe.Material = mat;
                        pipe.EndInit();
                        context.AddModel(pipe, mainColor);

                        var sphere = context.Create<SphereModel>(factory,
                            tlpe.Id.ToString() + (i+2));
                        sphere.BeginInit();
                        sphere.Center = options.Convert(spearPoint);
                        sphere.Diameter = 1.5 * diameter;
                        sphere.Divisions = divisions;
                        sphere.Material = mat;
                        sphere.EndInit();
                        context.AddModel(sphere, mainColor);
                    }
                }
            }
        }

        /// <summary>
        /// The explicit interface entry renders with no extra transform, so inputToGlobal falls
        /// back to identity.
        /// </summary>
        void IRenderable.Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            RenderModel(factory, context, options);
        }

        #region Properties

        /// <summary>
        /// The getter resolves the stored reference on each read. The setter stores it and raises
        /// change notifications for the section-aware alias and the section list, but does not
        /// rebuild the sections; ElementModelWithSections does that.
        /// </summary>
        [Scriptable]
        [RequiredReference]
        [ValidElementModel]
        [DataMember]
        public Reference<IElementModelConcept> ElementModel
        {
            get
            {
                ResolveReference<IElementModelConcept>(ref _elementModel);
                return _elementModel;
            }
            set
            {
                SetReference(ref _elementModel, value, "ElementModel");
                RaisePropertyChanged(nameof(ElementModelWithSections));
                RaisePropertyChanged(nameof(Sections));
            }
        }

        /// <summary>
        /// Setting this alias stores the reference and rebuilds sections from the new model in one
        /// transaction, but only when that model is loaded. It is not scriptable and is excluded
        /// from XML serialization.
        /// </summary>
        [Scriptable(false)]
        [RequiredReference]
        [XmlIgnore]
        [ValidElementModel]
        public Reference<IElementModelConcept> ElementModelWithSections
        {
            get { return ElementModel; }
            set
            {
                using (var transaction = BeginTransaction())
                {
                    ElementModel = value;
                    UpdateSectionsFromGui();
                    transaction.Complete();
                }
                RaisePropertyChanged(nameof(ElementModelWithSections));
                RaisePropertyChanged(nameof(Sections));
            }
        }

        /// <summary>
        /// Displacement of the Morison model in all directions
        /// </summary>
        [DataMember]
        [Optional]
        [Scriptable]
        public Direction3D? Translation
        {
            get => translation;
            set {
                // The old value is captured before SetValue overwrites the field, so
                // OnTranslationChanged can receive it when SetValue reports a change.
                var previous = translation;
                if (SetValue(ref translation, value, "Translation"))
                    OnTranslationChanged(previous, value);
            }
        }

        /// <summary>
        /// Both arguments are ignored; any translation change republishes a render request for the
        /// correspondence, whose drawn positions depend on Translation.
        /// </summary>
        public void OnTranslationChanged(object oldValue, object newValue)
        {
            RaiseRenderRequestCorrespondence();
        }

        /// <summary>
        /// SingleOrDefault expects at most one Correspondence among the descendants. With none, or
        /// with no event aggregator, nothing is published.
        /// </summary>
        private void RaiseRenderRequestCorrespondence()
        {
            var correspondenceObject = this.GetDescendants<Correspondence>().SingleOrDefault();
            if (correspondenceObject != null)
                this.GetEventAggregator()?.Publish(new RenderRequestMessage(correspondenceObject));
        }

        [DataMember]
        [Scriptable]
        public bool ShowBeamsAsWireframe
        {
            get => showBeamsAsWireframe;
            set => SetValue(ref showBeamsAsWireframe, value, "ShowBeamsAsWireframe");
        }

        [DataMember]
        [Scriptable]
        public bool ShowBeamLabels
        {
            get => showBeamLabels;
            set => SetValue(ref showBeamLabels, value, "ShowBeamLabels");
        }

        [DataMember]
        [Scriptable]
        public bool ShowNodes
        {
            get => showNodes;
            set
            {
                // NodeType is enabled by ShowNodes, so its change notification is raised too,
                // letting bound editors refresh its enabled state.
                if (SetValue(ref showNodes, value, "ShowNodes"))
                    RaisePropertyChanged(nameof(NodeType));
            }
        }

        [DataMember]
        [EnableBy(nameof(ShowNodes))]
        [Scriptable]
        public MorisonNodeType NodeType
        {
            get => nodeType;
            set => SetValue(ref nodeType, value, "NodeType");
        }

        [DataMember]
        [Scriptable]
        public bool ShowNodeLabels
        {
            get => showNodeLabels;
            set => SetValue(ref showNodeLabels, value, "ShowNodeLabels");
        }

        [DataMember]
        [Scriptable]
        public bool ShowMorison3DElements
        {
            get => showMorison3DElements;
            set => SetValue(ref showMorison3DElements, value, "ShowMorison3DElements");
        }

        [DataMember]
        [Scriptable]
        public Color Morison3DElementColor
        {
            get => morison3DElementColor;
            set => SetValue(ref morison3DElementColor, value, "Morison3DElementColor");
        }

        [DataMember]
        [Scriptable]
        public bool ShowAnchorElements
        {
            get => showAnchorElements;
            set => SetValue(ref showAnchorElements, value, "ShowAnchorElements");
        }

        [DataMember]
        [Scriptable]
        public Color AnchorElementColor
        {
            get => anchorElementColor;
            set => SetValue(ref anchorElementColor, value, "AnchorElementColor");
        }

        [DataMember]
        [Scriptable]
        public bool ShowTLPElements
        {
            get => showTLPElements;
            set => SetValue(ref showTLPElements, value, "ShowTLPElements");
        }

        [DataMember]
        [Scriptable]
        public Color TLPElementColor
        {
            get => tLPElementColor;
            set => SetValue(ref tLPElementColor, value, "TLPElementColor");
        }

        [DataMember]
        [Scriptable]
        public bool ShowPressureAreaElements
        {
            get => showPressureAreaElements;
            set => SetValue(ref showPressureAreaElements, value, "ShowPressureAreaElements");
        }

        [DataMember]
        [Scriptable]
        public Color PressureAreaElementColor
        {
            get => pressureAreaElementColor;
            set => SetValue(ref pressureAreaElementColor, value, "PressureAreaElementColor");
        }

        [DataMember]
        [Scriptable]
        public bool ShowBeamLocalCoordinateSystem
        {
            get => showBeamLocalCoordinateSystem;
            set
            {
                // The label option is enabled by this flag, so its change notification is raised
                // alongside.
                if (SetValue(ref showBeamLocalCoordinateSystem, value, "ShowBeamLocalCoordinateSystem"))
                    RaisePropertyChanged(nameof(ShowBeamLocalCoordinateSystemLabel));
            }
        }

        [DataMember]
        [EnableBy(nameof(ShowBeamLocalCoordinateSystem))]
        [Scriptable]
        public bool ShowBeamLocalCoordinateSystemLabel
        {
            get => showBeamLocalCoordinateSystemLabel;
            set => SetValue(ref showBeamLocalCoordinateSystemLabel, value, "ShowBeamLocalCoordinateSystemLabel");
        }

        /// <summary>
        /// Backing fields. The named constructor sets the display defaults, and _Sections stays
        /// null until Sections is first read.
        /// </summary>
        bool showBeamsAsWireframe;
        bool showBeamLabels;
        Reference<IElementModelConcept> _elementModel;
        RelationalList<MorisonSectionProperties>? _Sections;
        private Direction3D? translation;
        private bool showNodes;
        private bool showNodeLabels;
        private bool showMorison3DElements;
        private Color morison3DElementColor;
        private bool showAnchorElements;
        private Color anchorElementColor;
        private bool showTLPElements;
        private Color tLPElementColor;
        private bool showPressureAreaElements;
        private Color pressureAreaElementColor;
        private bool showBeamLocalCoordinateSystem;
        private bool showBeamLocalCoordinateSystemLabel;
        private MorisonNodeType nodeType;

        #endregion

        #region Validation

        /// <summary>
        /// True for a single element model that reports itself loaded, or for a combined model
        /// whose children are all loaded; any other type or an unset reference gives false.
        /// </summary>
        private bool IsElementModelLoaded
        {
            get
            {
                if ((GetElementModel() as ElementModel)?.IsLoaded() ?? false)
                    return true;
                if ((GetElementModel() as CombinedElementModel)?.AreAllChildrenLoaded ?? false)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// 3D and pressure area items use their node coordinate, which already includes
        /// Translation. Beam items use the sub-element midpoint and apply Translation here, keeping
        /// Undefined when no midpoint is found.
        /// </summary>
        public Point3D GetMidPointCoordinateOfElementInCorrespondence(CorrespondenceItem? ci)
        {
            if (ci.IsDefinedByMorison3DElement)
            { 
                return GetNodeCoordinate(ci.Morison3DElement.Value.NodeNumber);
            }

            if (ci.IsDefinedByPressureAreaElement)
            { 
                return GetNodeCoordinate(ci.PressureAreaElement.Value.NodeNumber);
            }

            var coord = GetMidpointOfBeamElementInCorrespondence(ci);
            var t = Translation.ToTranslationMatrix3D(Length.Metre);
            
            return Point3D.IsUndefined(coord) ? Point3D.Undefined : t.Transform(coord);
        }

        /// <summary>
        /// This is a (very) expensive operation. Consider cache if calling multiple times in one operation.
        /// </summary>
        private Point3D GetMidpointOfBeamElementInCorrespondence(CorrespondenceItem? ci)
        {
            // Finds the beam by external element number in the top-level super element and divides
            // the straight line from its first to its last eccentric node into NoSubElements equal
            // parts. It returns the centre of the 1-based sub-element. Example: a beam from
            // (0,0,0) to (10,0,0) with 5 sub-elements and sub-element 2 gives an increment of 2
            // and the point 0 + 2 + 1 = 3 on X.
            var elementModel = this.GetModel();
            if (elementModel == null)
                return Point3D.Undefined;
            
            int topLevelSuperElementTypeNumber = elementModel.TopLevelSuperElement.SuperElementTypeNumber;
            // SingleOrDefault expects external element numbers to be unique among the beams.
            var beam = elementModel.SuperElements[topLevelSuperElementTypeNumber].Beams
                .ToList()
                .SingleOrDefault(b => b.ExternalElementNumber == ci.MorisonModelElementNumber);

            if (beam == null)
                return Point3D.Undefined;

            var subElementNumber = ci.MorisonModelSubElementNumber;
            if (subElementNumber == null)
                return Point3D.Undefined;

            var sectionName = beam.Section.Name;
            // SingleOrDefault expects section names to be unique in the table, which
            // ValidateSections reports on.
            var sectionPropertiesForNumberOfSubElements = Sections.SingleOrDefault(s => s.SectionName == sectionName);
            if (sectionPropertiesForNumberOfSubElements == null)
                return Point3D.Undefined;

            var numberOfSubElements = sectionPropertiesForNumberOfSubElements.NoSubElements;
            var absoluteBeamEccentricity = beam.GetNodesWithEccentricity(elementModel.TopLevelSuperElement);
            if (absoluteBeamEccentricity.Length == 0)
                return Point3D.Undefined;

            var sectionIncrement = (absoluteBeamEccentricity.Last() - absoluteBeamEccentricity.First()) / numberOfSubElements;
            return absoluteBeamEccentricity.First() + (subElementNumber.Value - 1) * sectionIncrement + 0.5 * sectionIncrement;
        }

        public IElementModelConcept? GetElementModel()
        {
            return ElementModel.Value;
        }

        /// <summary>
        /// Yields the element model, every section row, every anchor, TLP, 3D and pressure area
        /// descendant, and the correspondence; the element model and correspondence are yielded
        /// even when they are null.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            yield return ElementModel.Value;

            foreach (var m in Sections)
                yield return m;

            foreach (var ae in this.GetDescendants<AnchorElement>())
                yield return ae;
            foreach (var tlpe in this.GetDescendants<TLPElement>())
                yield return tlpe;
            foreach (var m3de in this.GetDescendants<Morison3DElement>())
                yield return m3de;
            foreach (var pae in this.GetDescendants<PressureAreaElement>())
                yield return pae;
            yield return GetCorrespondence();
        }

        /// <summary>
        /// Rebuilds the section table from the element model inside a transaction. Duplicate
        /// generated names stop it before any change, without completing the transaction. When the
        /// table and the model already hold the same sections, only section and super element
        /// numbers are copied. Otherwise matched rows are reset, new sections are placed, and rows
        /// the model no longer has are removed.
        /// </summary>
        private void UpdateSectionList()
        {
            using (var transaction = BeginTransaction())
            {
                // (re)generate the read-only values
                var sectionList = GetSectionPropertiesList(this.GetModel(), true);

                // assert uniqueness of section names, by design
                if (sectionList.GroupBy(x => x.SectionName).Any(g => g.Count() > 1))
                {
                    Trace.WriteLine("Duplicate section names found in the element model.");
                    return;
                }

                // Rows with no matching model section, and model sections with no matching row,
                // are both found with IsSameSection.
                var unknownSectionProperties = Sections.Where(c => !sectionList.Any(s => s.IsSameSection(c))).ToList();
                var undefinedSectionProperties = sectionList.Where(section => !Sections.Any(s => s.IsSameSection(section))).ToList();

                // When both sets match, only the derived fields are copied. DragOnly, Visible and
                // Morison2DProperty keep their current values.
                if (undefinedSectionProperties.Count == 0 && unknownSectionProperties.Count == 0)
                {
                    foreach (var section in sectionList)
                    {
                        if (Sections.Any(x => x.IsSameSection(section)))
                        {
                            var known = Sections.First(s => s.IsSameSection(section));
                            known.SectionNumber = section.SectionNumber;
                            known.SuperelementNumber = section.SuperelementNumber;
                            continue;
                        }
                    }
                    return;
                }

                foreach (var section in sectionList)
                {
                    // if match on name, update the section properties but keep the diameter
                    if (Sections.Any(s => s.IsSameSection(section)))
                    {
                        var ss = Sections.First(s => s.IsSameSection(section));
                        ss.SectionNumber = section.SectionNumber;
                        // When the set of sections changes, matched rows lose their settings: they
                        // become not drag-only and visible, with no Morison 2D property.
                        ss.DragOnly = false;
                        ss.Visible = true;
                        ss.Morison2DProperty = null;
                        ss.SuperelementNumber = section.SuperelementNumber;
                    }
                    else
                    {
                        // try match on SectionNumber and insert at its position
                        var sectionInTable = Sections.FirstOrDefault(s => s.SectionNumber == section.SectionNumber);
                        // A new section goes in front of the first row with the same section
                        // number, or at the end when no row has it. Its defaults from
                        // GetSectionPropertiesList, drag-only and hidden, are then overridden.
                        var indexOfSectionInTable = Sections.IndexOf(sectionInTable);
                        if (indexOfSectionInTable == -1)
                        {
                            Sections.Add(section);
                        }
                        else
                        {
                            Sections.Insert(indexOfSectionInTable, section);
                        }
                        section.DragOnly = false;
                        section.Visible = true;
                        section.Morison2DProperty = null;
                    }
                }
                // ToArray copies the rows to remove first, so the list is not changed while it is
                // being enumerated.
                foreach (var sectionsToRemove in Sections.Where(ss => sectionList.All(s => !s.IsSameSection(ss))).ToArray())
                {
                    Sections.Remove(sectionsToRemove);
                }

                transaction.Complete();
            }
        }
        /// <summary>
        /// Builds one row per super element and beam section used by that super element's beams, so
        /// a section used in two super elements gives two rows. Sections are gathered from all
        /// super elements and visited in GeometryNumber order. Empty names get generated ones only
        /// when generateNames is set, and rows start drag-only and hidden.
        /// </summary>
        public static List<MorisonSectionProperties> GetSectionPropertiesList(SuperElementModel? model, bool generateNames = false)
        {
            var sectionList = new List<MorisonSectionProperties>();
            if (model == null)
                return sectionList;

            var elementSections = model.SuperElements.Values.SelectMany(se => se.BeamSections).ToList();
            if (elementSections.Count == 0)
                return sectionList;

            foreach (var superElement in model.SuperElements.Values)
            {
                if (superElement == null) continue;
                // Reads each beam's section GeometryNumber directly, so every beam in the super
                // element needs a section here.
                var usedBeamSections = superElement.Beams.Select(x => x.Section.GeometryNumber).Distinct().ToList();
                foreach (var section in elementSections.OrderBy(section => section.GeometryNumber))
                {
                    if (!usedBeamSections.Contains(section.GeometryNumber))
                        continue;

                    var sectionProperties = new MorisonSectionProperties();
                    sectionList.Add(sectionProperties);
                    sectionProperties.SuperelementNumber = superElement.SuperElementTypeNumber;
                    sectionProperties.SectionName = string.IsNullOrEmpty(section.Name) & generateNames ? section.GenerateName() : section.Name;
                    sectionProperties.SectionNumber = section.GeometryNumber;
                    sectionProperties.Visible = false;
                    // Diameter of the circle with the outline area, 2·sqrt(A/π); an area of π m²
                    // gives 2 m.
                    sectionProperties.Diameter = 2*Math.Sqrt(section.GetOutlineArea()/Math.PI)*Length.Metre;
                    sectionProperties.DragOnly = true;
                    sectionProperties.SectionType = section.TypeName;
                    var beam = superElement.Beams.FirstOrDefault(b => b.Section == section);
                    // The area comes from the first beam in this super element whose Section
                    // equals this section; with no such beam, the area is not set.
                    if (beam != null) sectionProperties.SectionArea = beam.Data.Area*Area.SquareMetre;
                }
            }

            return sectionList;
        }
        /// <summary>
        /// Starts from the correspondence result when a correspondence exists, then appends at most
        /// one table error. Duplicate names come before unknown rows, which come before missing
        /// model sections. Unknown and missing errors list section numbers joined with commas.
        /// </summary>
        private ValidationResult ValidateSections(string propertyName, object value)
        {
            ValidationResult? validationResult = null;
            if (HasCorrespondence)
            {
                validationResult = ValidateCorrespondence();
            }
            var sectionsInElementModel = GetSectionPropertiesList(this.GetModel(), true);
            var sectionsList = Sections.ToArray();
            var propertyUnKnown = sectionsList.Where(c => !sectionsInElementModel.Any(s => s.IsSameSection(c))).ToArray();
            var propertyNotDefined = sectionsInElementModel.Where(section => !sectionsList.Any(s => s.IsSameSection(section))).ToArray();

            if (Sections.GroupBy(x => x.SectionName).Any(g => g.Count() > 1))
            {
                validationResult = this.AppendLocalizedValidationResult(
                    LocalizationKeys.DuplicateSectionNames, validationResult, Severity.Error);
            }

            else if (propertyUnKnown.Length > 0)
            {
                string listSectionsUnknown = string.Join(", ", propertyUnKnown.Select(c => c.SectionNumber));
                validationResult = this.AppendLocalizedValidationResult(
                    LocalizationKeys.UnknownSections, validationResult, Severity.Error, listSectionsUnknown);
            } 

            else if (propertyNotDefined.Length > 0)
            {
                string listSectionsMissing = string.Join(", ",
                    propertyNotDefined.Select(s => s.SectionNumber));
                validationResult = this.AppendLocalizedValidationResult(
                    LocalizationKeys.MissingSections, validationResult, Severity.Error, listSectionsMissing);
            }
                
            return validationResult ?? ValidationResult.Success;
        }

        /// <summary>
        /// Reports an error when any section row with a correspondence is not drag-only; no model
        /// or no correspondence counts as success.
        /// </summary>
        private ValidationResult ValidateCorrespondence()
        {
            var elementModel = this.GetModel();
            var correspondenceConcept = GetCorrespondence();
            if (elementModel == null
                || correspondenceConcept == null)
            {
                return ValidationResult.Success;
            }

            if (Sections.Any(s => s.HasCorrespondence() && !s.DragOnly))
                return this.CreateLocalizedValidationResult(LocalizationKeys.SectionHasCorrespondenceAndNotDragOnly);
            return ValidationResult.Success;
        }

        /// <summary>
        /// Checks fairlead nodes, then windlass nodes, then X-axis angles, then anchor properties,
        /// and returns the first failing group. ValidationResult.Success is null in
        /// DataAnnotations, so the != null and != Success tests mean the same thing.
        /// </summary>
        private ValidationResult ValidateAnchorElements(string propertyName, object value)
        {
            if (AnchorElements.Any())
            {
                var wrongFairLeadNumbers = AnchorElements.Where(ae => ae.ValidateNodeNumber(propertyName, ae.FairleadNode) != null).
                    Select(ae => new { resVal = ae.ValidateNodeNumber(propertyName, ae.FairleadNode), FairleadNode = ae.FairleadNode }).ToList();
                // Failing node numbers are joined with commas for the message; for example, bad
                // fairleads 12 and 40 give "12,40".
                var fairLeadIDs = string.Join(",", wrongFairLeadNumbers.Select(s => s.FairleadNode));
                if (wrongFairLeadNumbers.Count > 0)
                    return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidNodeNumbers, fairLeadIDs);

                var wrongWindlassNumbers = AnchorElements.Where(ae => ae.ValidateNodeNumber(propertyName, ae.WindlassNode) != null).
                    Select(ae => new { resVal = ae.ValidateNodeNumber(propertyName, ae.WindlassNode), WindlassNode = ae.WindlassNode }).ToList();
                fairLeadIDs = string.Join(",", wrongWindlassNumbers.Select(s => s.WindlassNode));
                if (wrongWindlassNumbers.Count > 0)
                    return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidNodeNumbers, fairLeadIDs);

                var xAxisValidationResults = AnchorElements.Select(ae => ae.ValidateXAxisAngle(propertyName, ae.XaxisAngle)).ToList();
                if (xAxisValidationResults.Any(r => r != ValidationResult.Success))
                    return xAxisValidationResults.First(r => r != ValidationResult.Success);

                var validationResults = AnchorElements.Select(ae => ae.ValidateAnchorProperty(propertyName, ae.AnchorProperty)).ToList();
                if (validationResults.Any(r => r != ValidationResult.Success))
                    return validationResults.First(r => r != ValidationResult.Success);
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// A correspondence conflict is held in baseError instead of being returned at once. Node
        /// errors are merged with it, a 3D property error is returned on its own, and otherwise
        /// baseError or success is returned.
        /// </summary>
        private ValidationResult ValidateMorison3DElements(string propertyName, object value)
        {

            if (!Morison3DElements.Any())
                return ValidationResult.Success;

            ValidationResult? baseError = null;
            if(HasCorrespondence)
            {
                if (Morison3DElements.Any(e => e.HasCorrespondence() && !e.DragOnly))
                    baseError = this.CreateLocalizedValidationResult(LocalizationKeys
                            .Morison3dElementHasCorrespondenceAndNotDragOnly);
            }
            var (isValid, resultNode) = ValidateMorison3DElementsNodes(propertyName);
            if (!isValid)
                return CombineValidationErrors(baseError, resultNode);

            var validationResults = Morison3DElements.Select(m3de => m3de.ValidateMorison3DProperty(propertyName, m3de.Morison3DProperty)).ToList();
            if (validationResults.Any(r => r != ValidationResult.Success))
                return validationResults.First(r => r != ValidationResult.Success);

            return baseError ?? ValidationResult.Success;
        }

        /// <summary>
        /// With an existing error, the node message is appended on a new line, changing that
        /// result's message in place. Without one, a new result is made whose message is the
        /// severity name, a bar and the node message.
        /// </summary>
        private static ValidationResult? CombineValidationErrors(ValidationResult? baseError,
            ValidationResult? validationResult)
        {
            if (baseError != null)
            {
                baseError.ErrorMessage =
                    $"{baseError.ErrorMessage}{System.Environment.NewLine}{validationResult?.ErrorMessage}";
            }
            else
            {
                baseError = new ValidationResult($"{Severity.Error}|{validationResult?.ErrorMessage}");
            }

            return baseError;
        }

        /// <summary>
        /// Guide node numbers are checked before node numbers. The first group with failures
        /// returns false with an InvalidNodeNumbers result listing those numbers, and (true, null)
        /// means all nodes passed.
        /// </summary>
        private (bool, ValidationResult?) ValidateMorison3DElementsNodes(string propertyName)
        {
            var wrongGuideNodeNumbers = Morison3DElements
                .Where(m3de => m3de.ValidateGuideNodeNumber(propertyName, m3de.GuideNodeNumber) != null).
                Select(m3de => new
                {
                    resVal = m3de.ValidateGuideNodeNumber(propertyName, m3de.GuideNodeNumber),
                    GuideNodeNumber=m3de.GuideNodeNumber
                })
                .ToList();

            var guideNodeIDs = string.Join(",", wrongGuideNodeNumbers.Select(s => s.GuideNodeNumber));

            if (wrongGuideNodeNumbers.Count > 0)
            {
                return (false, this.CreateLocalizedValidationResult(LocalizationKeys.InvalidNodeNumbers, guideNodeIDs));
            }

            var wrongNodeNumbers = Morison3DElements
                .Where(m3de => m3de.ValidateNodeNumber(propertyName, m3de.NodeNumber) != null).
                Select(m3de => new
                {
                    resVal = m3de.ValidateNodeNumber(propertyName, m3de.NodeNumber),
                    NodeNumber=m3de.NodeNumber
                })
                .ToList();

            guideNodeIDs = string.Join(",", wrongNodeNumbers.Select(s => s.NodeNumber));

            if (wrongNodeNumbers.Count == 0)
                return (true, null);
            return (false, this.CreateLocalizedValidationResult(LocalizationKeys.InvalidNodeNumbers, guideNodeIDs));

        }

        /// <summary>
        /// When any element uses its own node as guide, guide validation runs for all elements and
        /// its first failure is returned. Next, the NodeNumber values and then the GuideNodeNumber
        /// values are each passed to ValidateGuideNodeNumber, and the first failing group is
        /// reported with its numbers joined by commas.
        /// </summary>
        private ValidationResult ValidatePressureAreaElements(string propertyName, object value)
        {
            if (PressureAreaElements.Any())
            {
                if (PressureAreaElements.Any(p=> p.NodeNumber == p.GuideNodeNumber))
                {
                    var gnsNumberIsNodeNumberError = PressureAreaElements.Select(pea => pea.ValidateGuideNodeNumber(propertyName, pea.GuideNodeNumber)).ToList();
                    if (gnsNumberIsNodeNumberError.Any(r => r != ValidationResult.Success))
                    {
                        return gnsNumberIsNodeNumberError.First(r => r != ValidationResult.Success);
                    }
                }
                
                var wrongNodeNumbers = PressureAreaElements.Where(pa => pa.ValidateGuideNodeNumber(propertyName, pa.NodeNumber) != null).
                    Select(pa => new {
                        resVal = pa.ValidateGuideNodeNumber(propertyName, pa.NodeNumber),
                        NodeNumber=pa.NodeNumber
                    }).ToList();
                
                var nodeIDs = string.Join(",", wrongNodeNumbers.Select(s => s.NodeNumber));
                
                if (wrongNodeNumbers.Count > 0)
                    return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidNodeNumbers, nodeIDs);
                
                var wrongGuideNodeNumbers = PressureAreaElements.Where(pa => pa.ValidateGuideNodeNumber(propertyName, pa.GuideNodeNumber) != null).
                    Select(pa => new {
                        resVal = pa.ValidateGuideNodeNumber(propertyName, pa.GuideNodeNumber),
                        GuideNodeNumber=pa.GuideNodeNumber
                    }).ToList();
                
                nodeIDs = string.Join(",", wrongGuideNodeNumbers.Select(s => s.GuideNodeNumber));

                if (wrongGuideNodeNumbers.Any())
                    return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidNodeNumbers, nodeIDs);
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// Node numbers are checked first, then TLP properties, and the first failing group is
        /// returned.
        /// </summary>
        private ValidationResult ValidateTLPElements(string propertyName, object value)
        {
            if (TLPElements.Any())
            {
                var wrongNodeNumbers = TLPElements.Where(tlp => tlp.ValidateNodeNumber(propertyName, tlp.Node) != null).
                    Select(tlp => new { resVal = tlp.ValidateNodeNumber(propertyName, tlp.Node), Node = tlp.Node }).ToList();
                var nodeIDs = string.Join(",", wrongNodeNumbers.Select(s => s.Node));

                if (wrongNodeNumbers.Count > 0)
                    return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidNodeNumbers, nodeIDs);

                var validationResults = TLPElements.Select(tlp => tlp.ValidateTLPProperty(propertyName, tlp.TLPProperty)).ToList();
                if (validationResults.Any(r => r != ValidationResult.Success))
                    return validationResults.First(r => r != ValidationResult.Success);
            }

            return ValidationResult.Success;
        }
        #endregion
    }
}
