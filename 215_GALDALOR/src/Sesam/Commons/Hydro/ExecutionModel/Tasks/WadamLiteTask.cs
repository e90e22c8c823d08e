using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

#nullable disable
namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Tasks;

/// <summary>
/// This class is used to execute the wadam executable lite version.
/// </summary>
/// <seealso cref="GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts.WadamAnalysisContext" />
public class WadamLiteTask : WadamBaseTask
{
  /// <summary>Initializes a new instance of the WadamLiteTask class.</summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public WadamLiteTask()
  {
    // The match is multiline, so any line made of optional spaces, four asterisks and the word
    // Licence counts as a licence error in the lis file.
    this.InputErrorsLicenceErrorPattern = new Regex("(?m:^\\s*\\*{4}\\s*Licence.*$)", RegexOptions.Singleline | RegexOptions.CultureInvariant);
  }
}
