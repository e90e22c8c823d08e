/*
 * Shows the cone coupling calculation for a stern pintle model as a property grid of grouped
 * entries. A model comes in through the constructor or through a selection message, and both paths
 * call Init. DoInit builds the groups and stores the flattened item list on
 * RudderData.ActualItemList. On refresh, PintleLa1Enabled is synced to the oil-injection flag and
 * RudderData recomputes against thisModel; only a reported change notifies the grid and matches
 * errors. Changes to the four cone-key properties skip the base handler.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media.Imaging;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
  internal class SternPintleCouplingViewModel : RudderBaseViewModel<SternPintleCouplingModel>
  {
    private static readonly BitmapImage BitmapConeCoupling = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RudderPlugin;component/Resources/Images/ConeCoupling.png"));

    /// <summary>
    /// Calls no Init, so the view model stays unbound until a SelectionChanged message supplies a
    /// SternPintleCouplingModel.
    /// </summary>
    public SternPintleCouplingViewModel()
    {
    }

    public SternPintleCouplingViewModel(SternPintleCouplingModel model)
    {
      // Binds the given model at once, through the same Init call that selection changes use.
      Init(model);
    }

    /// <summary>
    /// The geometry group's image entry binds to this property by the string "ConeCouplingImage",
    /// so renaming it silently breaks that binding.
    /// </summary>
    public BitmapImage ConeCouplingImage
    {
      get { return BitmapConeCoupling; }

      // Assigning through this setter has no effect; the getter always returns the shared static
      // bitmap.
      [SuppressMessage("ReSharper", "ValueParameterNotUsed", Justification = "Setter is required for BindableData! only")]
      private set { }
    }

    /// <summary>
    /// The PintleLa1 entry binds its enabled state to this by name, and DoRefresh writes it. It
    /// raises no change notification itself, which is why DoRefresh raises one explicitly after
    /// assigning it.
    /// </summary>
    public bool PintleLa1Enabled { get; set; }

    /// <summary>Selection changed of Cone Coupling calculation</summary>
    protected override void DoSelectionChanged(SelectionChanged selMessage)
    {
      // The type check ignores selections of other models, so the following cast cannot yield
      // null.
      if (selMessage.Selected is SternPintleCouplingModel)
        Init(selMessage.Selected as SternPintleCouplingModel);
    }

    /// <summary>Property Changed of Cone Coupling calculation</summary>
    protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Builds the material rows in a fixed order, first the stock/pintle row and then the hub row.
    /// Each row binds four RudderData paths (option, yield, K, REH) and draws its choices from the
    /// same selection list. Each row is also registered through RudderDataAutoPropertyAdd.
    /// </summary>
    protected override void OnInitMaterial()
    {
      // A fresh collection on each call, so a repeated initialization replaces the two rows rather
      // than adding a second pair.
      MaterialList = new System.Collections.ObjectModel.ObservableCollection<RudderMaterial>();

      var tmp = new RudderMaterial(this, Resources.RH_StockPintle, "RudderData.StockPintleOpt1", "RudderData.StockPintleYield1", "RudderData.StockPintleK1", "RudderData.StockPintleREH1", Materials.MaterialSelectionList);
      MaterialList.Add(tmp);
      RudderDataAutoPropertyAdd(tmp);

      tmp = new RudderMaterial(this, Resources.RH_Hub, "RudderData.HubOption1", "RudderData.HubYield1", "RudderData.HubK1", "RudderData.HubREH1", Materials.MaterialSelectionList);
      MaterialList.Add(tmp);
      RudderDataAutoPropertyAdd(tmp);
    }

    /// <summary>Initializes Generic data grid model</summary>
    protected override void DoInit()
    {
      // The groups are built before base.DoInit runs, so they already exist when base
      // initialization follows.
      GeneratePropertyList();
      base.DoInit();
    }

    protected override void ModelDataPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Only the extended event args carry old and new values, so plain PropertyChangedEventArgs
      // always go to the base handler.
      if (e is GALDALOR.Commons.ModelCore.PropertyChangedEventArgsEx tmp)
      {
        // These four cone-key properties are handled here and return early, so the base handler
        // never sees them, even when nothing changed.
        if ((e.PropertyName == "ConeKeyK1") || (e.PropertyName == "ConeKeyYield1") || (e.PropertyName == "ConeKeyOption1") || (e.PropertyName == "ConeKeyed1"))
        {
          // Compares identity, not value; when both values are the same reference, for example
          // both null, no refresh happens.
          if (!ReferenceEquals(tmp.NewValue, tmp.OldValue))
          {
            Refresh(e.PropertyName);
          }
          return;
        }
      }

      // All other properties, and every event without extended args, reach the base handling.
      base.ModelDataPropertyChanged(sender, e);
    }

    #region GenericGridDataControl methods

    /// <summary>Fills the dataList with entries</summary>
    protected override bool GeneratePropertyList()
    {
      // If the base declines, no groups are added here, but ActualItemList is still rebuilt so
      // RudderData holds a current list. The false result is passed back to the caller.
      if (base.GeneratePropertyList() == false)
      {
        RudderData.ActualItemList = CreateItemList();
        return false;
      }

      // Groups are appended in display order: connection, material, geometry, torque and moments,
      // requirement basis, geometry requirements, push-up, slugging nut, rule info.
      var tmpItemGroup1 = new ItemGroup { GroupHeader = Resources.GH_Connection };
      // The oil-injection flag also drives PintleLa1Enabled in DoRefresh, so toggling it enables
      // or disables the PintleLa1 input.
      var item5 = new DataEntry(Resources.ResourceManager, "RudderData.ConeOilInjection1") { PropertyType = DataEntry.EPropertyType.Boolean, AutoPropertyChangeRefresh = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);
      PropertyList.Add(tmpItemGroup1);

      tmpItemGroup1 = new ItemGroup { GroupHeader = Resources.GH_Material };
      PropertyList.Add(AddMaterialTable(tmpItemGroup1));

      tmpItemGroup1 = new ItemGroup { GroupHeader = Resources.GH_Geometry };
      // Goes into the right-hand column and shows the bitmap bound through ConeCouplingImage.
      tmpItemGroup1.ItemsCollectionRight.Add(new DataEntry { Image = "ConeCouplingImage" });

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.ConeDo1") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.ConeDm1") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.ConeDu1") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.ConeL1") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.HubD1") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      // Unlike the other geometry inputs, Slugdg1 has no AutoPropertyChangeRefresh.
      item5 = new DataEntry(Resources.ResourceManager, "RudderData.Slugdg1") { PropertyType = DataEntry.EPropertyType.Numeric };
      tmpItemGroup1.ItemsCollection.Add(item5);

      // Two conditions control this entry: it is editable only while PintleLa1Enabled is true, and
      // visible only while RudderData.Is202407 holds.
      item5 = new DataEntry(Resources.ResourceManager, "RudderData.PintleLa1") { PropertyType = DataEntry.EPropertyType.Numeric, IsEnabled = nameof(PintleLa1Enabled), IsVisible = "RudderData.Is202407", AutoPropertyChangeRefresh = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      PropertyList.Add(tmpItemGroup1);

      // Add Torque and moments
      tmpItemGroup1 = new ItemGroup { GroupHeader = Resources.GH_TorqueAndMoments };

      // B_ and B1_ are shown under the IsNot202107 flag, while BStern below is shown under
      // Is202107, so the grid shows one form or the other.
      item5 = new DataEntry(Resources.ResourceManager, "RudderData.B_") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true", IsVisible = "RudderData.IsNot202107" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.B1_") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true", IsVisible = "RudderData.IsNot202107" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.BStern", "_B1") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true", IsVisible = "RudderData.Is202107" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.ConeMomCoeff1") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.ConeMb1") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.ConePullCoeff1") { PropertyType = DataEntry.EPropertyType.Numeric, AutoPropertyChangeRefresh = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);
      PropertyList.Add(tmpItemGroup1);

      // Add RequirementBasis
      tmpItemGroup1 = new ItemGroup { GroupHeader = Resources.GH_RequirementBasis };

      // The requirement-basis entries and all later entries are read-only outputs.
      item5 = new DataEntry(Resources.ResourceManager, "RudderData.Mb1") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      PropertyList.Add(tmpItemGroup1);

      // Add geometry requirement
      tmpItemGroup1 = new ItemGroup { GroupHeader = Resources.GH_GeometryRequirements };

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.ConeDp1") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      // The two taper values are Text rather than Numeric.
      item5 = new DataEntry(Resources.ResourceManager, "RudderData.ConeTaperReq1") { PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.ConeTaper1") { PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);
      PropertyList.Add(tmpItemGroup1);

      // Add push up requirement
      tmpItemGroup1 = new ItemGroup { GroupHeader = Resources.GH_PushUpRequirements };

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.PushUpLengthReq1") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.PushUpLengthAllowed1") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.SurfPresReq1") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.SurfPresAllowed1") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.EstPushForce1") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);
      PropertyList.Add(tmpItemGroup1);

      // Add requirement
      tmpItemGroup1 = new ItemGroup { GroupHeader = Resources.GH_SluggingNut };

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.SlugdgReq1") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.SlughnReq1") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);

      item5 = new DataEntry(Resources.ResourceManager, "RudderData.SlugdnReq1") { PropertyType = DataEntry.EPropertyType.Numeric, IsReadOnly = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);
      PropertyList.Add(tmpItemGroup1);

      // Add Rule Info
      tmpItemGroup1 = new ItemGroup { GroupHeader = Resources.GH_RuleInfo, Reportable = false, IsVisible = "RudderData.DisplayRuleInfo" };

      // This group is not reportable and is shown only while RudderData.DisplayRuleInfo holds.
      item5 = new DataEntry(Resources.ResourceManager, "RudderData.RuleMessages") { PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true" };
      tmpItemGroup1.ItemsCollection.Add(item5);
      PropertyList.Add(tmpItemGroup1);

      // Set only after every group is added, so the item list covers the complete layout.
      RudderData.ActualItemList = CreateItemList();
      return true;
    }

    /// <summary>Refresh of Cone Coupling calculation</summary>
    protected override void DoRefresh(string propertyName)
    {
      base.DoRefresh(propertyName);
      // PintleLa1 stays editable only while cone oil injection is selected.
      PintleLa1Enabled = RudderData.ConeOilInjection1;
      RaisePropertyChanged(nameof(PintleLa1Enabled));

      // The grid is notified and errors are matched only when RudderData.Refresh returns true; a
      // false result leaves the display as it was.
      if (RudderData.Refresh(thisModel))
      {
        RaisePropertyChanged("PropertyList");
        // Passes along the property that triggered the refresh.
        ErrorMatching(RudderData, propertyName);
      }
    }

    #endregion GenericGridDataControl methods
  }
}
