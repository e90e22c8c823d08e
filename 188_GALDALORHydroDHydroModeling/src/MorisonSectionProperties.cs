/*
 * Holds the settings of one section in a Morison model: sub-element count, diameter, drag-only
 * flag, visibility and a reference to a 2D Morison property. It also carries read-only section
 * data that is filled in within the assembly. Each setter goes through SetValue or SetReference
 * with a flag saying whether the change alters results or only rendering. The parent Morison model
 * supplies both the correspondence table that HasCorrespondence searches and the element model
 * that GetGeometry reads. Without that parent they return false and null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.ElementModel;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(MorisonModel))]
    [InvisibleChild]
    public class MorisonSectionProperties : WorkspaceObject
    {
        private Length diameter;
        private bool dragOnly;
        private Reference<Morison2DProperty> morison2DProperty;
        /// <summary>
        /// Starts at 1, and validation keeps it in the range 1 to 5.
        /// </summary>
        private int noSubElements = 1;
        private bool visible;

        [DataMember]
        [Scriptable(true)]
        [GreaterThanZero]
        [LessOrEqualTo(5.0)]
        public int NoSubElements
        {
            get => noSubElements;
            set => SetValue(ref noSubElements, value, PropertyChangedFlags.AffectsResults);
        }

        [DataMember]
        [Scriptable(true)]
        public Length Diameter
        {
            get => diameter;
            set => SetValue(ref diameter, value, PropertyChangedFlags.AffectsRender);
        }

        [DataMember]
        [Scriptable(true)]
        public bool DragOnly
        {
            get => dragOnly;
            set => SetValue(ref dragOnly, value, PropertyChangedFlags.AffectsRender);
        }

        [DataMember]
        [Scriptable(true)]
        [ItemsSourceProperty(nameof(Morison2DProperties))]
        public Reference<Morison2DProperty> Morison2DProperty
        {
            get
            {
                ResolveReference(ref morison2DProperty);
                return morison2DProperty;
            }
            set
            {
                SetReference(ref morison2DProperty,
                    value,
                    PropertyChangedFlags.AffectsResults);
            }
        }

        [DataMember]
        [Scriptable(true)]
        public bool Visible
        {
            get => visible;
            set => SetValue(ref visible, value, PropertyChangedFlags.AffectsRender);
        }

        /// <summary>
        /// These section details are set only inside the assembly. They are data members but are
        /// left out of XML serialization. SectionName is the key used for matching beams, for
        /// display and by IsSameSection.
        /// </summary>
        [DataMember]
        [Scriptable(false)]
        [XmlIgnore]
        public string SectionName { get; internal set; }

        [DataMember]
        [Scriptable(false)]
        [XmlIgnore]
        public int SuperelementNumber { get; internal set; }

        [DataMember] [Scriptable(false)] [XmlIgnore] public int SectionNumber { get; internal set; }

        [DataMember]
        [Scriptable(false)]
        [XmlIgnore]
        public string SectionType { get; internal set; }

        [DataMember]
        [Scriptable(false)]
        [XmlIgnore]
        public Area SectionArea { get; internal set; }

        /// <summary>
        /// Offers every Morison2DProperty in the workspace as a choice for Morison2DProperty, or an
        /// empty array when the section is not in a workspace.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<Reference<Morison2DProperty>> Morison2DProperties
        {
            get { return GetWorkspace() != null ? GetWorkspace().CreateReferenceList<Morison2DProperty>(true) : Array.Empty<Reference<Morison2DProperty>>(); }
        }

        /// <summary>
        /// Returns true when some beam of this section, matched by section name, has an external
        /// element number listed as a Morison element in the model's correspondence table. Any
        /// missing link yields false: parent, element model, structural model, correspondence or an
        /// empty table. For example, beams 12 and 15 carrying this section and a table with Morison
        /// elements 15 and 40 give true through 15.
        /// </summary>
        public bool HasCorrespondence()
        {
            var morisonModel = GetMorisonModel();

            if (morisonModel == null || !morisonModel.ElementModel.HasValue)
                return false;

            var structuralModel = morisonModel.GetModel();
            if (structuralModel == null)
                return false;

            var morisonElementNumbers = morisonModel.GetCorrespondence()?.CorrespondenceTable
                .Select(c => c.MorisonModelElementNumber)
                .ToList();
            var correspondenceSet = new HashSet<int>(morisonElementNumbers ?? Enumerable.Empty<int>());

            if (correspondenceSet.Count == 0)
                return false;

            foreach (var superElement in structuralModel.SuperElements.Values)
            {
                var matchingBeams = superElement.Beams
                    .Where(b => b.Section.Name == SectionName)
                    .ToList();

                var sectionBeamNumbers = new HashSet<int>(matchingBeams.Select(b => b.ExternalElementNumber));

                if (sectionBeamNumbers.Count > 0 && sectionBeamNumbers.Overlaps(correspondenceSet))
                    return true;
            }

            return false;
        }

        public MorisonModel GetMorisonModel()
        {
            return GetParent() as MorisonModel;
        }

        /// <summary>
        /// Takes the compartment geometries of the parent's element model and returns the entry for
        /// 0, or the default when there is none. Returns null when there is no parent or no element
        /// model.
        /// </summary>
        public TriangularMesh3D GetGeometry()
        {
            var morisonModel = GetMorisonModel();

            if (morisonModel == null)
                return null;

            var elementModel = morisonModel.ElementModel;

            if (!elementModel.HasValue)
                return null;

            var meshes = elementModel.Value.GetCompartmentGeometries(null);
            return meshes.GetValueOrDefault(0);
        }

        public override string ToString()
        {
            return SectionName;
        }

        /// <summary>
        /// When a referenced Morison2DProperty changes state, the reference is reassigned from that
        /// object's Id. The reassignment goes through SetReference, so results are marked as
        /// affected.
        /// </summary>
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);

            if (source is Morison2DProperty morison2DProperty)
            {
                Morison2DProperty = Reference<Morison2DProperty>.Parse(morison2DProperty.Id);
            }
        }

        /// <summary>
        /// Two sections are the same when they are one object or share a SectionName, so two
        /// sections with no name also match.
        /// </summary>
        public bool IsSameSection(MorisonSectionProperties other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return SectionName == other.SectionName;
        }
    }
}
