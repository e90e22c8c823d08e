/*
 * Wraps a Function as a leaf space. The base box comes from the function's bounding box, and the
 * function's type name is read once at construction for later type matches.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// A compartment space, backed by the function it represents.
    /// </summary>
    public class Compartment : AbstractSpace
    {
        #region Attributes
        private Function function;
        private string type;

        #endregion

        #region Constructors
        public Compartment(Function function, DimensionSequence sequence)
            : base(function.BoundingBox, sequence)
        {
            this.function = function;
            type = function.Type.Name;
        }

        #endregion

        #region Properties
        public Function Function
        {
            get { return function; }
        }

        public string Number
        {
            get { return function.Number; }
            // Writes through to the function, so renumbering a compartment changes its Function.
            set { function.Number = value; }
        }

        #endregion

        #region Methods
        public override bool HasType(string type)
        {
            // Exact, case-sensitive match against the type name read at construction.
            if (this.type == type)
                return true;

            return false;
        }

        public override void FindCompartmentsOfType(System.Collections.ArrayList compartmentstonumber, string type)
        {
            if (HasType(type))
            {
                compartmentstonumber.Add(this);
            }
        }

        public override int NumberOfSubCompartments(ref int i)
        {
            // A leaf adds one to the running count, so passing the same counter through every
            // space totals the leaves.
            i = i + 1;
            return i;
        }
        #endregion
    }
}
