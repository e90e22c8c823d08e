/*
 * Holds the inputs and results of one unstiffened plate check and exposes them through
 * IPulsUnstiffenedPlate, on top of the identity and position that MCapacityModel supplies.
 * Geometry, support, material, pressure and stress inputs are stored values. So are the BS and UC
 * result groups and the error, warning, slenderness and aspect ratio values, which the interface
 * setters let any holder of an IPulsUnstiffenedPlate write back. Plate thickness, plate yield
 * stress and the start and end coordinates are not stored here; each read derives them from base
 * class state. GetPulsU3CapacityModelCopy rebuilds an equal instance from the base identity values
 * plus every stored field.
 */
using GALDALOR.ShipRules.MELVENIX;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Every explicit interface member below forwards to a public member, so a value set through
    /// either path is seen through both. FrameNo is the only interface member whose target has a
    /// different name.
    /// </summary>
    public class MPulsU3CapacityModel : MCapacityModel, IPulsUnstiffenedPlate
    {
        #region Private data members
        
        /// <summary>
        /// Input values for the check. The constructor assigns nothing, so each one is zero until
        /// it is set.
        /// </summary>
        private double _panelLength;
        private double _panelWidth;
        private int _inPlaneSupport;
        private double _rotationalSupportLeftValue;
        private double _rotationalSupportUpperValue;
        private double _rotationalSupportLowerValue;
        private double _rotationalSupportRightValue;
        private double _EModulus;
        private double _poissonsRatio;
        private double _pressure;
        private double _tau12;
        private double _sigma11;
        private double _sigma12;
        private double _sigma21;
        private double _sigma22;

        /// <summary>
        /// BS result group: one value per stress input plus a usage factor. These values are only
        /// stored and returned, never computed in this class.
        /// </summary>
        private double _BSTau12;
        private double _BSSigma11;
        private double _BSSigma12;
        private double _BSSigma21;
        private double _BSSigma22;
        private double _BSUsageFactor;

        /// <summary>
        /// UC result group, parallel to the BS group and likewise only stored and returned.
        /// </summary>
        private double _UCTau12;
        private double _UCSigma11;
        private double _UCSigma12;
        private double _UCSigma21;
        private double _UCSigma22;       
        private double _UCUsageFactor;

        /// <summary>
        /// Check outcome values. Each ...ReqOK member is an int rather than a bool, so its encoding
        /// is left to whoever sets it; each Req value sits beside its matching Actual value.
        /// </summary>
        private int _errorCode;
        private int _warningCode;
        private int _slendernessReqOK; 
        private double _slendernessReq; 
        private double _slendernessActual;
        private int _aspectRatioReqOK; 
        private double _aspectRatioReq; 
        private double _aspectRatioActual;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of MPulsU3CapacityModel class
        /// </summary>
        public MPulsU3CapacityModel()
        {

        }

        #endregion

        #region Public methods

        /// <summary>
        /// Plain stored property. The interface member of the same name forwards here, so both
        /// views always agree.
        /// </summary>
        public double PlateLength
        {
            get { return _panelLength; }
            set { _panelLength = value; }
        }

        public double PlateWidth
        {
            get { return _panelWidth; }
            set { _panelWidth = value; }
        }


        public int InPlaneSupport
        {
            get { return _inPlaneSupport; }
            set { _inPlaneSupport = value; }
        }


        public double RotationalSupportLeftValue
        {
            get { return _rotationalSupportLeftValue; }
            set { _rotationalSupportLeftValue = value; }
        }

        public double RotationalSupportUpperValue
        {
            get { return _rotationalSupportUpperValue; }
            set { _rotationalSupportUpperValue = value; }
        }

        public double RotationalSupportLowerValue
        {
            get { return _rotationalSupportLowerValue; }
            set { _rotationalSupportLowerValue = value; }
        }

        public double RotationalSupportRightValue
        {
            get { return _rotationalSupportRightValue; }
            set { _rotationalSupportRightValue = value; }
        }


        /// <summary>
        /// Material inputs are stored here and, like the other inputs, are never read by any
        /// calculation in this class.
        /// </summary>
        public double EModulus
        {
            get { return _EModulus; }
            set { _EModulus = value; }
        }


        public double PoissonsRatio
        {
            get { return _poissonsRatio; }
            set { _poissonsRatio = value; }
        }

        /// <summary>
        /// Pressure and the five stress inputs below are stored only; nothing in this class derives
        /// one from another.
        /// </summary>
        public double Pressure
        {
            get { return _pressure; }
            set { _pressure = value; }
        }

        public double Tau12
        {
            get { return _tau12; }
            set { _tau12 = value; }
        }

        public double Sigma11
        {
            get { return _sigma11; }
            set { _sigma11 = value; }
        }

        public double Sigma12
        {
            get { return _sigma12; }
            set { _sigma12 = value; }
        }

        public double Sigma21
        {
            get { return _sigma21; }
            set { _sigma21 = value; }
        }

        public double Sigma22
        {
            get { return _sigma22; }
            set { _sigma22 = value; }
        }


        /// <summary>
        /// Result properties have public setters as well as interface setters, so code holding the
        /// concrete type can also overwrite results directly.
        /// </summary>
        public double BSTau12
        {
            get { return _BSTau12; }
            set { _BSTau12 = value; }
        }

        public double BSSigma11
        {
            get { return _BSSigma11; }
            set { _BSSigma11 = value; }
        }

        public double BSSigma12
        {
            get { return _BSSigma12; }
            set { _BSSigma12 = value; }
        }

        public double BSSigma21
        {
            get { return _BSSigma21; }
            set { _BSSigma21 = value; }
        }

        public double BSSigma22
        {
            get { return _BSSigma22; }
            set { _BSSigma22 = value; }
        }

        public double BSUsageFactor
        {
            get { return _BSUsageFactor; }
            set { _BSUsageFactor = value; }
        }


        public double UCTau12
        {
            get { return _UCTau12; }
            set { _UCTau12 = value; }
        }

        public double UCSigma11
        {
            get { return _UCSigma11; }
            set { _UCSigma11 = value; }
        }

        public double UCSigma12
        {
            get { return _UCSigma12; }
            set { _UCSigma12 = value; }
        }

        public double UCSigma21
        {
            get { return _UCSigma21; }
            set { _UCSigma21 = value; }
        }

        public double UCSigma22
        {
            get { return _UCSigma22; }
            set { _UCSigma22 = value; }
        }

        public double UCUsageFactor
        {
            get { return _UCUsageFactor; }
            set { _UCUsageFactor = value; }
        }

        /// <summary>
        /// Error and warning codes are stored as given; this class attaches no meaning to any
        /// particular value.
        /// </summary>
        public int ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        public int WarningCode
        {
            get { return _warningCode; }
            set { _warningCode = value; }
        }

        public int SlendernessReqOK
        {
            get { return _slendernessReqOK; }
            set { _slendernessReqOK = value; }
        }

        public double SlendernessReq
        {
            get { return _slendernessReq; }
            set { _slendernessReq = value; }
        }

        public double SlendernessActual
        {
            get { return _slendernessActual; }
            set { _slendernessActual = value; }
        }

        public int AspectRatioReqOK
        {
            get { return _aspectRatioReqOK; }
            set { _aspectRatioReqOK = value; }
        }

        public double AspectRatioReq
        {
            get { return _aspectRatioReq; }
            set { _aspectRatioReq = value; }
        }

        public double AspectRatioActual
        {
            get { return _aspectRatioActual; }
            set { _aspectRatioActual = value; }
        }

        /// <summary>
        /// Builds a separate instance with the same values. Base identity and position go through
        /// InitializeCapacityModel, then each stored field of this class is assigned through its
        /// property. Thickness, yield and the start/end coordinates are not assigned because they
        /// have no storage. When a field is added to this class it must be added here too, or the
        /// copy will hold zero for it.
        /// </summary>
        public MPulsU3CapacityModel GetPulsU3CapacityModelCopy()
        {
            // The parameterless constructor leaves every field at zero, so any value not assigned
            // below stays zero on the copy.
            MPulsU3CapacityModel pulsU3CapacityModel = new MPulsU3CapacityModel();

            // Base identity values are passed first so the copy's RowID, ID, PanelID and XPosition
            // match. Each assignment that follows is a plain store, so their relative order has no
            // effect.
            pulsU3CapacityModel.InitializeCapacityModel(
                this.RowID,
                this.Panel,
                this.ID,
                this.PanelID,
                this.XPosition,
                this.ElementType,
                this.CurveDistance,
                this.getEndCurveDistance());

            pulsU3CapacityModel.PlateLength = this.PlateLength;
            pulsU3CapacityModel.PlateWidth = this.PlateWidth;
            pulsU3CapacityModel.InPlaneSupport = this.InPlaneSupport;
            pulsU3CapacityModel.RotationalSupportLeftValue = this.RotationalSupportLeftValue;
            pulsU3CapacityModel.RotationalSupportUpperValue = this.RotationalSupportUpperValue;
            pulsU3CapacityModel.RotationalSupportLowerValue = this.RotationalSupportLowerValue;
            pulsU3CapacityModel.RotationalSupportRightValue = this.RotationalSupportRightValue;

            pulsU3CapacityModel.Pressure = this.Pressure;
            pulsU3CapacityModel.Tau12 = this.Tau12;
            pulsU3CapacityModel.Sigma11 = this.Sigma11;
            pulsU3CapacityModel.Sigma12 = this.Sigma12;
            pulsU3CapacityModel.Sigma21 = this.Sigma21;
            pulsU3CapacityModel.Sigma22 = this.Sigma22;

            // Results and codes are copied as well, so the copy carries an already finished check
            // rather than a reset one.
            pulsU3CapacityModel.BSTau12 = this.BSTau12;
            pulsU3CapacityModel.BSSigma11 = this.BSSigma11;
            pulsU3CapacityModel.BSSigma12 = this.BSSigma12;
            pulsU3CapacityModel.BSSigma21 = this.BSSigma21;
            pulsU3CapacityModel.BSSigma22 = this.BSSigma22;
            pulsU3CapacityModel.BSUsageFactor = this.BSUsageFactor;

            pulsU3CapacityModel.UCTau12 = this.UCTau12;
            pulsU3CapacityModel.UCSigma11 = this.UCSigma11;
            pulsU3CapacityModel.UCSigma12 = this.UCSigma12;
            pulsU3CapacityModel.UCSigma21 = this.UCSigma21;
            pulsU3CapacityModel.UCSigma22 = this.UCSigma22;
            pulsU3CapacityModel.UCUsageFactor = this.UCUsageFactor;

            // Material values come after the results; since every setter only stores, their place
            // in this sequence has no effect.
            pulsU3CapacityModel.EModulus = this.EModulus;
            pulsU3CapacityModel.PoissonsRatio = this.PoissonsRatio;

            pulsU3CapacityModel.ErrorCode = this.ErrorCode;
            pulsU3CapacityModel.WarningCode = this.WarningCode;
            pulsU3CapacityModel.SlendernessReqOK = this.SlendernessReqOK;
            pulsU3CapacityModel.SlendernessReq = this.SlendernessReq;
            pulsU3CapacityModel.SlendernessActual = this.SlendernessActual;
            pulsU3CapacityModel.AspectRatioReqOK = this.AspectRatioReqOK;
            pulsU3CapacityModel.AspectRatioReq = this.AspectRatioReq;
            pulsU3CapacityModel.AspectRatioActual = this.AspectRatioActual;

            return pulsU3CapacityModel;
        }

        #endregion

        #region IPulsUnstiffenedPlate Members

         /// <summary>
         /// These explicit implementations are reachable only through an IPulsUnstiffenedPlate
         /// reference. Each one forwards to a public member, so no second copy of any value exists.
         /// </summary>
         double IPulsUnstiffenedPlate.BSSigma11
        {
            get
            {
                return BSSigma11;
            }
            set
            {
                BSSigma11 = value;
            }
        }

         double IPulsUnstiffenedPlate.BSSigma12
        {
            get
            {
                return BSSigma12;
            }
            set
            {
                BSSigma12 = value;
            }
        }

         double IPulsUnstiffenedPlate.BSSigma21
        {
            get
            {
                return BSSigma21;
            }
            set
            {
                BSSigma21 = value;
            }
        }

         double IPulsUnstiffenedPlate.BSSigma22
        {
            get
            {
                return BSSigma22;
            }
            set
            {
                BSSigma22 = value;
            }
        }

         double IPulsUnstiffenedPlate.BSTau12
        {
            get
            {
                return BSTau12;
            }
            set
            {
                BSTau12 = value;
            }
        }

         double IPulsUnstiffenedPlate.BSUsageFactor
        {
            get
            {
                return BSUsageFactor;
            }
            set
            {
                BSUsageFactor = value;
            }
        }

         double IPulsUnstiffenedPlate.EModulus
        {
            get
            {
                return EModulus;
            }
            set
            {
                EModulus = value;
            }
        }

         /// <summary>
         /// FrameNo maps onto the base XPosition. A frame number set through the interface
         /// therefore changes the XPosition that the copy method passes on to
         /// InitializeCapacityModel.
         /// </summary>
         double IPulsUnstiffenedPlate.FrameNo
        {
            get
            {
                return XPosition;
            }
            set
            {
                XPosition = value;
            }
        }

         /// <summary>
         /// ID, PanelID and RowID forward to base class members, tying the interface view to the
         /// same identity values used by the copy method.
         /// </summary>
         int IPulsUnstiffenedPlate.ID
        {
            get
            {
                return ID;
            }
            set
            {
                ID = value;
            }
        }

         int IPulsUnstiffenedPlate.InPlaneSupport
        {
            get
            {
                return InPlaneSupport;
            }
            set
            {
                InPlaneSupport = value;
            }
        }

         int IPulsUnstiffenedPlate.PanelID
        {
            get
            {
                return PanelID;
            }
            set
            {
                PanelID = value;
            }
        }

         double IPulsUnstiffenedPlate.PlateLength
        {
            get
            {
                return PlateLength;
            }
            set
            {
                PlateLength = value;
            }
        }

         /// <summary>
         /// Reads go to the derived public PlateThickness. The setter body is empty, so a thickness
         /// assigned through the interface is not kept.
         /// </summary>
         double IPulsUnstiffenedPlate.PlateThickness
        {
            get
            {
                return PlateThickness;

            }
            set
            {

            }
        }

        /// <summary>
        /// Not stored: every read calls CalculateAverageYieldAndThickness, keeps the thickness
        /// output and discards the yield. Reading both this and YieldStressPlate runs that
        /// calculation twice.
        /// </summary>
        public double PlateThickness
        {
            get
            {
                double yield;
                double thickness;
                // The out arguments are passed thickness first, then yield; swapping them here
                // would return the yield as the thickness.
                CalculateAverageYieldAndThickness(out thickness, out yield);
             
              return thickness;
            }

            set
            {

            }       
        }

         double IPulsUnstiffenedPlate.PlateWidth
        {
            get
            {
                return PlateWidth;
            }
            set
            {
                PlateWidth = value;
            }
        }

         double IPulsUnstiffenedPlate.PoissonsRatio
        {
            get
            {
                return PoissonsRatio;
            }
            set
            {
                PoissonsRatio = value;
            }
        }

         double IPulsUnstiffenedPlate.Pressure
        {
            get
            {
                return Pressure;
            }
            set
            {
                Pressure = value;
            }
        }

         double IPulsUnstiffenedPlate.RotationalSupportLeftValue
        {
            get
            {
                return RotationalSupportLeftValue;
            }
            set
            {
                RotationalSupportLeftValue = value;
            }
        }

         double IPulsUnstiffenedPlate.RotationalSupportLowerValue
        {
            get
            {
                return RotationalSupportLowerValue;
            }
            set
            {
                RotationalSupportLowerValue = value;
            }
        }

         double IPulsUnstiffenedPlate.RotationalSupportRightValue
        {
            get
            {
                return RotationalSupportRightValue;
            }
            set
            {
                RotationalSupportRightValue = value;
            }
        }

         double IPulsUnstiffenedPlate.RotationalSupportUpperValue
        {
            get
            {
                return RotationalSupportUpperValue;
            }
            set
            {
                RotationalSupportUpperValue = value;
            }
        }

         int IPulsUnstiffenedPlate.RowID
        {
            get
            {
                return RowID;
            }
            set
            {
                RowID = value;
            }
        }

         double IPulsUnstiffenedPlate.Sigma11
        {
            get
            {
                return Sigma11;
            }
            set
            {
                Sigma11 = value;
            }
        }

         double IPulsUnstiffenedPlate.Sigma12
        {
            get
            {
                return Sigma12;
            }
            set
            {
                Sigma12 = value;
            }
        }

         double IPulsUnstiffenedPlate.Sigma21
        {
            get
            {
                return Sigma21;
            }
            set
            {
                Sigma21 = value;
            }
        }

         double IPulsUnstiffenedPlate.Sigma22
        {
            get
            {
                return Sigma22;
            }
            set
            {
                Sigma22 = value;
            }
        }

         double IPulsUnstiffenedPlate.Tau12
        {
            get
            {
                return Tau12;
            }
            set
            {
                Tau12 = value;
            }
        }

         double IPulsUnstiffenedPlate.UCSigma11
        {
            get
            {
                return UCSigma11;
            }
            set
            {
                UCSigma11 = value;
            }
        }

         double IPulsUnstiffenedPlate.UCSigma12
        {
            get
            {
                return UCSigma12;
            }
            set
            {
                UCSigma12 = value;
            }
        }

         double IPulsUnstiffenedPlate.UCSigma21
        {
            get
            {
                return UCSigma21;
            }
            set
            {
                UCSigma21 = value;
            }
        }

         double IPulsUnstiffenedPlate.UCSigma22
        {
            get
            {
                return UCSigma22;
            }
            set
            {
                UCSigma22 = value;
            }
        }

         double IPulsUnstiffenedPlate.UCTau12
        {
            get
            {
                return UCTau12;
            }
            set
            {
                UCTau12 = value;
            }
        }

         double IPulsUnstiffenedPlate.UCUsageFactor
        {
            get
            {
                return UCUsageFactor;
            }
            set
            {
                UCUsageFactor = value;
            }
        }

         /// <summary>
         /// Like PlateThickness, reads go to the derived public property and assignments through
         /// the interface are not kept.
         /// </summary>
         double IPulsUnstiffenedPlate.YieldStressPlate
        {
            get
            {
                return YieldStressPlate;
            }
            set
            {

            }
        }

        /// <summary>
        /// Counterpart of PlateThickness: it runs the same calculation and keeps the yield output.
        /// Both are recomputed on each read, so neither needs a refresh step after base state
        /// changes.
        /// </summary>
        public double YieldStressPlate
        {
            get
            {
                double yield;
                double thickness;
                CalculateAverageYieldAndThickness(out thickness, out yield);

                return yield;
            }

            set
            {

            }       
        }
        
         /// <summary>
         /// Forwards reads to the public yEnd; the interface setter keeps nothing.
         /// </summary>
         double IPulsUnstiffenedPlate.yEnd
        {
            get
            {
                return yEnd;

            }
            set
            {

            }
        }

        /// <summary>
        /// Read from the base EndPoint's Y component on each access; assignments are not stored.
        /// </summary>
        public double yEnd
        {
            get
            {
                return this.EndPoint.Y;
            }
            set
            {

            }
        }

         double IPulsUnstiffenedPlate.yStart
        {
            get
            {
                return yStart;
            }
            set
            {

            }
        }

        /// <summary>
        /// yStart and zStart read StartPoint, while yEnd and zEnd read EndPoint, so the four values
        /// give the two end points of the element from base state.
        /// </summary>
        public double yStart
        {
            get
            {
                return this.StartPoint.Y;
            }
            set
            {

            }
        }

         double IPulsUnstiffenedPlate.zEnd
        {
            get
            {
                return zEnd;
            }
            set
            {

            }
        }

        /// <summary>
        /// Read from the base EndPoint's Z component on each access; the setter keeps nothing.
        /// </summary>
        public double zEnd
        {
            get
            {
                return this.EndPoint.Z;
            }
            set
            {

            }
        }

         double IPulsUnstiffenedPlate.zStart
        {
            get
            {
                return zStart;
            }
            set
            {

            }
        }

        public double zStart
        {
            get
            {
                return this.StartPoint.Z;
            }
            set
            {

            }
        }

         /// <summary>
         /// Unlike the geometry members above, these outcome members store through their setters.
         /// Values written through the interface are therefore the ones GetPulsU3CapacityModelCopy
         /// later copies.
         /// </summary>
         double IPulsUnstiffenedPlate.AspectRatioActual
        {
            get
            {
                return AspectRatioActual;

            }
            set
            {
                AspectRatioActual = value;
            }
        }

         double IPulsUnstiffenedPlate.AspectRatioReq
        {
            get
            {
                return AspectRatioReq;
            }
            set
            {
                AspectRatioReq = value;
            }
        }

         int IPulsUnstiffenedPlate.AspectRatioReqOK
        {
            get
            {
                return AspectRatioReqOK;
            }
            set
            {
                AspectRatioReqOK = value;
            }
        }

         /// <summary>
         /// ErrorCode and WarningCode forward to the same stored ints as the public properties, so
         /// a code written by an interface holder is visible on the concrete type.
         /// </summary>
         int IPulsUnstiffenedPlate.ErrorCode
        {
            get
            {
                return ErrorCode;
            }
            set
            {
                ErrorCode = value;
            }
        }

         double IPulsUnstiffenedPlate.SlendernessActual
        {
            get
            {
                return SlendernessActual;
            }
            set
            {
                SlendernessActual = value;
            }
        }

         double IPulsUnstiffenedPlate.SlendernessReq
        {
            get
            {
                return SlendernessReq;
            }
            set
            {
                SlendernessReq = value;
            }
        }

         int IPulsUnstiffenedPlate.SlendernessReqOK
        {
            get
            {
                return SlendernessReqOK;
            }
            set
            {
                SlendernessReqOK = value;
            }
        }

         int IPulsUnstiffenedPlate.WarningCode
        {
            get
            {
                return WarningCode;
            }
            set
            {
                WarningCode = value;
            }
        }

        #endregion
    }
}
