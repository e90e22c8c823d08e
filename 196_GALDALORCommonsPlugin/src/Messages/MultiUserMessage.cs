namespace GALDALOR.Commons.Plugin.Messages
{
    using System.Collections.Generic;

    using GALDALOR.Commons.Plugin.Interfaces;

    /// <summary>
    /// Carries a group of workspace items and whether that multi-user group starts or ends.
    /// </summary>
    public class MultiUserMessage
    {
        public List<IWorkspaceItem> ItemGroup { get; set; }

        public EnumMultiUserAction Action { get; set; }
    }
}
