using System;
using System.Data;

namespace GALDALOR.Nauticus.Hull.FileHandler.Win
{
    /// <summary>
    ///Input structure for the function:
    ///<see cref="FileAcess.SubmitFiles"/>
    /// </summary>
    internal struct SubmitInput
    {
        /// <summary>
        /// Array of file names with a path (Full Name)
        /// </summary>
        public string[] files;

        /// <summary>
        /// Root (Local Folder) of the file repository where the folder structure will be mirrored on the database.
        /// Note that this may collide with other repositories where you are using the same database.
        /// </summary>
        public string localRoot;

        /// <summary>
        /// File type name
        /// Returned by the function:
        /// <see cref="FileAcess.GetFileTypeNames"/>
        /// </summary>
        public string fileType;

        /// <summary>
        /// Submit a comment to describe the file in more detail. (can be an empty string)
        /// </summary>
        public string comment;

        /// <summary>
        /// Keep files open for editing
        /// </summary>
        public bool keepOpenForEdit;
    }

    /// <summary>
    /// Ouput structure for the function:
    /// <see cref="FileAcess.SubmitFiles"/>
    /// </summary>
    public struct SubmitResult
    {
        /// <summary>
        /// DataSet with the database content.
        /// </summary>
        public DBFilesDS DataSet;
        /// <summary>
        /// If there has been any errors, here they will be found
        /// </summary>
        public string[] Errors;
    }
}
