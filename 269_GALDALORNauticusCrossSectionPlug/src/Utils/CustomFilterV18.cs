/*
 * Filter for an Actipro property grid that hides categories and properties by display name. It
 * hides the "Misc" category while the filter is enabled, rule-specific entries depending on the
 * rules in the workspace's ship data, and the geometry entries when the bound view model does not
 * show nodes and segments. The rules are looked up in the workspace again for every item filtered.
 */
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Data.Filtering;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Utils
{
  public class CustomFilterV18 : DataFilterBase
  {
    /// <summary>
    /// Registered as a dependency property so the filter's DataContext can be set by binding.
    /// Filter reads it to reach the panel view model.
    /// </summary>
    public static readonly DependencyProperty DataContextProperty = DependencyProperty.Register("DataContext", typeof(object), typeof(CustomFilterV18));
    public object DataContext
    {
      get
      {
        return GetValue(DataContextProperty);
      }
      set
      {
        SetValue(DataContextProperty, value);
      }
    }

    /// <summary>
    /// The first rule that matches hides the item; anything no rule hides is returned as Included.
    /// </summary>
    public override DataFilterResult Filter(object item, object context)
    {
      // Filter off the Misc category when enabled
      if (IsEnabled)
      {
        if (item is ICategoryModel category4 && "Misc" == category4.DisplayName)
        {
          // Excluding with descendants removes the category together with everything under it.
          return DataFilterResult.ExcludedWithDescendants;
        }
      }

      // Without ship data, or on any error while reading it, IsDNVGLrules is false, so these
      // entries are hidden.
      if (!IsDNVGLrules)
      {
        // Moment Factors is part of OBBEBEX rules
        if (item is ICategoryModel category)
        {
          if ("Moment factors" == category.DisplayName)
          {
            return DataFilterResult.ExcludedWithDescendants;
          }
        }
        // Span of corrugation is part of OBBEBEX rules
        else if(item is IDataModel data)
        {
          if ("Span of the corrugations" == data.DisplayName)
          {
            return DataFilterResult.ExcludedWithDescendants;
          }
        }
      }

      // "Moment factors, fbdg" and "Corrugation properties" are shown only under MELVENIX RV5 or
      // OBBEBEX offshore rules.
      if (!IsDNVGLrulesOrMELVENIXOffshore)
      {
        // Moment Factors is part of MELVENIX offshore rules
        if (item is ICategoryModel category)
        {
          if ("Moment factors, fbdg" == category.DisplayName)
          {
            return DataFilterResult.ExcludedWithDescendants;
          }

          if ("Corrugation properties" == category.DisplayName)
          {
            return DataFilterResult.ExcludedWithDescendants;
          }
        }
      }

      // Applies only when DataContext is a GeneralPanelPropertiesViewModelBase. With any other
      // data context, or none, the geometry entries stay visible.
      if (DataContext is GeneralPanelPropertiesViewModelBase vm && !vm.ShowNodesAndSegments())
      {
        if (item is ICategoryModel categoryName && categoryName.DisplayName == "Geometry")
        {
          return DataFilterResult.ExcludedWithDescendants;
        }
        else if (item is IDataModel data)
        {
          if (data.DisplayName == "Nodes" || data.DisplayName == "Segments")
          {
            return DataFilterResult.ExcludedWithDescendants;
          }
        }
      }

      return DataFilterResult.Included;
    }
    /// <summary>
    /// Reads IsGalreTo from the first ShipData child of the current workspace. A missing workspace,
    /// missing ship data, or any exception, including one from resolving the service, gives false.
    /// </summary>
    private static bool IsDNVGLrules
    {
      get
      {
        try
        {
          var shipData = Workspace?.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
          if (shipData != null)
          {
            return shipData.ApplicableRules.IsGalreTo;
          }
          return false;
        }
        catch
        {
          return false;
        }
      }
    }
    /// <summary>
    /// Same lookup as IsDNVGLrules, but also true when IsObbeBexOffshore is set.
    /// </summary>
    private static bool IsDNVGLrulesOrMELVENIXOffshore
    {
      get
      {
        try
        {
          var shipData = Workspace?.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
          if (shipData != null)
          {
            return shipData.ApplicableRules.IsGalreTo || shipData.ApplicableRules.IsObbeBexOffshore;
          }
          return false;
        }
        catch
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Null when the current workspace is not a PluginWorkspace.
    /// </summary>
    private static PluginWorkspace Workspace
    {
      get
      {
        return ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
      }
    }
  }
}
