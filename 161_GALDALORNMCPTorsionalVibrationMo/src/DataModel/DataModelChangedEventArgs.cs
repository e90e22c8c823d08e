namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The data model changed event args.
    /// </summary>
    public class DataModelChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the changed objects; what each constructor does with its argument decides whether
        /// the list is a copy.
        /// </summary>
        private readonly IList<TvcObject> _changedObjects;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataModelChangedEventArgs"/> class.
        /// </summary>
        /// <param name="element">The element.</param>
        public DataModelChangedEventArgs(TvcObject element)
        {
            // A single element is wrapped in a new one-item list; null is stored as a null entry.
            _changedObjects = new List<TvcObject> { element };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataModelChangedEventArgs"/> class.
        /// </summary>
        /// <param name="listElement">The list of elements.</param>
        public DataModelChangedEventArgs(IEnumerable<Element> listElement)
        {
            // The enumerable is copied into a new list, so later changes to the source do not show
            // here.
            _changedObjects = new List<TvcObject>();
            foreach (Element item in listElement)
            {
                _changedObjects.Add(item);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataModelChangedEventArgs"/> class.
        /// </summary>
        /// <param name="listObject">The list of objects.</param>
        public DataModelChangedEventArgs(IList<TvcObject> listObject)
        {
            // This list is stored by reference, so changes the caller makes later are visible to
            // handlers.
            _changedObjects = listObject;
        }

        /// <summary>
        /// Gets or sets the ChangedObjects.
        /// </summary>
        public IList<TvcObject> ChangedObjects
        {
            get
            {
                return _changedObjects;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether force referesh is needed.
        /// </summary>
        public bool ForceReferesh { get; set; }
    }
}
