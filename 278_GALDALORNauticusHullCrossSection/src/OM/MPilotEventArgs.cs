/*
 * Carries the MPilotObject items of an event, with the first item as the primary one. The
 * single-object constructor and Add skip null, and Add also skips objects already present.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.CrossSection.OM
{
    [System.Diagnostics.DebuggerStepThrough]
    public class MPilotEventArgs : EventArgs
    {
        /// <summary>
        /// Copies every entry as given, nulls and duplicates included; a null array throws.
        /// </summary>
        public MPilotEventArgs(MPilotObject[] objects)
        {
            _objects = new List<MPilotObject>(objects);
        }

        public MPilotEventArgs(MPilotObject primaryObject)
        {
            _objects = new List<MPilotObject>(1);
            if (primaryObject != null)
                _objects.Add(primaryObject);
        }

        public MPilotEventArgs()
        {
            _objects = new List<MPilotObject>();
        }

        public void Add(MPilotObject obj)
        {
            if (obj != null && !_objects.Contains(obj))
                _objects.Add(obj);
        }

        /// <summary>
        /// Builds a new array on each read, so changing the array does not affect the stored list.
        /// </summary>
        public MPilotObject[] Objects
        {
            get
            {
                return _objects.ToArray();
            }
        }

        /// <summary>
        /// Returns null when the list is empty.
        /// </summary>
        public MPilotObject PrimaryObject
        {
            get
            {
                if (_objects != null && _objects.Count > 0)
                    return _objects[0];
                else
                    return null;
            }
        }

        List<MPilotObject> _objects;
    }
}
