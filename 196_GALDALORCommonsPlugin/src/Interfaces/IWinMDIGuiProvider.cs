/*
 * Declares the controls a plugin supplies to the GUI: ribbon, main view and edit view. It also
 * lists property tabs, output pane tabs, and control entries for properties, the edit view and
 * options.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IWinMDIGuiProvider
    {
        IUserControl RibbonControl { get; }
        IUserControl MainView { get; }

        IList<IUserControl> PropertyTabs { get; }
        IList<IControlEntry> PropertyControlEntries { get; }

        IUserControl EditView { get; }
        IList<IControlEntry> EditViewEntries { get; }

        IList<IUserControl> OutputPaneTabs { get; }

        IList<IControlEntry> OptionsControlEntries { get; }
    }
}
