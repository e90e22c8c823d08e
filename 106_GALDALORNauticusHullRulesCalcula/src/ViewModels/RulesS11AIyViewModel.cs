/*
 * Builds the property grid for a RulesS11AIyModel with three groups: general inputs for position
 * and MSWhog/MSWsag, results for Iy and MWV in hog and sag, and rule messages. A selection message
 * carrying this model type calls Init, and DoInit builds the list before the base initialization
 * runs. A change of SelectedEntry is forwarded to Refresh. DoRefresh passes it to
 * RulesData.Refresh without checking the result, because this view has no chart to rebuild.
 */
using System;
using System.Text;
using GALDALOR.Commons.Plugin.Messages;
using System.ComponentModel;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using ActiproSoftware.Windows.Controls.Charts;
using GALDALOR.Commons.GenericDataControl.Helpers;
using System.Windows;
using System.Windows.Data;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
  public class RulesS11AIyViewModel : RulesBaseViewModel<RulesS11AIyModel>
  {
    #region Members and Properties
    /// <summary>
    /// Backing field for SelectedEntry. The grid's new-row placeholder is never stored here.
    /// </summary>
    private Object _selectedEntry;

    //---------------------------------------------------------------------------
    public object SelectedEntry
    {
      // When the field is null, the getter returns DependencyProperty.UnsetValue, so a WPF binding
      // uses its FallbackValue or default instead of null.
      get { return _selectedEntry ?? DependencyProperty.UnsetValue; }
      set
      {
        // check for a placeholder
        if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder)
        {
          _selectedEntry = value;
        }
        // Raised even when the value was rejected or unchanged.
        RaisePropertyChanged("SelectedEntry");
      }
    }
    //---------------------------------------------------------------------------

    #endregion

    //---------------------------------------------------------------------------
    #region Base Methods
    //---------------------------------------------------------------------------
    protected override void DoSelectionChanged(SelectionChanged selMessage)
    {
      // Selections of other model types are ignored.
      if (selMessage.Selected is RulesS11AIyModel)
        Init(selMessage.Selected as RulesS11AIyModel);
    }
    //-----------------------------------------------------------------------

    protected override void DoInit()
    {
      // The property list is generated before base.DoInit runs.
      GeneratePropertyList();
      base.DoInit();
    }
    //-----------------------------------------------------------------------

    protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only changes of SelectedEntry reach Refresh. Other property changes are not handled here.
      if (e.PropertyName == "SelectedEntry")
      {
        Refresh(e.PropertyName);
      }
    }
    //-----------------------------------------------------------------------

    protected override void DoRefresh(string propertyName)
    {
      // The bool result is discarded, so every refresh is handled the same way, with nothing
      // redrawn in this view.
      RulesData.Refresh(thisModel, propertyName);
    }

    //-----------------------------------------------------------------------

    public RulesS11AIyViewModel()
    { }

    public RulesS11AIyViewModel(RulesS11AIyModel model)
    {
      Init(model);
    }

    /// <summary>
    /// If the base returns false, ActualItemList is still set and no groups are added. Otherwise
    /// the general, result and message groups are added to PropertyList in that order, and
    /// ActualItemList is set from the finished list.
    /// </summary>
    protected override bool GeneratePropertyList()
    {
      bool bGenRulesData = base.GeneratePropertyList();

      if (bGenRulesData == false)
      {
        RulesData.ActualItemList = CreateItemList();

        return false;
      }

      ItemGroup Item_Group = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("") };

      DataEntry dataEntry = null;

      #region General Data

      {
        // Three of the four general entries are editable and carry AutoPropertyChangeRefresh: the
        // position, MSWhog and MSWsag. Only X/L is read-only.
        dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mXPos")
        {
          PropertyType = DataEntry.EPropertyType.Numeric,
          AutoPropertyChangeRefresh = "true"
        };

        Item_Group.ItemsCollection.Add(dataEntry);

        dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mXdL")
        {
          PropertyType = DataEntry.EPropertyType.Text,
          IsReadOnly = "true"
        };

        Item_Group.ItemsCollection.Add(dataEntry);

        dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mMSWhog")
        {
          PropertyType = DataEntry.EPropertyType.Text,
          AutoPropertyChangeRefresh = "true"
        };

        Item_Group.ItemsCollection.Add(dataEntry);

        dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mMSWsag")
        {
          PropertyType = DataEntry.EPropertyType.Text,
          AutoPropertyChangeRefresh = "true"
        };
        Item_Group.ItemsCollection.Add(dataEntry);
      }
      PropertyList.Add(Item_Group);
      #endregion

      #region Result Data

      Item_Group = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_RuleResults") };

      // All four results are read-only text: Iy for hog and sag, then MWV for hog and sag.
      dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mIyhog")
      {
        PropertyType = DataEntry.EPropertyType.Text,
        IsReadOnly = "true"
      };
      Item_Group.ItemsCollection.Add(dataEntry);

      dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mIysag")
      {
        PropertyType = DataEntry.EPropertyType.Text,
        IsReadOnly = "true"
      };
      Item_Group.ItemsCollection.Add(dataEntry);

      dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.MWVS11Ahog")
      {
        PropertyType = DataEntry.EPropertyType.Text,
        IsReadOnly = "true"
      };
      Item_Group.ItemsCollection.Add(dataEntry);

      dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.MWVS11Asag")
      {
        PropertyType = DataEntry.EPropertyType.Text,
        IsReadOnly = "true"
      };
      Item_Group.ItemsCollection.Add(dataEntry);

      PropertyList.Add(Item_Group);

      #endregion

      #region InfoData

      Item_Group = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_RuleInfo") };

      // Rule messages are shown read-only in the last group.
      dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.RuleMessages")
      {
        PropertyType = DataEntry.EPropertyType.Comment,
        IsReadOnly = "true"
      };
      Item_Group.ItemsCollection.Add(dataEntry);

      PropertyList.Add(Item_Group);

      #endregion

      // Set only after every group is in PropertyList.
      RulesData.ActualItemList = CreateItemList();

      return true;

    }
    //-----------------------------------------------------------------------

    #endregion

  }
}
