/*
 * Supplies a context-menu entry whose slider fades the raster and vector images in a drawing. The
 * entry is offered only when the drawing holds such an image, the pointer is over the drawing
 * surface or an image, and nothing is selected. BuildMenu starts the slider from the saved opacity
 * setting, flipped so the slider reads as transparency. Each slider move sets the matching opacity
 * on every image figure, and when the panel unloads the slider value is saved back to the user
 * settings.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands;
using GALDALOR.Nauticus.HullGeometry.Properties;
using DynamicGeometry;
using Label = System.Windows.Controls.Label;
using Settings = GALDALOR.Nauticus.HullGeometry.Properties.Settings;

namespace GALDALOR.Nauticus.HullGeometry.Figures;

public class ChangeDrawingsTransparencyCommand : IContextCommand
{
    public string DisplayTitle => "Drawing transparency";

    /// <summary>
    /// The menu entry appears only when three things hold: the drawing holds at least one bitmap or
    /// vector image, the mouse is directly over the drawing surface or an Image, and the selection
    /// is empty.
    /// </summary>
    public bool IsVisible(ContextMenuContext context)
    {
        var directlyOver = Mouse.DirectlyOver;
        if (!context.Drawing.Figures.Any((DynamicGeometry.IFigure f) => f is GrBitmap || f is GrVectorImage2D))
        {
            return false;
        }

        if (!(directlyOver is DrawingControl || directlyOver is Image))
        {
            return false;
        }

        return context.NothingSelected;
    }

    public bool IsEnabled(ContextMenuContext context)
    {
        return IsVisible(context);
    }

    public object BuildMenu(ContextMenuContext context)
    {
        // The slider shows transparency while the setting stores opacity, both on a 0–100 scale. A
        // stored BitmapOpacity of 70 therefore starts the slider at 30.
        var fullScale = 100;
        var stackPanel = new StackPanel
        {
            HorizontalAlignment = HorizontalAlignment.Left,
            ToolTip = DisplayTitle,
            Orientation = Orientation.Horizontal,
            Width = double.NaN
        };
        var children = stackPanel.Children;
        var label = new Label
        {
            HorizontalAlignment = HorizontalAlignment.Left,
            HorizontalContentAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Center,
            Content = DisplayTitle,
            Margin = new Thickness(0.0, 0.0, 3.0, 0.0),
            Padding = new Thickness(0.0, 0.0, 0.0, 0.0)
        };
        children.Add(label);
        var slider = new Slider
        {
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Center,
            Width = 80.0,
            Minimum = 0.0,
            Maximum = 100.0,
            Value = -Settings.Default.BitmapOpacity + fullScale
        };
        // The lambda captures the context, so every move of this slider acts on the same drawing's
        // figures.
        slider.ValueChanged += delegate(object sender, RoutedPropertyChangedEventArgs<double> args)
        {
            SliderChange(sender, args, context);
        };
        stackPanel.Children.Add(slider);
        stackPanel.Unloaded += SaveCurrentTransparency;
        return stackPanel;
    }

    private static void SaveCurrentTransparency(object sender, RoutedEventArgs e)
    {
        var fullScale = 100;
        // The slider value is turned back into opacity before saving. A slider at 30 stores 100 −
        // 30 = 70, and Convert.ToUInt16 first rounds a fractional slider value to a whole number.
        Settings.Default.BitmapOpacity = Convert.ToUInt16(fullScale - Convert.ToUInt16(((sender as StackPanel)?.Children?.OfType<Slider>().FirstOrDefault())?.Value ?? (Settings.Default.BitmapOpacity + 100)));
        Settings.Default.Save();
    }

    private static void SliderChange(object sender, RoutedPropertyChangedEventArgs<double> args, ContextMenuContext context)
    {
        // Marking the routed event handled stops it from bubbling to parent elements of the menu.
        args.Handled = true;
        var bitmaps = context.Drawing.Figures.Where((DynamicGeometry.IFigure f) => f is GrBitmap).Cast<GrBitmap>().ToArray();
        // Bitmaps take opacity on the 0–100 scale, so a slider at 30 gives them 70.
        var opacity = 100.0 - args.NewValue;
        if (bitmaps.Any())
        {
            foreach (var grBitmap in bitmaps)
            {
                grBitmap.Opacity = opacity;
            }
        }

        var vectorImages = context.Drawing.Figures.Where((DynamicGeometry.IFigure f) => f is GrVectorImage2D).Cast<GrVectorImage2D>().ToArray();
        if (!vectorImages.Any())
        {
            return;
        }

        // Vector images take opacity as a 0–1 fraction, so the same 70 becomes 0.7 here.
        opacity /= 100.0;
        foreach (var grVectorImage2D in vectorImages)
        {
            grVectorImage2D.SetOpacity(opacity);
        }
    }
}
