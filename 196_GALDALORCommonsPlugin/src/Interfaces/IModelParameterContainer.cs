/*
 * Declares a workspace item that returns its global model parameters as a list.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IModelParameterContainer : IWorkspaceItem
    {
        List<IModelParameter> GetGlobalModelParameters();
    }
}
