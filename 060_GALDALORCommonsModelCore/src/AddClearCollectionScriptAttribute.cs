using System;

namespace GALDALOR.Commons.ModelCore
{
  /// <summary>
  /// Add "Clear" script to the collection.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class AddClearCollectionScriptAttribute : Attribute
  {
  }
}
