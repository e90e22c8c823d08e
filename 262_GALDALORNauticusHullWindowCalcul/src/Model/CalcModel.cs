using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.WindowsCalculationsPlugin.Model;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model
{
    /// <summary>
    /// The Model class for CalcModel, used to store data about calculation
    /// rules
    /// </summary>
    public class CalcModel : WindowBaseModel
    {
        /// <summary>
        /// Shares the base window data, which is handed on unchanged.
        /// </summary>
        public CalcModel(WindowData WindowData)
          : base(WindowData)
        {
        }

        public CalcModel(CompositeConcept parent, string name)
          : base(parent, name)
        {
        }
        /// <summary>
        /// Always enabled, with no condition on the data.
        /// </summary>
        public override bool IsEnabled()
        {
            return true;
        }
    }
}
