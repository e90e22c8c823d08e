/*
 * Base model for window calculation concepts that carries a WindowData reference, so report and
 * view code can work on the same data. The reference comes from the first constructor or from the
 * property; the parent-and-name constructor leaves it null.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.WindowsCalculationsPlugin.Model
{
    public class WindowBaseModel : GALDALOR.Commons.GenericDataControl.GenericBaseModel.GenericBaseModel
    {
        /*
		 * Description:
		 * Adding a WindowData property to every WindowModel allows for data handling between the report and the view. 
		 * 
		 */
        public static bool DebugAllTreeEntriesOn = false;

        private GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model.WindowData _windowData;

        public GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model.WindowData WindowData
        {

            get { return _windowData; }
            set
            {
                _windowData = value;
            }
        }

        public WindowBaseModel(GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model.WindowData WindowData)
        {
            _windowData = WindowData;
        }

        public WindowBaseModel(CompositeConcept parent, string name) : base(parent, name) { }

        /// <summary>
        /// Returns the static debug flag, false by default and shared by all instances, unless a
        /// subclass overrides this.
        /// </summary>
        public virtual bool IsEnabled()
        {
            return DebugAllTreeEntriesOn;
        }
    }
}
