/*
 * Carries the object a script just constructed to NewInstanceCreated subscribers.
 */
using System;

namespace GALDALOR.Commons.ObservableModel.Scripting
{
    public class NewInstanceCreatedEventArgs : EventArgs
    {
        public NewInstanceCreatedEventArgs(object instance)
        {
            Instance = instance;
        }

        public object Instance { get; private set; }
    }
}
