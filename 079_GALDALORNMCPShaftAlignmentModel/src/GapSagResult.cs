using System;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    using System.Collections.Generic;

    using GALDALOR.NMCP.Common.Core;

    /// <summary>
    /// The gap sag result.
    /// </summary>
    public class GapSagResult : ICloneable
    {
        #region Properties

        /// <summary>
        /// Gets Positions.
        /// x coordinate of shaft coupling faces
        /// </summary>
        public List<double> Positions { get; } = new List<double>();

        /// <summary>
        /// Gets Gaps.
        /// </summary>
        public List<double> Gaps { get; } = new List<double>();

        /// <summary>
        /// Gets Sags.
        /// </summary>
        public List<double> Sags { get; } = new List<double>();

        /// <summary>
        /// Each slope list is kept index-aligned with Positions, one entry per coupling face.
        /// </summary>
        public List<double> SlopeLeft { get; } = new List<double>();

        public List<double> SlopeRight { get; } = new List<double>();

        #endregion

        #region Public Methods

        /// <summary>
        /// All lists are cleared together so that the indices stay aligned.
        /// </summary>
        public void Reset()
        {
            this.Positions.Clear();
            this.Gaps.Clear();
            this.Sags.Clear();
            this.SlopeLeft.Clear();
            this.SlopeRight.Clear();
        }

        /// <summary>
        /// Clone an instance of gap and sag result.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The deep copy is made by an XML serialization round trip. Only state that survives
            // serialization is copied.
            return ObjectXMLSerializer<GapSagResult>.Clone(this);
        }
        #endregion
    }
}
