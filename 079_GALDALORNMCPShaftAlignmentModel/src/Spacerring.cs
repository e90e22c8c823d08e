/*
 * Spacer-ring shaft element: by default 0.135 long, with outer diameter 1.2 at both ends and a
 * solid section. Its inner diameter is kept identical aft and forward, because each inner-diameter
 * setter stores the value in both fields. Outside XML serialization, each setter checks the value
 * against zero, 1000 m, the ring's own outer diameter and the aft outer diameter of the next shaft
 * forward, and throws NmcpException when a check fails. Each constructor assigns a new Guid to
 * Oid.
 */
using System.ComponentModel;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class Spacerring: Shaft
    {
        private const string _spacerringDefaultDescription = "Spacer ring";

        #region Variables

        private Length _diameterInner = new Length();
        private Length _diameterInnerFwd = new Length();

        #endregion

        #region Constructors

        /// <summary>
        /// The outer diameters are set before the inner ones because the DiameterInner setter
        /// checks against them.
        /// </summary>
        public Spacerring()
        {
            this.Description = _spacerringDefaultDescription;
            this.Length = new Length(0.135);
            this.DiameterOuterAft = new Length(1.2);
            this.DiameterOuterFwd = new Length(1.2);
            DiameterInner = new Length(0.0);
            DiameterInnerFwd = new Length(0.0);
            Type = ShaftTypeEnum.SpacerRing.ToString();
            Oid = System.Guid.NewGuid();
        }

        /// <summary>
        /// Create a new spacerring.
        /// </summary>
        /// <param name="length">Length.</param>
        /// <param name="diamOuter">Outer diametesr.</param>
        /// <param name="diamInner">Inner diameter.</param>
        public Spacerring(double length, double diamOuter, double diamInner)
        {
            this.Description = _spacerringDefaultDescription;
            this.Length = new Length(length);
            this.DiameterOuterAft = new Length(diamOuter);
            this.DiameterOuterFwd = new Length(diamOuter);
            this.DiameterInner = new Length(diamInner);
            this.DiameterInnerFwd = new Length(diamInner);
            this.Type = ShaftTypeEnum.SpacerRing.ToString();
            Oid = System.Guid.NewGuid();
        }

        /// <summary>
        /// Uses the default length of 0.135. The inner diameter must be below the outer one: for
        /// example, (0.5, 0.6) throws from the DiameterInner setter, because 0.6 ≥ 0.5, unless
        /// serialization is in progress.
        /// </summary>
        public Spacerring(double diamOuter, double diamInner) : this(0.135, diamOuter, diamInner)
        {
        }

        #endregion

        #region Properties

        [Description("Inner diameter of element")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]
        [DisplayName("DiameterInner")]
        public override Length DiameterInner
        {
            get { return _diameterInner; }
            set
            {
                // While XML serialization is in progress, the value is stored with no checks, and
                // only in _diameterInner.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount < 0)
                        throw new Common.Core.NmcpException("DiameterInner should be greater than or equal to zero");
                    if (value >= 1000 * Length.Meter)
                        throw new Common.Core.NmcpException("DiameterInner should be smaller than 1000");
                    // Checked against both outer diameters, which the constructors always set to
                    // the same value.
                    if (value >= DiameterOuterAft || value >= DiameterOuterFwd)
                        throw new Common.Core.NmcpException(
                            "DiameterInner should be smaller than DiameterOuter");

                    // Only when attached to a data model: the inner bore must also be smaller than
                    // the aft outer diameter of the shaft found forward of this ring's
                    // PositionFwd. When no shaft is found, the check is skipped.
                    if (_dataModel != null)
                    {
                        var shaft = _dataModel.FindFwdShaftAtPosition(this.PositionFwd.Amount);
                        if (shaft != null && value >= shaft.DiameterOuterAft)
                            throw new Common.Core.NmcpException("DiameterInner should be smaller than DiameterOuterAft of fwd shaft.");
                    }

                    // Both fields are updated, so a later read of either property returns the same
                    // value.
                    _diameterInner = value;

                    this._diameterInnerFwd = value;
                }
                else
                    _diameterInner = value;

            }
        }

        /// <summary>
        /// Note: As SpacerRing has both forward and aft diameter (which are always identical), so dia_inner will be treated as dia_inner_fwd.
        /// </summary>
        [Description("Forward inner diameter of element")]
        [Category("\r\r\r\r\rGeneral")]
        [TypeConverter(typeof(SaTypeConverter))]
        [SaDisplayFormat(UnitName = "Length (small)")]

        public override Length DiameterInnerFwd
        {
            get { return _diameterInner; }
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    if (value.Amount < 0)
                        throw new Common.Core.NmcpException(
                            "DiameterInnerFwd should be greater than or equal to zero");
                    if (value >= 1000 * Length.Meter)
                        throw new Common.Core.NmcpException("DiameterInnerFwd should be smaller than 1000");
                    // Unlike DiameterInner, this setter compares only against the forward outer
                    // diameter.
                    if (value >= this.DiameterOuterFwd)
                        throw new Common.Core.NmcpException("DiameterInnerFwd should be smaller than DiameterOuterFwd");
					if (_dataModel != null)
					{
						var shaft = _dataModel.FindFwdShaftAtPosition(this.PositionFwd.Amount);
						if (shaft != null && value >= shaft.DiameterOuterAft)
							throw new Common.Core.NmcpException("DiameterInnerFwd should be smaller than DiameterOuterAft of fwd shaft.");
					}

					// Both fields are written here too, which keeps the aft and forward inner
					// diameters identical after a validated set.
					_diameterInnerFwd = value;

                    _diameterInner = value;
                }
                else
                    _diameterInnerFwd = value;
            }
        }

        #endregion
    }
}
