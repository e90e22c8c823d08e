using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.WindowsCalculationsPlugin.Model;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model
{
    /// <summary>
    /// The Model class for ExampleModel, used to store data about test calculation
    /// of all the values
    /// </summary>
    public class ExampleModel : WindowBaseModel
    {
        /// <summary>
        /// Takes the same window data as the other models, passed straight to the base.
        /// </summary>
        public ExampleModel(WindowData WindowData)
          : base(WindowData)
        {
        }

        public ExampleModel(CompositeConcept parent, string name)
          : base(parent, name)
        {
        }
        /// <summary>
        /// Always enabled for every window.
        /// </summary>
        public override bool IsEnabled()
        {
            return true;
        }
    }
}
