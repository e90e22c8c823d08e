using OBBEBEX.Sesam.Sif.FiniteElement.NumInt;
using OBBEBEX.Sesam.Sif.FiniteElement.Data;
using OBBEBEX.Sesam.Sif.FiniteElement.Base;
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using IndexType = System.Int32;

    /// <summary>
    /// Base class
    /// </summary>
    public abstract class StressComputerBase
    {
        #region Construction

        /// <summary>
        /// ctor
        /// </summary>
        protected StressComputerBase()
        {
        }
        #endregion
    }
}
