/*
 * Load card tied to one element: GetTheDoubleIntIndex pairs the inherited Llc with Elno, which
 * only this class and its subclasses can set.
 */
#region Using directives

using System;

using OBBEBEX.Sesam.SifApi.Core;

#endregion

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    [Serializable]
    public class ElementWithLoadBase : LoadCard
    {
        public ElementWithLoadBase(string name) : base(name)
        {
        }

        public int Elno { get; protected set; }

        public override ComparablePair<int> GetTheDoubleIntIndex()
        {
            return new ComparablePair<int>(Llc, Elno);
        }

    }
}
