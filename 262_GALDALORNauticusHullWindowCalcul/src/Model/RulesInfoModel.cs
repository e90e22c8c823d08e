/*
 * RulesInfoModel is a window model that adds nothing of its own. Each constructor hands its
 * arguments straight to the WindowBaseModel base class, either a WindowData instance or a parent
 * concept with a name.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.WindowsCalculationsPlugin.Model;

using System.Xml.Serialization;
using System.Windows;


using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Services;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model
{
    public class RulesInfoModel : WindowBaseModel
    {
        /// <summary>
        /// Wraps existing rules data. The parent-and-name constructor below is the other way to
        /// create one.
        /// </summary>
        public RulesInfoModel(WindowData RulesData) : base(RulesData)
        {
            
        }

        public RulesInfoModel(CompositeConcept parent, string name) : base(parent, name)
        {
            
        }
    }
}
