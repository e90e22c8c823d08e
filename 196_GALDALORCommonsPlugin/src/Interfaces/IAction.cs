namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// Denote an action that knows how to evaluate if it can be done and performs that action
    /// </summary>
    public interface IAction
    {
        /// <summary>
        /// Call this before Execute to check that the action can be performed.
        /// </summary>
        bool CanExecute();

        /// <summary>
        /// Perform the action
        /// </summary>
        void Execute();
    }
}
