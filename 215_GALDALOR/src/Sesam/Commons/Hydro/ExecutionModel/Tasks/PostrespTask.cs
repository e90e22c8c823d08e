using GALDALOR.Sesam.Commons.ExecutionModel;
using System.Runtime.CompilerServices;

#nullable disable
namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Tasks;

/// <summary>
/// This class is used to execute the Postresp executable.
/// </summary>
/// <seealso cref="T:GALDALOR.Sesam.Commons.ExecutionModel.SesamExecutableTask`1" />
public class PostrespTask : SesamExecutableTask<SesamExecutableContext>
{
  /// <summary>The application name</summary>
  public static readonly string ApplicationName;
  /// <summary>The database file name</summary>
  public static readonly string DatabaseFileName;
  /// <summary>The journal file name</summary>
  public static readonly string JournalFileName;
  /// <summary>The new database argument</summary>
  public static readonly string ArgumentNewDatabase;
  /// <summary>The old database argument</summary>
  public static readonly string ArgumentOldDatabase;
  /// <summary>The result file name</summary>
  public static readonly string ResultFileName;

  /// <summary>Initializes a new instance of the PostrespTask class.</summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public PostrespTask()
  {
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  static PostrespTask()
  {
    // These values are fixed once before first use and never change.
    PostrespTask.ApplicationName = "Postresp";
    PostrespTask.DatabaseFileName = "POSTRESP.MOD";
    PostrespTask.JournalFileName = "postresp_start.jnl";
    // A new database is started with the start journal as its command; an old database is only
    // reopened.
    PostrespTask.ArgumentNewDatabase = "/status=new /command=postresp_start";
    PostrespTask.ArgumentOldDatabase = "/status=old";
    PostrespTask.ResultFileName = "G1";
  }
}
