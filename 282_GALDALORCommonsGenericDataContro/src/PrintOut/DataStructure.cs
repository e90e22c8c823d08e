using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Commons.GenericDataControl.PrintOut
{
  /// <summary>
  ///   A document that can be printed.
  /// </summary>
  public class Document
  {
    #region Properties

    public Grid Source { get; set; }
    public FrameworkElement Parent { get; set; }
    public string Title { get; set; }
    /// <summary>
    /// Defaults to true, so a document prints a footer unless switched off.
    /// </summary>
    public bool Footer { get; set; } = true;

    #endregion
  }

  /// <summary>
  ///   A single entry in the Table Of Contents.
  /// </summary>
  public class TOCEntry
  {
    #region Properties

    public string Chapter { get; set; } = string.Empty;
    public int Page { get; set; }

    #endregion

    #region Fields

    /// <summary>
    /// Nested entries form the tree of sub-chapters; the list starts empty, so a leaf needs no
    /// setup.
    /// </summary>
    public List<TOCEntry> SubChapter = new List<TOCEntry>();

    #endregion
  }
}
