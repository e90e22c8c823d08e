namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using System;

    /// <summary>
    /// The Element Index Changed Event Args.
    /// </summary>
    public class ObjectIndexChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectIndexChangedEventArgs"/> class.
        /// </summary>
        /// <param name="oldScriptName">The old script name.</param>
        /// <param name="newScriptName">The new script name.</param>
        /// <param name="oldIdx">The old Index.</param>
        /// <param name="idx">The new Index.</param>
        /// <param name="obj">The target Element.</param>
        public ObjectIndexChangedEventArgs(string oldScriptName, string newScriptName, int oldIdx, int idx, TvcObject obj)
        {
            // The argument order differs from the property order: oldIdx is the third parameter
            // and idx the fourth.
            OldScriptName = oldScriptName;
            NewScriptName = newScriptName;
            Index = idx;
            Object = obj;
            OldIndex = oldIdx;
        }

        /// <summary>
        /// Gets or sets the old name.
        /// </summary>
        public string OldScriptName { get; set; }

        /// <summary>
        /// Gets or sets the new name.
        /// </summary>
        public string NewScriptName { get; set; }

        /// <summary>
        /// Gets or sets the old Index.
        /// </summary>
        public int OldIndex { get; set; }

        /// <summary>
        /// Gets or sets the new Index.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the target object.
        /// </summary>
        public TvcObject Object { get; set; }
    }
}
