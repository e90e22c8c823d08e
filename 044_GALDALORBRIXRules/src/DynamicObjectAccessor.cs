/*
 * Reads and writes named properties on an object chosen at run time through reflection, capturing
 * its runtime type once when constructed. Each accessor first tries the public property's get or
 * set method and falls back to Type.InvokeMember when no such property or accessor is found.
 */
using System;
using System.Reflection;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Provides simple accessor to a dynamic object. Provides get and set
    /// property value methods, which in turn rely on the object being proper.
    /// </summary>
    /// 
    public class DynamicObjectAccessor
    {
        private object _o;
        private Type _t;

        /// <summary>
        /// o must be non-null, because GetType is called on it immediately.
        /// </summary>
        public DynamicObjectAccessor(object o)
        {
            _o = o;
            _t = o.GetType();
        }

        public T GetPropertyValue<T>(string propName)
        {
            PropertyInfo pinfo = _t.GetProperty(propName);
            if (pinfo != null)
            {
                MethodInfo minfo = pinfo.GetGetMethod();
                if (minfo != null)
                {
                    // The cast to T is an unboxing or reference conversion, so a mismatched T
                    // throws InvalidCastException.
                    return (T)minfo.Invoke(_o, null);
                }
            }

            T target;
            target = (T)_t.InvokeMember(propName, BindingFlags.GetProperty, null, _o, null); 

            return target;
        }

        public void SetPropertyValue<T>(string propName, T value)
        {
            PropertyInfo pinfo = _t.GetProperty(propName);
            if (pinfo != null)
            {
                MethodInfo minfo = pinfo.GetSetMethod();
                if (minfo != null)
                {
                    minfo.Invoke(_o, new object[] { value });
                    return;
                }
            }

            _t.InvokeMember(propName, BindingFlags.SetProperty, null, _o, new object[] { value });
        }
    }
}
