/*
 * Builds the property grid and a chart of bending curves for a RulesBendingModel. A selection
 * message carrying this model type calls Init. DoInit then creates a new ChartData, fills the four
 * curve collections from the bending graph, and adds three item groups: general data, results with
 * a table and chart, and rule messages. A change of SelectedEntry is passed to Refresh. DoRefresh
 * redraws the chart only when RulesData.Refresh returns true.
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
  public class RulesBendingViewModel : RulesBaseViewModel<RulesBendingModel>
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

    public bool MCREnabled { get; set; }
    /// <summary>
    /// Neither flag has [XmlIgnore], so both stay in the XML-serialized state, unlike the chart
    /// properties. Neither is read in this class.
    /// </summary>
    public bool MbEnabled { get; set; }
    //-----------------------------------------------------------------------

    [XmlIgnore]
    public XYChartData ChartData { get; set; }
    //-----------------------------------------------------------------------

    //***********************************************************************
    // Non Xml serializable Properties
    //***********************************************************************
    #region Graph Properties

    private long _chartWidth = 0;
    /// <summary>
    /// Each collection holds one named curve. The chart entry finds the collections by property
    /// name through LeftYCurves and RightYCurves, so renaming a property breaks that link.
    /// </summary>
    [XmlIgnore]
    public XYChartCollection XYChartHogCollection { get; set; } = new XYChartCollection(collectionName: "MWVhog [Nm]");

    [XmlIgnore]
    public XYChartCollection XYChartSagCollection { get; set; } = new XYChartCollection(collectionName: "MWVsag [Nm]");

    [XmlIgnore]
    public XYChartCollection XYChartPosCollection { get; set; } = new XYChartCollection(collectionName: "QWVpos [Nm]");

    [XmlIgnore]
    public XYChartCollection XYChartNegCollection { get; set; } = new XYChartCollection(collectionName: "QWVneg [Nm]");
    #endregion
    #endregion
    //-----------------------------------------------------------------------

    #region Base Methods
    //-----------------------------------------------------------------------
    protected override void DoSelectionChanged(SelectionChanged selMessage)
    {
      if (selMessage.Selected is RulesBendingModel)
        Init(selMessage.Selected as RulesBendingModel);
    }

    //-----------------------------------------------------------------------
    protected override void DoInit()
    {
      // ChartData is replaced first because CreateBendingGraph uses it and the chart entry takes
      // GetTooltipFunc from this instance.
      ChartData = new XYChartData();
      // The graph is drawn before GeneratePropertyList runs, so ChartData.Width gets the
      // _chartWidth left by an earlier list build. On a new instance that value is 0.
      CreateBendingGraph(RulesData);
      GeneratePropertyList();
      base.DoInit();
    }

    //-----------------------------------------------------------------------

    protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "SelectedEntry")
      {
        Refresh(e.PropertyName);
      }
    }
    //-----------------------------------------------------------------------

    protected override void DoRefresh(string propertyName)
    {
      // The chart is rebuilt only when RulesData.Refresh returns true. A false result leaves the
      // old curves shown.
      if (RulesData.Refresh(thisModel, propertyName))
      {
        CreateBendingGraph(thisModel.RulesData);
      }
    }

    //-----------------------------------------------------------------------

    public RulesBendingViewModel()
    { }

    public RulesBendingViewModel(RulesBendingModel model)
    {
      Init(model);
    }

    /// <summary>
    /// If the base declines to build the list, this returns false with no groups added, but
    /// ActualItemList is still set. Otherwise three groups are added to PropertyList in order.
    /// </summary>
    protected override bool  GeneratePropertyList()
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
        // The position is the only editable field in this group. X/L and TSC are read-only.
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

        dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.mTSC")
        {
          IsReadOnly = "true",
          PropertyType = DataEntry.EPropertyType.Numeric
        };
        Item_Group.ItemsCollection.Add(dataEntry);
      }
      PropertyList.Add(Item_Group);
      #endregion

      #region Result Data

      Item_Group = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_RuleResults") };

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

      dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.QWVS11Apos")
      {
        PropertyType = DataEntry.EPropertyType.Text,
        IsReadOnly = "true"
      };
      Item_Group.ItemsCollection.Add(dataEntry);

      dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.QWVS11Aneg")
      {
        PropertyType = DataEntry.EPropertyType.Text,
        IsReadOnly = "true"
      };
      Item_Group.ItemsCollection.Add(dataEntry);

      // TableSelectedItem binds the selected row to SelectedEntry, which drives refreshes.
      // NumberOfChilds = 6 matches the six entries with TableColumnWidth that follow.
      dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.BendingList")
      {
        NumberOfChilds = 6,
        PropertyType = DataEntry.EPropertyType.Object,
        TableSelectedItem = "SelectedEntry",
        TableIsInteractive = true
      };
      Item_Group.ItemsCollection.Add(dataEntry);

      // Create Graph
      _chartWidth = 0;
      {
        // _chartWidth is reset above and then summed over six columns of 120 each, giving 720.
        dataEntry = new DataEntry(Resources.ResourceManager, "Section")
        {
          PropertyType = DataEntry.EPropertyType.Numeric,
          TableColumnWidth = 120
        };

        _chartWidth += dataEntry.TableColumnWidth;

        Item_Group.ItemsCollection.Add(dataEntry);

        dataEntry = new DataEntry(Resources.ResourceManager, "XPos")
        {
          PropertyType = DataEntry.EPropertyType.Text,
          TableColumnWidth = 120
        };
        _chartWidth += dataEntry.TableColumnWidth;

        Item_Group.ItemsCollection.Add(dataEntry);

        dataEntry = new DataEntry(Resources.ResourceManager, "MWVhog")
        {
          PropertyType = DataEntry.EPropertyType.Text,
          IsReadOnly = "true",
          TableColumnWidth = 120
        };

        _chartWidth += dataEntry.TableColumnWidth;

        Item_Group.ItemsCollection.Add(dataEntry);

        dataEntry = new DataEntry(Resources.ResourceManager, "MWVsag")
        {
          PropertyType = DataEntry.EPropertyType.Text,
          IsReadOnly = "true",
          TableColumnWidth = 120
        };
        _chartWidth += dataEntry.TableColumnWidth;

        Item_Group.ItemsCollection.Add(dataEntry);

        dataEntry = new DataEntry(Resources.ResourceManager, "QWVhog")
        {
          PropertyType = DataEntry.EPropertyType.Text,
          IsReadOnly = "true",
          TableColumnWidth = 120
        };

        _chartWidth += dataEntry.TableColumnWidth;

        Item_Group.ItemsCollection.Add(dataEntry);

        dataEntry = new DataEntry(Resources.ResourceManager, "QWVsag")
        {
          PropertyType = DataEntry.EPropertyType.Text,
          IsReadOnly = "true",
          TableColumnWidth = 120
        };

        _chartWidth += dataEntry.TableColumnWidth;

        Item_Group.ItemsCollection.Add(dataEntry);

        // A second entry on the same BendingList path, shown as a chart. The left axis takes the
        // MWV hog and sag collections and the right axis the two QWV collections. Names in each
        // list are separated by ';'.
        dataEntry = new DataEntry(Resources.ResourceManager, "RulesData.BendingList")
        {
          ChartData = "ChartData",
          TooltipFunc = ChartData.GetTooltipFunc,
          PropertyType = DataEntry.EPropertyType.Chart,
          ShowTopTitle = false,
          LeftYCurves = "XYChartHogCollection;XYChartSagCollection",
          RightYCurves = "XYChartPosCollection;XYChartNegCollection"
        };

        Item_Group.ItemsCollection.Add(dataEntry);
      }

      PropertyList.Add(Item_Group);

      #endregion

      #region InfoData

      Item_Group = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_RuleInfo") };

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

    private void CreateBendingGraph(RulesData rulesData)
    {
      ChartData.Reset();
      ChartData.XTitle = "X- position [m]";
      ChartData.YTitle = "MWVhog [Nm]";
      ChartData.YTitleRight = "QWVpos [Nm]";
      ChartData.Width = _chartWidth;
      ChartData.Height = 400;
      // Tooltip formats show X/L with two decimals and the value rounded to whole Nm. For example,
      // 0.5 and 1234567.8 become 0.50 and 1234568.
      string ttStr = "{0}\nX-Pos: {1:F2} [X/L]\nMWVhog: {2:F0} [Nm]";
      string ttStr2 = "{0}\nX-Pos: {1:F2} [X/L]\nMWVsag: {2:F0} [Nm]";
      string ttStr3 = "{0}\nX-Pos: {1:F2} [X/L]\nQWVpos: {2:F0} [Nm]";
      string ttStr4 = "{0}\nX-Pos: {1:F2} [X/L]\nQWVneg: {2:F0} [Nm]";
      // Clearing first makes a rebuild replace the points rather than add a second copy of each.
      XYChartHogCollection.Clear();
      XYChartSagCollection.Clear();
      XYChartPosCollection.Clear();
      XYChartNegCollection.Clear();

      // Each graph entry adds one point to each of the four curves at its X/L, labelled with its
      // section. Only the two QWV curves get the extra true, and they are the ones listed as
      // RightYCurves.
      foreach (RulesData.BendingGraphEntry curEntry in RulesData.BendingGraph)
      {
        ChartData.AddXYChartEntry(XYChartHogCollection, curEntry.Section, curEntry.XdL, curEntry.Hog, ttStr);
        ChartData.AddXYChartEntry(XYChartSagCollection, curEntry.Section, curEntry.XdL, curEntry.Sag, ttStr2);
        ChartData.AddXYChartEntry(XYChartPosCollection, curEntry.Section, curEntry.XdL, curEntry.Pos, ttStr3, true);
        ChartData.AddXYChartEntry(XYChartNegCollection, curEntry.Section, curEntry.XdL, curEntry.Neg, ttStr4, true);
      }

      // Intervals are computed after the loop so that every added point is included. The call is
      // made once without true and once with it.
      ChartData.CalcInterval();
      ChartData.CalcInterval(true);

      // The collections were changed in place and ChartData may be a new object, so these
      // notifications make bindings read them again.
      RaisePropertyChanged("XYChartHogCollection");
      RaisePropertyChanged("XYChartSagCollection");
      RaisePropertyChanged("XYChartPosCollection");
      RaisePropertyChanged("XYChartNegCollection");
      RaisePropertyChanged("ChartData");

    }
    #endregion

  }
}
