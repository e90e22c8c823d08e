/*
 * Declares the delegates used to report calculation and file lifecycle events.
 */
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
namespace GALDALOR.NMCP.Common.Win.Interop
{
    /// <summary>
    /// The four calculation delegates share one signature: the calculation plus the full path of
    /// its file.
    /// </summary>
    public delegate void CalculationOpenedEventHandler(ICalculation calc, string calcFileFullPath);
    public delegate void CalculationClosedEventHandler(ICalculation calc, string calcFileFullPath);
    public delegate void CalculationSavingEventHandler(ICalculation calc, string calcFileFullPath);
    public delegate void CalculationSavedEventHandler(ICalculation calc, string calcFileFullPath);


    /// <summary>
    /// These return an EventHandler of the matching args type instead of taking arguments, so
    /// invoking one yields a handler for the caller to use.
    /// </summary>
    public delegate EventHandler<FileOpenedEventArgs> FileOpenedEventHandler();
    public delegate EventHandler<FileClosedEventArgs> FileClosedEventHandler();
    public delegate EventHandler<FileChangedEventArgs> FileChangedEventHandler();
}
