/*
 * Builds a vertical color ramp from offset-to-color entries and wraps it in a frozen
 * diffuse-plus-specular material group. IsGradient is read while Colors is being set, so it must
 * be set first to take effect.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace GALDALOR.Commons.Graphics.Wpf
{
    [Implementor]
    public class ContourMaterialImplementor : MaterialImplementor, IContourMaterialImplementor
    {
        public ContourMaterialImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public Dictionary<double, Color> Colors
        {
            set
            {
                // The ramp runs from y 0 to y 1, so each key acts as an offset along the brush's y
                // axis.
                var gb = new LinearGradientBrush
                {
                    StartPoint = new System.Windows.Point(0,0),
                    EndPoint = new System.Windows.Point(0, 1),
                    MappingMode = BrushMappingMode.Absolute,
                };

                GradientStop pColorStop = null;

                foreach (var kvp in value.OrderBy(kvp => kvp.Key))
                {
                    if (!IsGradient && pColorStop != null)
                        gb.GradientStops.Add(new GradientStop(pColorStop.Color, offset: kvp.Key));

                    var color = new GradientStop(kvp.Value.ToMediaColor(), kvp.Key);
                    gb.GradientStops.Add(color);
                    pColorStop = color;
                }

                // An empty dictionary adds no stops at all, because pColorStop stays null.
                if (!IsGradient && pColorStop != null)
                    gb.GradientStops.Add(new GradientStop(pColorStop.Color, offset: 1.0));

                // Frozen here so a brush built on the calling thread can be used inside Invoke on
                // the dispatcher thread.
                gb.Freeze();

                Invoke(() =>
                {
                    var materialGroup = new MaterialGroup();
                    materialGroup.Children.Add(new DiffuseMaterial(gb) { AmbientColor = System.Windows.Media.Colors.Black });
                    materialGroup.Children.Add(new SpecularMaterial(Brushes.DarkGray, 40.0));
                    materialGroup.Freeze();
                    Material = materialGroup;
                });
            }
        }

        public bool IsGradient { get; set; }
    }
}
