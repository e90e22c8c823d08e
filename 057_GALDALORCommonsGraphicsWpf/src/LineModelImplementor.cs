/*
 * Draws line segments with a HelixToolkit LinesVisual3D that the constructor creates inside
 * Invoke. Color, Geometry and Thickness are write-only and forward to that visual within Invoke,
 * the geometry as the point list from its LineGeometryImplementor. GetVisualModels exposes the
 * Model3D the visual builds.
 */
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

using HelixToolkit.Wpf;

using Point3D = OBBEBEX.One.Geometry.Point3D;

namespace GALDALOR.Commons.Graphics.Wpf
{
    [Implementor]
    public class LineModelImplementor : ModelImplementor, ILineModelImplementor
    {
        public LineModelImplementor(Dispatcher dispatcher)
            : base(dispatcher)
        {
            Invoke(
                () =>
                    {
                        var visual = new LinesVisual3D();
                        // DepthOffset shifts the lines in depth so they can show over faces they
                        // lie on.
                        visual.DepthOffset = 0.0001;
                        VisualElement = visual;
                    });
        }

        #region ILineModelImplementor Members

        public Color Color
        {
            set
            {
                Invoke(
                    () =>
                        {
                            ((LinesVisual3D)VisualElement).Color = value.ToMediaColor();
                        });

            }
        }

        public LineGeometry Geometry
        {
            set
            {
                // A null geometry clears the points. Otherwise the point list comes from the
                // geometry's LineGeometryImplementor and is fetched inside the Invoke call.
                Invoke(
                    () =>
                        {
                            ((LinesVisual3D)VisualElement).Points  = value != null ? ((LineGeometryImplementor)value.Implementor).GetPoints() : null;
                        });
                
            }
        }

        public double Thickness
        {
            set
            {
                Invoke(
                    () =>
                        {
                            ((LinesVisual3D)VisualElement).Thickness = value;
                        });

            }
        }

        #endregion

        protected override IEnumerable<Model3D> GetVisualModels()
        {
            // Content is the model LinesVisual3D builds from its points, colour and thickness, so
            // it reflects the setters applied so far.
            yield return ((LinesVisual3D)VisualElement).Content;
        }
    }
}
