/*
 * Supplies a context-menu entry whose slider fades the transverse plates, plate intersections and
 * surfaces in a drawing. The entry is offered whenever the drawing holds at least one of these
 * figures and nothing is selected, wherever the pointer is. BuildMenu starts the slider from the
 * saved TrvElementOpacity setting, flipped so the slider reads as transparency. Each slider move
 * sets opacity on every such figure, and when the panel unloads the slider value is saved back to
 * the user settings.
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

public class ChangeDrawingsTrvElementTransparencyCommand : IContextCommand
{
    public string DisplayTitle => "Trv. element transparency";

    /// <summary>
    /// The entry is visible and enabled whenever the drawing contains a GrTrvPlate,
    /// GrTrvEppPlateIntersection or GrTrvSurface and the selection is empty. The mouse position
    /// does not affect the result.
    /// </summary>
    public bool IsVisible(ContextMenuContext context)
    {
        var directlyOver = Mouse.DirectlyOver;
        return context.Drawing.Figures.Any((DynamicGeometry.IFigure f) => f is GrTrvPlate || f is GrTrvEppPlateIntersection || f is GrTrvSurface) && context.NothingSelected;
    }

    public bool IsEnabled(ContextMenuContext context)
    {
        return IsVisible(context);
    }

    public object BuildMenu(ContextMenuContext context)
    {
        // The slider shows transparency while the setting stores opacity, both on a 0–100 scale. A
        // stored TrvElementOpacity of 40 therefore starts the slider at 60.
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
            Value = -Settings.Default.TrvElementOpacity + fullScale
        };
        // The lambda captures the context, so every move of this slider acts on the same drawing's
        // figures.
        slider.ValueChanged += delegate(object sender, RoutedPropertyChangedEventArgs<double> args)
        {
            SliderChange(sender, args, context);
        };
        stackPanel.Children.Add(slider);
        // The setting is saved only when the panel unloads, not on each slider move.
        stackPanel.Unloaded += SaveCurrentTransparency;
        return stackPanel;
    }

    private static void SaveCurrentTransparency(object sender, RoutedEventArgs e)
    {
        var fullScale = 100;
        // The slider value is turned back into opacity before saving. A slider at 60 stores 100 −
        // 60 = 40, and Convert.ToUInt16 first rounds a fractional slider value to a whole number.
        Settings.Default.TrvElementOpacity = Convert.ToUInt16(fullScale - Convert.ToUInt16(((sender as StackPanel)?.Children?.OfType<Slider>().FirstOrDefault())?.Value ?? (Settings.Default.TrvElementOpacity + 100)));
        Settings.Default.Save();
    }

    private static void SliderChange(object sender, RoutedPropertyChangedEventArgs<double> args, ContextMenuContext context)
    {
        // Marking the routed event handled stops it from bubbling to parent elements of the menu.
        args.Handled = true;
        var plates = context.Drawing.Figures.Where((DynamicGeometry.IFigure f) => f is GrTrvPlate).Cast<GrTrvPlate>().ToArray();
        // All three figure kinds take opacity on the same 0–100 scale, with no division, so a
        // slider at 60 sets each of them to 40.
        var opacity = 100.0 - args.NewValue;
        if (plates.Any())
        {
            foreach (var grTrvPlate in plates)
            {
                grTrvPlate.Opacity = opacity;
            }
        }

        var plateIntersections = context.Drawing.Figures.Where((DynamicGeometry.IFigure f) => f is GrTrvEppPlateIntersection).Cast<GrTrvEppPlateIntersection>().ToArray();
        if (plateIntersections.Any())
        {
            foreach (var grTrvEppPlateIntersection in plateIntersections)
            {
                grTrvEppPlateIntersection.Opacity = opacity;
            }
        }

        var surfaces = context.Drawing.Figures.Where((DynamicGeometry.IFigure f) => f is GrTrvSurface).Cast<GrTrvSurface>().ToArray();
        if (!surfaces.Any())
        {
            return;
        }

        foreach (var grTrvSurface in surfaces)
        {
            grTrvSurface.Opacity = opacity;
        }
    }
}
