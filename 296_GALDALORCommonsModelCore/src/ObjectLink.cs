/*
 * Pairs display text with a getter that yields the linked object when called. ToString returns the
 * text, so lists of links show it.
 */
using System;

namespace GALDALOR.Commons.ModelCore
{
    public class ObjectLink : IObjectLink
    {
        public ObjectLink(string text, Func<object> o)
        {
            GetObject = o;
            Text = text;
        }

        public ObjectLink(string text, object o)
        {
            // The fixed object is wrapped in a closure, so callers always go through GetObject
            // whichever constructor was used.
            GetObject = () => { return o; };
            Text = text;
        }

        public string Text { get; set; }
        public Func<object> GetObject { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

    public interface IObjectLink
    {
        string Text { get; }
        Func<object> GetObject { get; }
    }
}
