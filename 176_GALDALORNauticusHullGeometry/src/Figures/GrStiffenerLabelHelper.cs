/*
 * Builds and refreshes a stiffener's label text from a label visibility mode. Id mode gives the id
 * number. Name mode gives the scriptable name when the parent part is in the global model, and the
 * plain name otherwise. Any other mode gives an empty string. The update extension relies on the
 * display's stored default to tell generated text from other text.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
  public static class GrStiffenerLabelHelper
  {
    public static bool LabelContentEqualToId(string labelContent, Stiffener stiffener)
    {
      return labelContent == stiffener.IdNo.ToString();
    }

    public static string GetDefaultLabelContent(LabelVisisbilityMode labelVisisbilityMode, Stiffener stiffener)
    {
      switch (labelVisisbilityMode)
      {
        case LabelVisisbilityMode.Id:
          return stiffener.IdNo.ToString();

        case LabelVisisbilityMode.Name:
          return stiffener.ParentPart.IsGlobalModel ? stiffener.ScriptableName : stiffener.Name;

        default:
          return string.Empty;
      }
    }

    public static void UpdateStiffenerLabel(this IStiffenerLabelDisplay stiffenerLabelDisplay, Stiffener stiffener, LabelBase label, LabelVisisbilityMode labelVisisbilityMode)
    {
      // With no label there is nothing to update, and the stored default is left as it was.
      if (label is null)
        return;

      if (LabelVisisbilityHelper.IsVisible(labelVisisbilityMode))
      {
        // Text is replaced only while it still equals the previous default, so text set to
        // anything else is kept across mode changes.
        if (label.Text == stiffenerLabelDisplay.DefaultLabelContent)
          label.Text = GetDefaultLabelContent(labelVisisbilityMode, stiffener);

        stiffenerLabelDisplay.DefaultLabelContent = GetDefaultLabelContent(labelVisisbilityMode, stiffener);
      }

      label.Visible = LabelVisisbilityHelper.IsVisible(labelVisisbilityMode);
    }
  }
}
