namespace GALDALOR.BRIX.Navigation.DS
{
    using System;

    /// <summary>
	/// Environment type of the Tool.
	/// </summary>
	/// <navigation>
	/// design.datamodel.data
	/// </navigation>
    internal enum EnvironmentEnum : int
    {
        /// <summary>
        /// Unknown, irrelevant for some types like Event, and Form
        /// </summary>
        Unknown,

        /// <summary>
        /// Windows Form
        /// </summary>
        Win,

        /// <summary>
        /// Web Page
        /// </summary>
        IIS
    }

	/// <summary>
	/// Type of Tool.
	/// </summary>
	/// <navigation>
	/// design.other.swdetails
	/// </navigation>
    internal enum ToolTypeEnum : int
    {
        /// <summary>
        /// Irrelevant for most types.
        /// </summary>
        Unknown,

        /// <summary>
        /// WinForms modeless control (formebaserte).
        /// </summary>
        ModelessControl,

        /// <summary>
        /// WinForms modeless form (nettleserbaserte).
        /// </summary>
        ModelessForm,

        /// <summary>
        /// WinForms modal control (vinduspregede).
        /// </summary>
        ModalControl,
        
        /// <summary>
        /// WinForms modal form (dialoger og wizarder).
        /// </summary>
        ModalForm
    }

	/// <summary>
	/// Target of Tool execution.
	/// </summary>
	/// <navigation>
	/// design.other.swdetails
	/// </navigation>
    internal enum TargetEnum : int
    {
        /// <summary>
        /// Unknown, irrelevant for some cases like dialog and events.
        /// </summary>
        Unknown,

        /// <summary>
        /// tool
        /// </summary>
        ToolArea,

        /// <summary>
        /// controller
        /// </summary>
        ControlArea,

        /// <summary>
        /// controller fullscreen area
        /// </summary>
        TopWindow,

        /// <summary>
        /// standalone screen
        /// </summary>
        NewWindow,
    }

	/// <summary>
	/// Type of No Access Action.
	/// </summary>
	/// <navigation>
	/// design.other.swdetails
	/// </navigation>
    internal enum NoAccessActionEnum : int
    {
        /// <summary>
        /// Tool is visible but disabled.
        /// </summary>
        Disabled,

        /// <summary>
        /// Tool should be invisible.
        /// </summary>
        Hidden,
        
        /// <summary>
        /// The preset text should be shown in a dialog, typically indicating why the tool is disabled.
        /// </summary>
        ShowInfo
    }

	/// <summary>
	/// Type of Offline Action.
	/// </summary>
	/// <navigation>
	/// design.other.swdetails
	/// </navigation>
    internal enum OfflineActionEnum : int
    {
        /// <summary>
        /// Tool is available in offline mode.
        /// </summary>
        Available,

        /// <summary>
        /// Tool is visible but disabled in offline mode.
        /// </summary>
        Disabled,

        /// <summary>
        /// Tool should be hidden in offline mode.
        /// </summary>
        Hidden
    }

	/// <summary>
	/// State for state enabled things like Tool Privilege.
	/// </summary>
	/// <navigation>
	/// design.other.swdetails
	/// </navigation>
    internal enum StateEnum : int
    {
        /// <summary>
        /// Not in use.
        /// </summary>
        Unused,

        /// <summary>
        /// Is in use.
        /// </summary>
        Active
    }
}
