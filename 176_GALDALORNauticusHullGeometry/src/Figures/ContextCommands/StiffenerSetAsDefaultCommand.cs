/*
 * Copies the profile, material, panel side and web and flange orientations of the selected
 * stiffener into static properties. They stay there as defaults until the command runs again or
 * ClearDefaults sets all of them back to null. Execute accepts a plain stiffener, a transverse
 * stiffener or a transverse plate stiffener. It does nothing when none of these is present.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
  public class StiffenerSetAsDefaultCommand : SingleStiffenerCommandBase
  {
    public override string DisplayTitle
    {
      get { return "Set as default"; }
    }

    public static string DefaultProfile { get; private set; }
    public static int? DefaultMaterialId { get; private set; }
    public static PanelSides? DefaultPanelSide { get; private set; }
    public static FlangeOrientations? DefaultFlangeOrientation { get; private set; }
    public static WebOrientations? DefaultWebOrientation { get; private set; }

    public override void Execute(ContextMenuContext context, RoutedEventArgs args)
    {
      if (context.IsSingleStiffenerSelected || context.IsSingleTrvPlateStiffenerSelected)
      {
        Stiffener stiffener = null;
        // When more than one of these properties is set, the later check wins. A transverse plate
        // stiffener overrides a transverse stiffener, which overrides a plain stiffener.
        if (context.SelectedStiffener != null)
          stiffener = context.SelectedStiffener.Stiffener.Stiffener;
        if (context.SelectedTrvStiffener != null)
          stiffener = context.SelectedTrvStiffener.Stiffener.Stiffener;
        if (context.SelectedTrvPlateStiffener != null) 
          stiffener = context.SelectedTrvPlateStiffener.TrvPlateStiffener.Stiffener;
        
        if (stiffener == null) 
          return;

        // Only the first profile property entry supplies the default profile name.
        DefaultProfile = stiffener.ProfilePropertyEntries[0].Properties.ProfileName;
        DefaultMaterialId = stiffener.MaterialId;
        DefaultPanelSide = stiffener.PanelSideValue;
        DefaultWebOrientation = stiffener.WebOrientationValue;
        DefaultFlangeOrientation = stiffener.FlangeOrientationValue;
      }
    }

    public static void ClearDefaults()
    {
      DefaultProfile = null;
      DefaultMaterialId = null;
      DefaultPanelSide = null;
      DefaultFlangeOrientation = null;
      DefaultWebOrientation = null;
    }
  }
}
