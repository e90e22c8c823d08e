/*
 * Draws three colored axes and optional billboard labels as child models of the composite, and
 * rebuilds all children from the fields whenever any property is set. Each setter stores its value
 * and then calls Update, which clears the children, stops if Length is not positive, and otherwise
 * adds one geometry child per axis and at most one text child that holds all non-empty labels.
 * Length starts at zero, so nothing is drawn until it is set, and setting several properties
 * rebuilds once per property.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// The X, Y and Z axes from the origin (red, green, blue), Length long and Diameter thick, labelled at their
    /// ends with TextX, TextY and TextZ and at the origin with Title. Rebuilt whenever a setting changes.
    /// </summary>
    public class CoordinateSystemModel : CompositeModel
    {
        private double length;
        private double diameter;
        /// <summary>
        /// Labels default to black; background starts at the default Color value.
        /// </summary>
        private Color textColor = Colors.Black;
        private Color background;
        private double textSize;
        private string textX;
        private string textY;
        private string textZ;
        private string title;

        public CoordinateSystemModel(IGraphicsFactory factory)
            : base(factory)
        {
        }

        public double Length { get { return length; } set { length = value; Update(); } }

        public double Diameter { get { return diameter; } set { diameter = value; Update(); } }

        public Color TextColor { get { return textColor; } set { textColor = value; Update(); } }

        public Color Background { get { return background; } set { background = value; Update(); } }

        public double TextSize { get { return textSize; } set { textSize = value; Update(); } }

        public string TextX { get { return textX; } set { textX = value; Update(); } }

        public string TextY { get { return textY; } set { textY = value; Update(); } }

        public string TextZ { get { return textZ; } set { textZ = value; Update(); } }

        public string Title { get { return title; } set { title = value; Update(); } }

        private void Update()
        {
            Clear();
            // Clear runs before the length check, so setting Length to zero or less removes axes
            // that were drawn earlier.
            if (length <= 0)
            {
                return;
            }

            var origin = new Point3D(0, 0, 0);
            // Each axis gets strips in the planes it forms with the other two unit axes; for
            // example, the red X axis is built from a strip widened along Y and one widened along
            // Z.
            AddAxis(origin, Vector3D.UnitX, Vector3D.UnitY, Vector3D.UnitZ, Colors.Red);
            AddAxis(origin, Vector3D.UnitY, Vector3D.UnitZ, Vector3D.UnitX, Colors.Green);
            AddAxis(origin, Vector3D.UnitZ, Vector3D.UnitX, Vector3D.UnitY, Colors.Blue);

            var items = new List<TextItem>();
            // Labels sit at the axis tips; with Length 2, TextX is placed at (2, 0, 0), and Title
            // at the origin.
            AddLabel(items, textX, origin + length * Vector3D.UnitX);
            AddLabel(items, textY, origin + length * Vector3D.UnitY);
            AddLabel(items, textZ, origin + length * Vector3D.UnitZ);
            AddLabel(items, title, origin);
            // When all four strings are null or empty, no text model is added at all.
            if (items.Count > 0)
            {
                Add(new TextModel(Factory) { Foreground = textColor, Background = background, Size = textSize, Items = items });
            }
        }

        // An axis as two crossing strips, so it shows from every side.
        private void AddAxis(Point3D origin, Vector3D direction, Vector3D side1, Vector3D side2, Color color)
        {
            // Normals only, no texture coordinates; both strips of an axis go into one mesh.
            var builder = new MeshGeometryBuilder(true, false);
            GridModel.AddStrip(builder, origin, direction, length, side1, diameter);
            GridModel.AddStrip(builder, origin, direction, length, side2, diameter);
            // The same material serves front and back, so the crossed strips look alike from
            // either side.
            var material = new ColorMaterial(Factory, color);
            Add(new GeometryModel(Factory) { Geometry = builder.ToMeshGeometry(Factory), Material = material, BackMaterial = material });
        }

        private static void AddLabel(List<TextItem> items, string text, Point3D position)
        {
            if (!string.IsNullOrEmpty(text))
            {
                items.Add(new BillboardTextItem { Text = text, Position = position });
            }
        }
    }
}
