namespace GALDALOR.Sesam.Commons.ConceptCore
{
  #region Using directives

  using System;

  #endregion

  /// <summary>
  /// Class representing a concept index attribute.
  /// </summary>
  public class ConceptIndexAttribute : Attribute
  {
    #region Constructors

    public ConceptIndexAttribute(int index)
    {
      Index = index;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Index.
    /// </summary>
    public int Index { get; set; }

    #endregion

    #region Public Functions

    /// <summary>
    /// Get selected index of 'Index'.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <returns>Index value</returns>
    public static int GetIndex(Type type)
    {
      // Passing false skips base classes, so a derived type must carry its own attribute. The
      // attribute has no AttributeUsage, so it allows only one instance per type.
      var indices = type.GetCustomAttributes(typeof(ConceptIndexAttribute), false);
      // A type without the attribute gets 0, which matches an explicit index of 0.
      return indices.Length > 0 ? ((ConceptIndexAttribute)indices[0]).Index : 0;
    } 

    #endregion
  }
}
