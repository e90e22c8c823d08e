using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonFileIndex
{
  public List<IndexEntry> Index { get; set; } = new List<IndexEntry>();

  /// <summary>
  /// Appends without checking for an entry with the same file name; bb is stored as the same
  /// instance, not a copy.
  /// </summary>
  public void AddEntry(string fileName, JsonBoundingBox bb, bool isVisibleFromOutside, bool isDeckOrBulkhead,
    bool isSmallSize)
  {
    Index.Add(new IndexEntry
    {
      FileName = fileName,
      BoundingBox = bb,
      IsVisibleFromOutside = isVisibleFromOutside,
      IsDeckOrBulkhead = isDeckOrBulkhead,
      IsSmallSize = isSmallSize
    });
  }

  /// <summary>
  /// One entry per part file; the flags are stored exactly as passed to AddEntry.
  /// </summary>
  public class IndexEntry
  {
    public string FileName { get; set; }
    public JsonBoundingBox BoundingBox { get; set; }

    /// <summary>
    ///   True if the part is visible from outside,
    ///   false if not.
    /// </summary>
    public bool IsVisibleFromOutside { get; set; }

    /// <summary>
    ///   True if the face is a deck or bulkhead,
    ///   false if not.
    /// </summary>
    public bool IsDeckOrBulkhead { get; set; }

    /// <summary>
    ///   True if the face is small in size,
    ///   false if not.
    /// </summary>
    public bool IsSmallSize { get; set; }
  }
}
