using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
    /// <summary>
    /// Standard controls used to extend MDMP features
    /// </summary>
    public static class StdCtrls
    {
        /// <summary>
        /// Get an empty control that can be inserted into window manager
        /// </summary>
        /// <returns></returns>
        public static FrameworkElement EmptyControl()
        {
            // The right and bottom margins keep the watermark away from the panel edges.
            var empty = new TextBlock() { Margin = new Thickness(0, 0, 5, 5) };
            var watermark = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Commons.PluginContainer;component/ResourceFolder/Images/MELVENIX_Logo_Gray.png")))
            {
                // With no stretch, the logo keeps its own size in the bottom-right corner; the
                // transform then moves it 15 units left and 15 units up.
                AlignmentX = AlignmentX.Right,
                AlignmentY = AlignmentY.Bottom,
                Stretch = Stretch.None,
                Transform = new TranslateTransform(-15.0, -15.0)
            };

            empty.Background = watermark;
            return empty;
        }

    }
}
