using System;
using System.Linq.Expressions;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.GenericDataControl
{
  /// <summary>
  ///   Groups are used to seperate data elements from one another. Logically as well as visually.
  /// </summary>
  public class ItemGroup : CompositeConcept
  {
    #region Enumerators
    
    /// <summary>
    /// Flags, so a separator can combine header, border and expander; blank (zero) means none of
    /// them.
    /// </summary>
    [Flags]
    public enum EGroupSeparatorAppearance
    {
      blank = 0,
      Header = 1 << 0,
      Border = 1 << 1,
      Expander = 1 << 2,
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Both columns start as empty lists, so a group with no right-hand items still has a non-null
    /// collection.
    /// </summary>
    public ItemGroup()
    {
      ItemsCollection = new ObservableList<DataEntry>();
      ItemsCollectionRight = new ObservableList<DataEntry>();
    }

    #endregion

    #region Properties

    /// <summary>
    ///   The AutoPropertyChangeRefresh value that refreshes the whole view when the entry changes.
    /// </summary>
    public const string trueExpression = "true";

    /// <summary>
    ///   A header for this group.
    /// </summary>
    public string GroupHeader { get; set; }

    /// <summary>
    /// Defaults to true, so every group is reportable unless switched off.
    /// </summary>
    public bool Reportable { get; set; } = true; 

    /// <summary>
    ///   What kind of visual appearance the group separator control has.
    /// </summary>
    public EGroupSeparatorAppearance GroupSeparatorAppearance { get; set; } = EGroupSeparatorAppearance.Header |
                                                                              EGroupSeparatorAppearance.Border |
                                                                              EGroupSeparatorAppearance.Expander;

    /// <summary>
    ///   Sometimes data elements are displayed in two columns and aligned to the left and to the right.
    /// </summary>
    public ObservableList<DataEntry> ItemsCollectionRight { get; set; }

    /// <summary>
    ///   All data elements of the group.
    /// </summary>
    public ObservableList<DataEntry> ItemsCollection { get; set; }

    /// <summary>
    ///   This access will result in a GUI refresh of the group
    /// </summary>
    private string _isVisible;

    /// <summary>
    /// Typed as a string rather than a bool or Visibility; setting it to an equal value raises no
    /// change notification.
    /// </summary>
    public string IsVisible
    {
      get { return _isVisible; }
      set
      {
        // Calls Equals on the incoming value, so assigning null throws a NullReferenceException
        // rather than clearing the field.
        if (value.Equals(_isVisible))
        {
          return;
        }
        // Setting the value through SetValue raises the change notification that refreshes the
        // group on screen.
        SetValue(ref _isVisible, value, () => IsVisible);
      }
    }

    #endregion
  }
}
