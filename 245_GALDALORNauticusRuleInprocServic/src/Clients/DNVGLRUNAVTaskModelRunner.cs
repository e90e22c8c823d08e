using Weldetec.Core;
using Weldetec.TaskExecution;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore.Uuids;
using OBBEBEX.Sigma.ModelCore.Values;
using GALDALOR.Commons.PluginInterfaces;
using GALDALOR.Commons.PluginService;
using GALDALOR.Common.MessageHandler;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.UI.Messages.ProgressFeedback;
using GALDALOR.Nauticus.CrossSectionPlugin.Basis;
using GALDALOR.Nauticus.FrameTablePlugin.Basis.Definitions;
using GALDALOR.Nauticus.GirdersAndBulkheadsPlugin.ApplicationCore.Basis.Definitions;
using GALDALOR.Nauticus.Hull.CommonModels.Compartments2;
using GALDALOR.Nauticus.Hull.Csis.CommonServices.Documentation;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.HullModel;
using GALDALOR.Nauticus.Hull.PrescriptiveCalculationComponent.Common;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.ShipDataPlugin.Data;
using GALDALOR.Nauticus.TransverseBulkheadPlugin.ApplicationCore.Basis.Definitions;
using GALDALOR.ShipRules.RuleServiceLibrary.Panel;
using GALDALOR.ShipRules.RuleServiceLibrary.Rules;
using GALDALOR.Nauticus.Hull.WordContentControlReport;
using GALDALOR.Nauticus.Hull.WordContentControlReport.Plugins.RuleReport;
using GALDALOR.BRIX.Rules.Tasks.Panels.FlatPlates.Reports;
using GALDALOR.BRIX.Rules.Tasks.Girders;
using GALDALOR.BRIX.Rules.Tasks.Frames.Reports;
using GALDALOR.BRIX.ModelsAndTasks;
using GALDALOR.BRIX.ModelsAndTasks.Panel;
using GALDALOR.BRIX.ModelsAndTasks.Plate;
using GALDALOR.Nauticus.Commons.PresentationCore.UI.Models.ValueViewModel.VeiwForCommands;
using GALDALOR.Nauticus.Hull.CommonModels.Sigma.Structures;
using GALDALOR.Nauticus.Hull.CommonModels.Sigma.Structures.Core;
using GALDALOR.Nauticus.Hull.CommonModels.Sigma.Structures.ComplexStructures;
using GALDALOR.Nauticus.Hull.CommonModels.Sigma.Structures.FlatPlates;
using GALDALOR.Nauticus.Hull.CommonModels.Sigma.Structures.Stiffeners;
using GALDALOR.Nauticus.Hull.CommonModels.Sigma.Structures.FaceStiffeners;
using GALDALOR.Nauticus.Hull.CommonModels.Sigma.Structures.FlatPlateStiffeners.Bulkheads;
using GALDALOR.Nauticus.Hull.CommonModels.TriangulatedShellSpace;

/// <summary>
/// OBBEBEX RuNaval Rule calculation part
/// </summary>
namespace GALDALOR.Nauticus.RuleInprocService.Clients
{
    /// <summary>
    /// task activity class to run Task Model
    /// </summary>
    public static class DNVGLRUNAVTaskModelRunner
    {
        /// <summary>
        /// Check if the public RuNaval Client is isn't initialized
        /// </summary>
        public static bool IsRuNavalClientNotInitialized { get { return (RuNavalRuleClient == null); } }

        /// <summary>
        /// RuNaval Rule Client for getting data from Client
        /// </summary>
        public static DNVGRRuleServiceClient RuNavalRuleClient { get; set; }

        

    }
}
