/*
 * Connects a GlobalForcesModel to its view through the shared tank base view model. It initialises
 * only when a SelectionChanged message carries a GlobalForcesModel. Its property-change and
 * refresh hooks do nothing.
 */
using System.ComponentModel;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Helpers;
using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Model;
using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Properties;

namespace GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.ViewModels
{
    /// <summary>
    /// Global Forces view model class
    /// </summary>
    class GlobalForcesViewModel : CTypeTankBaseViewModel<GlobalForcesModel>
    {
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
           
        }

        protected override void DoRefresh(string propertyName)
        {
        }

        /// <summary>
        /// Other selections are ignored. The as cast follows a successful is test, so Init never
        /// receives null.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is GlobalForcesModel)
            {
                Init(selMessage.Selected as GlobalForcesModel);
            }
        }
    }
}
