/*
 * Gives derived repositories one static MachineryDataModel, registered by the first constructor;
 * ResetModel unregisters it and registers a fresh context for all of them.
 */
namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository
{
    public class FunctionTreeRepoBase
    {
        protected static MachineryDataModel model;

        public FunctionTreeRepoBase()
        {
            if (model == null)
                ResetModel();
        }

        public void ResetModel()
        {
            if (model != null)
                MachineryDataModel.Unregister(model);
            model = MachineryDataModel.Register();
        }
    }
}
