/*
 * Converts colors between the WPF and library Color types channel by channel, alpha included, and
 * pulls a brush back out of a contour material.
 */
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace GALDALOR.Commons.Graphics.Wpf
{
    public static class ColorExtension
    {
        public static Color ToColor(this System.Windows.Media.Color value)
        {
            return Color.FromArgb(value.A, value.R, value.G, value.B);
        }

        public static System.Windows.Media.Color ToMediaColor(this Color value)
        {
            return System.Windows.Media.Color.FromArgb(a: value.A, r: value.R, g: value.G, b: value.B);
        }

        /// <summary>
        /// A brush comes back only for contour materials; a null material or any other implementor
        /// gives null. For ContourMaterialImplementor the first DiffuseMaterial in its group holds
        /// the gradient brush.
        /// </summary>
        public static Brush ToBrush(this Material material)
        {
            if (material == null)
                return null;

            var wpfMaterial = material.Implementor as MaterialImplementor;
            // The is test is also false when Implementor is null or is not a WPF
            // MaterialImplementor.
            if (wpfMaterial is ContourMaterialImplementor)
            {
                var dmat = wpfMaterial.Material as DiffuseMaterial;
                if (dmat != null)
                    return dmat.Brush;

                var group = wpfMaterial.Material as MaterialGroup;
                if (group != null)
                {
                    return group.Children.OfType<DiffuseMaterial>().Select(dm => dm.Brush).FirstOrDefault();
                }
                return null;
            }
            return null;
        }
    }
}
