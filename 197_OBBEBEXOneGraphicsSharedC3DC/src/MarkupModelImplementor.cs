using Ixrivex.SelvaVan;
using Ixrivex.SelvaVan.Visualization;

namespace OBBEBEX.One.Graphics.Shared.C3DC
{
    /// <summary>
    /// Base of the implementors drawn as an engine markup part; Target is created by the subclass.
    /// </summary>
    public abstract class MarkupModelImplementor<T> where T : class, IMarkupPart
    {
        public T Target { get; protected set; }

        public abstract void ApplyTransform(Mat4d matrix);

        /// <summary>
        /// Places the markup part by the given model transformation.
        /// </summary>
        protected static void ApplyTransformToMarkupPart(MarkupPart part, Mat4d matrix)
        {
            part.Transformation = matrix;
        }
    }
}
