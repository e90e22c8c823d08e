using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// A text lying in the model: drawn at Position along TextDirection, with UpDirection as its up.
    /// </summary>
    public class OrientedTextItem : TextItem
    {
        public string Text { get; set; }

        public Point3D Position { get; set; }

        public Vector3D UpDirection { get; set; }

        public Vector3D TextDirection { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }
    }
}
