using System.ComponentModel;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    /// <summary>
    /// What is about to be done with the current calculation when its stored state is checked; the description names it in
    /// the messages ("Could not copy").
    /// </summary>
    public enum CalculationOperationType
    {
        [Description("Open")] Open,
        [Description("Edit")] Edit,
        [Description("Delete")] Delete,
        [Description("Copy")] DragTo,
        [Description("Show history")] History,
        [Description("Export")] Export,
        [Description("Email to support")] EmailToSupport
    }
}
