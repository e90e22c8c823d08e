/*
 * Wraps one drawable shaft item in a composite graphics node and builds its children from a
 * GeometryParameter. CreateModel picks a builder by ModelType. Each builder creates the primary
 * child, stores it in Model, adds it with Add and copies parameter.Tag to the element. Cone
 * building can add extra children: inner-bore lines, end circles and, for bearing reaction
 * drawings, a shifted second cone. The double arrow reuses the cone and arrow builders on one
 * element. Materials come from the parameter, and every material is fetched with
 * GetMaterial(false, false, false).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Geometry;
using GALDALOR.NMCP.Common.Graphics.Materials;
using System.Windows;
using GALDALOR.NMCP.Common.Graphics.View;
using GALDALOR.NMCP.Common.Graphics.Interface;

namespace GALDALOR.NMCP.Common.Graphics.Models
{
    public class ElementModel : CompositeModel
    {
        /// <summary>
        /// Set once from parameter.Materials in the constructor. CreateMeshModel reads this field
        /// instead of the parameter.
        /// </summary>
        internal readonly BaseMaterials materials;
        /// <summary>
        /// HeadLength is handed to ArrowModel. Diameter is the arrow shaft diameter and also half
        /// the height of the measure line's end ticks.
        /// </summary>
        private const double HeadLength = 2.5;
        private const double Diameter = 0.1;
        /// <summary>
        /// Private, so instances come only from CreateModel. Type is assigned by CreateModel after
        /// construction, which lets the later cone logic check it.
        /// </summary>
        private ElementModel(IGraphicsFactory factory, BaseMaterials materials)
            : base(factory)
        {
            this.materials = materials;
            this.Factory = factory;
        }
        protected IGraphicsFactory Factory { get; set; }
        public ShaftObjectType Type { get; set; }
        /// <summary>
        /// The child most recently stored by a Create method. After CreateDoubleArrowModel it
        /// refers to the arrow, although the cone stays among the children.
        /// </summary>
        public Model Model { get; set; }

        /// <summary>
        /// Every case builds the element the same way and differs only in the builder it calls.
        /// parameter.Materials must be non-null for every case, because each builder calls
        /// GetMaterial on it.
        /// </summary>
        public static ElementModel CreateModel(ShaftObjectType type, ModelType modelType, IGraphicsFactory factory, GeometryParameter parameter)
        {
            switch (modelType)
            {
                case ModelType.Cone:
                    ElementModel coneElement = new ElementModel(factory, parameter.Materials) { Type = type };
                    coneElement.CreateConeModel(parameter);
                    return coneElement;
                case ModelType.Composite:
                    ElementModel compositeElement = new ElementModel(factory, parameter.Materials) { Type = type };
                    compositeElement.CreateCompositeModel(parameter);
                    return compositeElement;
                case ModelType.Mesh:
                    ElementModel meshElement = new ElementModel(factory, parameter.Materials) { Type = type };
                    meshElement.CreateMeshModel(parameter);
                    return meshElement;
                case ModelType.Arrow:
                    ElementModel arrowElement = new ElementModel(factory, parameter.Materials) { Type = type };
                    arrowElement.CreateArrowModel(parameter);
                    return arrowElement;
                case ModelType.DoubleArrow:
                    ElementModel doubleArrowElement = new ElementModel(factory, parameter.Materials) { Type = type };
                    doubleArrowElement.CreateDoubleArrowModel(parameter);
                    return doubleArrowElement;
                case ModelType.CuboidFrame:
                    ElementModel cuboidFrameElement = new ElementModel(factory, parameter.Materials) { Type = type };
                    cuboidFrameElement.CreateCuboidFrame(parameter);
                    return cuboidFrameElement;
                case ModelType.MeasureLine:
                    ElementModel lineElement = new ElementModel(factory, parameter.Materials) { Type = type };
                    lineElement.CreateMeasureLine(parameter);
                    return lineElement;
                // Any ModelType without a case yields null, so callers must check the result.
                default:
                    return null;
            }
        }
        public void BindMouseAction()
        {
        }
        /// <summary>
        /// Unlike the other builders this one is public and so can be called on an existing
        /// element. It draws the edges of parameter.Rectangle at a fixed thickness of 0.01.
        /// </summary>
        public void CreateCuboidFrame(GeometryParameter parameter)
        {
            CuboidFrameModel cuboidFrame = new CuboidFrameModel(Factory)
            {
                Material = parameter.Materials.GetMaterial(false, false, false),
                BackMaterial = parameter.Materials.GetMaterial(false, false, false),
                Diameter = 0.01,
                Rectangle = parameter.Rectangle,
            };
            Model = cuboidFrame;
            Add(Model);
            Tag = parameter.Tag;
        }
        private void CreateArrowModel(GeometryParameter parameter)
        {
            ArrowModel headCone = new ArrowModel(Factory)
            {
                Material = parameter.Materials.GetMaterial(false, false, false),
                Tag = parameter.Tag,
                Start = parameter.StartPosition,
                End = parameter.EndPosition,
                HeadLength = HeadLength,
                Diameter = Diameter
            };
            Model = headCone;
            Add(Model);
            Tag = parameter.Tag;
        }
        private void CreateMeasureLine(GeometryParameter parameter)
        {
            // The line, its end ticks and its label are grouped in their own CompositeModel, and
            // that group becomes Model.
            CompositeModel measureLine = new CompositeModel(Factory);

            LineGeometryBuilder lineBuilder = new LineGeometryBuilder();
            lineBuilder.AddSegment(parameter.StartPosition, parameter.EndPosition);


            // Each tick is placed at Y = 0 and spans Z ± Diameter (0.2 in total) at its end's X.
            // The Y of the start and end positions is not used for the ticks.
            Point3D startVerticalStart = new Point3D(parameter.StartPosition.X, 0, parameter.StartPosition.Z + Diameter);
            Point3D startVerticalEnd = new Point3D(parameter.StartPosition.X, 0, (parameter.StartPosition.Z) - Diameter);
            lineBuilder.AddSegment(startVerticalStart, startVerticalEnd);

            Point3D endVerticalStart = new Point3D(parameter.EndPosition.X, 0, parameter.EndPosition.Z + Diameter);
            Point3D endVerticalEnd = new Point3D(parameter.EndPosition.X, 0, (parameter.EndPosition.Z) - Diameter);
            lineBuilder.AddSegment(endVerticalStart, endVerticalEnd);


            LineGeometry line = lineBuilder.ToLineGeometry(Factory);
            ColorMaterial color = parameter.Materials.GetMaterial(false, false, false) as ColorMaterial;
            // A material that is not a ColorMaterial falls back to black lines.
            Color wireframeColor = color == null ? Colors.Black : color.Color;
            var lineModel = new LineModel(Factory) { Thickness = 1, Color = wireframeColor, Geometry = line, Tag=parameter.Tag };
            measureLine.Add(lineModel);

            Common.Unit.UnitSettingMgr.Load();
            // Only the X difference is measured and shown. Example: start X 1 and end X 3.5 give
            // 2.5 times the meter unit, formatted with the "Length (large)" display setting that
            // Load has just read.
            string posistionDistance = Common.Unit.UnitSettingMgr.GetDisplayString(((parameter.EndPosition.X - parameter.StartPosition.X) * Brix.Units.Length.Meter), "Length (large)");
            List<BillboardTextItem> items = new List<BillboardTextItem>();
            // The label sits 0.2 above the end point in Z, at Y = 0.
            items.Add(new BillboardTextItem(posistionDistance, new Point3D(parameter.EndPosition.X, 0, parameter.EndPosition.Z + 0.2), 0, 0));
            measureLine.Add(new BillboardTextModel(Factory) { Foreground = Colors.Blue, Size = 12, Items = items, });            

            Model = measureLine;
            Add(measureLine);
            Tag = parameter.Tag;
        }
        private static readonly Color DefaultEdgeColor = Colors.Black;
        private void CreateConeModel(GeometryParameter parameter)
        {
            // Diameter1 values and EndPosition become the Bottom end, while Diameter2 values and
            // StartPosition become the Top end. Divisions is not set here, so the default of 30
            // applies.
            ConeModel2 coneModelHost = new ConeModel2(Factory)
            {
                Bottom = parameter.EndPosition,
                Top = parameter.StartPosition,
                BottomInnerDiameter = parameter.InnerDiameter1,
                BottomOuterDiameter = parameter.OuterDiameter1,
                TopInnerDiameter = parameter.InnerDiameter2,
                TopOuterDiameter = parameter.OuterDiameter2,
                Tag = parameter.Tag,
                Material = parameter.Materials.GetMaterial(false, false, false),
                Materials = parameter.Materials,
                StartAngle = parameter.StartAngle,
                ArcAngle = parameter.ArcAngle,
                IsEyeLiftSet = false,
                ElementModel = this,
            };
            #region Create SAC surface of revolution
            Model = coneModelHost;
            BindMouseAction();
            Add(Model);
            #endregion

            // The two inner-bore lines appear only for a hollow bottom end, with rotation disabled
            // and an element type other than the two bearing types.
            if (parameter.InnerDiameter1 > 0 && !parameter.IsRotationEnabled && Type != ShaftObjectType.Bearing && Type != ShaftObjectType.BearingGroup)
            {
                for (int i = 0; i <= 1; i++)
                {
                    LineGeometryBuilder lineGeometry = new LineGeometryBuilder();
                    // Both ends take Bottom.Z as the centre. Example: Bottom.Z 0, TopInnerDiameter
                    // 2 and BottomInnerDiameter 4 give Z values of 1 and 2 for the first line and
                    // -1 and -2 for the second. These lines carry no Tag.
                    double coneTopValue = i == 0 ? coneModelHost.Bottom.Z + (coneModelHost.TopInnerDiameter / 2) : coneModelHost.Bottom.Z - coneModelHost.TopInnerDiameter / 2;
                    double coneBottomValue = i == 0 ? coneModelHost.Bottom.Z + (coneModelHost.BottomInnerDiameter / 2) : coneModelHost.Bottom.Z - coneModelHost.BottomInnerDiameter / 2;
                    // Each end is lowered in Y by the full outer diameter at that end.
                    Point3D point1 = new Point3D(coneModelHost.Top.X, coneModelHost.Top.Y - (coneModelHost.TopOuterDiameter), coneTopValue);
                    Point3D point2 = new Point3D(coneModelHost.Bottom.X, coneModelHost.Bottom.Y - (coneModelHost.BottomOuterDiameter), coneBottomValue);
                    lineGeometry.AddSegment(point1, point2);
                    LineGeometry line = lineGeometry.ToLineGeometry(Factory);
                    var lineModel = new LineModel(Factory) { Thickness = 1, Color = Colors.DarkBlue, Geometry = line };
                    Add(lineModel);
                }
            }
            if (!parameter.HideEdge)
            {
                // An EdgeColor equal to Colors.Undefined falls back to DefaultEdgeColor. The
                // circles use the outer diameters and are drawn unless HideEdge is set.
                var bottomCircle = new CircleLineModel(Factory)
                {
                    Center = coneModelHost.Bottom,
                    Diameter = coneModelHost.BottomOuterDiameter,
                    Tag = parameter.Tag,
                    Thickness = 1,
                    Color = parameter.EdgeColor == Colors.Undefined ? DefaultEdgeColor : parameter.EdgeColor
                };
                Add(bottomCircle);
                var topCircle = new CircleLineModel(Factory)
                {
                    Center = coneModelHost.Top,
                    Diameter = coneModelHost.TopOuterDiameter,
                    Tag = parameter.Tag,
                    Thickness = 1,
                    Color = parameter.EdgeColor == Colors.Undefined ? DefaultEdgeColor : parameter.EdgeColor
                };
                Add(topCircle);
            }

            if (!parameter.IsRotationEnabled)
            {
                // The second cone is added only for bearings drawn with rotation disabled whose
                // materials are BearingReactionMaterials.
                if (Type == ShaftObjectType.Bearing || Type == ShaftObjectType.BearingGroup)
                {
                    //For ShaftForceLine 
                    if (parameter.Materials is BearingReactionMaterials)
                    {
                        // The copy is lowered in Y by twice the outer diameter at each end.
                        // Example: EndPosition.Y 0 and OuterDiameter1 3 place the bottom at Y -6.
                        Point3D dividedBottom = new Point3D(parameter.EndPosition.X, parameter.EndPosition.Y - (2 * coneModelHost.BottomOuterDiameter), parameter.EndPosition.Z);
                        Point3D dividedTop = new Point3D(parameter.StartPosition.X, parameter.StartPosition.Y - (2 * coneModelHost.TopOuterDiameter), parameter.StartPosition.Z);
                        ConeModel2 trapezoid = new ConeModel2(Factory)
                        {
                            Bottom = dividedBottom,
                            Top = dividedTop,
                            BottomInnerDiameter = parameter.InnerDiameter1,
                            BottomOuterDiameter = parameter.OuterDiameter1,
                            TopInnerDiameter = parameter.InnerDiameter2,
                            TopOuterDiameter = parameter.OuterDiameter2,
                            Tag = parameter.Tag,
                            Material = parameter.Materials.GetMaterial(false, false, false),
                            Materials = parameter.Materials,
                            StartAngle = parameter.StartAngle,
                            ArcAngle = parameter.ArcAngle,
                            IsEyeLiftSet = false,
                            ElementModel = this,
                        };

                        Add(trapezoid);
                    }
                }
            }
            Tag = parameter.Tag;
        }

        /// <summary>
        /// Draws a cone tip at EndPosition and a plain arrow from StartPosition to the tip's base.
        /// Both are added to this element, and Model ends up pointing to the arrow.
        /// </summary>
        private void CreateDoubleArrowModel(GeometryParameter parameter)
        {
            Vector3D line = parameter.StartPosition - parameter.EndPosition;
            // line is scaled to unit length, so the offset below is a fixed 0.2 whatever the
            // start-to-end distance.
            line = line.Normalized();
            Vector3D verticleOfLine = line * 0.2;

            // Example: Start (0,0,0) and End (10,0,0) give a direction of (-1,0,0), an offset of
            // (-0.2,0,0) and a base point of (9.8,0,0).
            Point3D middleMPisitionOfLine = new Point3D(parameter.EndPosition.X + verticleOfLine.X, parameter.EndPosition.Y + verticleOfLine.Y, parameter.EndPosition.Z + verticleOfLine.Z);
            // The diameters put a zero radius at EndPosition (the top end) and radius 0.1 at the
            // base point. ArcAngle is set to 360 because an unset struct field would pass 0.
            // HideEdge drops the end circles, and InnerDiameter1 0 skips the bore lines.
            var cone = new GeometryParameter
            {
                StartPosition = parameter.EndPosition,
                EndPosition = middleMPisitionOfLine,
                InnerDiameter1 = 0,
                OuterDiameter1 = 0.2,
                InnerDiameter2 = 0,
                OuterDiameter2 = 0,
                Tag = parameter.Tag,
                Materials = parameter.Materials,
                ArcAngle = 360,
                HideEdge = true,
            };
            CreateConeModel(cone);

            GeometryParameter p = new GeometryParameter
            {
                StartPosition = parameter.StartPosition,
                EndPosition = middleMPisitionOfLine,
                Materials = parameter.Materials,
                Tag = parameter.Tag,
            };

            CreateArrowModel(p);
        }
        /// <summary>
        /// Only Model and Tag are set; the new CompositeModel is not passed to Add.
        /// </summary>
        private void CreateCompositeModel(GeometryParameter parameter)
        {
            Model = new CompositeModel(Factory);
            Tag = parameter.Tag;
        }
        /// <summary>
        /// The mesh takes its points, normals, triangle indices and transform straight from the
        /// parameter.
        /// </summary>
        private void CreateMeshModel(GeometryParameter parameter)
        {
            MeshModel meshModel = new MeshModel(Factory)
            {
                Material = materials.GetMaterial(false, false, false),
                Materials = materials,
                Index = parameter.Index,
                Normals = parameter.Normals,
                Points = parameter.Points,
                Tag = parameter.Tag,
                Transform = parameter.Transform,
                StartPosition = parameter.StartPosition,
                ElementModel = this,
            };
            Model = meshModel;
            BindMouseAction();
            Add(meshModel);
            // The same index array is handed to GridLineModel as line indices, together with the
            // same points and transform, to outline the mesh.
            if (!parameter.HideEdge)
            {
                GridLineModel gridLineModel = new GridLineModel(Factory)
                {
                    Color = Colors.Black,
                    Thickness = 1.5,
                    Material = materials.GetMaterial(false, false, false),
                    Materials = materials,
                    Indices = parameter.Index,
                    Transform = parameter.Transform,
                    Normals = parameter.Normals,
                    Points = parameter.Points,
                };
                Add(gridLineModel);
            }
            Tag = parameter.Tag;
        }
    }
}
