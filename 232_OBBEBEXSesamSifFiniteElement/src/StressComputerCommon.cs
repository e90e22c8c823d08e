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
    /// StressComputerCommon: contains all common computations that does not depend on element type.
    /// </summary>
    public class StressComputerCommon : StressComputerBase
    {
        #region Construction
        /// <summary>
        /// ctor
        /// </summary>
        public StressComputerCommon()
        {
        }
        #endregion
    }
}
