/*
 * Abstract element-load base that adds the Complx, Intno, Layer, Lotyp and Ndof values and the
 * Iload and Rload arrays, all settable only by subclasses; no reading or writing logic lives here.
 */
using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    [Serializable]
    public abstract class PressureAndLineLoadBase : ElementWithLoadBase
    {
        protected PressureAndLineLoadBase(string name)
            : base(name)
        {
        }

        public int Complx { get; protected set; }

        public double[] Iload { get; protected set; }

        public int Intno { get; protected set; }

        public int Layer { get; protected set; }

        public int Lotyp { get; protected set; }

        public int Ndof { get; protected set; }

        public double[] Rload { get; protected set; }
    }
}
