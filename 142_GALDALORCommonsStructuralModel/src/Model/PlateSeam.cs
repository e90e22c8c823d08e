/*
 * Models a plate seam as a thin wrapper over one PathDefinition child: geometry, curve, sources,
 * bounding box and reference checks all forward to Path. The path's display and scriptable names
 * follow the seam's. After loading, the path is renamed and re-registered in data flow when its
 * scriptable name has drifted. Snapping is limited to surfaces and other seams, with candidates
 * drawn from the context and the owning panel.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class PlateSeam : ScantlingsObjectBase, IScantlingsObjectWithPathDefinition, ICurveSnappableTo, ISnappable,
        IObjectSnappableTo, IScantlingsObjectWithRubberbandSelection, IPlateSeam, ISupportsBoundingBox
    {
        private RelationalProperty<PathDefinition> _pathProperty;
        /// <summary>
        /// Created on first use with a default of null, so Path is null until a child path is added
        /// or assigned.
        /// </summary>
        private RelationalProperty<PathDefinition> PathProperty => _pathProperty ?? (_pathProperty = new RelationalProperty<PathDefinition>(this, "Path", () => null));
        public PathDefinition Path
        {
            get { return PathProperty.Value; }
            set { PathProperty.Value = value; }
        }

        /// <summary>
        /// The nearest Panel ancestor, looked up each time it is read.
        /// </summary>
        [XmlIgnore]
        public Panel Panel => ModelCore.RelationalObjectExtensions.GetAncestor<Panel>(this, false);

        /// <summary>
        /// Null when the parent is not a GeneralPlateGroup.
        /// </summary>
        [XmlIgnore]
        public GeneralPlateGroup ParentGroup => this.GetParent() as GeneralPlateGroup;

        public Point3D StartPoint { get => Path.StartPoint; }
        public Point3D EndPoint { get => Path.EndPoint; }

        public PlateSeam() { }

        public PlateSeam(CompositeConcept parent, string name) : base(parent, name)
        {
        }
        
        public T CreatePath<T>() where T : PathDefinition
        {
            // T needs a public constructor taking the seam and a string, because Activator matches
            // these two arguments; otherwise creation throws. The path gets a scriptable name such
            // as "Seam1_Path" and the seam's display name.
            var path = (T)Activator.CreateInstance(typeof(T), this, GetPathScriptableName());
            path.Name = Name;
            return path;
        }

        /// <summary>
        /// Deserialization is forwarded to the path first, so its state is ready before its names
        /// are aligned with the seam.
        /// </summary>
        protected override void OnDeserialized()
        {
            ((IRelationalObject)Path).OnDeserialized();

            Path.Name = Name;
            EnsurePathScriptableNameIsUnique();
        }

        private string GetPathScriptableName()
        {
            // Falls back to Name when ScriptableName is null or empty: a seam "A" with no
            // scriptable name yields "A_Path".
            return (string.IsNullOrEmpty(ScriptableName) ? Name : ScriptableName) + "_Path";
        }

        /// <summary>
        /// Returns early when there is no path or the name already matches, so data flow is touched
        /// only on a real rename.
        /// </summary>
        private void EnsurePathScriptableNameIsUnique()
        {
            if (Path == null)
                return;

            var requiredScriptableName = GetPathScriptableName();
            if (Path.ScriptableName == requiredScriptableName)
                return;

            // Unregistering under the old name before renaming, then registering again, keeps the
            // data-flow entry keyed by the current name.
            DataFlowService.Service?.UnRegister(Path, "Geometry");
            Path.ScriptableName = requiredScriptableName;
            Path.RegisterInDataFlow("Geometry");
        }


        /// <summary>
        /// Any PathDefinition child replaces the current path; other children are ignored.
        /// </summary>
        protected override void AddChild(Concept concept)
        {
            if(concept is PathDefinition pathDefinition)
                Path = pathDefinition;
        }

        public void CopyFrom(PlateSeam seam, TransformationInfo transInfo, ICopyMappings mapping = null)
        {
            // The source path builds its copy with this seam as the new owner, applying the
            // transformation and mapping.
            seam.Path.CreatePathCopy(this, transInfo, mapping);
        }

        internal bool IsReferencingGeometry(SurfaceConceptBase surface)
        {
            return Path.IsReferencingGeometry(surface);
        }

        public override IEnumerable<ISortableObject> GetSources()
        {
            return Path.GetSources();
        }

        public Curve GetCurve()
        {
            return Path.GetCurve();
        }

        public Curve GetCurveCopy()
        {
            return Path.GetCurve().CreateCopy();
        }

        /// <summary>
        /// An invalid seam never qualifies; a valid seam with no coedges counts as having loose
        /// ends; otherwise the path decides.
        /// </summary>
        public bool IsValidAndHasLooseEnds()
        {
            if (Validity != EnumValidation.Valid)
                return false;

            if (Path.Wire.CoEdges.Count == 0)
            {
                return true;
            }

            return Path.HasLooseEnds();
        }

        public bool AllowSnappingTo(IObjectSnappableTo otherObject)
        {
            return otherObject is SurfaceConceptBase || otherObject is PlateSeam;
        }

        /// <summary>
        /// Candidates come from the context's surfaces first, then the panel's valid seams, then
        /// its valid cutouts.
        /// </summary>
        public IEnumerable<IObjectSnappableTo> GetAllowedSnapObjects(IObjectSnappingContext context)
        {
            List<IObjectSnappableTo> list = new List<IObjectSnappableTo>();
            
            list.AddRange(context.GetSurfacesToSnapTo());
            Panel.GetAllValidPlateSeams().ForEach(x => list.Add(x));
            Panel.GetAllValidCutouts().ForEach(x => list.Add(x));

            return list;
        }

        public IBoundingBox GetBoundingBox()
        {
            return Path.GetBoundingBox();
        }

        override public string ToString()
        {
            return "Seam: " + ScriptableName;
        }
    }
}
