using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using OpeningTemplate = GALDALOR.Nauticus.ShipData.Plugin.Model.OpeningTemplate;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// General CutOut class
    /// Represents a rubberband / walline based cutout. The orientation constraints based on walines is relativly rigid,
    /// to complement this another cutout class is introduced to be used for creating flexible cutouts.
    /// </summary>
    public sealed class GeneralCutOut : CutOut, IScantlingsObjectWithPathDefinition, IScantlingsObjectWithRubberbandSelection
    {
        #region Properties
        private RelationalProperty<PathDefinition> PathProperty
        {
            get
            {
                if (_pathProperty == null)
                {
                    // The factory returns null, so Path is null until it is set or added as a
                    // child.
                    _pathProperty = new RelationalProperty<PathDefinition>(this, "Path", () => null);
                }
                return _pathProperty;
            }
        }
        private RelationalProperty<PathDefinition> _pathProperty;

        /// <summary>
        /// Gets or sets the path of the opening.
        /// </summary>
        public PathDefinition Path
        {
            get => PathProperty.Value;
            set => PathProperty.Value = value;
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Default constructor,
        /// Note: The relations AssociatedPanel and Panel, and BoundingWireguard must be set manually by user.
        /// </summary>
        public GeneralCutOut() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent node</param>
        /// <param name="name">Concept name</param>
        public GeneralCutOut(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void AddChild(Concept concept)
        {
            // Every child is added as a reference; only a PathDefinition also becomes the Path,
            // and a later one replaces an earlier one.
            AddReference(concept);
            var path = concept as PathDefinition;
            if (path != null)
                Path = path;
        }

        /// <summary>
        /// Empty when there is no parent or its name is blank, so error texts add " on panel X"
        /// only when a name exists.
        /// </summary>
        private string panelInfo => string.IsNullOrWhiteSpace(Parent?.Name) ? "" : " on panel " + Parent.Name;

        public bool BuildCurve(out string error)
        {
            error = null;
            // The path geometry is built first, because the boundary below is read from it.
            Path?.BuildGeometry();

            // A boundary with no points is replaced by a fresh curve, so one is always there to
            // fill.
            if (InternalBoundary?.CurvePoints == null || InternalBoundary.CurvePoints.Count == 0)
            {
                InternalBoundary = new Curve {Name = ScriptableName + "_Curve"};
            }

            if (Path is CurvePath curvePath)
            {
                PlaneObject plane;
                // When the points do not lie in one plane within snap tolerance, the plane is null
                // and the curve gets no fixed plane.
                if (!curvePath.Curve.Curve.CurvePoints.ArePointsInPlane(out plane, Tolerance.SnapTolerant))
                    plane = null;
                SetLocationAndCurvePlaneOnCutoutCurve(InternalBoundary, plane);
                InternalBoundary.CurvePlane = EnumProjection.P3D;
                // The points are copied one by one into a new list, so later edits to the boundary
                // do not change the path curve.
                InternalBoundary.CurvePoints = new List<CurvePoint>(curvePath.Curve.Curve.CurvePoints.Count);
                InternalBoundary.CurvePoints.AddRange(curvePath.Curve.Curve.CurvePoints.Select(cp => new CurvePoint(cp)));
                // Linear spline: the boundary keeps straight segments between the copied points.
                InternalBoundary.SplineType = EnumSplineType.Cubic;
                InternalBoundary.CreateCurveSegments();
            }
            else if (Path != null)
            {
                InternalBoundary.CopyFrom(Path.GetCurve());
            }

            // A boundary with zero or one point cannot enclose an opening; this is reported as an
            // error and false is returned.
            if (InternalBoundary?.CurvePoints.Count <= 1)
            {
                error = "Error cut out " + Name + panelInfo + ": Cannot create cut out curve.";
            }

            return InternalBoundary?.CurvePoints.Count > 1;
        }

        private static void SetLocationAndCurvePlaneOnCutoutCurve(Curve cutoutCurve, PlaneObject plane)
        {
            cutoutCurve.SetProjectionAndCurvePlaneFromPlaneObject(plane);
            // A vertex is inserted at each segment change and points keep their given order, so
            // the outline follows the path as drawn.
            cutoutCurve.DoInsertVertexAtEachSegmentChange = true;
            cutoutCurve.DoSortCurvePoints = false;
        }

        /// <summary>
        /// Copies the parameters from the specified cutOut
        /// </summary>
        /// <param name="cutout">cutout to copy from</param>
        /// <param name="transInfo">Transformation info.</param>
        public override void CopyFrom(CutOut cutout, TransformationInfo transInfo, ICopyMappings mapping = null)
        {
            // Only a GeneralCutOut can be copied from; any other cutout type leaves this one
            // unchanged.
            if (!(cutout is GeneralCutOut general))
                return;

            general.Path?.CreatePathCopy(this, transInfo, mapping);
        }

        protected override void OnDeserialized()
        {
            ((IRelationalObject)Path)?.OnDeserialized();
        }

        /// <summary>
        /// Creates a new instance of the specified path type.
        /// </summary>
        /// <typeparam name="T">Type of path to create</typeparam>
        /// <returns>A path instance</returns>
        public T CreatePath<T>() where T : PathDefinition
        {
            // T must have a constructor taking a parent concept and a name; the new path is named
            // after this cutout with "_Path".
            return (T)Activator.CreateInstance(typeof(T), this, Name + "_Path");
        }

        /// <summary>
        /// Gets the name from the opening. Name if not global, Scriptblename if global.
        /// </summary>
        public string GetName()
        {
            StructuralPartModel globalmodel = Parent?.StructuralPart;
            // Global model parts, or a missing structural part, show ScriptableName because plain
            // names need not be unique there.
            if (globalmodel == null || globalmodel.IsGlobalModel)
                return ScriptableName;
            return Name;
        }

        /// <summary>
        /// Gets the content for tooltip window in hover mode in graphic view
        /// </summary>
        /// <param name="tooltipContent">Stringbuilder to fill tooltip with</param>
        /// <param name="projection">Projection object in use in graphic view currently, may not always be present</param>
        public void GetTooltipContent(StringBuilder tooltipContent, Projection2D projection)
        {
            // The builder is cleared first, so its earlier content is always replaced.
            tooltipContent.Clear();
            tooltipContent.Append("Name: " + GetName());

            // Only template paths placed by a reference point add details; other paths show the
            // name alone.
            if (Path is ClosedLoopTemplateAndReferencePointPath cloop)
            {
                if (cloop.Shape is HeightWidthRadiusTemplateDefinition htemplate)
                {
                    //Get Type if found in systemdata
                    if (Openings != null)
                    {
                        // A type is shown only when a system data template matches type, height,
                        // width and radius.
                        OpeningTemplate foundOpening = Openings.FindOpeningTemplate(htemplate.Type, htemplate.Height, htemplate.Width, htemplate.Radius);
                        if (foundOpening != null)
                            tooltipContent.Append("\nType: " + foundOpening.mName);
                    }
                    tooltipContent.Append("\nDimension: " + htemplate.GetTypeName());
                }
                tooltipContent.Append("\nReference point: " + cloop.ReferencePointType);

                // Offsets are shown in millimetres with at most one decimal and invariant culture,
                // e.g. 12.34 mm shows as "12.3 mm".
                tooltipContent.Append("\nOffset: " + cloop.OffsetU.ValueInMillimeter.ToString("0.# mm", CultureInfo.InvariantCulture) + ", " + cloop.OffsetV.ValueInMillimeter.ToString("0.# mm", CultureInfo.InvariantCulture));
                string uName = "";
                if (projection != null)
                {
                    uName = projection.GetUAxisName();
                }
                // The U insert point is shown as frame text when the helper gives any; if it gives
                // none, it falls back to millimetres.
                string insertText = Utilities.GetCoordinateValueFrameText(cloop.InsertPointU.ValueInMeter, uName);
                if (string.IsNullOrEmpty(insertText))
                {
                    insertText = cloop.InsertPointU.ValueInMillimeter.ToString("0.# mm", CultureInfo.InvariantCulture);
                }
                tooltipContent.Append("\nInsert point: " + insertText + ", " + cloop.InsertPointV.ValueInMillimeter.ToString("0.# mm", CultureInfo.InvariantCulture));
                tooltipContent.Append("\nRotation: " + cloop.RotationInDegrees.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets the openings in systemdata
        /// </summary>
        private Openings Openings
        {
            get
            {
                if (_openings == null)
                {
                    // The openings are looked up once and cached; a missing workspace throws,
                    // while a workspace without ShipData gives null.
                    var currentWorkspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
                    if (currentWorkspace == null)
                        throw new NullReferenceException("Workspace not found.");
                    // SingleOrDefault() throws if the workspace holds more than one ShipData.
                    var shipData = currentWorkspace.Children.OfType<ShipData>().SingleOrDefault();

                    if (shipData == null)
                        return null;

                    _openings = shipData.OpeningTemplates;
                }
                return _openings;
            }
        }
        private Openings _openings;

        public override string ToString()
        {
            return "Opening: " + ScriptableName;
        }

        #endregion Methods
    }
}
