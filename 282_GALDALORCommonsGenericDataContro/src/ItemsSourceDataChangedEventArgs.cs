/*
 * Event arguments that only carry the routed event they are raised for.
 */
using System.Windows;

namespace GALDALOR.Commons.GenericDataControl
{
  public class ItemsSourceDataChangedEventArgs : RoutedEventArgs
  {
    #region Constructor

    public ItemsSourceDataChangedEventArgs(RoutedEvent routedEvent) : base(routedEvent)
    {
    }

    #endregion
  }
}
