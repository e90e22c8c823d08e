/*
 * Holds one extreme result: a text description, a point given by three Length coordinates, and a
 * value whose IQuantity type is chosen by the subclass. Every property is a plain get/set over its
 * field, with no checks or defaults.
 */
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    public abstract class StrengthAnalysisExtremeResult<T> 
        where T: IQuantity
    {
        private string description;
        private Length x,y,z;
        private T value;

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public Length X
        {
            get { return x; }
            set { x = value; }
        }

        public Length Y
        {
            get { return y; }
            set { y = value; }
        }

        public Length Z
        {
            get { return z; }
            set { z = value; }
        }

        public T Value
        {
            get { return value; }
            // The this qualifier is needed because the setter's implicit parameter is also named
            // value, the same as the field.
            set { this.value = value; }
        }
    }
}
