/*
 * Inspects and clears the delegates behind an event by reading, through reflection, a field with
 * the same name as the event. This only works when the object's runtime type declares such a field
 * holding a Delegate. Reflection errors are swallowed, so a missing field counts as having no
 * handlers.
 */
using System;
using System.Reflection;

namespace GALDALOR.NMCP.Common.Core
{
    public static class EventHelper
    {
        public static void RemoveBindingEventHandlers<T>(this T host, string EventName)
        {
            try
            {
                var delegates = GetEventHandlers(host, EventName);
                if (delegates == null || delegates.Length == 0)
                {
                    return;
                }

                foreach (Delegate d in delegates)
                {
                    // The event is looked up on typeof(T), not the runtime type, so T must expose
                    // a public event with this name. Otherwise GetEvent returns null and the
                    // exception is swallowed.
                    typeof(T).GetEvent(EventName).RemoveEventHandler(host, d);
                }
            }
            catch
            {
            }
        }

        public static bool HasEventHandlers<T>(this T host, string EventName)
        {
            // False both when no matching field exists and when the field is null because no
            // handler is attached.
            return GetEventHandlers(host, EventName) != null;
        }
        public static int EventHandlersCount<T>(this T host, string EventName)
        {
            var delegates = GetEventHandlers(host, EventName);
            if (delegates == null)
            {
                return 0;
            }
            return delegates.Length;
        }


        private static Delegate[] GetEventHandlers(object obj, string eventName)
        {
            try
            {
                // GetField searches only the runtime type's own private fields, so a backing field
                // declared privately in a base class is not found and null is returned.
                var field = obj.GetType().GetField(eventName, BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field == null)
                {
                    return null;
                }

                var eventDelegate = field.GetValue(obj) as Delegate;
                return eventDelegate?.GetInvocationList();
            }
            catch
            {
                return null;
            }
        }
    }
}
