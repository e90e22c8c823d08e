using System;

namespace GALDALOR.Commons.ModelCore
{
  /// <summary>
  /// Wraps common aspects of the <see cref="IChangeNotificationService"/> container.
  /// Enables strictly-typed dependency registration.
  /// </summary>
  /// <remarks>
  /// Usage:
  /// <code>
  /// changeNotifier.RegisterDependency&lt;BA&gt;(this,
  ///   ba => NeighborTables.Contains(ba.Table) || References.Contains(ba.Table));
  /// </code>
  /// </remarks>
  public static class ChangeNotificationServiceExtensions
  {
    public static void RegisterDependency<T>(this IChangeNotificationService service, IUpdatable dependent, Func<T, bool> evaluation)
      where T : IChangeable
    {
      // Wraps the typed predicate; the cast throws if a change arrives with an object of another
      // type.
      service.RegisterDependency(
        dependent,
        typeof(T),
        x => evaluation((T)x));
    }

    /// <summary>
    /// Registers a dependency that always counts as satisfied, regardless of which object changed.
    /// </summary>
    public static void RegisterDependency(this IChangeNotificationService service, IUpdatable dependent, Type dependency)
    {
      service.RegisterDependency(
        dependent,
        dependency,
        x => true);
    }
  }
}
