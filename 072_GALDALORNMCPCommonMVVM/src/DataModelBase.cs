/*
 * Works out whether a model has unsaved changes by combining its own flag with the IsDirty flags
 * of the objects returned by Children. Clearing the flag also clears it on every non-null child.
 */
namespace GALDALOR.NMCP.Common.MVVM
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// DataModelBase.
    /// </summary>
    public class DataModelBase : NotifyPropertyChangedBase
    {
        /// <summary>
        /// IsDirty flag.
        /// </summary>
        private bool _isDirty;

        /// <summary>
        /// Gets the child list that used to provide filters.
        /// </summary>
        public virtual IList<NotifyPropertyChangedBase> Children
        {
            get
            {
                // The base returns a new empty list on each read, so a plain DataModelBase is
                // dirty only through its own flag.
                return new List<NotifyPropertyChangedBase>();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is dirty.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // A true own flag wins. Otherwise the result is true only if some non-null child
                // is dirty, so an empty list gives false.
                if (_isDirty)
                {
                    return _isDirty;
                }

                var result = false;

                if (this.Children != null)
                {
                    if (this.Children.Where(child => child != null).Any(child => child.IsDirty))
                    {
                        result = true;
                    }
                }

                return result;
            }

            set
            {
                // Setting true marks only this object and leaves the children untouched.
                if (!value && Children != null)
                {
                    foreach (var child in Children)
                    {
                        if (child != null)
                        {
                            child.IsDirty = false;
                        }
                    }
                }

                this._isDirty = value;
            }
        }
    }
}
