/*
 * Turns view settings into a label style for one of two kinds of label, billboard or oriented in
 * space, and applies that style to a text model. The renderAsBillboard flag chooses the settings
 * to read and the text model type to expect. SetLabelStyle calls GetLabelStyle, copies colours and
 * size onto the model, and returns the foreground colour.
 */
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Commons.Graphics;
using GALDALOR.HydroD.GraphicsModel;
using OBBEBEX.One.Geometry;
using Color = GALDALOR.Commons.Graphics.Color;
using GALDALOR.Sesam.Commons.ElementModel.Graphics;

namespace GALDALOR.HydroD.HydroModeling;

public static class ViewSettingsExtensions
{
    public static LabelStyle GetLabelStyle(this ViewSetting viewSettings, bool renderAsBillboard)
    {
        {
            // Billboard labels take their background, border and size straight from the settings.
            // Oriented labels get transparent background and border, and their size is the spatial
            // label height passed through Convert. With no pin colour the pin is gray and the
            // billboard offset is a zero vector. Otherwise the pin colour is used and the offset
            // is (10, 10).
            var result = new LabelStyle
            {
                RenderAsBillboard = renderAsBillboard,
                Foreground = viewSettings.LabelColor,
                Background = (renderAsBillboard ? viewSettings.LabelBackground : Colors.Transparent),
                BorderColor = (renderAsBillboard ? viewSettings.LabelBorderColor : Colors.Transparent),
                Size = (renderAsBillboard? viewSettings.BillboardLabelHeight : viewSettings.Convert(viewSettings.SpatialLabelHeight)),
                DepthOffset = 0.0001,
                PinColor = viewSettings.LabelPinColor != null ? viewSettings.LabelPinColor.Value : Colors.Gray,
                BillboardOffset = viewSettings.LabelPinColor == null ? new Vector() : new Vector(10, 10),
                WorldDepthOffset = viewSettings.Convert(viewSettings.BillboardLabelDepthOffset),
                MaxNumberOfLabels = viewSettings.MaxNumberOfLabels
            };

            return result;
        }
    }

    /// <summary>
    /// The text model must be a BillboardTextModel when renderAsBillboard is true and an
    /// OrientedTextModel otherwise. Any other type makes the cast throw.
    /// </summary>
    public static Color SetLabelStyle(this ViewSetting viewSettings, bool renderAsBillboard, Model textModel)
    {
        var labelStyle = viewSettings.GetLabelStyle(renderAsBillboard);
        
        if (renderAsBillboard)
        {
            BillboardTextModel textModel1 = (BillboardTextModel) textModel;
            textModel1.Foreground = labelStyle.Foreground;
            // Background and border are copied only when they hold a value, so an unset colour
            // leaves the model's own colour in place.
            if (labelStyle.Background.HasValue)
                textModel1.Background = labelStyle.Background.Value;
            if (labelStyle.BorderColor.HasValue)
                textModel1.BorderColor = labelStyle.BorderColor.Value;
            textModel1.Size = labelStyle.Size;
        }
        else
        {
            OrientedTextModel textModel2 = (OrientedTextModel) textModel;
            textModel2.Foreground = labelStyle.Foreground;
            if (labelStyle.Background.HasValue)
                textModel2.Background = labelStyle.Background.Value;
            if (labelStyle.BorderColor.HasValue)
                textModel2.BorderColor = labelStyle.BorderColor.Value;
            textModel2.Size = labelStyle.Size;
        }

        // Returns the foreground colour that was applied, so the caller can reuse it.
        return labelStyle.Foreground;
    }
}
