using System;

namespace GALDALOR.Commons.ModelCore
{
  /// <summary>
  /// This attribute can be applied to properties that can/should be managed from a script.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class ScriptableAttribute : System.Attribute
  {
    #region Constructors
    /// <summary>
    /// exportToScript defaults to true, so a member is exported unless a caller opts out
    /// explicitly.
    /// </summary>
    public ScriptableAttribute(bool isScriptable = true, bool exportToScript = true,
      bool persistWhenNull = false, bool isNullRestoringState = false, bool showInTextView = false, bool hideInBrowser = false,
      bool canRead = true, bool canWrite = true, bool scriptAttribute = false, bool ignoreExpression = false, bool isSettable = true,
      bool hide = false, bool transferOwnership = false)
    {
      IsScriptable = isScriptable;
      // A member can be scriptable yet still excluded from export.
      ExportableToScript = exportToScript;
    }
    #endregion

    #region Public Properties
    public bool IsScriptable { get; private set; }

    // The given member is scriptable, but we are not to export it to a script
    public bool ExportableToScript { get; private set; }
    #endregion
  }
}
