namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    /// <summary>
    /// Enumeration of the different types of nodes available
    /// </summary>
    public enum TreeNodeCategory
    {
        /// <summary>
        /// NotSet is the zero default a category field holds until assigned; Undefined is a value
        /// that has been set on purpose.
        /// </summary>
        NotSet = 0,
        Undefined = 1,
        OcxImport = 2,
        ResourceImport = 3,
        Information = 4,
        Warning = 5,
        Error = 6,
        Plate = 7,
        Stiffener = 8,
        Cutout = 9,
        Compartment = 10,
        Geometry = 11,
        Limit = 12
    }
}
