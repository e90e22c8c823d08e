namespace GALDALOR.Sesam.Commons.Core {
  using System;
  
  /// <summary>
  /// License Exception
  /// </summary>
  /// <seealso cref="System.Exception" />
  public class LicenseException : Exception {
    #region Public Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="LicenseException" /> class.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="inner">The inner.</param>
    public LicenseException(string message, Exception inner = null) : base(message, inner) { }
    #endregion
  }
}
