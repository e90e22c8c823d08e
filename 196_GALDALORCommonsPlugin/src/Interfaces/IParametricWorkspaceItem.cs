/*
 * Declares a parameter-driven workspace item: update from parameters, de- and re-parameterize, and
 * check sync.
 */
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IParametricWorkspaceItem : IWorkspaceItem, IRelationalObject
    {
        void UpdateFromParameters();

        void DeParameterize();

        void ReParameterize();

        bool IsInSyncWithParameterValues();
    }
}
