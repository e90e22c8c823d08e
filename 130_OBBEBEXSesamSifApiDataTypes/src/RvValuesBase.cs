using System;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Abstract class for result value types
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Ires = {Ires}")]
    public abstract class RvValuesBase : Card, IWriteDataTypes
    {
        /// <inheritdoc />
        protected RvValuesBase(string name) : base(name)
        {
        }

        /// <summary>
        /// RD record reference
        /// </summary>
        [InputRef(typeof(Rdresref))]
        public int Ires { get; set; }

        /// <summary>
        /// Complex result indicator
        /// </summary>
        [InputRef(typeof(Rdresref))]
        public int Icompl { get; protected set; }

        /// <inheritdoc />
        public override double[] GetSifDataArray()
        {
            // Result records share one layout for both array forms, so subclasses need only supply
            // GetLfData and Initialize.
            return GetLfData();
        }

        /// <inheritdoc />
        public override void InitializeSif(double[] dataArray)
        {
            Initialize(dataArray);
        }
    } // Class RvValuesBase
}
