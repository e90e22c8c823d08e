/*
 * Turns material settings into WPF 3D materials. Each implementor keeps the last values it was
 * given, and whenever one changes it builds a fresh material through Invoke, freezes it and swaps
 * it into Material. Nothing is edited in place, so anything still holding the old material keeps a
 * consistent frozen object. The colour, contour, image and Phong kinds differ only in how they
 * build brushes and layers, and GetBrush lets 2D drawing reuse the diffuse brush.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    /// <summary>
    /// A material as a frozen WPF material, rebuilt whenever a property is set.
    /// </summary>
    public abstract class MaterialImplementor : Implementor, IMaterialImplementor
    {
        protected MaterialImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        /// <summary>
        /// Holds the latest frozen material, and stays null until a setter has built one.
        /// </summary>
        internal System.Windows.Media.Media3D.Material Material { get; set; }

        /// <summary>
        /// The brush of the material's diffuse part, for drawing in 2D.
        /// </summary>
        internal Brush GetBrush()
        {
            // A plain diffuse material gives its own brush and a group gives the brush of its
            // first diffuse child. Anything else, or no material yet, gives null. For an unlit
            // contour the first diffuse child is the black layer, so the brush returned is black.
            var diffuse = Material as DiffuseMaterial ?? (Material as MaterialGroup)?.Children.OfType<DiffuseMaterial>().FirstOrDefault();
            return diffuse?.Brush;
        }
    }

    public class ColorMaterialImplementor : MaterialImplementor, IColorMaterialImplementor
    {
        public ColorMaterialImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public Color Color
        {
            set
            {
                Invoke(() =>
                {
                    var material = new DiffuseMaterial(new SolidColorBrush(value.ToMediaColor()));
                    material.Freeze();
                    Material = material;
                });
            }
        }
    }

    /// <summary>
    /// Colours along texture coordinate v from 0 to 1: blended between the keys, or in bands that
    /// each hold a key's colour up to the next key.
    /// </summary>
    public class ContourMaterialImplementor : MaterialImplementor, IContourMaterialImplementor
    {
        /// <summary>
        /// Keys are positions along v from 0 to 1, each mapped to the colour that applies from
        /// there.
        /// </summary>
        private Dictionary<double, Color> colors;
        private bool isGradient;
        private bool lightingEnabled = true;

        public ContourMaterialImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public Dictionary<double, Color> Colors
        {
            set
            {
                colors = value;
                Update();
            }
        }

        public bool IsGradient
        {
            set
            {
                isGradient = value;
                Update();
            }
        }

        public bool LightingEnabled
        {
            set
            {
                lightingEnabled = value;
                Update();
            }
        }

        private void Update()
        {
            // Without colours the previous material stays as it was. This also lets IsGradient and
            // LightingEnabled be set before the colours arrive.
            if (colors == null)
            {
                return;
            }

            Invoke(() =>
            {
                // With Absolute mapping, the start and end points are texture coordinates, so a
                // stop's offset is the v at which its colour applies.
                var brush = new LinearGradientBrush { StartPoint = new System.Windows.Point(0, 0), EndPoint = new System.Windows.Point(0, 1), MappingMode = BrushMappingMode.Absolute };
                GradientStop previous = null;
                // Keys are sorted so that each band runs to the next key. When banding, each key
                // first repeats the previous colour at its own offset, so the colour jumps there.
                // For keys 0 red, 0.5 green and 1 blue, the stops are red 0, red 0.5, green 0.5,
                // green 1, blue 1, blue 1. As a gradient they are red 0, green 0.5, blue 1.
                foreach (var kvp in colors.OrderBy(kvp => kvp.Key))
                {
                    if (!isGradient && previous != null)
                    {
                        brush.GradientStops.Add(new GradientStop(previous.Color, kvp.Key));
                    }
                    previous = new GradientStop(kvp.Value.ToMediaColor(), kvp.Key);
                    brush.GradientStops.Add(previous);
                }
                // Holds the last key's colour up to v = 1, so a last key below 1 still fills the
                // top band.
                if (!isGradient && previous != null)
                {
                    brush.GradientStops.Add(new GradientStop(previous.Color, 1.0));
                }

                // Without lighting the colours are shown as they are, as emitted light.
                System.Windows.Media.Media3D.Material material = lightingEnabled
                    ? new DiffuseMaterial(brush)
                    : new MaterialGroup { Children = { new DiffuseMaterial(Brushes.Black), new EmissiveMaterial(brush) } };
                material.Freeze();
                Material = material;
            });
        }
    }

    public class ImageMaterialImplementor : MaterialImplementor, IImageMaterialImplementor
    {
        private bool tile;

        public ImageMaterialImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        /// <summary>
        /// This value is only stored. It is read when Source is set, so it must be set before
        /// Source to take effect.
        /// </summary>
        public bool Tile
        {
            set { tile = value; }
        }

        public Stream Source
        {
            set
            {
                // A null stream leaves the current material as it was.
                if (value == null)
                {
                    return;
                }

                Invoke(() =>
                {
                    var bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    // OnLoad reads the whole image at EndInit, so the stream is not needed once
                    // this setter returns.
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = value;
                    bitmap.EndInit();
                    // The viewport is one texture unit square, so the image spans texture
                    // coordinates 0 to 1 and, when tiling, repeats beyond them. Fill stretches the
                    // image to that square whatever its aspect ratio.
                    var brush = new ImageBrush(bitmap)
                    {
                        Stretch = Stretch.Fill,
                        TileMode = tile ? TileMode.Tile : TileMode.None,
                        ViewportUnits = BrushMappingMode.Absolute,
                        Viewport = new Rect(0, 0, 1, 1)
                    };
                    var material = new DiffuseMaterial(brush);
                    material.Freeze();
                    Material = material;
                });
            }
        }
    }

    public class PhongMaterialImplementor : MaterialImplementor, IPhongMaterialImplementor
    {
        private Color ambient;
        private Color diffuse;
        private Color specular;
        private double shininess;

        public PhongMaterialImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public Color Ambient
        {
            set
            {
                ambient = value;
                Update();
            }
        }

        public Color Diffuse
        {
            set
            {
                diffuse = value;
                Update();
            }
        }

        public double Shininess
        {
            set
            {
                shininess = value;
                Update();
            }
        }

        public Color Specular
        {
            set
            {
                specular = value;
                Update();
            }
        }

        private void Update()
        {
            // Every setter rebuilds the whole group from all four stored values, so any value not
            // yet set keeps its default in the meantime. The diffuse layer also carries the
            // ambient colour.
            Invoke(() =>
            {
                var group = new MaterialGroup();
                group.Children.Add(new DiffuseMaterial(new SolidColorBrush(diffuse.ToMediaColor())) { AmbientColor = ambient.ToMediaColor() });
                group.Children.Add(new SpecularMaterial(new SolidColorBrush(specular.ToMediaColor()), shininess));
                group.Freeze();
                Material = group;
            });
        }
    }
}
