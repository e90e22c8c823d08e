using System;

namespace OBBEBEX.One.Graphics
{
  /// <summary>
  /// Arguments for when the setting <see cref="AutoClipWithNearDistance"/> has changed.
  /// </summary>
  public class AutoClipWithNearDistanceChangedEventArgs : EventArgs
  {
    #region Construction

    /// <summary>
    /// Constructor.
    /// </summary>
    public AutoClipWithNearDistanceChangedEventArgs()
    {
    }

    #endregion
  }
}
