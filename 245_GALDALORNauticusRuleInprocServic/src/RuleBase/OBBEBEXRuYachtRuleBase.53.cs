using System.Dynamic;
using GALDALOR.Common.MessageLog.ExtensionMethod;
using GALDALOR.Nauticus.Commons.PluginContainer.Provider;
using GALDALOR.Nauticus.FrameTablePlugin;
using GALDALOR.Nauticus.GirdersAndBulkheadsPlugin;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.InProcService;
using GALDALOR.Nauticus.Hull.CsisCompWinControlsNEO;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Windows;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.WordContentControlService.Word;
using GALDALOR.Nauticus.RuleInprocService.TaskModel;
using GALDALOR.Nauticus.RuleResultPlugin;
using GALDALOR.Nauticus.ShipDataPlugin;
using GALDALOR.Nauticus.TransverseBulkheadPlugin;
using GALDALOR.ShipRules.BarentsXML;
using GALDALOR.ShipRules.BarentsXML.INA_Data_Model;
using GALDALOR.ShipRules.ContentSelectionLibrary;
using GALDALOR.ShipRules.CsisToolkit;
using GALDALOR.ShipRules.Fe;
using GALDALOR.ShipRules.PanelCalcComponent;
using GALDALOR.ShipRules.RuleCalcOutputQtWindow;
using GALDALOR.ShipRules.RuleTables;
using GALDALOR.Commons.MessageHandler;

using GALDALOR.Nauticus.Hull.CrossSectionComponent;
using GALDALOR.Nauticus.CrossSectionPlugin;
using GALDALOR.Nauticus.CrossSectionPlugin.Windows;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {


    }
}
