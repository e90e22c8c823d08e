/*
 * Presents an IACSPressuresModel to the generic data control. On init it first selects the
 * load-scenario combo entry that matches the model's stored integer, then builds the property
 * list: the input fields, the scenario combo box, two read-only result tables and the rule
 * messages. It also stores the item list string in RulesData. Selection messages that carry an
 * IACSPressuresModel re-run Init, and a change of SelectedEntry asks RulesData to recompute; when
 * that reports a change, PropertyList is re-announced and validation may run. The combo property
 * writes its choice back into RulesData.mIACS_LoadScenario_ShortType, so the view and the model
 * share that one integer.
 */
using ActiproSoftware.Windows.Controls.Charts;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using System.Windows;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels
{
  /// <summary>
  /// Implementation of the IACSPressuresViewModel class
  /// </summary>
  public class IACSPressuresViewModel : RulesBaseViewModel<IACSPressuresModel>
  {
    #region Constructor

    /// <summary>
    /// Does not call Init, so no model is bound and the property list is not built by this
    /// constructor.
    /// </summary>
    public IACSPressuresViewModel()
    { }

    /// <summary>
    /// Init binds the model; DoSelectionChanged later uses the same call to switch models.
    /// </summary>
    public IACSPressuresViewModel(IACSPressuresModel model)
    {
      Init(model);
    }

    #endregion Constructor

    /// <summary>
    /// Backing store for the table's selected row; it stays null until a non-null value that is not
    /// the new-item placeholder is set.
    /// </summary>
    private object _selectedEntry;
    /// <summary>
    /// SelectedEntry for underlying table
    /// </summary>
    public object SelectedEntry
    {
      get
      {
        // A null backing field is reported as DependencyProperty.UnsetValue rather than null, so
        // the bound table receives "no value" instead of a null selection.
        return _selectedEntry ?? DependencyProperty.UnsetValue;
      }
      set
      {
        // Null and the new-item placeholder row are ignored, so the earlier selection is kept; for
        // example, clearing the table's selection leaves _selectedEntry on the last real row.
        if (_selectedEntry != value &&
            value != System.Windows.Data.CollectionView.NewItemPlaceholder)
        {
          if (value != null)
          {
            _selectedEntry = value;
          }
        }
        // Raised even when the value was rejected, so bindings read the getter again and show the
        // kept row.
        RaisePropertyChanged("SelectedEntry");
      }
    }

    #region Implementation of SelectionChanged

    /// <summary>
    /// The default handling for View selection message.
    /// </summary>
    /// <param name="selMessage">The selection message object.</param>
    protected override void DoSelectionChanged(GALDALOR.Commons.Plugin.Messages.SelectionChanged selMessage)
    {
      // Messages about other selected types are ignored, and the current model stays bound.
      if ( selMessage.Selected is IACSPressuresModel )
        Init(selMessage.Selected as IACSPressuresModel);
    }

    /// <summary>
    /// The default handling for View init.
    /// </summary>
    protected override void DoInit()
    {
      // The combo property is synced from the model before the list is built, so the combo entry
      // created in GeneratePropertyList binds to the current scenario.
      UpdateModelViewDependingOnData();
      GeneratePropertyList();
      base.DoInit();
    }
    #endregion Implementation of SelectionChanged

    #region Property PropertyChanged

    /// <summary>
    /// The default handling for View property changed.
    /// </summary>
    protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Only a change of SelectedEntry triggers a recompute; other property names take no action
      // here.
      if (e.PropertyName == "SelectedEntry")
      {
        Refresh(e.PropertyName);
      }
    }
    #endregion Property PropertyChanged

    #region Refresh
    /// <summary>
    /// Refresh this instance.
    /// </summary>
    protected override void DoRefresh(string propertyName)
    {
      // RulesData.Refresh recomputes for the given property, and its bool result gates the update:
      // when it returns false, PropertyList is not re-raised and no validation runs.
      if (RulesData.Refresh(thisModel, propertyName))
      {
        RaisePropertyChanged("PropertyList");
        if (RulesData.IsPerformValidation)
        {
          // Errors are matched only when RulesData has validation switched on.
          ErrorMatching(RulesData, propertyName);
        }
      }
    }
    #endregion Refresh

    #region Property Settings

    protected override string CreateItemList()
    {
      // Each entry has the form label->field and follows a semicolon, so the string starts with
      // ';'. For example, the first two entries give ";L->mScantLen;Depth->mDepth". The base list
      // is appended directly after "GZ->mGZ".
      return ";" +
      "L->mScantLen" +
      ";" +
      "Depth->mDepth" +
      ";" +
      "x/L->mXdL" +
      ";" +
      "CB->mCB" +
      ";" +
      "Breadth->mBreadth" +
      ";" +
      "V0->mV0" +
      ";" +
      "n->mN_years" +
      ";" +
      "Delta->mDelta" +
      ";" +
      "TH->mRuYacht_TH" +
      ";" +
      "GZ->mGZ" +
      base.CreateItemList();
    }

    #endregion Property Settings

    #region ToolBar Support

    /// <summary>
    /// Creates the toolbar item.
    /// </summary>
    private void CreateToolbarItem()
    {
    }

    public override void ToolbarButton_Click(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Adds a table entry bound to the named RulesData member, then its columns as sibling entries
    /// in the same group. It is called twice with the same column set: once for the one-line table
    /// and once for the full table.
    /// </summary>
    private void FnlTable(string iName, ItemGroup itemGroup)
    {
      DataEntry p;
      // NumberOfChilds is 9 + 11 + 3 = 23, which equals the number of column entries added below
      // (fxL plus 22 more). Keep the sum in step when adding or removing a column. The row
      // selection binds to SelectedEntry.
      p = new DataEntry(Properties.Resources.ResourceManager, iName)
        {
          NumberOfChilds = 9 + 11 + 3,
          PropertyType = DataEntry.EPropertyType.Table,
          TableSelectedItem = @"SelectedEntry",  //binding selecteditem
          TableIsInteractive = false,
        };
      itemGroup.ItemsCollection.Add(p);
      {
        // Every column follows one pattern: numeric, read-only and 60 wide, with only the resource
        // key changing.
        p = new DataEntry(Properties.Resources.ResourceManager, "fxL")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "HSM1")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "HSM2")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "HSA1")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "HSA2")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "FSM1")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "FSM2")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        // The BSR, BSP, OST and OSA groups each add four columns, always in the order 1P, 2P, 1S,
        // 2S.
        p = new DataEntry(Properties.Resources.ResourceManager, "BSR1P")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "BSR2P")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "BSR1S")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "BSR2S")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "BSP1P")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "BSP2P")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "BSP1S")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "BSP2S")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "OST1P")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "OST2P")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "OST1S")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "OST2S")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "OSA1P")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "OSA2P")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "OSA1S")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
      {
        p = new DataEntry(Properties.Resources.ResourceManager, "OSA2S")
          {
            PropertyType = DataEntry.EPropertyType.Numeric,
            TableColumnWidth = 60,
            IsReadOnly = "true",
          };
        itemGroup.ItemsCollection.Add(p);
      }
    }

    /// <summary>
    /// Generates the property list.
    /// </summary>
    /// <returns></returns>
    protected override bool GeneratePropertyList()
    {
      // When the base declines to build the list, only the item list string is refreshed and false
      // is returned, so no groups are added on that path.
      if (!base.GeneratePropertyList())
      {
        //itemlist could have been changed
        RulesData.ActualItemList = CreateItemList();
        return false;
      }
      CreateToolbarItem();

      ItemGroup itemGroup = new ItemGroup() { GroupHeader = Properties.Resources.ResourceManager.GetString("") };
      // The first group holds the two position inputs, mXPos and mXdL; mXdL also appears as x/L in
      // CreateItemList.
      DataEntry dp = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mXPos")
        {
          PropertyType = DataEntry.EPropertyType.Numeric,
          AutoPropertyChangeRefresh = "true",
        };
      itemGroup.ItemsCollection.Add(dp);

      dp = new DataEntry(Properties.Resources.ResourceManager, "RulesData.mXdL")
        {
          PropertyType = DataEntry.EPropertyType.Numeric,
          AutoPropertyChangeRefresh = "true",
        };
      itemGroup.ItemsCollection.Add(dp);
      PropertyList.Add(itemGroup);

      itemGroup = new ItemGroup() { GroupHeader = Properties.Resources.ResourceManager.GetString("GH_RuleResults") };
      // The combo lists IACS_LoadScenario_ShortComboBoxList and matches entries by Name. Its key
      // is the IACS_LoadScenario_ShortComboBoxType property below, whose setter writes the
      // scenario integer into the model field named in AutoPropertyChangeRefresh.
      dp = new DataEntry(Properties.Resources.ResourceManager, "IACS_LoadScenario_ShortComboBoxType")
        {
          PropertyType = DataEntry.EPropertyType.ComboBox,
          ComboBoxItemsSource = "IACS_LoadScenario_ShortComboBoxType.IACS_LoadScenario_ShortComboBoxList",
          ComboBoxSelectedValuePath = "Name",
          ComboBoxDisplayMemberPath = "Name",
          Tooltip = "IACS_LoadScenario_ShortComboBoxType.Name",
          TooltipKind = DataEntry.ETooltipKind.TextBinding,
          AutoPropertyChangeRefresh = "mIACS_LoadScenario_ShortType",
        };
      itemGroup.ItemsCollection.Add(dp);
      // The one-line table goes in the same group as the combo, directly under it, with the same
      // 23 columns as the full table.
      FnlTable("RulesData.IACS_FnlsTableOneLine", itemGroup);
      PropertyList.Add(itemGroup);

      itemGroup = new ItemGroup() { GroupHeader = Properties.Resources.ResourceManager.GetString("") };
      // The full table gets a group of its own.
      FnlTable("RulesData.IACS_FnlsTable", itemGroup);
      PropertyList.Add(itemGroup);

      itemGroup = new ItemGroup { GroupHeader = GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties.Resources.ResourceManager.GetString("GH_RuleInfo") };
      // Rule messages are shown read-only as a comment entry in the last group.
      dp = new DataEntry(Properties.Resources.ResourceManager, "RulesData.RuleMessages")
        {
          PropertyType = DataEntry.EPropertyType.Comment,
          IsReadOnly = "true",
        };
      itemGroup.ItemsCollection.Add(dp);
      PropertyList.Add(itemGroup);

      // Stored after the groups are built; the early-return path also sets it, so RulesData holds
      // the current list on both exits.
      RulesData.ActualItemList = CreateItemList();
      return true;
    }

    #endregion ToolBar Support

    #region Charts


    /// <summary>
    /// XmlIgnore keeps the chart collections and chart data out of XmlSerializer output.
    /// </summary>
    [XmlIgnore]
    public XYChartCollection XYChartLCFsCollection1 { get; set; } = new XYChartCollection("LCF1");
    [XmlIgnore]
    public XYChartCollection XYChartLCFsCollection2 { get; set; } = new XYChartCollection("LCF2");
    [XmlIgnore]
    public XYChartCollection XYChartLCFsCollection3 { get; set; } = new XYChartCollection("LCF3");
    [XmlIgnore]
    public XYChartCollection XYChartLCFsCollection4 { get; set; } = new XYChartCollection("LCF4");

    [XmlIgnore]
    public XYChartData LCFsChartData { get; set; }

    /// <summary>
    /// The hull-girder collections reuse the names LCF1 to LCF4 that the LCF collections above also
    /// use.
    /// </summary>
    [XmlIgnore]
    public XYChartCollection XYChartHullGirderCollection1 { get; set; } = new XYChartCollection("LCF1");
    [XmlIgnore]
    public XYChartCollection XYChartHullGirderCollection2 { get; set; } = new XYChartCollection("LCF2");
    [XmlIgnore]
    public XYChartCollection XYChartHullGirderCollection3 { get; set; } = new XYChartCollection("LCF3");
    [XmlIgnore]
    public XYChartCollection XYChartHullGirderCollection4 { get; set; } = new XYChartCollection("LCF4");

    [XmlIgnore]
    public XYChartData HullGirderChartData { get; set; }

    private long _LCFsChartWidth;

    private long _HullGirderChartWidth;

    #endregion Charts

    #region Property notify

    protected override void UpdateModelViewDependingOnData()
    {
      // Picks the first combo entry whose enum, cast to int, equals the model's stored scenario.
      // Assigning the property writes that same integer back to the model and raises the change.
      // If nothing matches, the selection is left as it was.
      foreach(IACS_LoadScenario_ShortComboBoxClass iLoadScenario in IACS_LoadScenario_ShortComboBoxClass.IACS_LoadScenario_ShortComboBoxList)
      {
        if((int)iLoadScenario.IACS_LoadScenario_ShortComboBoxType == thisModel.RulesData.mIACS_LoadScenario_ShortType)
        {
          IACS_LoadScenario_ShortComboBoxType = iLoadScenario;
          return;
        }
      }
    }

    private IACS_LoadScenario_ShortComboBoxClass _IACS_LoadScenario_ShortComboBoxType;

    public IACS_LoadScenario_ShortComboBoxClass IACS_LoadScenario_ShortComboBoxType
    {
      get { return _IACS_LoadScenario_ShortComboBoxType; }
      set
      {
        _IACS_LoadScenario_ShortComboBoxType = value;

        // The enum is stored in RulesData as an int, which keeps the model in step with the combo;
        // UpdateModelViewDependingOnData performs the reverse mapping.
        thisModel.RulesData.mIACS_LoadScenario_ShortType = (int)(_IACS_LoadScenario_ShortComboBoxType.IACS_LoadScenario_ShortComboBoxType);
        RaisePropertyChanged("IACS_LoadScenario_ShortComboBoxType");
      }
    }

    #endregion Property notify
  }
}
