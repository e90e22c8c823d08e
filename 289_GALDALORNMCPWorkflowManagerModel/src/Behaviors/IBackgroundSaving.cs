namespace GALDALOR.NMCP.WorkflowManager.Models.Behaviors
{
    /// <summary>
    /// Provides saving to DB capabilities with notification to the various parts of the framework of the saving progress
    /// </summary>
    public interface IBackgroundSaving
    {
        /// <summary>
        /// Called once a save has reached the database.
        /// </summary>
        System.Action CallBack { get; set; }

        /// <summary>
        /// Save an object in the background.
        /// </summary>
        /// <param name="logmessage">The log message sent to the server.</param>
        void Save(string logmessage);

        /// <summary>
        /// Save an calculation object in the background.
        /// </summary>
        /// <param name="logmessage">The log message sent to the server.</param>
        /// <param name="calculation">The calculation to be saved.</param>
        /// <param name="savingType">Type of save to be done.</param>
        void Save(string logmessage, ICalculation calculation, SavingType savingType);

        /// <summary>
        /// Save an attachment object in the background.
        /// </summary>
        /// <param name="logmessage">The log message sent to the server.</param>
        /// <param name="attachment">The attachment to be saved.</param>
        void Save(string logmessage, IAttachment attachment);

        /// <summary>
        /// Save an project object in the background.
        /// </summary>
        /// <param name="logmessage">The log message sent to the server.</param>
        /// <param name="project">The project to be saved.</param>
        /// <param name="savingType">Type of save to be done.</param>
        void Save(string logmessage, ILightProjectProxy project, SavingType savingType);

        /// <summary>
        /// Save an tree object in the background.
        /// </summary>
        /// <param name="logmessage">The log message sent to the server.</param>
        /// <param name="treeObject">The tree object the action concern.</param>
        ///<param name="drawing">The drawing to be saved.</param>
        ///<param name="savingType">The saving type, Save, Delete, Edit.</param>
        void Save(string logmessage, ITreeObject treeObject, IDrawing drawing, SavingType savingType);

        /// <summary>
        /// Save an ICalculationTool object in the background.
        /// </summary>
        /// <param name="logmessage">The log message sent to the server.</param>
        /// <param name="tool">The ICalculationTool to be saved.</param>
        /// <param name="savingType">Type of save to be done.</param>
        void Save(string logmessage, ICalculationTool tool, SavingType savingType);

        /// <summary>
        /// Saves a tool file, such as an excitation file, in the background using the given saving
        /// type.
        /// </summary>
        void Save(string logmessage, IToolFile excitation, SavingType savingType);
    }

    /// <summary>
    /// Add, Edit and Delete decide what each Save overload does with its object; the overloads
    /// without this parameter take no saving type.
    /// </summary>
    public enum SavingType { Add, Edit, Delete, PartialBoth }
}
