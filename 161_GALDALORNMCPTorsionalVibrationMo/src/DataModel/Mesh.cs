/*
 * A gear-mesh stiffness element that joins two inertias. Both constructors run Init to set
 * defaults, and RpmRatio is read-only: each read derives it from one of the two linked inertias in
 * the current data model. The shaft diameters and tMR are kept but hidden from the property grid.
 */
using System.Windows.Forms.Design;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using System.ComponentModel;
using System.Drawing.Design;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    /// <summary>
    /// Mesh stiffness class
    /// </summary>
    public class Mesh : Stiffness
    {
        /// <summary>
        /// Set up with Elements
        /// </summary>
        /// <param name="org"></param>
        /// <param name="dst"></param>
        public Mesh(Inertia org, Inertia dst)
            : base(org, dst)
        {
            Init();
        }

        public Mesh()
        {
            Init();
        }

        /// <summary>
        /// Both constructors share this so a mesh starts with the same defaults whether or not
        /// inertias are given. Outgoing makes RpmRatio follow the origin inertia.
        /// </summary>
        private void Init()
        {
            DiamOuter = new Length(0);
            DiamInner = new Length(0);
            RelDamping = new TvcDamping();
            RpmRatioReference = RpmRatioReferenceType.Outgoing;
        }

        /// <summary>
        /// This setting will decide whether the solver will use the 'ingoing' or 'outgoing' elements rpm-ratio to calculate the equivalent stiffness
        /// </summary>
        [Description("This setting will decide whether the solver will use the 'ingoing' or 'outgoing' inertia's rpm-ratio to calculate the equivalent stiffness")]
        [Category("\r\r\rGeneral shaft data")]
        [ToolTip(ShowToolTip = true)]
        public RpmRatioReferenceType RpmRatioReference
        {
            get;
            set;
        }

        /// <summary>
        /// Hidden from the property grid, so the value stays at the zero length from Init unless
        /// code sets it.
        /// </summary>
        [Browsable(false)]
        [Category("\r\r\rGeneral shaft data")]
        public override Length DiamOuter
        {
            get;
            set;
        }

        [Browsable(false)]
        [Category("\r\r\rGeneral shaft data")]
        public override Length DiamInner
        {
            get;
            set;
        }


        [Browsable(false)]
        public override string tMR
        {
            get;
            set;
        }

        /// <inheritdoc />
        [Description("RPM reduction ratio for gear mesh")]
        [Category("\r\r\r\r\r\r\r\r\r\rGeneral data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [LargerThanZero]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [ReadOnly(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double RpmRatio
        {
            get
            {
                // Outgoing looks up the origin inertia, and any other setting looks up the
                // destination one. For example, with Outgoing and an origin inertia whose ratio is
                // 2.5, the mesh reports 2.5.
                var e = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, RpmRatioReference == RpmRatioReferenceType.Outgoing ? OriginalInertiaOid : DestinationInertiaOid);
                if (e != null)
                {
                    return e.RpmRatio;
                }
                // If the referenced guid matches no element in the current model, the ratio falls
                // back to 1.
                return 1;
            }
        }

        /// <inheritdoc />
        [ReadOnly(true)]
        [TypeConverter(typeof(AcceptanceCriteriaMethodTypeConverter))]
        [Description("Acceptance criteria method for selected stiffness element")]
        [DisplayName("\rAcceptanceCriteriaMethod")]
        [Category("Acceptance criteria")]
        [ToolTip(ShowToolTip = false)]
        [Browsable(false)]
        public override string AcceptanceCriteriaMethod
        {
            // Passes straight through to the base value. Only the attributes differ: they hide it
            // from the grid and mark it read-only.
            get { return base.AcceptanceCriteriaMethod; }
            set { base.AcceptanceCriteriaMethod = value; }
        }
    }
}
