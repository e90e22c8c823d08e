/*
 * Holds the scalar load results for a crank throw as unit-typed properties: bending moments at the
 * web centre and at the crankpin and journal oil bore outlets, radial forces, the torque range and
 * a maximum stress. Each property carries a ParameterDescriptionAttribute with a display name and
 * a symbol written with HTML sub tags. Each setter raises PropertyChanged only when the value
 * differs, and passes the current IsManualInput as isDataModel. This means IsManualInput has to be
 * set before these values are assigned for the flag to apply. Two boolean selection flags have
 * internal setters and are excluded from XML serialization.
 */
using System.Linq;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    public partial class CrankShaft : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The backing fields in this part are set to zero quantities by the constructor in the
        /// other part of this partial class.
        /// </summary>
        MomentOfForce mBRFmax;
        /// <summary>
        /// The Symbol text holds HTML markup, so whatever displays it has to render sub tags for
        /// the subscript to appear.
        /// </summary>
        [ParameterDescriptionAttribute(DisplayName = "Max bending moment (center of web)", Symbol = "MBRF<sub>max</sub>")]
        public MomentOfForce MBRFmax
        {
            get { return mBRFmax; }
            set
            {
                if( mBRFmax != value ) {
                    mBRFmax = value;
                    // The flag is read at the moment of assignment, so the same property can
                    // report a data-model change or not depending on the mode that is current
                    // then.
                    this.OnPropertyChanged("MBRFmax", isDataModel: IsManualInput);
                }
            }
        }
        MomentOfForce mBRFmin;
        [ParameterDescriptionAttribute(DisplayName = "Min bending moment (center of web)", Symbol = "MBRF<sub>min</sub>")]
        public MomentOfForce MBRFmin
        {
            get { return mBRFmin; }
            set
            {
                if( mBRFmin != value ) {
                    mBRFmin = value;
                    this.OnPropertyChanged("MBRFmin", isDataModel: IsManualInput);
                }
            }
        }
        /// <summary>
        /// The QRF pair is the radial force taken at the web, while Rmax and Rmin below are the
        /// connecting rod's radial force; both pairs start from the same zero.
        /// </summary>
        Force qRFmax;
        [ParameterDescriptionAttribute(DisplayName = "Max radial force related to web", Symbol = "QRF<sub>max</sub>")]
        public Force QRFmax
        {
            get { return qRFmax; }
            set
            {
                if( qRFmax != value )
                {
                    qRFmax = value;
                    this.OnPropertyChanged("QRFmax", isDataModel: IsManualInput);
                }
            }
        }
        Force qRFmin;
        [ParameterDescriptionAttribute(DisplayName = "Min radial force related to web", Symbol = "QRF<sub>min</sub>")]
        public Force QRFmin
        {
            get { return qRFmin; }
            set
            {
                if( qRFmin != value)
                {
                    qRFmin = value;
                    this.OnPropertyChanged("QRFmin", isDataModel: IsManualInput);
                }
            }
        }
        /// <summary>
        /// Change detection on these Force values relies on the != operator that the units library
        /// defines for them.
        /// </summary>
        Force rmax;
        [ParameterDescriptionAttribute(DisplayName = "Max radial force from connecting rod", Symbol = "R<sub>max</sub>")]
        public Force Rmax
        {
            get { return rmax; }
            set
            {
                if( rmax != value )
                {
                    rmax = value;
                    this.OnPropertyChanged("Rmax", isDataModel: IsManualInput);
                }
            }
        }
        Force rmin;
        [ParameterDescriptionAttribute(DisplayName = "Min radial force from connecting rod", Symbol = "R<sub>min</sub>")]
        public Force Rmin
        {
            get { return rmin; }
            set
            {
                if( rmin != value )
                {
                    rmin = value;
                    this.OnPropertyChanged("Rmin", isDataModel: IsManualInput);
                }
            }
        }
        /// <summary>
        /// The MBO pair is taken at the crankpin oil bore outlet, and the MBOG pair that follows is
        /// taken at the journal oil bore outlet.
        /// </summary>
        MomentOfForce mBOmax;
        [ParameterDescriptionAttribute(DisplayName = "Max bending moment (outlet of crankpin oil bore)", Symbol = "MBO<sub>max</sub>")]
        public MomentOfForce MBOmax
        {
            get { return mBOmax; }
            set
            {
                if( mBOmax != value )
                {
                    mBOmax = value;
                    this.OnPropertyChanged("MBOmax", isDataModel: IsManualInput);
                }
            }
        }
        MomentOfForce mBOmin;
        [ParameterDescriptionAttribute(DisplayName = "Min bending moment (outlet of crankpin oil bore)", Symbol = "MBO<sub>min</sub>")]
        public MomentOfForce MBOmin
        {
            get { return mBOmin; }
            set
            {
                if( mBOmin != value )
                {
                    mBOmin = value;
                    this.OnPropertyChanged("MBOmin", isDataModel: IsManualInput);
                }
            }
        }
        MomentOfForce mBOGmax;
        [ParameterDescriptionAttribute(DisplayName = "Max bending moment (outlet of journal oil bore)", Symbol = "MBOG<sub>max</sub>")]
        public MomentOfForce MBOGmax
        {
            get { return mBOGmax; }
            set
            {
                if( mBOGmax != value )
                {
                    mBOGmax = value;
                    this.OnPropertyChanged("MBOGmax", isDataModel: IsManualInput);
                }
            }
        }
        MomentOfForce mBOGmin;
        [ParameterDescriptionAttribute(DisplayName = "Min bending moment (outlet of journal oil bore)", Symbol = "MBOG<sub>min</sub>")]
        public MomentOfForce MBOGmin
        {
            get { return mBOGmin; }
            set
            {
                if( mBOGmin != value )
                {
                    mBOGmin = value;
                    this.OnPropertyChanged("MBOGmin", isDataModel: IsManualInput);
                }
            }
        }
        MomentOfForce mTmax;
        /// <summary>
        /// Unlike the other properties, this attribute also sets DisplayNameForVerit, a numbered
        /// label that is separate from DisplayName.
        /// </summary>
        [ParameterDescriptionAttribute(DisplayName = "Max torque (used calculation of Minimum interference fit - plasticity)", DisplayNameForVerit = "74. Max torque (used calculation of Minimum interference fit - plasticity)", Symbol = "MT<sub>max</sub>")]
        public MomentOfForce MTmax
        {
            get { return mTmax; }
            set
            {
                if( mTmax != value)
                {
                    mTmax = value;
                    this.OnPropertyChanged("MTmax", isDataModel: IsManualInput);
                }
            }
        }
        /// <summary>
        /// The torque range is kept as a separate max and min, with no check that MTmin does not
        /// exceed MTmax.
        /// </summary>
        MomentOfForce mTmin;
        [ParameterDescriptionAttribute(DisplayName = "Min torque", Symbol = "MT<sub>min</sub>")]
        public MomentOfForce MTmin
        {
            get { return mTmin; }
            set
            {
                if( mTmin != value )
                {
                    mTmin = value;
                    this.OnPropertyChanged("MTmin", isDataModel: IsManualInput);
                }
            }
        }
        /// <summary>
        /// The constructor initializes this from newtons divided by square millimetres, so its zero
        /// starting value is in that unit.
        /// </summary>
        ForcePerUnitArea taumax;
        [ParameterDescriptionAttribute(DisplayName = "Max stress", Symbol = "τ<sub>max</sub>")]
        public ForcePerUnitArea Taumax
        {
            get { return taumax; }
            set
            {
                // The inequality check stops PropertyChanged from firing when a value equal to the
                // current one is assigned again.
                if( taumax != value)
                {
                    taumax = value;
                    this.OnPropertyChanged("Taumax", isDataModel: IsManualInput);
                }
            }
        }

        /// <summary>
        /// The setter is internal, so only code in this assembly can change the selection, and
        /// XmlIgnore keeps it out of saved data, so after loading it starts false.
        /// </summary>
        bool _isMELVENIXSelected;
        [XmlIgnore]
        public bool IsMELVENIXSelected {
            get { return _isMELVENIXSelected; }
            internal set
            {
                if( _isMELVENIXSelected != value ) {
                    _isMELVENIXSelected = value;
                    this.OnPropertyChanged("IsMELVENIXSelected", isDataModel: false);
                }
            }
        }

        /// <summary>
        /// This follows the same internal-set and XmlIgnore pattern as IsMELVENIXSelected; nothing
        /// in this part stops both flags from being true at once.
        /// </summary>
        bool _isIACSSelected;
        [XmlIgnore]
        public bool IsIACSSelected
        {
            get { return _isIACSSelected; }
            internal set
            {
                if( _isIACSSelected != value ) {
                    _isIACSSelected = value;
                    this.OnPropertyChanged("IsIACSSelected", isDataModel: false);
                }
            }
        }
    }
}
