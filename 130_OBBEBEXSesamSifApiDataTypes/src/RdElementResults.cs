/*
 * Abstract base for element result definition cards holding a definition number and a component
 * count; SIF output and input reuse the LF array methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Idresult = {Idresult}   NumStrCmp = {NumStrCmp}")]
    public abstract class RdElementResults : Card
    {
        protected RdElementResults(string name)
            : base(name)
        {
        }

        [InputRef(typeof(RvElementResults))]
        public int CmpDefNum { get; set; }

        public int NumStrCmp { get; set; }

        /// <summary>
        ///     Get an array with data to write to an SIF file.
        /// </summary>
        public override double[] GetSifDataArray()
        {
            return GetLfData();
        }

        /// <summary>
        /// Widens each float to double and passes the array to the double-based Initialize that
        /// subclasses override.
        /// </summary>
        public virtual void Initialize(List<float> dataArray)
        {
            Initialize(dataArray.Select(i => (double)i).ToArray());
        }

        public override void InitializeSif(double[] dataArray)
        {
            Initialize(dataArray);
        }
    }
}
