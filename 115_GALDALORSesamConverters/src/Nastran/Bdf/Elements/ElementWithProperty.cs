/*
 * Adds Pid and Mcid to the node-holding element base, lets an IIdTransformer replace Pid in place,
 * and offers a generic cast helper.
 */
using GALDALOR.Sesam.Converters.Common.CardModel;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements
{
    public abstract class ElementWithProperty : Element, IElementWithPropertyCard
    {
        protected ElementWithProperty(int[] nodes)
            : base(nodes)
        {
        }

        public void TransformPropertyId(IIdTransformer transformer)
        {
            Pid = transformer.GetId(Pid);
        }

        /// <summary>
        /// Returns value when it already is T and default(T) for null; anything else goes through
        /// an explicit cast, which throws InvalidCastException for, say, a boxed long with T = int.
        /// </summary>
        public T CastOrDefault<T>(object value) 
        {
            if (value is T tValue)
            {
                return tValue;
            }
            if (value == null)
            {
                return default(T);
            }
            return (T)value;
        }

        public virtual int Pid { get; set; }
        public virtual int Mcid { get; set; }
    }
}
