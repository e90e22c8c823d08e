/*
 * Supplies the context menu items to show for a given sender.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System.Collections.Generic;

    public interface IContextMenuProvider
    {
        IEnumerable<IMenuItem> GetContextMenuItems(object sender);
    }
}
