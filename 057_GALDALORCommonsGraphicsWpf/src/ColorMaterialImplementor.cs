/*
 * Turns a single color into a frozen diffuse WPF material, built on the dispatcher thread through
 * Invoke. Each set replaces the earlier material.
 */
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace GALDALOR.Commons.Graphics.Wpf
{
    [Implementor]
    public class ColorMaterialImplementor : MaterialImplementor, IColorMaterialImplementor
    {
        /// <summary>
        /// Shared by every instance, so all color materials get the same ambient response.
        /// </summary>
        private static System.Windows.Media.Color ambientColor = System.Windows.Media.Color.FromArgb(255, 32, 32, 32);

        public ColorMaterialImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public Color Color
        {
            set
            {
                Invoke(() =>
                {
                    Material = new DiffuseMaterial(new SolidColorBrush(value.ToMediaColor()))
                    {
                        AmbientColor = ambientColor
                    };
                    Material.Freeze();
                });
            }
        }
    }
}
