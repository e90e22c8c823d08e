namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    /// <summary>
    /// Scope constants - constants part of Scope model.
    /// </summary>
    public struct ScopeConstants
    {
        /// <summary>
        /// Scope Key.
        /// </summary>
        public const string Scope = "Scope";

        /// <summary>
        /// ScopeResponsible Key
        /// </summary>
        public const string ScopeResponsible = "ScopeResponsible";


    }

}
