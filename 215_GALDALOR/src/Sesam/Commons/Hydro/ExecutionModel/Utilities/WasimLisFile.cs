using System.Collections.Generic;
using System.Runtime.CompilerServices;

#nullable disable
namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Utilities;

/// <summary>
/// This class reads the content of the lis file generated
/// by wasim and gives accesss to content read from the file.
/// </summary>
public class WasimLisFile
{
  /// <summary>
  /// The constructor reads nothing, so Errors is null, InputErrorsDetected is false and Status is
  /// None for every instance.
  /// </summary>
  private IList<string> errors;
  private bool inputErrorsDetected;
  private WasimLisFile.ExecutionStatus status;

  /// <summary>Initializes a new instance of the LisFile class.</summary>
  /// <param name="path">The path of the file.</param>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public WasimLisFile(string path)
  {
  }

  /// <summary>Gets the errors.</summary>
  public IList<string> Errors
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.errors;
    [MethodImpl(MethodImplOptions.NoInlining)] private set => this.errors = value;
  }

  /// <summary>Gets a value indicating whether input Errors are detected.</summary>
  public bool InputErrorsDetected
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.inputErrorsDetected;
    [MethodImpl(MethodImplOptions.NoInlining)] private set => this.inputErrorsDetected = value;
  }

  /// <summary>Gets the status taken from the LIS file by Wasim.</summary>
  public WasimLisFile.ExecutionStatus Status
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.status;
    [MethodImpl(MethodImplOptions.NoInlining)] private set => this.status = value;
  }

  /// <summary>The allowed execution statuses for Wasim. Note that this is a hex mask where
  /// individual States can be combined.</summary>
  public enum ExecutionStatus
  {
    /// <summary>
    /// None is the default value, so a file that was never read reports None and never
    /// ProgramNormalEnd.
    /// </summary>
    None,
    ProgramNormalEnd,
  }
}
