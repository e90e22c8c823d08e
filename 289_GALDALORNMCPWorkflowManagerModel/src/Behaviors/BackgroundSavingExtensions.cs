namespace GALDALOR.NMCP.WorkflowManager.Models.Behaviors
{
    /// <summary>
    /// The short save of a changed calculation that the data converters call: it is saved as an edit.
    /// </summary>
    public static class BackgroundSavingExtensions
    {
        public static void Save(this IBackgroundSaving saving, string logmessage, ICalculation calculation)
        {
            saving.Save(logmessage, calculation, SavingType.Edit);
        }
    }
}
