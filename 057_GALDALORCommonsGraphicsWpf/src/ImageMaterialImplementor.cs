/*
 * Loads an image stream into a frozen ImageBrush and uses it as a diffuse material, assigned on
 * the dispatcher thread. Tile is read when Source is set, so Tile must be set before Source to
 * change the tile mode.
 */
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using Rect = System.Windows.Rect;

namespace GALDALOR.Commons.Graphics.Wpf
{
    [Implementor]
    public class ImageMaterialImplementor : MaterialImplementor, IImageMaterialImplementor
    {
        public ImageMaterialImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public bool Tile { get; set; }

        public Stream Source
        {
            set
            {
                // A null stream leaves the current material in place.
                if (value == null)
                    return;

                // OnLoad reads the whole image during EndInit, so the stream can be closed once
                // the setter returns.
                var bitmap = new BitmapImage
                {
                    CacheOption = BitmapCacheOption.OnLoad
                };
                bitmap.BeginInit();
                bitmap.StreamSource = value;
                bitmap.EndInit();

                // The whole image fills a viewport of one unit in texture space. With Tile,
                // texture coordinates beyond 0..1 repeat it: u from 0 to 3 shows three copies.
                var imageBrush = new ImageBrush(bitmap)
                {
                    Stretch = Stretch.Fill,
                    TileMode = Tile ? TileMode.Tile : TileMode.None,
                    ViewboxUnits = BrushMappingMode.RelativeToBoundingBox,
                    Viewbox = new Rect(0, 0, 1, 1),
                    ViewportUnits = BrushMappingMode.Absolute,
                    Viewport = new Rect(0,0,1,1),
                };

                imageBrush.Freeze();

                Invoke(() =>
                {
                    var material = new DiffuseMaterial(imageBrush)
                    {
                        Color = System.Windows.Media.Colors.White
                    };
                    material.Freeze();
                    Material = material;
                });
            }
        }
    }
}
