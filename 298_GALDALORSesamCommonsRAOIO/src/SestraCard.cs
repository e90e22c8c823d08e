using System;

namespace GALDALOR.Sesam.Commons.RAO.IO
{
  /// <summary>
  /// Available card formats for Sestra input cards
  /// </summary>
  public enum SestraCardFormat
  {
    /// <summary>
    /// Format is left adjusted in first and only card. Continuation cards contains 7 fields each 10 wide.
    /// Used by FRLO, LCOM, SEAS.
    /// </summary>
    Type1,
    /// <summary>
    /// Format is 5 wide in first card, 10 wide in continuation cards.
    /// Used by LOHI.
    /// </summary>
    Type2
  }

  /// <summary>
  /// Class to use for writing Sestra Cards
  /// </summary>
  public struct SestraCard
  {
    /// <summary>
    /// Card name
    /// </summary>
    public String Name;
    /// <summary>
    /// Card data
    /// </summary>
    public double[] Data;
    /// <summary>
    /// Card format
    /// </summary>
    public SestraCardFormat CardFormat;
  }
}
