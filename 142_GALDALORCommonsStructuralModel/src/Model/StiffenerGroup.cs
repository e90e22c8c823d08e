/*
 * Keeps a panel's stiffeners in a lazily created relational list and creates new stiffeners that
 * point back to this group and to ParentPanel, which must be set before any method that uses it.
 * CopyFrom works in two passes inside an initialization scope: it first creates an empty target
 * for each source stiffener in dependency order, then copies each source into its target.
 * SetTransverseSpacing changes the first transverse stiffener inside one undo scope and then
 * replicates it across the panel's X width. After deserialization the other transverse stiffeners
 * are corrected from that same first one, and created stiffeners can be recorded as a single
 * scripted undo action.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.UndoRedo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using SurfaceGeometryTransformationInfoExtensions = GALDALOR.Commons.SurfaceGeometry.TransformationInfoExtensions;
using StructuralModelTransformationInfoExtensions = GALDALOR.Commons.StructuralModel.Model.TransformationInfoExtensions;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Represents a group of stiffeners.
    /// </summary>
    public class StiffenerGroup : CompositeConcept
    {
        #region Private fields

        private RelationalList<Stiffener> _stiffeners;

        #endregion

        #region Public Properties

        public string Name { get; set; }

        [ScriptingVisible]
        public RelationalList<Stiffener> Stiffeners
        {
            // The list is created on first access, owned by this group and registered under the
            // relation name "Stiffeners".
            get { return _stiffeners ?? (_stiffeners = new RelationalList<Stiffener>(this, "Stiffeners", true)); }
        }

        #endregion

        /// <summary>
        /// The base for the suggested scriptable name joins the given name and this group's
        /// ScriptableName, so name "L1" in group "G" passes "L1_G" to the helper, which also
        /// receives ParentPanel.
        /// </summary>
        public Stiffener CreateStiffener(string name)
        {
            var child = CreateChild<Stiffener>(GALDALOR.Commons.StructuralModel.Helpers.Utilities.GetSuggestedStiffenerScriptableName(ParentPanel, name + "_" + ScriptableName), "Geometry");

            child.Name = name;
            child.ParentGroup = this;
            child.Panel = ParentPanel;

            // No undo action is recorded while the list is empty, and Count - 1 is the index of
            // the last stiffener in the list.
            if (Stiffeners.Count > 0)
            {
                GetUndoRedoService()?.AddUndoRedoAction(new NewInstanceUndoRedoAction(this, Stiffeners, child, Stiffeners.Count - 1, child.ScriptableName, string.Empty, null));
            }

            return child;
        }

        /// <summary>
        /// Only Stiffener concepts are added to the list; any other child concept is ignored.
        /// </summary>
        protected override void AddChild(Concept concept)
        {
            if (concept is Stiffener stiffener)
            {
                Stiffeners.Add(stiffener);
            }
        }

        #region Constructors

        public StiffenerGroup()
        {
        }

        public StiffenerGroup(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        #endregion




        /// <summary>
        /// This property is not serialized, so it must be assigned again after loading before
        /// CreateStiffener, SetTransverseSpacing or the undo helpers are called.
        /// </summary>
        [XmlIgnore]
        public Panel ParentPanel { get; set; }

        /// <summary>
        /// Each access of these filtered properties builds a new list, so callers that index it
        /// several times keep a local copy, as OnDeserialized does.
        /// </summary>
        [XmlIgnore]
        public List<Stiffener> LongitudinalStiffeners => Stiffeners.Where(s => s.Type == StiffenerType.Longitudinal).ToList();

        [XmlIgnore]
        public List<Stiffener> TransverseStiffeners => Stiffeners.Where(s => s.Type == StiffenerType.Transverse).ToList();

        [XmlIgnore]
        public List<Stiffener> VerticalStiffeners => Stiffeners.Where(s => s.Type == StiffenerType.Vertical).ToList();

        /// <summary>
        /// The graphic tag of each stiffener is cleared after the base detach logic has run.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            foreach (var stf in Stiffeners)
            {
                stf.TagForGraphicModel = null;
            }
        }

        /// <summary>
        /// Copies all the stiffeners from the original group, using all the stiffeners from the original, and changing the panel
        /// to the one specifed by the transformation.
        /// </summary>
        /// <param name="originalGroup">Group to copy from - stiffeners will be copied with same name.</param>
        /// <param name="transInfo">Transformation belongs to the source. If null then we don't use any relative paths.</param>
        /// <param name="mapping">Mapping between objects before and after copy.</param>
        public void CopyFrom(StiffenerGroup originalGroup, TransformationInfo transInfo, ICopyMappings mapping)
        {
            //Don't copy perpendicular anitmetry stiffeners if we are copying them to a targetpanel that is located aboutCentreLine.
            if (originalGroup.Stiffeners.Any(s =>
                transInfo != null &&
                SurfaceGeometryTransformationInfoExtensions.IsReflectionAboutCentreLine(transInfo) &&
                (!s.CanMirror() && !s.IsOnCL()))) // handle the special case stiffeners on CL
            {
                // The group is skipped as a whole: a single stiffener that cannot mirror and is
                // not on the centre line stops the copy of all stiffeners.
                return;
            }

            using (new InitializationScope(GetUndoRedoService(),
                GetDataFlowService(),
                GetJournalService(),
                GeometryAsyncService.Service,
                null))
            {
                // Targets are created in dependency order and keyed by source stiffener. Under a
                // centre-line reflection the filter drops stiffeners that cannot mirror, and after
                // the check above those can only be stiffeners on the centre line.
                var newStifNames = originalGroup.Stiffeners.ToListSortedByDependency()
                    .Where(s => s.CanMirror() || !SurfaceGeometryTransformationInfoExtensions.IsReflectionAboutCentreLine(transInfo))
                    .ToDictionary(s => s, s =>
                    {
                        var stiffener = CreateStiffener(s.Name);
                        mapping?.AddNewMapping(s, stiffener);
                        return stiffener;
                    });

                // The second pass uses the same filter as the dictionary, so every source it
                // visits has a key. All targets already exist before any CopyFrom runs.
                foreach (var origStf in originalGroup.Stiffeners.Where(s => s.CanMirror() || !SurfaceGeometryTransformationInfoExtensions.IsReflectionAboutCentreLine(transInfo)))
                {
                    var newStf = newStifNames[origStf];
                    if (newStf != null)
                    {
                        newStf.CopyFrom(origStf, transInfo, mapping, true, true);
                        CreateStiffenerHelper.PrepareStiffenerEdges(newStf);
                    }
                }
            }
        }

        /// <summary>
        /// The value is an expression string, and the method does nothing when the group has no
        /// transverse stiffener.
        /// </summary>
        public void SetTransverseSpacing(string value, EnumDistRef distRef = EnumDistRef.DISTCURVE)
        {
            if (TransverseStiffeners.Count <= 0) return;

            var stiff = TransverseStiffeners[0];
            // Data flow is suspended while the edits run, and the undo scope is labelled with a
            // script line; for a stiffener named T1 and value "600" the label is
            // "T1.SetTransverseSpacing(600);".
            using (new SuspendDataFlowServiceScope(false, false))
            using (var undoScope = ParentPanel.BeginScantlingsUndoScope(stiff.ScriptableName + ".SetTransverseSpacing(" + value + ");", ScantlingsChange.Undefined,
                   PanelUpdateTypeInUndoTransaction.BuildTopology))
            {
                // When the path is not position based, only the Spacing expression changes, and
                // the method returns without replicating the stiffener or updating relations.
                if (!(stiff.Path is PathPositions pp))
                {
                    stiff.Spacing.Expression = value;
                    return;
                }
                else
                {
                    // Start and end receive the same distance expression, so both ends sit at the
                    // same spacing from the given distance reference.
                    pp.StartPosition.DistanceReference.Value = distRef;
                    pp.StartPosition.DistanceValue.Expression = value;
                    pp.StartPosition.DistanceFromPanelStartInMillimeter = -1;

                    pp.EndPosition.DistanceReference.Value = distRef;
                    pp.EndPosition.DistanceValue.Expression = value;
                    pp.EndPosition.DistanceFromPanelStartInMillimeter = -1;
                }

                // The width comes from the panel bounding box; for example, a minimum X of 1000
                // and a maximum X of 7000 give 6000.
                var xSize = GetXExtentOfPanel();

                CreateStiffenerHelper.ReplicateTransverseStiffenersOnCrossSection(stiff, xSize, true);
                
                // Relations are updated after replication and before the undo scope is completed.
                ParentPanel.UpdateRelations(true);

                undoScope.Complete();
            }
        }

        private double GetXExtentOfPanel()
        {
            var bb = ParentPanel.BoundingBox;
            return bb.MaxPoint.X - bb.MinPoint.X;
        }

        /// <summary>
        /// This concept does not react to data-flow sources.
        /// </summary>
        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
        }

        /// <summary>
        /// The composite undo action records this group being added to ParentPanel.StiffenerGroups
        /// at its current index, together with the script command, and is then registered with the
        /// service.
        /// </summary>
        private void CreateAddStiffenersUndoRedoAction(string command)
        {
            var compositeAction = new CreateStiffenersUndoRedoAction(this, command);

            compositeAction.AddAction(new CollectionChangeUndoRedoAction(ParentPanel.StiffenerGroups,
                    System.Collections.Specialized.NotifyCollectionChangedAction.Add,
                    new List<StiffenerGroup>() { this },
                    null,
                    ParentPanel.StiffenerGroups.IndexOf(this),
                    -1,
                    string.Empty,
                    null));

            compositeAction.AddToService();
        }


        /// <summary>
        /// Only results with Completed status whose created object is a Stiffener are collected.
        /// The properties object is taken from the first of them, and each stiffener's definition
        /// script is appended to one script. When no stiffener was created, no undo action is
        /// recorded.
        /// </summary>
        internal void CreateAddStiffenersUndoRedoAction(List<ResultItem> results)
        {
            var createdStiffeners = new List<Stiffener>();
            foreach (var resultItem in results)
            {
                if (resultItem.Status == ResultStatus.Completed)
                {
                    if (resultItem.ObjectCreated is Stiffener stiffener)
                    {
                        createdStiffeners.Add(stiffener);
                    }
                }
            }

            if (createdStiffeners.Count > 0)
            {
                var undoRedoScript = new StringBuilder();
                var propertyObject = createdStiffeners[0].GetPropertiesObjectForScripting(undoRedoScript);

                foreach (var stf in createdStiffeners)
                {
                    undoRedoScript.Append(stf.GetDefinitionScript(propertyObject));
                }
                undoRedoScript.AppendLine();
                CreateAddStiffenersUndoRedoAction(undoRedoScript.ToString());
            }
        }

        protected override void OnDeserialized()
        {
            // Stiffeners must be fully deserialized before the correction below reads them.
            base.OnDeserialized();// should always call base.OnDeserialized, to be sure deserialized all that inherits from CompositeConcept

            var transverses = TransverseStiffeners;
            // Index 0 acts as the master for the other transverse stiffeners, so with fewer than
            // two transverse stiffeners nothing is changed.
            for (var i = 1; i < transverses.Count; i++)
            {
                transverses[i].CorrectSlaveValuesFromMasterStiffener(transverses[0]);
            }
        }
    }

    /// <summary>
    /// Holds a flag saying whether the stiffener grouping should be checked, together with a list
    /// of stiffener spans.
    /// </summary>
    public class StiffenerGroupSuggestions
    {
        public bool StiffenerGroupingToBeChecked { get; set; }
        public List<StiffenerSpan> StiffenerSpans { get; set; }
    }
}
