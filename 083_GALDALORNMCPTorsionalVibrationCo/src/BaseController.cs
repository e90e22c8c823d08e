/*
 * Abstract base for controllers that keeps the model, view, undo/redo service and exception
 * handler a subclass passes in, and forwards exceptions to that handler when one was given.
 */
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.Exception;
using System;
using Exception = System.Exception;

namespace GALDALOR.NMCP.TorsionalVibration.Controller;
public abstract class BaseController : ITvcController
{
    protected readonly IUndoRedoService _undoRedoService;
    protected readonly INmcpExceptionHandler _exceptionHandler;

    protected BaseController(ITvcModel tvcDataModel, ITvcView view, IUndoRedoService undoRedoService, INmcpExceptionHandler exceptionHandler)
    {
        Model = tvcDataModel;
        View = view;
        _undoRedoService = undoRedoService;
        _exceptionHandler = exceptionHandler;
    }

    /// <summary>
    /// With a null handler the exception is neither forwarded nor rethrown.
    /// </summary>
    public void HandlerException(Common.Core.NmcpException ex)
    {
        if (_exceptionHandler != null)
        {
            _exceptionHandler.Handle(ex);
        }
    }

    /// <summary>
    /// Public setters let the model and view be replaced after construction.
    /// </summary>
    public ITvcModel Model { get; set; }

    public ITvcView View { get; set; }
}
