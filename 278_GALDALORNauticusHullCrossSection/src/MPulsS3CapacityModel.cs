/*
 * Holds the geometry, material values, stress components and check results of one stiffened plate
 * panel, and exposes them both through public properties and through an explicit implementation of
 * IPulsStiffenedPlate. Nearly every member is a plain pass-through to a private field, so a value
 * written through the interface is read back by the public property and the other way round. A few
 * members are derived rather than stored: plate thickness and plate yield come from
 * CalculateAverageYieldAndThickness on each read, panel orientation from ElementType, frame number
 * from XPosition, and the start and end coordinates from StartPoint and EndPoint. Writes to
 * thickness, yield, orientation and coordinates are dropped. GetPulsS3CapacityModelCopy builds a
 * new instance, passes base identity and position to InitializeCapacityModel, then copies every
 * field declared in this class.
 */
using GALDALOR.ShipRules.MELVENIX;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// The Puls S3 adaptation of the Capacity Model.
    /// </summary>
    public class MPulsS3CapacityModel : MCapacityModel, IPulsStiffenedPlate
    {
        #region  members

        //1
        private double _panelLength;

        //2
        private double _stiffenerSpacing;

        //3
        private int _inPlaneSupport;

        //4
        private int _stiffenerBoundary;

        //5
        private int _numberOfStiffeners;

        //6
        private MEnumPulsStiffenerType _stiffenerType;

        //7
        private double _stiffenerHeight;

        //8
        private double _webThickness;

        //9
        private double _flangeWidth;

        //10
        private double _flangeThickness;

        //11
        private double _stiffenerTiltAngle;

        //12
        private int _noSecondaryStiffeners;

        //13
        private int _secondaryStiffenerBoundary;

        //14
        private MEnumPulsStiffenerType _secStiffenerType;

        //15
        private double _secStiffenerHeight;

        //16
        private double _secWebThickness;

        //17
        private double _secFlangeWidth;

        //18
        private double _secFlangeThickness;

        //19
        private double _sigYieldStiffener;

        //20
        private double _pressure;

        //21
        private double _tau12;

        //22
        private double _sigma1;

        //23
        private double _sigma21;

        //24
        private double _sigma22;

        //25
        private double _BSTau12;

        //26
        private double _BSSigma1;

        //27
        private double _BSSigma21;

        //28
        private double _BSSigma22;

        //29
        private double _BSUsageFactor;

        //30
        private double _UCTau12;

        //31
        private double _UCSigma1;

        //32
        private double _UCSigma21;

        //33
        private double _UCSigma22;

        //34
        private double _UCUsageFactor;

        //35
        private double _EModulus;

        //36
        private double _poissonsRatio;

        //37
        private int _plateSlendernessReqOK;

        /// <summary>
        /// The value of PlateAspectRatioReqOK.
        /// </summary>
        private int _plateAspectRatioReqOK;

        //38
        private double _plateSlendernessReq;

        //39
        private double _plateSlendernessActual;

        //40
        private double _plateAspectRatioReq;

        //41
        private double _plateAspectRatioActual;

        //42
        private int _webSlendernessReqOK;

        //43
        private double _webSlendernessReq;

        //44
        private double _webSlendernessActual;

        //45
        private int _flangeSlendernessReqOK;

        //46
        private double _flangeSlendernessReq;

        //47
        private double _flangeSlendernessActual;

        //48
        private int _webFlangeRatioReqOK;

        //49
        private double _webFlangeRatioReq;

        //50
        private double _webFlangeRatioActual;

        //51
        private int _secStiffAspectRatioReqOK;

        //52
        private double _secStiffAspectRatioReq;

        //53
        private double _secStiffAspectRatioActual;

        //54
        private int _secWebSlendernessReqOK;

        //55
        private double _secWebSlendernessReq;

        //56
        private double _secWebSlendernessActual;

        //57
        private int _secFlangeSlendernessReqOK;

        //58
        private double _secFlangeSlendernessReq;

        //59
        private double _secFlangeSlendernessActual;

        //60
        private int _warningCode;

        //61
        private int _errorCode;

        #endregion

        #region Properties PULS 14, mostly for IPulsStiffenedPlate

        /// <summary>
        /// Plain pass-through to the panel length field. The explicit
        /// IPulsStiffenedPlate.PanelLength reads and writes the same field, so both views always
        /// agree. No range check is made, so a zero or negative length is stored exactly as given.
        /// </summary>
        public double PanelLength
        {
            get { return _panelLength; }
            set { _panelLength = value; }
        }

        /// <summary>
        /// Stored as given with no check against PanelLength or the number of stiffeners. The
        /// interface member of the same name shares the field.
        /// </summary>
        public double StiffenerSpacing
        {
            get { return _stiffenerSpacing; }
            set { _stiffenerSpacing = value; }
        }

        /// <summary>
        /// Kept as a raw int with no validation or mapping in this class, so any int value is
        /// stored and returned unchanged through both this property and the interface.
        /// </summary>
        public int InPlaneSupport
        {
            get { return _inPlaneSupport; }
            set { _inPlaneSupport = value; }
        }

        /// <summary>
        /// Raw int code shared with the interface member. Like InPlaneSupport it is never checked
        /// here.
        /// </summary>
        public int StiffenerBoundary
        {
            get { return _stiffenerBoundary; }
            set { _stiffenerBoundary = value; }
        }

        /// <summary>
        /// Backed by _numberOfStiffeners even though the names differ. The explicit interface
        /// member NoPrimaryStiffeners goes through this property rather than the field, so any
        /// logic added to this setter would also run for interface writes.
        /// </summary>
        public int NoPrimaryStiffeners
        {
            get { return _numberOfStiffeners; }
            set { _numberOfStiffeners = value; }
        }

        /// <summary>
        /// Enum-typed on the public side, while the interface exposes the same field as an int.
        /// Setting 2 through the interface stores (MEnumPulsStiffenerType)2 whether or not the enum
        /// names that value, because a C# enum cast does not validate.
        /// </summary>
        public MEnumPulsStiffenerType StiffenerType
        {
            get { return _stiffenerType; }
            set { _stiffenerType = value; }
        }

        /// <summary>
        /// Primary stiffener dimensions start here. Each is a plain double with no unit conversion
        /// or range check, and each is shared with its interface counterpart.
        /// </summary>
        public double StiffenerHeight
        {
            get { return _stiffenerHeight; }
            set { _stiffenerHeight = value; }
        }

        public double WebThickness
        {
            get { return _webThickness; }
            set { _webThickness = value; }
        }

        public double FlangeWidth
        {
            get { return _flangeWidth; }
            set { _flangeWidth = value; }
        }

        public double FlangeThickness
        {
            get { return _flangeThickness; }
            set { _flangeThickness = value; }
        }

        /// <summary>
        /// Backed by _stiffenerTiltAngle. No unit is fixed by this class, and the value is stored
        /// and returned untouched.
        /// </summary>
        public double TiltAngle
        {
            get { return _stiffenerTiltAngle; }
            set { _stiffenerTiltAngle = value; }
        }

        /// <summary>
        /// Int count stored with no check. Zero and negative values are kept as they are.
        /// </summary>
        public int NoSecondaryStiffeners
        {
            get { return _noSecondaryStiffeners; }
            set { _noSecondaryStiffeners = value; }
        }

        /// <summary>
        /// Raw int code for the secondary stiffeners, shared with the interface member.
        /// </summary>
        public int SecondaryStiffenerBoundary
        {
            get { return _secondaryStiffenerBoundary; }
            set { _secondaryStiffenerBoundary = value; }
        }

        /// <summary>
        /// Unlike StiffenerType, this public property is int-typed. It casts the stored enum to int
        /// on read and casts any int back on write without checking that it is a named member, so
        /// the public and interface versions behave the same.
        /// </summary>
        public int SecondaryStiffenerType
        {
            get
            {
                return (int)_secStiffenerType;
            }
            set
            {
                 _secStiffenerType=( MEnumPulsStiffenerType)value;
            }

        }

        /// <summary>
        /// Secondary stiffener dimensions mirror the primary ones and are likewise plain stored
        /// doubles.
        /// </summary>
        public double SecondaryStiffenerHeight
        {
            get { return _secStiffenerHeight; }
            set { _secStiffenerHeight = value; }
        }

        public double SecondaryStiffenerWebThickness
        {
            get { return _secWebThickness; }
            set { _secWebThickness = value; }
        }

        public double SecondaryStiffenerFlangeWidth
        {
            get { return _secFlangeWidth; }
            set { _secFlangeWidth = value; }
        }

        public double SecondaryStiffenerFlangeThickness
        {
            get { return _secFlangeThickness; }
            set { _secFlangeThickness = value; }
        }

        /// <summary>
        /// Stiffener yield is a stored field, whereas the plate yield is recomputed from the base
        /// class on each read. Setting this does not affect YieldStressPlate.
        /// </summary>
        public double YieldStressStiffener
        {
            get { return _sigYieldStiffener; }
            set { _sigYieldStiffener = value; }
        }

        /// <summary>
        /// Stored as given; nothing in this class uses it in a calculation.
        /// </summary>
        public double Pressure
        {
            get { return _pressure; }
            set { _pressure = value; }
        }

        /// <summary>
        /// Tau12, Sigma1, Sigma21 and Sigma22 are stored stress components. This class never
        /// computes, scales or checks them; it only keeps them for reading back and for the copy
        /// method.
        /// </summary>
        public double Tau12
        {
            get { return _tau12; }
            set { _tau12=value; }
        }

        public double Sigma1
        {
            get { return _sigma1; }
            set { _sigma1 = value; }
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
        /// The BS group and the UC group below are held exactly as a caller writes them. No member
        /// here derives them from the inputs, so they stay 0 on a new instance until set.
        /// </summary>
        public double BSTau12
        {
            get { return _BSTau12; }
            set { _BSTau12=value; }
        }

        public double BSSigma1
        {
            get { return _BSSigma1; }
            set { _BSSigma1 = value; }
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

        /// <summary>
        /// Shares its field with the interface member. Like the other result values, it has no
        /// default beyond 0.
        /// </summary>
        public double BSUsageFactor
        {
            get { return _BSUsageFactor; }
            set { _BSUsageFactor = value; }
        }

        /// <summary>
        /// The UC values follow the same pattern as the BS values: a stored double per component
        /// plus a usage factor.
        /// </summary>
        public double UCTau12
        {
            get { return _UCTau12; }
            set { _UCTau12= value; }
        }

        public double UCSigma1
        {
            get { return _UCSigma1; }
            set { _UCSigma1 = value; }
        }

        public double UCSigma21
        {
            get { return _UCSigma21; }
            set { _UCSigma21= value; }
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
        /// No default is assigned, so a new instance reads 0 until this is set. Nothing here checks
        /// for that.
        /// </summary>
        public double EModulus
        {
            get { return _EModulus; }
            set { _EModulus = value; }
        }

        /// <summary>
        /// Stored material constant shared with the interface member. No range check is made.
        /// </summary>
        public double PoissonsRatio
        {
            get { return _poissonsRatio; }
            set { _poissonsRatio = value; }
        }

        /// <summary>
        /// From here down, each check is a triple: an int flag ending in ReqOK, a required value
        /// and an actual value. This class only stores them; it never compares Req with Actual or
        /// sets the flag itself.
        /// </summary>
        public int PlateSlendernessReqOK
        {
            get { return _plateSlendernessReqOK; }
            set { _plateSlendernessReqOK = value; }
        }

        /// <summary>
        /// The interface member of this name reaches the field directly, while this property is the
        /// route used by the copy method.
        /// </summary>
        public int PlateAspectRatioReqOK
        {
            get { return _plateAspectRatioReqOK; }
            set { _plateAspectRatioReqOK = value; }
        }

        public double PlateSlendernessReq
        {
            get { return _plateSlendernessReq; }
            set { _plateSlendernessReq = value; }
        }

        public double PlateSlendernessActual
        {
            get { return _plateSlendernessActual; }
            set { _plateSlendernessActual = value; }
        }

        public double PlateAspectRatioReq
        {
            get { return _plateAspectRatioReq; }
            set { _plateAspectRatioReq = value; }
        }

        public double PlateAspectRatioActual
        {
            get { return _plateAspectRatioActual; }
            set { _plateAspectRatioActual = value; }
        }

        public int WebSlendernessReqOK
        {
            get { return _webSlendernessReqOK; }
            set { _webSlendernessReqOK = value; }
        }

        public double WebSlendernessReq
        {
            get { return _webSlendernessReq; }
            set { _webSlendernessReq = value; }
        }

        public double WebSlendernessActual
        {
            get { return _webSlendernessActual; }
            set { _webSlendernessActual = value; }
        }

        public int FlangeSlendernessReqOK
        {
            get { return _flangeSlendernessReqOK; }
            set { _flangeSlendernessReqOK = value; }
        }

        public double FlangeSlendernessReq
        {
            get { return _flangeSlendernessReq; }
            set { _flangeSlendernessReq = value; }
        }

        public double FlangeSlendernessActual
        {
            get { return _flangeSlendernessActual; }
            set { _flangeSlendernessActual = value; }
        }

        /// <summary>
        /// Same triple pattern for the web-to-flange ratio check.
        /// </summary>
        public int WebFlangeRatioReqOK
        {
            get { return _webFlangeRatioReqOK; }
            set { _webFlangeRatioReqOK = value; }
        }

        public double WebFlangeRatioReq
        {
            get { return _webFlangeRatioReq; }
            set { _webFlangeRatioReq = value; }
        }

        public double WebFlangeRatioActual
        {
            get { return _webFlangeRatioActual; }
            set { _webFlangeRatioActual = value; }
        }

        /// <summary>
        /// The secondary stiffener checks repeat the primary triple pattern: aspect ratio, web
        /// slenderness and flange slenderness.
        /// </summary>
        public int SecStiffAspectRatioReqOK
        {
            get { return _secStiffAspectRatioReqOK; }
            set { _secStiffAspectRatioReqOK = value; }
        }

        public double SecStiffAspectRatioReq
        {
            get { return _secStiffAspectRatioReq; }
            set { _secStiffAspectRatioReq = value; }
        }

        public double SecStiffAspectRatioActual
        {
            get { return _secStiffAspectRatioActual; }
            set { _secStiffAspectRatioActual = value; }
        }

        public int SecWebSlendernessReqOK
        {
            get { return _secWebSlendernessReqOK; }
            set { _secWebSlendernessReqOK = value; }
        }

        public double SecWebSlendernessReq
        {
            get { return _secWebSlendernessReq; }
            set { _secWebSlendernessReq = value; }
        }

        public double SecWebSlendernessActual
        {
            get { return _secWebSlendernessActual; }
            set { _secWebSlendernessActual = value; }
        }

        public int SecFlangeSlendernessReqOK
        {
            get { return _secFlangeSlendernessReqOK; }
            set { _secFlangeSlendernessReqOK = value; }
        }

        public double SecFlangeSlendernessReq
        {
            get { return _secFlangeSlendernessReq; }
            set { _secFlangeSlendernessReq = value; }
        }

        public double SecFlangeSlendernessActual
        {
            get { return _secFlangeSlendernessActual; }
            set { _secFlangeSlendernessActual = value; }
        }

        /// <summary>
        /// Both codes are plain ints with no meaning mapped here. Fields are never initialised in
        /// this class, so a new instance reports 0 for both.
        /// </summary>
        public int WarningCode
        {
            get { return _warningCode; }
            set { _warningCode = value; }
        }

        /// <summary>
        /// Shared with the interface member through this property.
        /// </summary>
        public int ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }



        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every field declared here at its C# default (0 for numbers, the zero value of
        /// each enum). Base identity and position are not set, and the copy method supplies them
        /// afterwards by calling InitializeCapacityModel.
        /// </summary>
        public MPulsS3CapacityModel()
        {
        }

        #endregion

        #region public methods

        /// <summary>
        /// Every field declared here is a double, int or enum, so assigning it copies the value,
        /// and later changes to either object leave the other unchanged. Base state is not copied
        /// field by field but passed to InitializeCapacityModel, and what that call does with Panel
        /// decides whether the two objects share it.
        /// </summary>
        public MPulsS3CapacityModel GetPulsS3CapacityModelCopy()
        {
            // Created with the parameterless constructor, so every field starts at its default
            // until overwritten below.
            MPulsS3CapacityModel capacityModel = new MPulsS3CapacityModel();

             // Passes RowID, Panel, ID, PanelID, XPosition, ElementType, CurveDistance and the end
             // curve distance. The copy's PanelOrientation and FrameNo are then read from whatever
             // ElementType and XPosition this call leaves in place.
             capacityModel.InitializeCapacityModel(RowID,Panel,ID, PanelID, XPosition, ElementType, CurveDistance, this.getEndCurveDistance());

            //1
            capacityModel._panelLength = this._panelLength;

            //2
            capacityModel._stiffenerSpacing = this._stiffenerSpacing;

            //3
            capacityModel._inPlaneSupport = this._inPlaneSupport;

            //4
            capacityModel._stiffenerBoundary = this._stiffenerBoundary;

            //5
            capacityModel._numberOfStiffeners = this._numberOfStiffeners;

            //6
            capacityModel._stiffenerType = this._stiffenerType;

            //7
            capacityModel._stiffenerBoundary = this._stiffenerBoundary;

            //8
            capacityModel._stiffenerHeight = this._stiffenerHeight;

            //9
            capacityModel._webThickness = this._webThickness;

            //10
            capacityModel._flangeWidth = this._flangeWidth;

            //11
            capacityModel._flangeThickness = this._flangeThickness;

            //12
            capacityModel._stiffenerTiltAngle = this._stiffenerTiltAngle;

            //13
            capacityModel._noSecondaryStiffeners = this._noSecondaryStiffeners;

            //14
            capacityModel._secondaryStiffenerBoundary = this._secondaryStiffenerBoundary;

            //15
            capacityModel._secStiffenerType = this._secStiffenerType;

            //16
            capacityModel._secStiffenerHeight = this._secStiffenerHeight;

            //17
            capacityModel._secWebThickness = this._secWebThickness;

            //18
            capacityModel._secFlangeWidth = this.SecondaryStiffenerFlangeWidth;

            //19
            capacityModel._secFlangeThickness = this._secFlangeThickness;

            //20
            capacityModel._sigYieldStiffener = this._sigYieldStiffener;

            //21
            capacityModel._pressure = this._pressure;

            //22
            capacityModel._tau12 = this._tau12;

            //23
            capacityModel._sigma1 = this._sigma1;

            //24
            capacityModel._sigma21 = this._sigma21;

            //25
            capacityModel._sigma22 = this._sigma22;

            //26
            capacityModel._BSTau12 = this._BSTau12;

            //27
            capacityModel._BSSigma1 = this._BSSigma1;

            //28
            capacityModel._BSSigma21 = this._BSSigma21;

            //29
            capacityModel._BSSigma22 = this._BSSigma22;

            //30
            capacityModel._BSUsageFactor = this._BSUsageFactor;

            //31
            capacityModel._UCTau12 = this._UCTau12;

            //32
            capacityModel._UCSigma1 = this._UCSigma1;

            //33
            capacityModel._UCSigma21 = this._UCSigma21;

            //34
            capacityModel._UCSigma22 = this._UCSigma22;

            //35
            capacityModel._UCUsageFactor = this._UCUsageFactor;

            //36
            capacityModel._EModulus = this._EModulus;

            //37
            capacityModel._poissonsRatio = this._poissonsRatio;

            //38
            capacityModel._plateSlendernessReqOK = this._plateSlendernessReqOK;

            //39
            capacityModel._plateAspectRatioReqOK = this._plateAspectRatioReqOK;

            //40
            capacityModel.PlateSlendernessReq = this.PlateSlendernessReq;

            //41
            capacityModel.PlateSlendernessActual = this.PlateSlendernessActual;

            //42
            capacityModel.PlateAspectRatioReq = this.PlateAspectRatioReq;

            //43
            capacityModel.PlateAspectRatioActual = this.PlateAspectRatioActual;

            //44
            capacityModel.WebSlendernessReqOK = this.WebSlendernessReqOK;

            //45
            capacityModel.WebSlendernessReq = this.WebSlendernessReq;

            //46
            capacityModel.WebSlendernessActual = this.WebSlendernessActual;

            //47
            capacityModel.FlangeSlendernessReqOK = this.FlangeSlendernessReqOK;

            //48
            capacityModel.FlangeSlendernessReq = this.FlangeSlendernessReq;

            //49
            capacityModel.FlangeSlendernessActual = this.FlangeSlendernessActual;

            //50
            capacityModel.WebFlangeRatioReqOK = this.WebFlangeRatioReqOK;

            //51
            capacityModel.WebFlangeRatioReq = this.WebFlangeRatioReq;

            //52
            capacityModel.WebFlangeRatioActual = this.WebFlangeRatioActual;

            //53
            capacityModel.SecStiffAspectRatioReqOK = this.SecStiffAspectRatioReqOK;

            //54
            capacityModel.SecStiffAspectRatioReq = this.SecStiffAspectRatioReq;

            //55
            capacityModel.SecStiffAspectRatioActual = this.SecStiffAspectRatioActual;

            //56
            capacityModel.SecWebSlendernessReqOK = this.SecWebSlendernessReqOK;

            //57
            capacityModel.SecWebSlendernessReq = this.SecWebSlendernessReq;

            //58
            capacityModel.SecWebSlendernessActual = this.SecWebSlendernessActual;

            //59
            capacityModel.SecFlangeSlendernessReqOK = this.SecFlangeSlendernessReqOK;

            //60
            capacityModel.SecFlangeSlendernessReq = this.SecFlangeSlendernessReq;

            //61
            capacityModel.SecFlangeSlendernessActual = this.SecFlangeSlendernessActual;

            //62
            capacityModel.WarningCode = this.WarningCode;

            //63
            capacityModel.ErrorCode = this.ErrorCode;


            // Every field declared in this class has been assigned above, some through the
            // matching public property. That is equivalent because those properties are plain
            // pass-throughs. A new field needs its own copy line here, or the copy will hold its
            // default.
            return capacityModel;
        }

        #endregion

        #region IPulsStiffenedPlate

        /// <summary>
        /// Explicit implementations from here on serve callers that hold the object as
        /// IPulsStiffenedPlate. Most read and write the same private fields as the public
        /// properties above, so the two routes never diverge.
        /// </summary>
        double IPulsStiffenedPlate.BSSigma1
        {
            get
            {
                return _BSSigma1;
            }
            set
            {
                _BSSigma1 = value;
            }
        }

        double IPulsStiffenedPlate.BSSigma21
        {
            get
            {
                return _BSSigma21;
            }
            set
            {
                _BSSigma21 = value;
            }
        }

        double IPulsStiffenedPlate.BSSigma22
        {
            get
            {
                return _BSSigma22;
            }
            set
            {
                _BSSigma22 = value;
            }
        }

        double IPulsStiffenedPlate.BSTau12
        {
            get
            {
                return _BSTau12;
            }
            set
            {
                _BSTau12 = value;
            }
        }

        double IPulsStiffenedPlate.BSUsageFactor
        {
            get
            {
                return _BSUsageFactor;
            }
            set
            {
                _BSUsageFactor = value;
            }
        }

        double IPulsStiffenedPlate.EModulus
        {
            get
            {
                return _EModulus;
            }
            set
            {
                _EModulus = value;
            }
        }

        double IPulsStiffenedPlate.FlangeThickness
        {
            get
            {
                return _flangeThickness;
            }
            set
            {
                _flangeThickness = value;
            }
        }

        double IPulsStiffenedPlate.FlangeWidth
        {
            get
            {
                return _flangeWidth;
            }
            set
            {
                _flangeWidth = value;
            }
        }

        /// <summary>
        /// Maps the interface frame number onto the base XPosition in both directions. For example,
        /// setting FrameNo to 42.5 makes XPosition 42.5, which the copy method then passes to
        /// InitializeCapacityModel.
        /// </summary>
        double IPulsStiffenedPlate.FrameNo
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
        /// Unqualified ID here resolves to the class's own ID member, not back to this explicit
        /// interface member, so the getter and setter forward to the base without recursion.
        /// </summary>
        int IPulsStiffenedPlate.ID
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

        int IPulsStiffenedPlate.InPlaneSupport
        {
            get
            {
                return _inPlaneSupport;
            }
            set
            {
                _inPlaneSupport = value;
            }
        }

        /// <summary>
        /// Goes through the public NoPrimaryStiffeners property, which is backed by
        /// _numberOfStiffeners.
        /// </summary>
        int IPulsStiffenedPlate.NoPrimaryStiffeners
        {
            get
            {
                return NoPrimaryStiffeners;
            }
            set
            {
                NoPrimaryStiffeners = value;
            }
        }

        int IPulsStiffenedPlate.NoSecondaryStiffeners
        {
            get
            {
                return _noSecondaryStiffeners;
            }
            set
            {
                _noSecondaryStiffeners = value;
            }
        }

        /// <summary>
        /// Forwards to the base PanelID in both directions, by the same name resolution as ID.
        /// </summary>
        int IPulsStiffenedPlate.PanelID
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

        double IPulsStiffenedPlate.PanelLength
        {
            get
            {
                return _panelLength;
            }
            set
            {
                _panelLength = value;
            }
        }

        /// <summary>
        /// Effectively read-only: the getter returns the computed public PanelOrientation, and the
        /// empty setter discards any value written through the interface.
        /// </summary>
        int IPulsStiffenedPlate.PanelOrientation
        {
            get
            {
                return PanelOrientation;
            }
            set
            {

            }
        }

        /// <summary>
        /// Derived from ElementType on every read, with no stored value. It is 0 for S3longitudinal
        /// or CutOutLongStiffened and 1 for every other element type. For example, a panel whose
        /// ElementType is CutOutLongStiffened reports 0. The setter is empty, so assigning has no
        /// effect.
        /// </summary>
        public int PanelOrientation
        {
            get
            {
                // Any element type not named in this condition, including ones added to the enum
                // later, falls through and yields 1.
                if (ElementType == MEnumElementType.S3longitudinal || ElementType == MEnumElementType.CutOutLongStiffened)
                {
                    return 0;
                }

                return 1;
            }
            set
            {

            }
        }


        /// <summary>
        /// Forwards to the computed thickness. Writes through the interface are discarded because
        /// the value is always recalculated.
        /// </summary>
        double IPulsStiffenedPlate.PlateThickness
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
        /// Has no setter, so it can be read but not assigned. Each read calls
        /// CalculateAverageYieldAndThickness and returns only the thickness output, discarding the
        /// yield, so reading PlateThickness and YieldStressPlate together runs the calculation
        /// twice.
        /// </summary>
        public double PlateThickness
        {
           get
            {
                // These starting values have no effect. Out arguments must be assigned by the
                // called method before it returns, so both are overwritten.
                double plateYield = 0;
                double plateThickness = 0;

                // Thickness is the first out argument and yield the second. Both are doubles, so
                // swapping them would compile and silently return the yield as the thickness.
                this.CalculateAverageYieldAndThickness(out plateThickness, out plateYield);

                return plateThickness;
            }

       }

        double IPulsStiffenedPlate.PoissonsRatio
        {
            get
            {
                return _poissonsRatio;
            }
            set
            {
                _poissonsRatio = value;
            }
        }

        double IPulsStiffenedPlate.Pressure
        {
            get
            {
                return _pressure;
            }
            set
            {
                _pressure = value;
            }
        }

        /// <summary>
        /// Forwards to the base RowID in both directions; the copy method passes the same value to
        /// InitializeCapacityModel.
        /// </summary>
        int IPulsStiffenedPlate.RowID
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

        int IPulsStiffenedPlate.SecondaryStiffenerBoundary
        {
            get
            {
                return _secondaryStiffenerBoundary;
            }
            set
            {
                _secondaryStiffenerBoundary = value;
            }
        }

        double IPulsStiffenedPlate.SecondaryStiffenerFlangeThickness
        {
            get
            {
                return _secFlangeThickness;
            }
            set
            {
                _secFlangeThickness = value;
            }
        }

        double IPulsStiffenedPlate.SecondaryStiffenerFlangeWidth
        {
            get
            {
                return _secFlangeWidth;
            }
            set
            {
                _secFlangeWidth = value;
            }
        }

        double IPulsStiffenedPlate.SecondaryStiffenerHeight
        {
            get
            {
                return _secStiffenerHeight;
            }
            set
            {
                _secStiffenerHeight = value;
            }
        }

        /// <summary>
        /// Casts between the stored enum and the interface's int. The setter casts back without
        /// validating, so an int outside the named members is stored and returned unchanged.
        /// </summary>
        int IPulsStiffenedPlate.SecondaryStiffenerType
        {
            get
            {
                return (int)_secStiffenerType;
            }
            set
            {
                _secStiffenerType = (MEnumPulsStiffenerType)value;
            }
        }

        double IPulsStiffenedPlate.SecondaryStiffenerWebThickness
        {
            get
            {
                return _secWebThickness;
            }
            set
            {
                _secWebThickness = value;
            }
        }

        /// <summary>
        /// The stress component members read and write the same fields as the public Sigma and Tau
        /// properties.
        /// </summary>
        double IPulsStiffenedPlate.Sigma1
        {
            get
            {
                return _sigma1;
            }
            set
            {
                _sigma1 = value;
            }
        }

        double IPulsStiffenedPlate.Sigma21
        {
            get
            {
                return _sigma21;
            }
            set
            {
                _sigma21 = value;
            }
        }

        double IPulsStiffenedPlate.Sigma22
        {
            get
            {
                return _sigma22;
            }
            set
            {
                _sigma22 = value;
            }
        }

        int IPulsStiffenedPlate.StiffenerBoundary
        {
            get
            {
                return _stiffenerBoundary;
            }
            set
            {
                _stiffenerBoundary = value;
            }
        }

        double IPulsStiffenedPlate.StiffenerHeight
        {
            get
            {
                return _stiffenerHeight;
            }
            set
            {
                _stiffenerHeight = value;
            }
        }

        double IPulsStiffenedPlate.StiffenerSpacing
        {
            get
            {
                return _stiffenerSpacing;
            }
            set
            {
                _stiffenerSpacing = value;
            }
        }

        /// <summary>
        /// Goes through the public enum property, casting to int on read and back on write. The
        /// effect is the same as SecondaryStiffenerType's direct field access.
        /// </summary>
        int IPulsStiffenedPlate.StiffenerType
        {
            get
            {
                return (int)StiffenerType;
            }
            set
            {
                StiffenerType = (MEnumPulsStiffenerType)value;
            }
        }

        double IPulsStiffenedPlate.Tau12
        {
            get
            {
                return _tau12;
            }
            set
            {
                _tau12 = value;
            }
        }

        double IPulsStiffenedPlate.TiltAngle
        {
            get
            {
                return _stiffenerTiltAngle;
            }
            set
            {
                _stiffenerTiltAngle = value;
            }
        }

        double IPulsStiffenedPlate.UCSigma1
        {
            get
            {
                return _UCSigma1;
            }
            set
            {
                _UCSigma1 = value;
            }
        }

        double IPulsStiffenedPlate.UCSigma21
        {
            get
            {
                return _UCSigma21;
            }
            set
            {
                _UCSigma21 = value;
            }
        }

        double IPulsStiffenedPlate.UCSigma22
        {
            get
            {
                return _UCSigma22;
            }
            set
            {
                _UCSigma22 = value;
            }
        }

        double IPulsStiffenedPlate.UCTau12
        {
            get
            {
                return _UCTau12;
            }
            set
            {
                _UCTau12 = value;
            }
        }

        double IPulsStiffenedPlate.UCUsageFactor
        {
            get
            {
                return _UCUsageFactor;
            }
            set
            {
                _UCUsageFactor = value;
            }
        }

        double IPulsStiffenedPlate.WebThickness
        {
            get
            {
                return _webThickness;
            }
            set
            {
                _webThickness = value;
            }
        }

        /// <summary>
        /// Forwards to the computed plate yield. Writes through the interface are discarded.
        /// </summary>
        double IPulsStiffenedPlate.YieldStressPlate
        {
            get
            {
                return this.YieldStressPlate;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// Unlike PlateThickness, this property has a setter, but it is empty, so assignment
        /// compiles and does nothing. The getter runs the same averaging call as PlateThickness and
        /// keeps only the yield output.
        /// </summary>
        public double YieldStressPlate
        {            
            get
            {
                double plateYield = 0;
                double plateThickness = 0;

                // Same argument order as in PlateThickness; here the second out value is the one
                // returned.
                this.CalculateAverageYieldAndThickness(out plateThickness, out plateYield);

                return plateYield;
            }
            set
            {
                
            }
        }
    





        /// <summary>
        /// Stiffener yield is stored, so unlike the plate yield a write through the interface is
        /// kept.
        /// </summary>
        double IPulsStiffenedPlate.YieldStressStiffener
        {
            get
            {
                return _sigYieldStiffener;
            }
            set
            {
                _sigYieldStiffener = value;
            }
        }

        /// <summary>
        /// Forwards to the public yEnd, so the interface and the class report the same coordinate
        /// and both ignore writes.
        /// </summary>
        double IPulsStiffenedPlate.yEnd
        {
            get
            {
                return this.yEnd;
            }
            set
            {
            }
        }

        /// <summary>
        /// Reads the Y coordinate of the base EndPoint on each access, so it follows any later
        /// change to EndPoint. The empty setter ignores assignment.
        /// </summary>
        public double yEnd
        {
            get
            {
                return EndPoint.Y;
            }
            set
            {

            }
        }

        double IPulsStiffenedPlate.yStart
        {
            get
            {
                return this.yStart;
            }
            set
            {
            }
        }

        /// <summary>
        /// Reads StartPoint.Y on each access. Together with yEnd and the z members, this gives the
        /// panel's start and end positions without storing them.
        /// </summary>
        public double yStart
        {
            get
            {
                return StartPoint.Y;
            }
            set
            {

            }
        }

        double IPulsStiffenedPlate.zEnd
        {
            get
            {
                return this.zEnd;
            }
            set
            {
            }
        }

        /// <summary>
        /// Reads EndPoint.Z on each access; assignment is ignored.
        /// </summary>
        public double zEnd
        {
            get
            {
                return EndPoint.Z;
            }
            set
            { }
        }

        double IPulsStiffenedPlate.zStart
        {
            get
            {
                return this.zStart;
            }
            set
            {}
        }

        /// <summary>
        /// Reads StartPoint.Z on each access; assignment is ignored.
        /// </summary>
        public double zStart
        {
            get
            { return StartPoint.Z;}
            set 
            {}
        }

        #endregion




        #region Puls capacity res
        /// <summary>
        /// Most result members below go through the public properties rather than the fields. Since
        /// those properties are plain pass-throughs the effect is the same, but any logic added to
        /// a public setter would also run for interface writes.
        /// </summary>
        double IPulsStiffenedPlate.PlateAspectRatioActual
        {
            get
            {
                return this.PlateAspectRatioActual;
            }
            set
            {
                this.PlateAspectRatioActual = value;
            }
        }

        double IPulsStiffenedPlate.PlateAspectRatioReq
        {
            get
            {
                return this.PlateAspectRatioReq;
            }
            set
            {
                this.PlateAspectRatioReq = value;
            }
        }

        /// <summary>
        /// Unlike its neighbours, this reaches the field directly, bypassing the public property;
        /// both routes hit _plateAspectRatioReqOK.
        /// </summary>
        int IPulsStiffenedPlate.PlateAspectRatioReqOK
        {
            get
            {
                return _plateAspectRatioReqOK;
            }
            set
            {
                _plateAspectRatioReqOK = value;
            }
        }

        double IPulsStiffenedPlate.FlangeSlendernessActual
        {
            get
            {
                return this.FlangeSlendernessActual;
            }
            set
            {
                this.FlangeSlendernessActual = value;
            }
        }

        double IPulsStiffenedPlate.FlangeSlendernessReq
        {
            get
            {
                return this.FlangeSlendernessReq;
            }
            set
            {
                this.FlangeSlendernessReq = value;
            }
        }

        int IPulsStiffenedPlate.FlangeSlendernessReqOK
        {
            get
            {
                return this.FlangeSlendernessReqOK;
            }
            set
            {
                this.FlangeSlendernessReqOK = value;
            }
        }

        /// <summary>
        /// The plate slenderness triple is reached through the fields directly, while the other
        /// checks use the properties. The stored values are the same either way.
        /// </summary>
        double IPulsStiffenedPlate.PlateSlendernessActual
        {
            get
            {
                return _plateSlendernessActual;
            }
            set
            {
                _plateSlendernessActual = value;
            }
        }

        double IPulsStiffenedPlate.PlateSlendernessReq
        {
            get
            {
                return _plateSlendernessReq;
            }
            set
            {
                _plateSlendernessReq = value;
            }
        }

        int IPulsStiffenedPlate.PlateSlendernessReqOK
        {
            get
            {
                return _plateSlendernessReqOK;
            }
            set
            {
                _plateSlendernessReqOK = value;
            }
        }

        double IPulsStiffenedPlate.SecFlangeSlendernessActual
        {
            get
            {
                return this.SecFlangeSlendernessActual;
            }
            set
            {
                this.SecFlangeSlendernessActual = value;
            }
        }

        double IPulsStiffenedPlate.SecFlangeSlendernessReq
        {
            get
            {
                return this.SecFlangeSlendernessReq;
            }
            set
            {
                this.SecFlangeSlendernessReq = value;
            }
        }

        int IPulsStiffenedPlate.SecFlangeSlendernessReqOK
        {
            get
            {
                return this.SecFlangeSlendernessReqOK;
            }
            set
            {
                this.SecFlangeSlendernessReqOK = value;
            }
        }

        double IPulsStiffenedPlate.SecStiffAspectRatioActual
        {
            get
            {
                return this.SecStiffAspectRatioActual;
            }
            set
            {
                this.SecStiffAspectRatioActual = value;
            }
        }

        double IPulsStiffenedPlate.SecStiffAspectRatioReq
        {
            get
            {
                return this.SecStiffAspectRatioReq;
            }
            set
            {
                this.SecStiffAspectRatioReq = value;
            }
        }

        int IPulsStiffenedPlate.SecStiffAspectRatioReqOK
        {
            get
            {
                return this.SecStiffAspectRatioReqOK;
            }
            set
            {
                this.SecStiffAspectRatioReqOK = value;
            }
        }

        double IPulsStiffenedPlate.SecWebSlendernessActual
        {
            get
            {
                return this.SecWebSlendernessActual;
            }
            set
            {
                this.SecWebSlendernessActual = value;
            }
        }

        double IPulsStiffenedPlate.SecWebSlendernessReq
        {
            get
            {
                return this.SecWebSlendernessReq;
            }
            set
            {
                this.SecWebSlendernessReq = value;
            }
        }

        int IPulsStiffenedPlate.SecWebSlendernessReqOK
        {
            get
            {
                return this.SecWebSlendernessReqOK;
            }
            set
            {
                this.SecWebSlendernessReqOK = value;
            }
        }

        double IPulsStiffenedPlate.WebFlangeRatioActual
        {
            get
            {
                return this.WebFlangeRatioActual;
            }
            set
            {
                this.WebFlangeRatioActual = value;
            }
        }

        double IPulsStiffenedPlate.WebFlangeRatioReq
        {
            get
            {
                return this.WebFlangeRatioReq;
            }
            set
            {
                this.WebFlangeRatioReq = value;
            }
        }

        int IPulsStiffenedPlate.WebFlangeRatioReqOK
        {
            get
            {
                return this.WebFlangeRatioReqOK;
            }
            set
            {
                this.WebFlangeRatioReqOK = value;
            }
        }

        double IPulsStiffenedPlate.WebSlendernessActual
        {
            get
            {
                return this.WebSlendernessActual;
            }
            set
            {
                this.WebSlendernessActual = value;
            }
        }

        /// <summary>
        /// Unqualified WebSlendernessReq here is the public property, as with the this-qualified
        /// calls elsewhere, not this interface member.
        /// </summary>
        double IPulsStiffenedPlate.WebSlendernessReq
        {
            get
            {
                return WebSlendernessReq;
            }
            set
            {
                WebSlendernessReq = value;
            }
        }

        int IPulsStiffenedPlate.WebSlendernessReqOK
        {
            get
            {
                return this.WebSlendernessReqOK;
            }
            set
            {
                this.WebSlendernessReqOK = value;
            }
        }

        /// <summary>
        /// Forwards to the public WarningCode, which the copy method also uses, so both see one
        /// stored value.
        /// </summary>
        int IPulsStiffenedPlate.WarningCode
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

        /// <summary>
        /// Forwards to the public ErrorCode; a new instance reports 0 until a caller writes a code.
        /// </summary>
        int IPulsStiffenedPlate.ErrorCode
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


        #endregion
    }
}
