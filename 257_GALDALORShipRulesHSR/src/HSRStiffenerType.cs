namespace GALDALOR.ShipRules.HSR
{
    using GALDALOR.BRIX.Rules.Runtime;
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// COM clients locate this class by the fixed GUID, so it must stay unchanged and differ from
    /// HSRPlatingType's. AutoDual exposes every public member through a dual interface laid out in
    /// declaration order. Inserting, removing or reordering members changes that layout for
    /// early-bound clients.
    /// </summary>
    [ComVisible(true)]
    [Guid("edff7b65-24be-4943-9c48-a07c0997cb17")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class HSRStiffenerType : IHSRStiffenerType, INotifyPropertyChanged, IServiceProvider
    {

        /// <summary>
        /// All values are plain fields with no validation. Negative lengths, zero spacings and
        /// out-of-range flags are stored and reported as given.
        /// </summary>
        private double _Psr1;

        private double _Psr2;

        private double _Psr3;

        private double _span_strut;

        private double _l_strut;

        private double _Aasr;

        /// <summary>
        /// Options and flags are coded as ints. The doc lists _W_ and _NW_ for this one, but no
        /// mapping from those names to numbers is kept here.
        /// </summary>
        private int _UpperEndConnection;

        private int _SectionModulusType;

        private double _d_0;

        private double _d_H;

        private int _StiffenerClamping;

        /// <summary>
        /// Frame and stiffener counts are doubles, so fractional values such as 2.5 are accepted
        /// and compared exactly.
        /// </summary>
        private double _NumberOfFramesFromTheBulkheadToTheFrameInQuestion;

        private int _IsAFrameLocatedImmediatlyAbaftTheCollisionBulkhead;

        private int _SupportingBracket;

        private double _SpacingOfTransverseSupportingWebs;

        private double _NumberOfSupportingLongitudinalStiffeners;

        private int _IsStiffenerInDoubleBottomOrDoubleSideSpace;

        private int _ShapeOfEndOfStiffener;

        private double _bmarked;

        private double _hs;

        private double _l1;

        private double _l2;

        private double _As0;

        private double _Aw1;

        private double _Aw2;

        private double _theta;

        private double _WebConnectionCollarPlating;

        private double _l_sw;

        private double _tW;

        private double _Ss;

        private double _klgi;

        private double _kbkt;

        private double _wi;

        private int _IsStiffenerSingleSpan;

        private int _IsBulkhead;

        private double _LengthBetweenSupports;

        /// <summary>
        /// Effective length of stiffener between end connections
        /// IsVirtual -
        /// Constraint -
        /// Alias - l_s
        /// </summary>
        public double Psr1
        {
            get
            {
                return this._Psr1;
            }
            set
            {
                // The change test guards the event. Writing the same value again stores nothing
                // and notifies nobody.
                if ((this._Psr1 != value))
                {
                    // Reads the old value first, then writes, then raises. Handlers therefore
                    // receive the prior value in the args and see the new value through the
                    // getter.
                    double old = this._Psr1;
                    this._Psr1 = value;
                    // The literal must equal the property name, since listeners and bindings match
                    // on it. A rename that skips this string silently stops notifications for that
                    // property.
                    this.RaisePropertyChanged("Psr1", old, value);
                }
            }
        }

        /// <summary>
        /// Correction factor (see [2.5.6])
        /// IsVirtual -
        /// Constraint -
        /// Alias - lsru_s
        /// </summary>
        public double Psr2
        {
            get
            {
                return this._Psr2;
            }
            set
            {
                if ((this._Psr2 != value))
                {
                    double old = this._Psr2;
                    this._Psr2 = value;
                    this.RaisePropertyChanged("Psr2", old, value);
                }
            }
        }

        /// <summary>
        /// Correction factor (see [2.5.6])
        /// IsVirtual -
        /// Constraint -
        /// Alias - elsp_p
        /// </summary>
        public double Psr3
        {
            get
            {
                return this._Psr3;
            }
            set
            {
                if ((this._Psr3 != value))
                {
                    double old = this._Psr3;
                    this._Psr3 = value;
                    this.RaisePropertyChanged("Psr3", old, value);
                }
            }
        }

        /// <summary>
        /// Spacing of lower and upper transverse webs
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double span_strut
        {
            get
            {
                return this._span_strut;
            }
            set
            {
                // Kept separate from l_strut despite the same description. Setting one neither
                // changes nor notifies the other.
                if ((this._span_strut != value))
                {
                    double old = this._span_strut;
                    this._span_strut = value;
                    this.RaisePropertyChanged("span_strut", old, value);
                }
            }
        }

        /// <summary>
        /// Spacing of lower and upper transverse webs
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double l_strut
        {
            get
            {
                return this._l_strut;
            }
            set
            {
                if ((this._l_strut != value))
                {
                    double old = this._l_strut;
                    this._l_strut = value;
                    this.RaisePropertyChanged("l_strut", old, value);
                }
            }
        }

        /// <summary>
        /// Required net cross section area per strut
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double Aasr
        {
            get
            {
                return this._Aasr;
            }
            set
            {
                if ((this._Aasr != value))
                {
                    double old = this._Aasr;
                    this._Aasr = value;
                    this.RaisePropertyChanged("Aasr", old, value);
                }
            }
        }

        /// <summary>
        /// Upper End Connection
        /// End fixation: _W_ -welded, _NW_ - Not Welded
        /// edfix
        /// _W_
        /// _NW_
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public int UpperEndConnection
        {
            get
            {
                return this._UpperEndConnection;
            }
            set
            {
                if ((this._UpperEndConnection != value))
                {
                    int old = this._UpperEndConnection;
                    this._UpperEndConnection = value;
                    this.RaisePropertyChanged("UpperEndConnection", old, value);
                }
            }
        }

        /// <summary>
        /// Section modulus type (Section Modulus type)
        /// SectionModulus
        /// bottom
        /// deck
        /// side
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public int SectionModulusType
        {
            get
            {
                return this._SectionModulusType;
            }
            set
            {
                if ((this._SectionModulusType != value))
                {
                    int old = this._SectionModulusType;
                    this._SectionModulusType = value;
                    this.RaisePropertyChanged("SectionModulusType", old, value);
                }
            }
        }

        /// <summary>
        /// Vertical distance from the mean level of the deck to the uppermost point of the curvature of the deck (mm)
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double d_0
        {
            get
            {
                return this._d_0;
            }
            set
            {
                if ((this._d_0 != value))
                {
                    double old = this._d_0;
                    this._d_0 = value;
                    this.RaisePropertyChanged("d_0", old, value);
                }
            }
        }

        /// <summary>
        /// Vertical distance from the mean level of the deck and the height (mm) determined from Table 4 (mm)
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double d_H
        {
            get
            {
                return this._d_H;
            }
            set
            {
                if ((this._d_H != value))
                {
                    double old = this._d_H;
                    this._d_H = value;
                    this.RaisePropertyChanged("d_H", old, value);
                }
            }
        }

        /// <summary>
        /// Stiffener Clamping
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public int StiffenerClamping
        {
            get
            {
                return this._StiffenerClamping;
            }
            set
            {
                if ((this._StiffenerClamping != value))
                {
                    int old = this._StiffenerClamping;
                    this._StiffenerClamping = value;
                    this.RaisePropertyChanged("StiffenerClamping", old, value);
                }
            }
        }

        /// <summary>
        /// Number of frames from the bulkhead to the frame in question
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double NumberOfFramesFromTheBulkheadToTheFrameInQuestion
        {
            get
            {
                return this._NumberOfFramesFromTheBulkheadToTheFrameInQuestion;
            }
            set
            {
                if ((this._NumberOfFramesFromTheBulkheadToTheFrameInQuestion != value))
                {
                    double old = this._NumberOfFramesFromTheBulkheadToTheFrameInQuestion;
                    this._NumberOfFramesFromTheBulkheadToTheFrameInQuestion = value;
                    this.RaisePropertyChanged("NumberOfFramesFromTheBulkheadToTheFrameInQuestion", old, value);
                }
            }
        }

        /// <summary>
        /// %Stiffener is located immediately abaft or forward of a collision bulkhead
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public int IsAFrameLocatedImmediatlyAbaftTheCollisionBulkhead
        {
            get
            {
                return this._IsAFrameLocatedImmediatlyAbaftTheCollisionBulkhead;
            }
            set
            {
                if ((this._IsAFrameLocatedImmediatlyAbaftTheCollisionBulkhead != value))
                {
                    int old = this._IsAFrameLocatedImmediatlyAbaftTheCollisionBulkhead;
                    this._IsAFrameLocatedImmediatlyAbaftTheCollisionBulkhead = value;
                    this.RaisePropertyChanged("IsAFrameLocatedImmediatlyAbaftTheCollisionBulkhead", old, value);
                }
            }
        }

        /// <summary>
        /// %Stiffener is supported by a bracket (bulkhead)
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public int SupportingBracket
        {
            get
            {
                return this._SupportingBracket;
            }
            set
            {
                if ((this._SupportingBracket != value))
                {
                    int old = this._SupportingBracket;
                    this._SupportingBracket = value;
                    this.RaisePropertyChanged("SupportingBracket", old, value);
                }
            }
        }

        /// <summary>
        /// Spacing of transverse supporting webs (mm)
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double SpacingOfTransverseSupportingWebs
        {
            get
            {
                return this._SpacingOfTransverseSupportingWebs;
            }
            set
            {
                // No unit conversion happens anywhere in this class. This spacing is in
                // millimetres while Ss and LengthBetweenSupports are in metres, so a 600 mm
                // spacing is 600 here but 0.6 in Ss.
                if ((this._SpacingOfTransverseSupportingWebs != value))
                {
                    double old = this._SpacingOfTransverseSupportingWebs;
                    this._SpacingOfTransverseSupportingWebs = value;
                    this.RaisePropertyChanged("SpacingOfTransverseSupportingWebs", old, value);
                }
            }
        }

        /// <summary>
        /// Number of supporting longitudinal stiffeners
        /// IsVirtual -
        /// Constraint -
        /// Alias - n
        /// </summary>
        public double NumberOfSupportingLongitudinalStiffeners
        {
            get
            {
                return this._NumberOfSupportingLongitudinalStiffeners;
            }
            set
            {
                if ((this._NumberOfSupportingLongitudinalStiffeners != value))
                {
                    double old = this._NumberOfSupportingLongitudinalStiffeners;
                    this._NumberOfSupportingLongitudinalStiffeners = value;
                    this.RaisePropertyChanged("NumberOfSupportingLongitudinalStiffeners", old, value);
                }
            }
        }

        /// <summary>
        /// %Stiffener is in double bottom or double side space
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public int IsStiffenerInDoubleBottomOrDoubleSideSpace
        {
            get
            {
                return this._IsStiffenerInDoubleBottomOrDoubleSideSpace;
            }
            set
            {
                if ((this._IsStiffenerInDoubleBottomOrDoubleSideSpace != value))
                {
                    int old = this._IsStiffenerInDoubleBottomOrDoubleSideSpace;
                    this._IsStiffenerInDoubleBottomOrDoubleSideSpace = value;
                    this.RaisePropertyChanged("IsStiffenerInDoubleBottomOrDoubleSideSpace", old, value);
                }
            }
        }

        /// <summary>
        /// _ShapeOfEndOfStiffener_ Shape of end of stiffener
        /// _LU_ - Bracket clipped at ends, or frame of restricted depth abutting longitudinal bulkhead, or end bracket not fitted
        /// _HU_ - Symmetrical end bracket fitted
        /// _T_ - End of stiffener tapered
        /// ShapeOfEndOfStiffener
        /// _LU_
        /// _HU_
        /// _T_
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public int ShapeOfEndOfStiffener
        {
            get
            {
                return this._ShapeOfEndOfStiffener;
            }
            set
            {
                if ((this._ShapeOfEndOfStiffener != value))
                {
                    int old = this._ShapeOfEndOfStiffener;
                    this._ShapeOfEndOfStiffener = value;
                    this.RaisePropertyChanged("ShapeOfEndOfStiffener", old, value);
                }
            }
        }

        /// <summary>
        /// Greater spacing of stiffeners (mm)
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double bmarked
        {
            get
            {
                return this._bmarked;
            }
            set
            {
                if ((this._bmarked != value))
                {
                    double old = this._bmarked;
                    this._bmarked = value;
                    this.RaisePropertyChanged("bmarked", old, value);
                }
            }
        }

        /// <summary>
        /// Stiffener web depth (mm)
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double hs
        {
            get
            {
                return this._hs;
            }
            set
            {
                // Doubles are compared exactly. Assigning 250.0 over 250.0 raises nothing, but a
                // value recomputed as 249.99999999999997 counts as a change. NaN never equals NaN,
                // so reassigning NaN raises each time. Assigning -0.0 over 0.0 is treated as equal
                // and not stored.
                if ((this._hs != value))
                {
                    double old = this._hs;
                    this._hs = value;
                    this.RaisePropertyChanged("hs", old, value);
                }
            }
        }

        /// <summary>
        /// Effective length (mm) for determining the section modulus of the stiffener (see [2.5])
        /// IsVirtual -
        /// Constraint -
        /// Alias - elsp_w
        /// </summary>
        public double l1
        {
            get
            {
                return this._l1;
            }
            set
            {
                if ((this._l1 != value))
                {
                    double old = this._l1;
                    this._l1 = value;
                    this.RaisePropertyChanged("l1", old, value);
                }
            }
        }

        /// <summary>
        /// Effective length (mm) related to the spacing of supporting longitudinal stiffeners (see [2.5])
        /// IsVirtual -
        /// Constraint -
        /// Alias - elsp_wn
        /// </summary>
        public double l2
        {
            get
            {
                return this._l2;
            }
            set
            {
                if ((this._l2 != value))
                {
                    double old = this._l2;
                    this._l2 = value;
                    this.RaisePropertyChanged("l2", old, value);
                }
            }
        }

        /// <summary>
        /// Area of bracket, in the case of clipped brackets, see [2.5.3]
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double As0
        {
            get
            {
                return this._As0;
            }
            set
            {
                if ((this._As0 != value))
                {
                    double old = this._As0;
                    this._As0 = value;
                    this.RaisePropertyChanged("As0", old, value);
                }
            }
        }

        /// <summary>
        /// Net shear area of web 1
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double Aw1
        {
            get
            {
                return this._Aw1;
            }
            set
            {
                if ((this._Aw1 != value))
                {
                    double old = this._Aw1;
                    this._Aw1 = value;
                    this.RaisePropertyChanged("Aw1", old, value);
                }
            }
        }

        /// <summary>
        /// Net shear area of web 2
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double Aw2
        {
            get
            {
                return this._Aw2;
            }
            set
            {
                if ((this._Aw2 != value))
                {
                    double old = this._Aw2;
                    this._Aw2 = value;
                    this.RaisePropertyChanged("Aw2", old, value);
                }
            }
        }

        /// <summary>
        /// Angle between web and plating (degrees)
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double theta
        {
            get
            {
                return this._theta;
            }
            set
            {
                // Stored exactly as given in degrees. Nothing here converts it to radians or
                // limits its range, so 90 and 450 are both kept.
                if ((this._theta != value))
                {
                    double old = this._theta;
                    this._theta = value;
                    this.RaisePropertyChanged("theta", old, value);
                }
            }
        }

        /// <summary>
        /// Gross thickness of web
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double WebConnectionCollarPlating
        {
            get
            {
                return this._WebConnectionCollarPlating;
            }
            set
            {
                if ((this._WebConnectionCollarPlating != value))
                {
                    double old = this._WebConnectionCollarPlating;
                    this._WebConnectionCollarPlating = value;
                    this.RaisePropertyChanged("WebConnectionCollarPlating", old, value);
                }
            }
        }

        /// <summary>
        /// Length of longitudinal stiffener on one side of the deep beam
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double l_sw
        {
            get
            {
                return this._l_sw;
            }
            set
            {
                if ((this._l_sw != value))
                {
                    double old = this._l_sw;
                    this._l_sw = value;
                    this.RaisePropertyChanged("l_sw", old, value);
                }
            }
        }

        /// <summary>
        /// Net web thickness of deep beam (mm)
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double tW
        {
            get
            {
                return this._tW;
            }
            set
            {
                if ((this._tW != value))
                {
                    double old = this._tW;
                    this._tW = value;
                    this.RaisePropertyChanged("tW", old, value);
                }
            }
        }

        /// <summary>
        /// Spacing of supported stiffeners (m)
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double Ss
        {
            get
            {
                return this._Ss;
            }
            set
            {
                if ((this._Ss != value))
                {
                    double old = this._Ss;
                    this._Ss = value;
                    this.RaisePropertyChanged("Ss", old, value);
                }
            }
        }

        /// <summary>
        /// Fixity coefficient between stiffener and deep beam
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double klgi
        {
            get
            {
                return this._klgi;
            }
            set
            {
                if ((this._klgi != value))
                {
                    double old = this._klgi;
                    this._klgi = value;
                    this.RaisePropertyChanged("klgi", old, value);
                }
            }
        }

        /// <summary>
        /// Fixity coefficient related to type of constraint at outboard end of stiffener
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double kbkt
        {
            get
            {
                return this._kbkt;
            }
            set
            {
                if ((this._kbkt != value))
                {
                    double old = this._kbkt;
                    this._kbkt = value;
                    this.RaisePropertyChanged("kbkt", old, value);
                }
            }
        }

        /// <summary>
        /// Length of web used for calculating bending moment (mm)
        /// IsVirtual -
        /// Constraint -
        /// Computed -
        /// </summary>
        public double wi
        {
            get
            {
                return this._wi;
            }
            // The doc marks this as Computed, yet nothing in this class derives it. It holds only
            // what a caller assigns and notifies like any other input.
            set
            {
                if ((this._wi != value))
                {
                    double old = this._wi;
                    this._wi = value;
                    this.RaisePropertyChanged("wi", old, value);
                }
            }
        }

        /// <summary>
        /// %Stiffener is single span
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public int IsStiffenerSingleSpan
        {
            get
            {
                return this._IsStiffenerSingleSpan;
            }
            set
            {
                if ((this._IsStiffenerSingleSpan != value))
                {
                    int old = this._IsStiffenerSingleSpan;
                    this._IsStiffenerSingleSpan = value;
                    this.RaisePropertyChanged("IsStiffenerSingleSpan", old, value);
                }
            }
        }

        /// <summary>
        /// Stiffener located on bulkhead
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public int IsBulkhead
        {
            get
            {
                return this._IsBulkhead;
            }
            set
            {
                if ((this._IsBulkhead != value))
                {
                    int old = this._IsBulkhead;
                    this._IsBulkhead = value;
                    this.RaisePropertyChanged("IsBulkhead", old, value);
                }
            }
        }

        /// <summary>
        /// Length between supports of stiffener (m)
        /// IsVirtual -
        /// Constraint -
        /// </summary>
        public double LengthBetweenSupports
        {
            get
            {
                return this._LengthBetweenSupports;
            }
            set
            {
                if ((this._LengthBetweenSupports != value))
                {
                    double old = this._LengthBetweenSupports;
                    this._LengthBetweenSupports = value;
                    this.RaisePropertyChanged("LengthBetweenSupports", old, value);
                }
            }
        }

        /// <summary>
        /// This is null until a handler subscribes. RaisePropertyChanged checks for that, so
        /// changes made with no listener allocate no event args.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Generic so the args keep the property's own type. Listeners cast to
        /// ExtendedPropertyChangedEventArgs&lt;double&gt; for measurements and &lt;int&gt; for
        /// flags and options. Public, so any caller may raise a change under any name.
        /// </summary>
        public void RaisePropertyChanged<T>(string property, T previousValue, T newValue)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new ExtendedPropertyChangedEventArgs<T>(property, previousValue, newValue));
            }
        }

        /// <summary>
        /// Reads and writes go straight to _rules, the same object GetService returns, so both
        /// routes see one rule set. Changing it raises no PropertyChanged.
        /// </summary>
        public object Rules
        {
            get
            {
                return this._rules.Rules;
            }
            set
            {
                this._rules.Rules = value;
            }
        }

        /// <summary>
        /// Nested and private, so outside code gets at it only through the IRuleBinder interface
        /// from GetService.
        /// </summary>
        private class RuleBinder : IRuleBinder
        {
            public object Rules { get; set; }
        }
        /// <summary>
        /// Created with the instance and readonly, so it is never null and never shared between
        /// objects.
        /// </summary>
        private readonly RuleBinder _rules = new RuleBinder();


        /// <summary>Default constructor.</summary>
        public HSRStiffenerType()
        {
        }

        /// <summary>Constructor for setting rules.</summary>
        public HSRStiffenerType(object rules) : this()
        {
            // Passing null here gives the same state as the default constructor.
            this._rules.Rules = rules;
        }

        /// <summary>
        /// Resolves a consequent by name on the runtime type of the rules object. It must be a
        /// public method accepting one HSRStiffenerType, and the delegate is bound to that rules
        /// object. Null comes back when no rules are set or no method matches. It also comes back
        /// when the method won't bind as a Predicate, for example when it doesn't return bool,
        /// because throwOnBindFailure is false.
        /// </summary>
        private System.Predicate<GALDALOR.ShipRules.HSR.HSRStiffenerType> BindConsequent(string consequentName)
        {
            if ((this._rules.Rules != null))
            {
                System.Reflection.MethodInfo consequent = this._rules.Rules.GetType().GetMethod(consequentName, new System.Type[] { typeof(GALDALOR.ShipRules.HSR.HSRStiffenerType) });
                if ((consequent != null))
                {
                    return (System.Delegate.CreateDelegate(typeof(System.Predicate<GALDALOR.ShipRules.HSR.HSRStiffenerType>), this._rules.Rules, consequent, false) as System.Predicate<GALDALOR.ShipRules.HSR.HSRStiffenerType>);
                }
            }
            return null;
        }

        /// <summary>Gets a service provider interface.</summary>
        public object GetService(System.Type serviceType)
        {
            // Only a request for exactly IRuleBinder is served; other types, RuleBinder included,
            // get null. A null serviceType throws NullReferenceException from Equals.
            if (serviceType.Equals(typeof(GALDALOR.BRIX.Rules.Runtime.IRuleBinder)))
            {
                // Returns the live binder, so a rules object set through it is what Rules returns
                // afterwards.
                return this._rules;
            }
            return null;
        }
    }
}
