namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// The compartments tab of the compartment editor: entering it prepares the controller's temporary compartment
    /// table, leaving it writes the table's changes back to the compartment tables, and after leaving the controller
    /// drops the table.
    /// </summary>
    public class CompartmentsCtrl
    {
        public EditCompartmentController Controller { get; set; }

        public bool EnterTab()
        {
            return Controller.BeforeEnter();
        }

        public void LeaveTab()
        {
            Controller.UpdateOriginalTables();
        }

        public void AfterLeave()
        {
            Controller.Leave();
        }
    }
}
