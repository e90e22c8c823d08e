using System.Windows;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Properties;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.UserControls;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
  /// <summary>
  /// Design loads summary shown as a single grid entry hosting a SummaryInputDesignLoadsView
  /// control.
  /// </summary>
  internal class SummaryInputDesignLoadsViewModelGDC : RudderBaseViewModel<SummaryInputDesignLoadsModelGDC>
  {
    /// <summary>
    /// One control per view model, created with the instance and reused by every property list
    /// built.
    /// </summary>
    private readonly SummaryInputDesignLoadsView myObject = new SummaryInputDesignLoadsView();

    /// <summary>Initializes the design loads summary model</summary>
    public SummaryInputDesignLoadsViewModelGDC()
    {
    }
    /// <summary>Initializes the design loads summary model</summary>
    public SummaryInputDesignLoadsViewModelGDC(SummaryInputDesignLoadsModelGDC model)
    {
      // Init runs before the control is prepared, so the model is set before the view is
      // templated.
      Init(model);

      // We get this object into memory immediately.
      myObject.ApplyTemplate();
      // Applying the template and bringing the control into view builds it now rather than when
      // the grid first displays it.
      myObject.BringIntoView();
    }

    /// <summary> Selection changed of the design loads summary</summary>
    protected override void DoSelectionChanged(SelectionChanged selMessage)
    {
      if (selMessage.Selected is SummaryInputDesignLoadsModelGDC)
        Init(selMessage.Selected as SummaryInputDesignLoadsModelGDC);
    }

    /// <summary> Property Changed of the design loads summary</summary>
    protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
    }

    /// <summary>Initializes Generic data grid model</summary>
    protected override void DoInit()
    {
      GeneratePropertyList();
      base.DoInit();
    }

    #region GenericGridDataControl methods

    /// <summary>Fills the dataList with entries</summary>
    protected override bool GeneratePropertyList()
    {
      if (base.GeneratePropertyList() == false)
      {
        return false;
      }

      var itemGroup = new ItemGroup { GroupHeader = Resources.GH_Summary };
      // The whole summary is one entry wrapping the control instead of one row per value.
      var item2 = new DataEntry(myObject);
      itemGroup.ItemsCollection.Add(item2);

      PropertyList.Add(itemGroup);
      return true;
    }

    /// <summary>Refresh of the design loads summary</summary>
    protected override void DoRefresh(string propertyName)
    {
    }

    #endregion GenericGridDataControl methods
  }
}
