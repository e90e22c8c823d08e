/*
 * Builds the text for plate labels and keeps a label in step with a chosen label mode.
 * GetDefaultLabelContent turns a mode into text: thickness and material for Length, the panel and
 * plate name for Name, and empty otherwise. UpdatePlateLabel uses it to refresh a label, replacing
 * the text only while it still equals the display's stored default.
 */
using System.Linq;
using DynamicGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public static class GrPlateLabelHelper
    {
        public static string GetDefaultLabelContent(LabelVisisbilityMode labelVisisbilityMode, Plate plate)
        {
            switch (labelVisisbilityMode)
            {
                // Despite its name, Length mode shows thickness and material; a 12 mm plate gives
                // "12.0, " followed by the material name.
                case LabelVisisbilityMode.Length:
                    double thickness = plate.T.ValueInMillimeter;
                    string material = Materials.MaterialSelectionList.FirstOrDefault
                        (m => m.Key == plate.MaterialId).Value;
                    return $"{thickness:0.0}, " + material;
                case LabelVisisbilityMode.Name:
                    return plate.GetPanelAndPlateName("/");
                case LabelVisisbilityMode.None:
                default:
                {
                    return string.Empty;
                }
            }
        }

        public static void UpdatePlateLabel(this IPlateLabelDisplay plateLabelDisplay,
            Plate plate,
            LabelBase label,
            LabelVisisbilityMode labelVisisbilityMode)
        {
            if (label == null)
                return;

            if (labelVisisbilityMode.IsVisible())
            {
                // Text that differs from the previous default is kept as it is.
                if (label.Text == plateLabelDisplay.DefaultLabelContent)
                {
                    label.Text = GetDefaultLabelContent(labelVisisbilityMode, plate);
                }
                // The stored default is updated even when the text was kept, so the next
                // comparison is made against this mode's text.
                plateLabelDisplay.DefaultLabelContent = GetDefaultLabelContent(labelVisisbilityMode, plate);
            }
            // Modes that are not visible only hide the label and leave its text and the stored
            // default alone.
            label.Visible = labelVisisbilityMode.IsVisible();
        }
    }
}
