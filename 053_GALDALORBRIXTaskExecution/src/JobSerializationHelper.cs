using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace GALDALOR.BRIX.TaskExecution
{
  public class JobSerializationHelper
  {
    /// <summary>
    /// Shared by all instances; the first constructor to run creates the type set, and each later
    /// contextBaseType adds its subclasses to it.
    /// </summary>
    private static IEnumerable<Type> _knownTypes;

    /// <summary>
    /// Initializes a new instance of the <see cref="JobSerializationHelper"/> class.
    /// </summary>
    /// <param name="contextBaseType">An additional base type whose subclasses are known serializable types.</param>
    public JobSerializationHelper(Type contextBaseType)
    {
      // The second null check narrows the window in which two threads both assign; both may still
      // scan assemblies.
      if (_knownTypes == null || contextBaseType != null)
      {
        IEnumerable<Type> knownTypes = GetKnownSerializableTypes(contextBaseType);

        if (_knownTypes == null)
          _knownTypes = knownTypes;
        else if (knownTypes != null && contextBaseType != null)
          _knownTypes = _knownTypes.Union(knownTypes).ToList();
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="JobSerializationHelper"/> class.
    /// </summary>
    public JobSerializationHelper()
    {
      if (_knownTypes == null)
      {
        IEnumerable<Type> knownTypes = GetKnownSerializableTypes();

        if (_knownTypes == null)
          _knownTypes = knownTypes;
      }
    }

    /// <summary>
    /// Serializes the specified object.
    /// </summary>
    /// <param name="o">The object to serialize.</param>
    /// <param name="serializationStream">The serialization stream.</param>
    public void Serialize<T>(T o, Stream serializationStream)
    {
      DataContractSerializer dcs = new DataContractSerializer(typeof(T), _knownTypes);
      dcs.WriteObject(serializationStream, o);
    }

    /// <summary>
    /// Deserializes the specified serialization stream to object.
    /// </summary>
    /// <param name="serializationStream">The serialization stream.</param>
    /// <returns>The deserialized object.</returns>
    public T Deserialize<T>(Stream serializationStream)
    {
      // Always reads from the stream start, so the stream must be seekable and hold only this
      // object.
      serializationStream.Seek(0, SeekOrigin.Begin);

      DataContractSerializer dcs = new DataContractSerializer(typeof(T), _knownTypes);
      return (T)dcs.ReadObject(serializationStream);
    }

    #region Private methods
    /// <summary>
    /// Gets the known serializable types.
    /// </summary>
    /// <returns>The known serializable types.</returns>
    private static IEnumerable<Type> GetKnownSerializableTypes(Type contextBaseType)
    {
      IEnumerable<Type> knownTypes = null;
      // Only assemblies already loaded at this point contribute types; ones loaded later are never
      // known.
      Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

      foreach (Assembly assembly in assemblies)
      {
        // Dynamic assemblies are skipped because GetExportedTypes throws on them.
        if (!_IsDynamicAssembly(assembly))
        {
          Type[] exportedTypes = assembly.GetExportedTypes();
          IEnumerable<Type> nextTypes =
                from t in exportedTypes
                where (t.IsGenericType == false)
                    && ((t.IsSubclassOf(typeof(GALDALOR.BRIX.TaskExecution.ExecutionModel.ExecutableTaskBase)))
                        || 
                        (t.IsSubclassOf(typeof(GALDALOR.BRIX.TaskExecution.ExecutionModel.ExecutableTaskContextBase)))
                        ||
                        (t.IsSubclassOf(contextBaseType)))
                select t;
          // The query is lazy and unioned, so type filtering runs each time a serializer
          // enumerates the set; with no static assemblies the result stays null.
          knownTypes = knownTypes == null ? nextTypes : knownTypes.Union(nextTypes);
        }
      }

      return knownTypes;
    }

    /// <summary>
    /// Gets the known serializable types.
    /// </summary>
    /// <returns>The known serializable types.</returns>
    private static IEnumerable<Type> GetKnownSerializableTypes()
    {
      IEnumerable<Type> knownTypes = null;
      Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

      foreach (Assembly assembly in assemblies)
      {
        if (!_IsDynamicAssembly(assembly))
        {
          Type[] exportedTypes = assembly.GetExportedTypes();
          IEnumerable<Type> nextTypes =
                from t in exportedTypes
                where (t.IsGenericType == false)
                    && ((t.IsSubclassOf(typeof(GALDALOR.BRIX.TaskExecution.ExecutionModel.ExecutableTaskBase)))
                        ||
                        (t.IsSubclassOf(typeof(GALDALOR.BRIX.TaskExecution.ExecutionModel.ExecutableTaskContextBase))))
                select t;
          knownTypes = knownTypes == null ? nextTypes : knownTypes.Union(nextTypes);
        }
      }

      return knownTypes;
    }

    /// <summary>
    /// Wrapper kept separate so the skip rule is in one place for both scans.
    /// </summary>
    private static bool _IsDynamicAssembly(Assembly assembly)
    {
      return assembly.IsDynamic;
    }
    #endregion
  }
}
