/*
 * Connects an OpeningsReinforcementsModel to its view through the shared tank base view model. It
 * initialises only when a SelectionChanged message carries that model type. Its property-change
 * and refresh overrides are left empty.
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
    /// Openings Reinforcements view model class
    /// </summary>
    class OpeningsReinforcementsViewModel : CTypeTankBaseViewModel<OpeningsReinforcementsModel>
    {
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
        }

        protected override void DoRefresh(string propertyName)
        {
        }

        /// <summary>
        /// Selections of any other model type are ignored. The as cast only runs after the is test
        /// succeeds, so Init never receives null.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is OpeningsReinforcementsModel)
            {
                Init(selMessage.Selected as OpeningsReinforcementsModel);
            }
        }
    }
}
