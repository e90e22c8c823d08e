/*
 * Holds an observable list of data entries for a toolbar group; the constructor creates it, so a
 * new group starts with an empty list, not null.
 */
using System.Linq.Expressions;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.GenericDataControl
{
  public class ToolbarItemGroup : CompositeConcept
  {
    #region Constructor

    public ToolbarItemGroup()
    {
      ItemsCollection = new ObservableList<DataEntry>();
    }

    #endregion

    #region Properties

    public ObservableList<DataEntry> ItemsCollection { get; set; }

    #endregion
  }
}
