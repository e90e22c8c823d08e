using System;
using System.Reflection;

namespace GALDALOR.Commons.ModelCore
{
  public static class TypeExtensions
  {
    public static bool Is<T>(this Type type)
    {
      // A null type gives false instead of throwing.
      return type != null ? type.Is(typeof(T)) : false;
    }

    /// <summary>
    /// Also true when secondType is the open generic definition of type, or when type is a nullable
    /// whose underlying type is assignable to secondType.
    /// </summary>
    public static bool Is(this Type type, Type secondType)
    {
      // The target type is a  generic type (e.g. List<int>), so do a selective check
      if (type.IsConstructedGenericType)
      {
        if (secondType == type.GetGenericTypeDefinition())
        {
          return true;
        }
      }

      // The target type is the nullable vesion of the use type (e.g int? is an int)
      var nullableType = Nullable.GetUnderlyingType(type);
      if (nullableType != null && secondType.GetTypeInfo().IsAssignableFrom(nullableType.GetTypeInfo()))
      {
        return true;
      }

      // Normal comparison check
      if (secondType.GetTypeInfo().IsAssignableFrom(type.GetTypeInfo()))
      {
        return true;
      }

      return false;
    }

    public static bool IsCollectionOfType<T>(this Type collectionType)
    {
      var innerType = collectionType.GetInnerMostGenericType();
      return innerType != null && typeof(T).GetTypeInfo().IsAssignableFrom(innerType.GetTypeInfo());
    }

    /// <summary>
    /// Gives the first generic argument, or that argument's first argument when it is itself
    /// generic; for List&lt;List&lt;int&gt;&gt; the result is int. A non-generic type gives null.
    /// </summary>
    public static Type GetInnerMostGenericType(this Type collectionType)
    {
      var genericArgs = collectionType.GenericTypeArguments;
      var firstArgType = genericArgs.Length > 0 ? genericArgs[0] : null;

      if (firstArgType != null && firstArgType.IsConstructedGenericType)
      {
        var firstArgInnerArgs = firstArgType.GenericTypeArguments;
        var secondArg = genericArgs.Length > 0 ? firstArgInnerArgs[0] : null;
        return secondArg;
      }

      return firstArgType;
    }
  }
}
