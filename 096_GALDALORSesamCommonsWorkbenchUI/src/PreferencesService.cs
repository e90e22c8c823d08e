/*
 * Declares only option enumerations, covering number formatting, startup behaviour, multiple
 * editing, rotation mode and property view choice, with no logic or explicit values.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public enum NumberFormatOption
    {
        None,
        Customized,
    }

    public enum StartupAction
    {
        NoAction,

        NewWorkspace,

        OpenWorkspace,

        OpenRecentWorkspace
    }

    public enum MultipleEditType
    {
        EditBySelected,

        EditByGroup
    }

    public enum RotationMode
    {
        Trackball,

        Turntable
    }

    public enum PropertyViewType
    {
        PropertiesView,

        ResultsView
    }
}
