/*
 * Marks a property or field with the names of the properties it depends on; the attribute may be
 * repeated, and the single-name constructor wraps its name in an array.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.ModelCore
{
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
  public sealed class DependsOnAttribute : System.Attribute
  {
    public DependsOnAttribute(string property)
    {
      Properties = new string[] { property };
    }

    public DependsOnAttribute(params string[] properties)
    {
      Properties = properties;
    }

    public IEnumerable<string> Properties { get; private set; }
  }
}
