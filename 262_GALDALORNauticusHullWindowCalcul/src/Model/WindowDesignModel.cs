using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.WindowsCalculationsPlugin.Model;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model
{
  /// <summary>
  /// The Model class for WindowDesignModel, used to store data about calculation
  /// rules for windows
  /// </summary>
  public class WindowDesignModel : WindowBaseModel
  {
    /// <summary>
    /// Model built from shared window data, handed to the base model.
    /// </summary>
    public WindowDesignModel(WindowData WindowData)
      : base(WindowData)
    {
    }

    public WindowDesignModel(CompositeConcept parent, string name)
      : base(parent, name)
    {
    }
    /// <summary>
    /// Always enabled.
    /// </summary>
    public override bool IsEnabled()
    {
      return true;
    }
  }
}
