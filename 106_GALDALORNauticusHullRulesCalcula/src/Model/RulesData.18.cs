/*
 * Holds the per-row records behind the rules calculations: laminate layers, fibre and matrix
 * values, core data, ply and pad-ply layers, two blocks of numeric results, rule links and
 * acceleration and moment graph rows. Nearly every property setter stores its value and then
 * raises PropertyChanged with its own name, so bound views refresh on each assignment, with no
 * range or null checks. Combo-box properties hold the selected list object, are excluded from XML
 * serialization, and copy the selection's Name or numeric value into a plain property that
 * XmlSerializer does write. Reset methods restore defaults and are called from every constructor,
 * so each new instance starts in the same state whichever constructor made it.
 */
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    public partial class RulesData : GenericDataBaseModel
    {

        #region SingleLayer SubClass
        public partial class SingleLayer : WorkspaceObject
        {
            /// <summary>
            /// Holds the selected fibre object for a combo box. Because of XmlIgnore, XmlSerializer
            /// never writes it, and FibreType carries the choice instead. The setter copies the
            /// selection's Name into FibreType before raising its own notification, so FibreType
            /// listeners are told first. A null selection sets FibreType to null. The getter does
            /// not rebuild the object from FibreType, so after deserialization this stays unset
            /// until something assigns it.
            /// </summary>
            [XmlIgnoreAttribute]
            public RuYachtFibreTypeClass FibreTypeForComboBox
            {
                get { return _fibretypeforcombobox; }
                set
                {
                    _fibretypeforcombobox = value;
                    this.FibreType = this._fibretypeforcombobox?.Name;
                    this.RaisePropertyChanged("FibreTypeForComboBox");
                }
            }
            /// <summary>
            /// Serialized text form of the matrix choice. MatrixTypeForComboBox writes it, and it
            /// can also be set directly without changing the combo-box selection.
            /// </summary>
            public string MatrixType
            {
                get { return _matrixType; }
                set
                {
                    _matrixType = value;
                    RaisePropertyChanged("MatrixType");
                }
            }
            /// <summary>
            /// Same pattern as FibreTypeForComboBox: it stores the selection, copies its Name into
            /// MatrixType (null when the selection is null), then notifies. It is not serialized,
            /// so only MatrixType survives a save and load.
            /// </summary>
            [XmlIgnoreAttribute]
            public RuYachtMatrixTypeClass MatrixTypeForComboBox
            {
                get { return _matrixtypeforcombobox; }
                set
                {
                    _matrixtypeforcombobox = value;
                    this.MatrixType = this._matrixtypeforcombobox?.Name;
                    this.RaisePropertyChanged("MatrixTypeForComboBox");
                }
            }

            /// <summary>
            /// Plain stored value with change notification. Any double is accepted, including zero,
            /// negative and NaN, and no other property is recalculated when it changes.
            /// </summary>
            public double M_Fi
            {
                get { return _m_fi; }
                set
                {
                    _m_fi = value;
                    RaisePropertyChanged("M_Fi");
                }
            }
            public double Alpha
            {
                get { return _alpha; }
                set
                {
                    _alpha = value;
                    RaisePropertyChanged("Alpha");
                }
            }
            public double Psi
            {
                get { return _psi; }
                set
                {
                    _psi = value;
                    RaisePropertyChanged("Psi");
                }
            }

            /// <summary>
            /// Stored as given with no unit conversion or validation. Like the other numeric
            /// setters, it raises a notification even when the new value equals the old one.
            /// </summary>
            public double Thickness
            {
                get { return _thickness; }
                set
                {
                    _thickness = value;
                    RaisePropertyChanged("Thickness");
                }
            }
        }
        #endregion

        #region FibreAndMatrixLine Subclass
        /// <summary>
        /// One named row of six numeric values. Both constructors call Reset, so all six start at 0
        /// and the name starts as a single space.
        /// </summary>
        public class FibreAndMatrixLine : WorkspaceObject
        {
            //Tab1
            private string _name;
            private double _eGlass;
            private double _aramid;
            private double _hSCarbon;
            private double _hMCarbon;
            private double _polyester;
            private double _epoxy;

            /// <summary>
            /// Gives the same starting state as the parent-taking constructor, without attaching to
            /// a parent.
            /// </summary>
            public FibreAndMatrixLine()
            {
                Reset();
            }

            /// <summary>
            /// Writes the backing fields directly, so no PropertyChanged is raised and bound views
            /// keep showing the old values until something else notifies them. The iAll flag has no
            /// effect here, and every field is cleared.
            /// </summary>
            public void Reset(bool iAll = true)
            {
                // Name starts as a single space, not empty and not null, so code that tests for an
                // empty string will treat a fresh row as named.
                _name = " ";
                _eGlass = 0d;
                _aramid = 0d;
                _hSCarbon = 0d;
                _hMCarbon = 0d;
                _polyester = 0d;
                _epoxy = 0d;
            }

            /// <summary>
            /// Passes parent and name to WorkspaceObject, then applies the same defaults as the
            /// parameterless constructor.
            /// </summary>
            public FibreAndMatrixLine(CompositeConcept parent, string name) : base(parent, name)
            {
                Reset();
            }

            public string Name
            {
                get { return _name; }
                set
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
            public double EGlass
            {
                get { return _eGlass; }
                set
                {
                    _eGlass = value;
                    RaisePropertyChanged("EGlass");
                }
            }
            public double Aramid
            {
                get { return _aramid; }
                set
                {
                    _aramid = value;
                    RaisePropertyChanged("Aramid");
                }
            }
            public double HSCarbon
            {
                get { return _hSCarbon; }
                set
                {
                    _hSCarbon = value;
                    RaisePropertyChanged("HSCarbon");
                }
            }
            public double HMCarbon
            {
                get { return _hMCarbon; }
                set
                {
                    _hMCarbon = value;
                    RaisePropertyChanged("HMCarbon");
                }
            }
            public double Polyester
            {
                get { return _polyester; }
                set
                {
                    _polyester = value;
                    RaisePropertyChanged("Polyester");
                }
            }
            public double Epoxy
            {
                get { return _epoxy; }
                set
                {
                    _epoxy = value;
                    RaisePropertyChanged("Epoxy");
                }
            }
        }
        #endregion

        #region SingleCore Subclass
        /// <summary>
        /// Core material record with two strings and ten numeric values. The fields have no
        /// modifier and are therefore private. Each field is exposed through a notifying property
        /// of matching name.
        /// </summary>
        public class SingleCore : WorkspaceObject
        {
            private string _name;
            private string _type;
            double _shearElongPercent;
            double _shearElongVol;
            double _shearElongMm;
            double _ecL;
            double _ecT;
            double _g12;
            double _nue12;
            double _rho12;
            double _shearStrengthL;
            double _shearStrengthW;

            public SingleCore()
            {
                Reset();
            }

            /// <summary>
            /// Like FibreAndMatrixLine.Reset, it sets fields directly without notifications and
            /// ignores iAll. Name and Type become a single space and every number becomes 0.
            /// </summary>
            public void Reset(bool iAll = true)
            {
                _name = " ";
                _type = " ";
                _shearElongPercent = 0d;
                _shearElongVol = 0d;
                _shearElongMm = 0d;
                _ecL = 0d;
                _ecT = 0d;
                _g12 = 0d;
                _nue12 = 0d;
                _rho12 = 0d;
                _shearStrengthL = 0d;
                _shearStrengthW = 0d;
            }

            /// <summary>
            /// Attaches to the parent through the base constructor, then resets, so the parent is
            /// set before any default is applied.
            /// </summary>
            public SingleCore(CompositeConcept parent, string name) : base(parent, name)
            {
                Reset();
            }

            public string Name
            {
                get { return _name; }
                set
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
            public string Type
            {
                get { return _type; }
                set
                {
                    _type = value;
                    RaisePropertyChanged("Type");
                }
            }

            /// <summary>
            /// The three ShearElong values are stored independently; setting one does not derive or
            /// update the others.
            /// </summary>
            public double ShearElongPercent
            {
                get { return _shearElongPercent; }
                set
                {
                    _shearElongPercent = value;
                    RaisePropertyChanged("ShearElongPercent");
                }
            }
            public double ShearElongVol
            {
                get { return _shearElongVol; }
                set
                {
                    _shearElongVol = value;
                    RaisePropertyChanged("ShearElongVol");
                }
            }
            public double ShearElongMm
            {
                get { return _shearElongMm; }
                set
                {
                    _shearElongMm = value;
                    RaisePropertyChanged("ShearElongMm");
                }
            }
            public double EcL
            {
                get { return _ecL; }
                set
                {
                    _ecL = value;
                    RaisePropertyChanged("EcL");
                }
            }
            public double EcT
            {
                get { return _ecT; }
                set
                {
                    _ecT = value;
                    RaisePropertyChanged("EcT");
                }
            }
            /// <summary>
            /// G12, Nue12 and Rho12 are plain stored values with no cross-checks between them.
            /// </summary>
            public double G12
            {
                get { return _g12; }
                set
                {
                    _g12 = value;
                    RaisePropertyChanged("G12");
                }
            }
            public double Nue12
            {
                get { return _nue12; }
                set
                {
                    _nue12 = value;
                    RaisePropertyChanged("Nue12");
                }
            }
            public double Rho12
            {
                get { return _rho12; }
                set
                {
                    _rho12 = value;
                    RaisePropertyChanged("Rho12");
                }
            }
            public double ShearStrengthL
            {
                get { return _shearStrengthL; }
                set
                {
                    _shearStrengthL = value;
                    RaisePropertyChanged("ShearStrengthL");
                }
            }
            public double ShearStrengthW
            {
                get { return _shearStrengthW; }
                set
                {
                    _shearStrengthW = value;
                    RaisePropertyChanged("ShearStrengthW");
                }
            }
        }
        #endregion

        #region PlyLayer Subclass
        /// <summary>
        /// Ply row whose Reset is virtual, so PadPlyLayer can extend it. Unlike the simpler
        /// records, its defaults come partly from shared selection lists, so a new ply takes
        /// whatever those lists hold first at the moment of construction.
        /// </summary>
        public class PlyLayer : WorkspaceObject
        {
            /// <summary>
            /// Set only by the two-argument constructor. It stays null after the parameterless one
            /// and is kept apart from the parent passed to the base class.
            /// </summary>
            private CompositeConcept _parent;

            //Tab 3
            private string _plyName;
            private RuYachtPlyNameClass _plyNameForComboBox;
            private int _noOfPlies;
            private int _plyOrientation;
            private double _plyThickness;
            private double _plyTotalThickness;
            private double _plyStrain;
            private double _plyStress;
            private RuYachtOrientationTypeClass _orientation;

            public PlyLayer()
            {
                Reset();
            }

            /// <summary>
            /// Clears the plain fields directly, then picks the first entry of each shared list
            /// through the combo-box setters. Those setters raise notifications and overwrite
            /// PlyName and PlyOrientation, so the " " and 0 written above last only when the
            /// matching list is empty. With an empty list, the combo-box field keeps whatever it
            /// held before. Since this is virtual and called from constructors, a derived override
            /// runs before the derived constructor body.
            /// </summary>
            public virtual void Reset(bool iAll = true)
            {
                _plyName = " ";
                _noOfPlies = 0;
                _plyOrientation = 0;
                _plyThickness = 0;
                _plyTotalThickness = 0.0;
                _plyStrain = 0.0;
                _plyStress = 0.0;

                // FirstOrDefault returns null for an empty list, which the check below turns into
                // "leave the selection alone".
                var ruYachtOrientationType = RuYachtOrientationTypeClass.RuYachtOrientationTypeList.FirstOrDefault();

                if (ruYachtOrientationType != null)
                    this.OrientationForComboBox = ruYachtOrientationType;

                // Same first-entry default for the ply name. PlyNameForComboBox then writes that
                // entry's Name into PlyName.
                var ruYachtPlyNameClass = RuYachtPlyNameClass.RuYachtPlyNameList.FirstOrDefault();

                if (ruYachtPlyNameClass != null)
                    this.PlyNameForComboBox = ruYachtPlyNameClass;
            }
            /// <summary>
            /// The field is stored before Reset runs. Any override of Reset called from here still
            /// sees _parent set, but not fields set later in a derived constructor.
            /// </summary>
            public PlyLayer(CompositeConcept parent, string name) : base(parent, name)
            {
                _parent = parent;
                Reset();
            }

            /// <summary>
            /// Serialized text form of the ply choice. It is kept in step with PlyNameForComboBox
            /// only when the choice goes through that setter.
            /// </summary>
            public string PlyName
            {
                get { return (_plyName); }
                set
                {
                    _plyName = value;
                    RaisePropertyChanged("PlyName");
                }
            }
            /// <summary>
            /// Not serialized. The setter mirrors the selection's Name into PlyName, so null gives
            /// a null PlyName, and notifies PlyNameForComboBox after PlyName.
            /// </summary>
            [XmlIgnoreAttribute]
            public RuYachtPlyNameClass PlyNameForComboBox
            {
                get { return (_plyNameForComboBox); }
                set
                {
                    _plyNameForComboBox = value;
                    this.PlyName = this._plyNameForComboBox?.Name;
                    this.RaisePropertyChanged("PlyNameForComboBox");
                }
            }
            /// <summary>
            /// Integer count with no lower bound; zero and negative values are stored as given.
            /// </summary>
            public int NoOfPlies
            {
                get { return (_noOfPlies); }
                set
                {
                    _noOfPlies = value;
                    RaisePropertyChanged("NoOfPlies");
                }
            }
            /// <summary>
            /// Integer form of the orientation. OrientationForComboBox writes it from the selected
            /// entry, and direct writes here do not change the combo-box selection.
            /// </summary>
            public int PlyOrientation
            {
                get { return (_plyOrientation); }
                set
                {
                    _plyOrientation = value;
                    RaisePropertyChanged("PlyOrientation");
                }
            }
            public double PlyThickness
            {
                get { return (_plyThickness); }
                set
                {
                    _plyThickness = value;
                    RaisePropertyChanged("PlyThickness");
                }
            }
            /// <summary>
            /// Stored independently. Nothing in these setters multiplies NoOfPlies by PlyThickness,
            /// so any total must be assigned by the caller.
            /// </summary>
            public double PlyTotalThickness
            {
                get { return (_plyTotalThickness); }
                set
                {
                    _plyTotalThickness = value;
                    RaisePropertyChanged("PlyTotalThickness");
                }
            }
            /// <summary>
            /// PlyStrain and PlyStress are plain result slots that Reset sets to 0.0.
            /// </summary>
            public double PlyStrain
            {
                get { return (_plyStrain); }
                set
                {
                    _plyStrain = value;
                    RaisePropertyChanged("PlyStrain");
                }
            }
            public double PlyStress
            {
                get { return (_plyStress); }
                set
                {
                    _plyStress = value;
                    RaisePropertyChanged("PlyStress");
                }
            }
            /// <summary>
            /// Unlike the Name mirrors, a null selection leaves PlyOrientation unchanged, because
            /// the copy only runs for a non-null entry. For a non-null entry, its
            /// RuYachtOrientationType is cast to int and stored through the notifying
            /// PlyOrientation setter before this property's own notification.
            /// </summary>
            [XmlIgnoreAttribute]
            public RuYachtOrientationTypeClass OrientationForComboBox
            {
                get { return _orientation; }
                set
                {
                    _orientation = value;
                    if (this._orientation != null)
                    {
                        this.PlyOrientation = (int)this._orientation.RuYachtOrientationType;
                    }
                    this.RaisePropertyChanged("OrientationForComboBox");
                }
            }
        }
        #endregion

        #region PadPlyLayer Subclass
        /// <summary>
        /// Ply layer with an added width. Its Reset override calls the base Reset first, so
        /// list-based defaults still apply and the width is cleared last.
        /// </summary>
        public class PadPlyLayer : PlyLayer
        {
            /// <summary>
            /// A separate private field from PlyLayer's _parent, which this class cannot see. The
            /// two-argument constructor fills both: the base constructor sets its own, and this one
            /// sets this field.
            /// </summary>
            private CompositeConcept _parent;
            private double _padPlyWidth;

            /// <summary>
            /// base.Reset() is called without arguments, so the base always runs with iAll true
            /// whatever value was passed here. Because the PlyLayer constructor calls Reset
            /// virtually, this override already runs once during base construction and again from
            /// this class's constructor. The method must therefore give the same result when
            /// repeated.
            /// </summary>
            public override void Reset(bool iAll = true)
            {
                base.Reset();
                _padPlyWidth = 0d;
            }

            /// <summary>
            /// Runs after PlyLayer's parameterless constructor has already dispatched to the
            /// override, so this second Reset repeats the same defaults.
            /// </summary>
            public PadPlyLayer()
            {
                Reset();
            }

            /// <summary>
            /// The base constructor sets its own parent and runs this override. This body then
            /// stores the parent here and resets a second time.
            /// </summary>
            public PadPlyLayer(CompositeConcept parent, string name) : base(parent, name)
            {
                _parent = parent;
                Reset();
            }

            /// <summary>
            /// Stored as given with notification. Reset returns it to 0.
            /// </summary>
            public double PadPlyWidth
            {
                get { return _padPlyWidth; }
                set
                {
                    _padPlyWidth = value;
                    RaisePropertyChanged("PadPlyWidth");
                }
            }
        }
        #endregion

        #region CoreLayer Subclass
        /// <summary>
        /// Core layer row. Its Reset takes the core name from the first entry of the shared
        /// core-name list, in the same way PlyLayer picks its defaults.
        /// </summary>
        public class CoreLayer : WorkspaceObject
        {
            //Tab 3
            private string _coreName;
            /// <summary>
            /// Selected list object. XmlSerializer does not write it, so CoreName holds the
            /// serialized choice.
            /// </summary>
            private RuYachtCoreNameClass _coreNameForComboBox;
            private double _coreThickness;
            private double _shearStrengthL;
            private double _shearStrengthT;

            public CoreLayer()
            {
                Reset();
            }

            /// <summary>
            /// Numbers are cleared through fields without notifications, then CoreNameForComboBox
            /// is set through its setter, which does notify. With an empty list, CoreName stays " "
            /// and the previous selection object is kept. iAll has no effect.
            /// </summary>
            public void Reset(bool iAll = true)
            {
                _coreName = " ";
                _coreThickness = 0d;
                _shearStrengthL = 0d;
                _shearStrengthT = 0d;

                var ruYachtCoreNameClass = RuYachtCoreNameClass.RuYachtCoreNameList.FirstOrDefault();

                if (ruYachtCoreNameClass != null)
                    this.CoreNameForComboBox = ruYachtCoreNameClass;
            }
            public CoreLayer(CompositeConcept parent, string name) : base(parent, name)
            {
                Reset();
            }

            public string CoreName
            {
                get { return (_coreName); }
                set
                {
                    _coreName = value;
                    RaisePropertyChanged("CoreName");
                }
            }
            /// <summary>
            /// The setter copies the selection's Name into CoreName, so a null selection gives a
            /// null CoreName, then notifies this property.
            /// </summary>
            [XmlIgnoreAttribute]
            public RuYachtCoreNameClass CoreNameForComboBox
            {
                get { return (_coreNameForComboBox); }
                set
                {
                    _coreNameForComboBox = value;
                    this.CoreName = this._coreNameForComboBox?.Name;
                    this.RaisePropertyChanged("CoreNameForComboBox");
                }
            }

            public double CoreThickness
            {
                get { return _coreThickness; }
                set
                {
                    _coreThickness = value;
                    RaisePropertyChanged("CoreThickness");
                }
            }
            /// <summary>
            /// CoreLayer's ShearStrengthL and ShearStrengthT are stored independently of the
            /// like-named values on SingleCore, and nothing here copies one into the other.
            /// </summary>
            public double ShearStrengthL
            {
                get { return _shearStrengthL; }
                set
                {
                    _shearStrengthL = value;
                    RaisePropertyChanged("ShearStrengthL");
                }
            }
            public double ShearStrengthT
            {
                get { return _shearStrengthT; }
                set
                {
                    _shearStrengthT = value;
                    RaisePropertyChanged("ShearStrengthT");
                }
            }
        }
        #endregion

        #region IACSFRMs Subclass
        /// <summary>
        /// Block of twenty-three numeric values, each with a notifying property. Every property
        /// carries XmlIgnore, so XmlSerializer writes none of them and they start from Reset after
        /// a load.
        /// </summary>
        public class IACS_LCFs : WorkspaceObject
        {
            private double _fxL;
            private double _HSM1;
            private double _HSM2;
            private double _FSM1;
            private double _FSM2;
            private double _HSA1;
            private double _HSA2;
            private double _BSR1P;
            private double _BSR2P;
            private double _BSR1S;
            private double _BSR2S;
            private double _BSP1P;
            private double _BSP2P;
            private double _BSP1S;
            private double _BSP2S;
            private double _OST1P;
            private double _OST2P;
            private double _OST1S;
            private double _OST2S;
            private double _OSA1P;
            private double _OSA2P;
            private double _OSA1S;
            private double _OSA2S;

            public IACS_LCFs()
            {
                Reset();
            }

            /// <summary>
            /// Chained assignments run right to left, so every field on a line receives 0.0. Fields
            /// are set directly, so no notifications are raised. iAll has no effect.
            /// </summary>
            public void Reset(bool iAll = true)
            {
                _fxL = 0d;
                _HSM1 = _HSM2 = _HSA1 = _HSA2 = _FSM1 = _FSM2 = 0.0;
                _BSR1P = _BSR2P = _BSR1S = _BSR2S = 0.0;
                _BSP1P = _BSP2P = _BSP1S = _BSP2S = 0.0;
                _OST1P = _OST2P = _OST1S = _OST2S = 0.0;
                _OSA1P = _OSA2P = _OSA1S = _OSA2S = 0.0;
            }
            public IACS_LCFs(CompositeConcept parent, string name) : base(parent, name)
            {
                Reset();
            }

            /// <summary>
            /// Each value in this block follows the same pattern: store it, notify under the exact
            /// property name, and skip serialization.
            /// </summary>
            [XmlIgnoreAttribute]
            public double fxL
            {
                get { return (_fxL); }
                set
                {
                    _fxL = value;
                    RaisePropertyChanged("fxL");
                }
            }
            [XmlIgnoreAttribute]
            public double HSM1
            {
                get { return (_HSM1); }
                set
                {
                    _HSM1 = value;
                    RaisePropertyChanged("HSM1");
                }
            }
            [XmlIgnoreAttribute]
            public double HSM2
            {
                get { return (_HSM2); }
                set
                {
                    _HSM2 = value;
                    RaisePropertyChanged("HSM2");
                }
            }
            [XmlIgnoreAttribute]
            public double FSM1
            {
                get { return (_FSM1); }
                set
                {
                    _FSM1 = value;
                    RaisePropertyChanged("FSM1");
                }
            }
            [XmlIgnoreAttribute]
            public double FSM2
            {
                get { return (_FSM2); }
                set
                {
                    _FSM2 = value;
                    RaisePropertyChanged("FSM2");
                }
            }
            [XmlIgnoreAttribute]
            public double HSA1
            {
                get { return (_HSA1); }
                set
                {
                    _HSA1 = value;
                    RaisePropertyChanged("HSA1");
                }
            }
            [XmlIgnoreAttribute]
            public double HSA2
            {
                get { return (_HSA2); }
                set
                {
                    _HSA2 = value;
                    RaisePropertyChanged("HSA2");
                }
            }
            /// <summary>
            /// The BSR, BSP, OST and OSA groups each hold four values with the same 1/2 and P/S
            /// suffix pattern. They are independent slots with no computed relationship between
            /// them.
            /// </summary>
            [XmlIgnoreAttribute]
            public double BSR1P
            {
                get { return (_BSR1P); }
                set
                {
                    _BSR1P = value;
                    RaisePropertyChanged("BSR1P");
                }
            }
            [XmlIgnoreAttribute]
            public double BSR2P
            {
                get { return (_BSR2P); }
                set
                {
                    _BSR2P = value;
                    RaisePropertyChanged("BSR2P");
                }
            }
            [XmlIgnoreAttribute]
            public double BSR1S
            {
                get { return (_BSR1S); }
                set
                {
                    _BSR1S = value;
                    RaisePropertyChanged("BSR1S");
                }
            }
            [XmlIgnoreAttribute]
            public double BSR2S
            {
                get { return (_BSR2S); }
                set
                {
                    _BSR2S = value;
                    RaisePropertyChanged("BSR2S");
                }
            }
            [XmlIgnoreAttribute]
            public double BSP1P
            {
                get { return (_BSP1P); }
                set
                {
                    _BSP1P = value;
                    RaisePropertyChanged("BSP1P");
                }
            }
            [XmlIgnoreAttribute]
            public double BSP2P
            {
                get { return (_BSP2P); }
                set
                {
                    _BSP2P = value;
                    RaisePropertyChanged("BSP2P");
                }
            }
            [XmlIgnoreAttribute]
            public double BSP1S
            {
                get { return (_BSP1S); }
                set
                {
                    _BSP1S = value;
                    RaisePropertyChanged("BSP1S");
                }
            }
            [XmlIgnoreAttribute]
            public double BSP2S
            {
                get { return (_BSP2S); }
                set
                {
                    _BSP2S = value;
                    RaisePropertyChanged("BSP2S");
                }
            }
            [XmlIgnoreAttribute]
            public double OST1P
            {
                get { return (_OST1P); }
                set
                {
                    _OST1P = value;
                    RaisePropertyChanged("OST1P");
                }
            }
            [XmlIgnoreAttribute]
            public double OST2P
            {
                get { return (_OST2P); }
                set
                {
                    _OST2P = value;
                    RaisePropertyChanged("OST2P");
                }
            }
            [XmlIgnoreAttribute]
            public double OST1S
            {
                get { return (_OST1S); }
                set
                {
                    _OST1S = value;
                    RaisePropertyChanged("OST1S");
                }
            }
            [XmlIgnoreAttribute]
            public double OST2S
            {
                get { return (_OST2S); }
                set
                {
                    _OST2S = value;
                    RaisePropertyChanged("OST2S");
                }
            }
            [XmlIgnoreAttribute]
            public double OSA1P
            {
                get { return (_OSA1P); }
                set
                {
                    _OSA1P = value;
                    RaisePropertyChanged("OSA1P");
                }
            }
            [XmlIgnoreAttribute]
            public double OSA2P
            {
                get { return (_OSA2P); }
                set
                {
                    _OSA2P = value;
                    RaisePropertyChanged("OSA2P");
                }
            }
            [XmlIgnoreAttribute]
            public double OSA1S
            {
                get { return (_OSA1S); }
                set
                {
                    _OSA1S = value;
                    RaisePropertyChanged("OSA1S");
                }
            }
            [XmlIgnoreAttribute]
            public double OSA2S
            {
                get { return (_OSA2S); }
                set
                {
                    _OSA2S = value;
                    RaisePropertyChanged("OSA2S");
                }
            }
        }
        #endregion

        #region IACSFRMs Subclass
        /// <summary>
        /// Same twenty-three fields, reset rules and non-serialized properties as IACS_LCFs, but
        /// declared as a separate type. A field added to or renamed in one class is not reflected
        /// in the other.
        /// </summary>
        public class IACS_Fnls : WorkspaceObject
        {
            private double _fxL;
            private double _HSM1;
            private double _HSM2;
            private double _FSM1;
            private double _FSM2;
            private double _HSA1;
            private double _HSA2;
            private double _BSR1P;
            private double _BSR2P;
            private double _BSR1S;
            private double _BSR2S;
            private double _BSP1P;
            private double _BSP2P;
            private double _BSP1S;
            private double _BSP2S;
            private double _OST1P;
            private double _OST2P;
            private double _OST1S;
            private double _OST2S;
            private double _OSA1P;
            private double _OSA2P;
            private double _OSA1S;
            private double _OSA2S;

            public IACS_Fnls()
            {
                Reset();
            }

            /// <summary>
            /// Zeroes every field directly with no notifications, exactly like IACS_LCFs.Reset.
            /// iAll has no effect.
            /// </summary>
            public void Reset(bool iAll = true)
            {
                _fxL = 0d;
                _HSM1 = _HSM2 = _HSA1 = _HSA2 = _FSM1 = _FSM2 = 0.0;
                _BSR1P = _BSR2P = _BSR1S = _BSR2S = 0.0;
                _BSP1P = _BSP2P = _BSP1S = _BSP2S = 0.0;
                _OST1P = _OST2P = _OST1S = _OST2S = 0.0;
                _OSA1P = _OSA2P = _OSA1S = _OSA2S = 0.0;
            }
            public IACS_Fnls(CompositeConcept parent, string name) : base(parent, name)
            {
                Reset();
            }

            /// <summary>
            /// Same store-then-notify pattern as the matching IACS_LCFs properties, and also
            /// excluded from XML serialization.
            /// </summary>
            [XmlIgnoreAttribute]
            public double fxL
            {
                get { return (_fxL); }
                set
                {
                    _fxL = value;
                    RaisePropertyChanged("fxL");
                }
            }
            [XmlIgnoreAttribute]
            public double HSM1
            {
                get { return (_HSM1); }
                set
                {
                    _HSM1 = value;
                    RaisePropertyChanged("HSM1");
                }
            }
            [XmlIgnoreAttribute]
            public double HSM2
            {
                get { return (_HSM2); }
                set
                {
                    _HSM2 = value;
                    RaisePropertyChanged("HSM2");
                }
            }
            [XmlIgnoreAttribute]
            public double FSM1
            {
                get { return (_FSM1); }
                set
                {
                    _FSM1 = value;
                    RaisePropertyChanged("FSM1");
                }
            }
            [XmlIgnoreAttribute]
            public double FSM2
            {
                get { return (_FSM2); }
                set
                {
                    _FSM2 = value;
                    RaisePropertyChanged("FSM2");
                }
            }
            [XmlIgnoreAttribute]
            public double HSA1
            {
                get { return (_HSA1); }
                set
                {
                    _HSA1 = value;
                    RaisePropertyChanged("HSA1");
                }
            }
            [XmlIgnoreAttribute]
            public double HSA2
            {
                get { return (_HSA2); }
                set
                {
                    _HSA2 = value;
                    RaisePropertyChanged("HSA2");
                }
            }
            [XmlIgnoreAttribute]
            public double BSR1P
            {
                get { return (_BSR1P); }
                set
                {
                    _BSR1P = value;
                    RaisePropertyChanged("BSR1P");
                }
            }
            [XmlIgnoreAttribute]
            public double BSR2P
            {
                get { return (_BSR2P); }
                set
                {
                    _BSR2P = value;
                    RaisePropertyChanged("BSR2P");
                }
            }
            [XmlIgnoreAttribute]
            public double BSR1S
            {
                get { return (_BSR1S); }
                set
                {
                    _BSR1S = value;
                    RaisePropertyChanged("BSR1S");
                }
            }
            [XmlIgnoreAttribute]
            public double BSR2S
            {
                get { return (_BSR2S); }
                set
                {
                    _BSR2S = value;
                    RaisePropertyChanged("BSR2S");
                }
            }
            [XmlIgnoreAttribute]
            public double BSP1P
            {
                get { return (_BSP1P); }
                set
                {
                    _BSP1P = value;
                    RaisePropertyChanged("BSP1P");
                }
            }
            [XmlIgnoreAttribute]
            public double BSP2P
            {
                get { return (_BSP2P); }
                set
                {
                    _BSP2P = value;
                    RaisePropertyChanged("BSP2P");
                }
            }
            [XmlIgnoreAttribute]
            public double BSP1S
            {
                get { return (_BSP1S); }
                set
                {
                    _BSP1S = value;
                    RaisePropertyChanged("BSP1S");
                }
            }
            [XmlIgnoreAttribute]
            public double BSP2S
            {
                get { return (_BSP2S); }
                set
                {
                    _BSP2S = value;
                    RaisePropertyChanged("BSP2S");
                }
            }
            [XmlIgnoreAttribute]
            public double OST1P
            {
                get { return (_OST1P); }
                set
                {
                    _OST1P = value;
                    RaisePropertyChanged("OST1P");
                }
            }
            [XmlIgnoreAttribute]
            public double OST2P
            {
                get { return (_OST2P); }
                set
                {
                    _OST2P = value;
                    RaisePropertyChanged("OST2P");
                }
            }
            [XmlIgnoreAttribute]
            public double OST1S
            {
                get { return (_OST1S); }
                set
                {
                    _OST1S = value;
                    RaisePropertyChanged("OST1S");
                }
            }
            [XmlIgnoreAttribute]
            public double OST2S
            {
                get { return (_OST2S); }
                set
                {
                    _OST2S = value;
                    RaisePropertyChanged("OST2S");
                }
            }
            [XmlIgnoreAttribute]
            public double OSA1P
            {
                get { return (_OSA1P); }
                set
                {
                    _OSA1P = value;
                    RaisePropertyChanged("OSA1P");
                }
            }
            [XmlIgnoreAttribute]
            public double OSA2P
            {
                get { return (_OSA2P); }
                set
                {
                    _OSA2P = value;
                    RaisePropertyChanged("OSA2P");
                }
            }
            [XmlIgnoreAttribute]
            public double OSA1S
            {
                get { return (_OSA1S); }
                set
                {
                    _OSA1S = value;
                    RaisePropertyChanged("OSA1S");
                }
            }
            [XmlIgnoreAttribute]
            public double OSA2S
            {
                get { return (_OSA2S); }
                set
                {
                    _OSA2S = value;
                    RaisePropertyChanged("OSA2S");
                }
            }
        }
        #endregion

        #region REEntry Subclass
        /// <summary>
        /// Link entry made of display text, link text and link target. Equality compares all three
        /// strings. The constructor needs all three values, so no parameterless instance can be
        /// created.
        /// </summary>
        public class RulesEntry : WorkspaceObject, System.IEquatable<RulesData.RulesEntry>
        {
            private string _text;
            private string _linkText;
            private string _link;

            /// <summary>
            /// An empty text is replaced by the result of GetRuleLinkText(linkText), while any
            /// other text is kept as given. text must not be null, because reading Length on null
            /// throws. Each of the three setters raises its own notification, in the order Text,
            /// Link, LinkText.
            /// </summary>
            public RulesEntry(string text, string linkText, string link)
            {
                if (text.Length == 0)
                {
                    this.Text = GetRuleLinkText(linkText);
                }
                else
                {
                    this.Text = text;
                }
                this.Link = link;
                this.LinkText = linkText;
            }

            public string Text
            {
                get { return _text; }
                set
                {
                    _text = value;
                    // The name is passed as a lambda expression rather than a string literal, so
                    // renaming the property through refactoring keeps the notification in step.
                    RaisePropertyChanged(() => this.Text);
                }
            }
            public string LinkText
            {
                get { return _linkText; }
                set
                {
                    _linkText = value;
                    RaisePropertyChanged(() => this.LinkText);
                }
            }
            public string Link
            {
                get { return _link; }
                set
                {
                    _link = value;
                    RaisePropertyChanged(() => this.Link);
                }
            }

            /// <summary>
            /// Two entries are equal only when Text, LinkText and Link all match with ordinal
            /// string ==. Two null strings count as equal. Null other returns false. Collection
            /// methods that use EqualityComparer&lt;RulesEntry&gt;.Default, such as List.Contains,
            /// pick up this method.
            /// </summary>
            public bool Equals(RulesEntry other)
            {
                if (other != null)
                {
                    if (this.Text == other.Text && this.LinkText == other.LinkText && this.Link == other.Link)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            /// <summary>
            /// Joins the three strings with semicolons. For example, Text "A", LinkText "B" and
            /// Link "C" give "A;B;C". A null part becomes empty, giving ";B;C". A semicolon inside
            /// any part makes the result impossible to split back into the same three values.
            /// </summary>
            public override string ToString()
            {
                return (this.Text + ";" + this.LinkText + ";" + this.Link);
            }
        }
        #endregion

        #region ACEntry Subclass
        /// <summary>
        /// One point of an acceleration graph, kept in public fields. Assigning these fields raises
        /// no notification, so bound views only see the values given to the constructor.
        /// </summary>
        public class AccelerationGraphEntry : WorkspaceObject
        {
            public string Section;
            public double XdL;
            public double Ax;
            public double Ay;
            public double Az;

            public AccelerationGraphEntry(string iSection, double iXdL, double iAx, double iAy, double iAz)
            {
                Section = iSection;
                XdL = iXdL;
                Ax = iAx;
                Ay = iAy;
                Az = iAz;
            }
        }

        #endregion

        #region AccelerationEntry Subclass
        /// <summary>
        /// Row that listens to its own PropertyChanged event. Both constructors subscribe and then
        /// reset, so every instance has the handler attached before any property is set.
        /// </summary>
        public class AccelerationEntry : WorkspaceObject
        {
            private string _section;

            public AccelerationEntry()
            {
                // Removing before adding keeps the handler attached exactly once. Removing a
                // handler that is not attached does nothing.
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                this.Reset();
            }

            /// <summary>
            /// Reacts only to a change named "Height". It then recalculates and raises a change
            /// with an empty name, which under INotifyPropertyChanged tells listeners that all
            /// properties changed. That second event arrives here with an empty name, fails the
            /// check, and so cannot loop.
            /// </summary>
            private void PropertyChangedEventHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "Height")
                {
                    CalcAccelerationLine();
                    RaisePropertyChanged("");
                }
            }

            /// <summary>
            /// With iAll false, the section is kept and only Marker is reset. Both are set without
            /// notifications, since _section is written directly and Marker is an auto-property.
            /// </summary>
            public void Reset(bool iAll = true)
            {
                if (iAll)
                {
                    _section = "";
                }
                this.Marker = true;
            }

            public bool CalcAccelerationLine()
            {
                //no hull present, cannot calc height
                return true;
            }

            /// <summary>
            /// Same subscribe-then-reset sequence as the parameterless constructor, after attaching
            /// to the parent.
            /// </summary>
            public AccelerationEntry(CompositeConcept parent, string name) : base(parent, name)
            {
                this.PropertyChanged -= PropertyChangedEventHandler;
                this.PropertyChanged += PropertyChangedEventHandler;
                this.Reset();
            }

            /// <summary>
            /// Changing Section raises "Section", which the handler ignores, so no recalculation
            /// follows.
            /// </summary>
            public string Section
            {
                get { return _section; }
                set
                {
                    _section = value;
                    RaisePropertyChanged("Section");
                }
            }

            /// <summary>
            /// Auto-property with no notification and excluded from XML serialization. Reset sets
            /// it to true whatever iAll is.
            /// </summary>
            [XmlIgnoreAttribute]
            public bool Marker { get; set; }
        }
        #endregion

        #region RuNaval_MomentsGraphEntry Subclass
        public partial class RuNaval_MomentsGraphEntry : WorkspaceObject
        {
            /// <summary>
            /// Public fields with no constructor or notifications in this part. A new instance
            /// starts with Section null and every number 0 until a caller assigns them.
            /// </summary>
            public string Section;
            public double XdL;
            public double Whogg;
            public double Wsagg;
            public double WH;
        }

        #endregion
    }
}
