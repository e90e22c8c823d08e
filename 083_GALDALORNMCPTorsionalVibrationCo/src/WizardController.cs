/*
 * Gives the wizard its own JavaScript scripting engine, built on the same model and exception
 * handler as the base controller, and exposes the wizard model to scripts under that model's
 * scriptable name. RebindModel repeats that binding later so scripts reach whatever wizard model
 * the data model holds at that time.
 */
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.Exception;

namespace GALDALOR.NMCP.TorsionalVibration.Controller
{
    public class WizardController : BaseController
    {
        private readonly ITvcModel _tvcDataModel;

        public WizardController(ITvcModel tvcDataModel, ITvcView view, IUndoRedoService undoRedoService, INmcpExceptionHandler exceptionHandler)
            : base(tvcDataModel, view, undoRedoService, exceptionHandler)
        {
            ScriptingService = new JavaScriptEngine(tvcDataModel, null, exceptionHandler);
            _tvcDataModel = tvcDataModel;

            // With a null model the engine is still created but nothing is bound.
            if (tvcDataModel != null)
            {
                ScriptingService.BindVariable(tvcDataModel.WizardModel.ScriptableName, _tvcDataModel.WizardModel);
            }
        }

        public void RebindModel()
        {
            // Same null guard as the constructor.
            if (_tvcDataModel == null)
            {
                return;
            }

            ScriptingService.BindVariable(_tvcDataModel.WizardModel.ScriptableName, _tvcDataModel.WizardModel);
        }

        public IScriptingService ScriptingService { get; private set; }
    }
}
