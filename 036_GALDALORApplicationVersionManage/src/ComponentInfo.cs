namespace GALDALOR.ApplicationVersionManager.Core
{
    /// <summary>
    /// Used as a model to store application component.
    /// </summary>
    public class ComponentInfo
    {
        /// <summary>
        ///   Name of the component.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        ///   Suggested relative path of the component.
        ///   In installation folder
        /// </summary>
        public string SuggestedRelativePath
        {
            get { return _suggestedRelativePath; }
            set { _suggestedRelativePath = value; }
        }
        
        /// <summary>
        /// Fields start empty rather than null, so a component built without either property set
        /// still reads back as an empty string.
        /// </summary>
        private string _name = string.Empty;
        private string _suggestedRelativePath = string.Empty;
    }
}
