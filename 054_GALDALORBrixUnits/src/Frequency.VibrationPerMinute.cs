#region using directives

using System;

#endregion

namespace GALDALOR.Brix.Units {
  public partial class Frequency {
    #region conversions

    /// <summary>
    ///   <para />
    ///   <remarks>
    ///     <b>Derived Unit: <c>Vibration per Minute (vibs/min)</c></b>
    ///   </remarks>
    /// </summary>
    [UnitName("vibs/min")] public static readonly Frequency VibrationPerMinute;

    #endregion
  }
}
