using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Utilities;
using System.Runtime.CompilerServices;

#nullable disable
namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Tasks;

/// <summary>
/// This class is used to execute the wadam executable.
/// </summary>
/// <seealso cref="GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts.WadamAnalysisContext" />
public class WadamTask : WadamBaseTask
{
  /// <summary>Initializes a new instance of the WadamTask class.</summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public WadamTask()
  {
  }
}
