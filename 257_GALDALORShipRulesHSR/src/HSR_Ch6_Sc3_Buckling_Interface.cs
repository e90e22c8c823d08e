/*
 * Holds the inputs and results of a plate buckling check as one mutable fact object that a rule
 * engine can read and write, each value kept in a private field behind a property. Every setter
 * compares the incoming value with the stored one. Only when they differ does it store the value
 * and call RaisePropertyChanged with the old and new value, so PropertyChanged listeners see each
 * real change once, after the field already holds it. A rules provider can be passed to the
 * constructor or set through Rules. It lives in a private RuleBinder that GetService hands out as
 * IRuleBinder, so both routes share one slot. BindConsequent uses reflection on that provider to
 * wrap a named method as a predicate.
 */
namespace GALDALOR.ShipRules.HSR {
	using System;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using System.Reflection;
	using GALDALOR.BRIX.Rules.Runtime;
	
	/// <summary>
	/// Class exposing the fact object asserted and retracted by the compiled rule assembly
	/// </summary>
	[ComVisibleAttribute(true), ClassInterfaceAttribute(ClassInterfaceType.AutoDual), GuidAttribute("81a914c5-8390-4dd9-8453-f99b96712736")]
	public class HSR_Ch6_Sc3_Buckling_Interface : IHSR_Ch6_Sc3_Buckling_Interface, INotifyPropertyChanged, IServiceProvider {
		
		/// <summary>
		/// Every field keeps its type default until a setter runs, since the default constructor
		/// sets none of them: zero for the numbers, false for the flags, '\0' for the chars and
		/// null for boundaryCurved.
		/// </summary>
		private double _S;
		
		private double _F1;
		
		private double _SigmaX;
		
		private double _KsiX;
		
		private double _SigmaY;
		
		private double _KsiY;
		
		private double _Tau;
		
		private double _p;
		
		/// <summary>
		/// Nothing in this class ties long_stiff to num_long or trans_stiff to num_trans, so a
		/// count may be non-zero while its flag is false, and changing one raises no event for the
		/// other.
		/// </summary>
		private bool _long_stiff;
		
		private bool _trans_stiff;
		
		/// <summary>
		/// Any short value is accepted, including negatives, because no setter here checks a range.
		/// </summary>
		private short _num_long;
		
		private short _num_trans;
		
		/// <remarks>
		///  char
		/// </remarks>
		private char _bc_left;
		
		/// <remarks>
		///  char
		/// </remarks>
		private char _bc_right;
		
		/// <remarks>
		///  char
		/// </remarks>
		private char _bc_upper;
		
		/// <remarks>
		///  char
		/// </remarks>
		private char _bc_lower;
		
		private double _kapx;
		
		private double _Kx;
		
		private double _kapy;
		
		private double _Ky;
		
		private double _kaptau;
		
		private double _Ktau;
		
		private double _kapTor;
		
		private double _KTor;
		
		/// <summary>
		/// C1_manual and C1 are stored separately, so switching the flag leaves C1 unchanged and
		/// raises no event for it.
		/// </summary>
		private bool _C1_manual;
		
		private double _C1;
		
		private double _SigmaE;
		
		private double _Lambda;
		
		private double _LambdaC;
		
		private double _SigmaB;
		
		private double _M0;
		
		private double _M1;
		
		private double _SigmaKiT;
		
		private double _e_sigma;
		
		private double _e_tau;
		
		/// <remarks>
		///  String
		/// </remarks>
		private string _boundaryCurved;
		
		private double _E_plate;
		
		/// <remarks>
		///  char
		/// </remarks>
		private char _StiffenerPlateEndConditions;
		
		/// <remarks>
		///  char
		/// </remarks>
		private char _PressureApplicationSide;
		
		/// <summary>
		/// The name starts with Is, but the field is an int, so the setter accepts and stores any
		/// int value as given.
		/// </summary>
		private int _IsCurvedSingleFieldLocatedWithinPlanePartialOrTotalField;
		
		private int _NumberOfElementaryPlatePanelBreadths;
		
		/// <summary>
		/// Created once per instance and never replaced. The reference GetService returns therefore
		/// stays valid for the object's lifetime, even when Rules later changes.
		/// </summary>
		private readonly RuleBinder _rules = new RuleBinder();
		
		/// <summary>
		/// Create new instance of HSR_Ch6_Sc3_Buckling_Interface
		/// </summary>
		public HSR_Ch6_Sc3_Buckling_Interface() {
		}
		
		/// <summary>
		/// Create new instance of HSR_Ch6_Sc3_Buckling_Interface
		/// </summary>
		public HSR_Ch6_Sc3_Buckling_Interface(object rules) : 
				this() {
			// Passing null here gives the same state as the default constructor, because the
			// binder's Rules starts out null anyway.
			_rules.Rules = rules;
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double S {
			get {
				return _S;
			}
			set {
				// Worked case: with S at 0, setting 5 stores 5 and raises one event carrying 0 and
				// 5, while setting 5 again compares equal and raises nothing. NaN is never equal
				// to itself, so assigning NaN raises an event every time, even when S already
				// holds NaN.
				if ((_S != value)) {
					double previousValue = _S;
					_S = value;
					// The field is written before the event fires, so a handler that reads S back
					// sees the new value, not the previous one.
					this.RaisePropertyChanged<double>("S", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double F1 {
			get {
				return _F1;
			}
			set {
				if ((_F1 != value)) {
					double previousValue = _F1;
					_F1 = value;
					this.RaisePropertyChanged<double>("F1", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double SigmaX {
			get {
				return _SigmaX;
			}
			set {
				if ((_SigmaX != value)) {
					double previousValue = _SigmaX;
					_SigmaX = value;
					this.RaisePropertyChanged<double>("SigmaX", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double KsiX {
			get {
				return _KsiX;
			}
			set {
				if ((_KsiX != value)) {
					double previousValue = _KsiX;
					_KsiX = value;
					this.RaisePropertyChanged<double>("KsiX", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double SigmaY {
			get {
				return _SigmaY;
			}
			set {
				if ((_SigmaY != value)) {
					double previousValue = _SigmaY;
					_SigmaY = value;
					this.RaisePropertyChanged<double>("SigmaY", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double KsiY {
			get {
				return _KsiY;
			}
			set {
				if ((_KsiY != value)) {
					double previousValue = _KsiY;
					_KsiY = value;
					this.RaisePropertyChanged<double>("KsiY", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double Tau {
			get {
				return _Tau;
			}
			set {
				if ((_Tau != value)) {
					double previousValue = _Tau;
					_Tau = value;
					this.RaisePropertyChanged<double>("Tau", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double p {
			get {
				return _p;
			}
			set {
				if ((_p != value)) {
					double previousValue = _p;
					_p = value;
					this.RaisePropertyChanged<double>("p", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public bool long_stiff {
			get {
				return _long_stiff;
			}
			set {
				// A bool can only flip, so every assignment that gets past the check raises an
				// event whose previous value is the negation of the new one.
				if ((_long_stiff != value)) {
					bool previousValue = _long_stiff;
					_long_stiff = value;
					this.RaisePropertyChanged<bool>("long_stiff", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public bool trans_stiff {
			get {
				return _trans_stiff;
			}
			set {
				if ((_trans_stiff != value)) {
					bool previousValue = _trans_stiff;
					_trans_stiff = value;
					this.RaisePropertyChanged<bool>("trans_stiff", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public short num_long {
			get {
				return _num_long;
			}
			set {
				// The event is raised with type argument short, so listeners receive
				// ExtendedPropertyChangedEventArgs<short>, not the int variant used by the two int
				// properties further down.
				if ((_num_long != value)) {
					short previousValue = _num_long;
					_num_long = value;
					this.RaisePropertyChanged<short>("num_long", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public short num_trans {
			get {
				return _num_trans;
			}
			set {
				if ((_num_trans != value)) {
					short previousValue = _num_trans;
					_num_trans = value;
					this.RaisePropertyChanged<short>("num_trans", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		/// <remarks>
		///  char
		/// </remarks>
		public char bc_left {
			get {
				return _bc_left;
			}
			set {
				// Chars compare by UTF-16 code unit, so an upper case letter and its lower case
				// form count as different values and raise an event.
				if ((_bc_left != value)) {
					char previousValue = _bc_left;
					_bc_left = value;
					this.RaisePropertyChanged<char>("bc_left", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		/// <remarks>
		///  char
		/// </remarks>
		public char bc_right {
			get {
				return _bc_right;
			}
			set {
				if ((_bc_right != value)) {
					char previousValue = _bc_right;
					_bc_right = value;
					this.RaisePropertyChanged<char>("bc_right", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		/// <remarks>
		///  char
		/// </remarks>
		public char bc_upper {
			get {
				return _bc_upper;
			}
			set {
				if ((_bc_upper != value)) {
					char previousValue = _bc_upper;
					_bc_upper = value;
					this.RaisePropertyChanged<char>("bc_upper", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		/// <remarks>
		///  char
		/// </remarks>
		public char bc_lower {
			get {
				return _bc_lower;
			}
			set {
				if ((_bc_lower != value)) {
					char previousValue = _bc_lower;
					_bc_lower = value;
					this.RaisePropertyChanged<char>("bc_lower", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double kapx {
			get {
				return _kapx;
			}
			set {
				if ((_kapx != value)) {
					double previousValue = _kapx;
					_kapx = value;
					this.RaisePropertyChanged<double>("kapx", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double Kx {
			get {
				return _Kx;
			}
			set {
				if ((_Kx != value)) {
					double previousValue = _Kx;
					_Kx = value;
					this.RaisePropertyChanged<double>("Kx", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double kapy {
			get {
				return _kapy;
			}
			set {
				if ((_kapy != value)) {
					double previousValue = _kapy;
					_kapy = value;
					this.RaisePropertyChanged<double>("kapy", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double Ky {
			get {
				return _Ky;
			}
			set {
				if ((_Ky != value)) {
					double previousValue = _Ky;
					_Ky = value;
					this.RaisePropertyChanged<double>("Ky", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double kaptau {
			get {
				return _kaptau;
			}
			set {
				if ((_kaptau != value)) {
					double previousValue = _kaptau;
					_kaptau = value;
					this.RaisePropertyChanged<double>("kaptau", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double Ktau {
			get {
				return _Ktau;
			}
			set {
				if ((_Ktau != value)) {
					double previousValue = _Ktau;
					_Ktau = value;
					this.RaisePropertyChanged<double>("Ktau", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double kapTor {
			get {
				return _kapTor;
			}
			set {
				if ((_kapTor != value)) {
					double previousValue = _kapTor;
					_kapTor = value;
					this.RaisePropertyChanged<double>("kapTor", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double KTor {
			get {
				return _KTor;
			}
			set {
				if ((_KTor != value)) {
					double previousValue = _KTor;
					_KTor = value;
					this.RaisePropertyChanged<double>("KTor", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public bool C1_manual {
			get {
				return _C1_manual;
			}
			set {
				if ((_C1_manual != value)) {
					bool previousValue = _C1_manual;
					_C1_manual = value;
					this.RaisePropertyChanged<bool>("C1_manual", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double C1 {
			get {
				return _C1;
			}
			set {
				if ((_C1 != value)) {
					double previousValue = _C1;
					_C1 = value;
					this.RaisePropertyChanged<double>("C1", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double SigmaE {
			get {
				return _SigmaE;
			}
			set {
				if ((_SigmaE != value)) {
					double previousValue = _SigmaE;
					_SigmaE = value;
					this.RaisePropertyChanged<double>("SigmaE", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double Lambda {
			get {
				return _Lambda;
			}
			set {
				if ((_Lambda != value)) {
					double previousValue = _Lambda;
					_Lambda = value;
					this.RaisePropertyChanged<double>("Lambda", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double LambdaC {
			get {
				return _LambdaC;
			}
			set {
				if ((_LambdaC != value)) {
					double previousValue = _LambdaC;
					_LambdaC = value;
					this.RaisePropertyChanged<double>("LambdaC", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double SigmaB {
			get {
				return _SigmaB;
			}
			set {
				if ((_SigmaB != value)) {
					double previousValue = _SigmaB;
					_SigmaB = value;
					this.RaisePropertyChanged<double>("SigmaB", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double M0 {
			get {
				return _M0;
			}
			set {
				if ((_M0 != value)) {
					double previousValue = _M0;
					_M0 = value;
					this.RaisePropertyChanged<double>("M0", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double M1 {
			get {
				return _M1;
			}
			set {
				if ((_M1 != value)) {
					double previousValue = _M1;
					_M1 = value;
					this.RaisePropertyChanged<double>("M1", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double SigmaKiT {
			get {
				return _SigmaKiT;
			}
			set {
				if ((_SigmaKiT != value)) {
					double previousValue = _SigmaKiT;
					_SigmaKiT = value;
					this.RaisePropertyChanged<double>("SigmaKiT", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double e_sigma {
			get {
				return _e_sigma;
			}
			set {
				if ((_e_sigma != value)) {
					double previousValue = _e_sigma;
					_e_sigma = value;
					this.RaisePropertyChanged<double>("e_sigma", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double e_tau {
			get {
				return _e_tau;
			}
			set {
				if ((_e_tau != value)) {
					double previousValue = _e_tau;
					_e_tau = value;
					this.RaisePropertyChanged<double>("e_tau", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		/// <remarks>
		///  String
		/// </remarks>
		public string boundaryCurved {
			get {
				return _boundaryCurved;
			}
			set {
				// For strings, != compares contents, not references. Assigning an equal string
				// built elsewhere raises nothing, while moving between null and any non-null
				// string raises an event.
				if ((_boundaryCurved != value)) {
					string previousValue = _boundaryCurved;
					_boundaryCurved = value;
					this.RaisePropertyChanged<string>("boundaryCurved", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double E_plate {
			get {
				return _E_plate;
			}
			set {
				if ((_E_plate != value)) {
					double previousValue = _E_plate;
					_E_plate = value;
					this.RaisePropertyChanged<double>("E_plate", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		/// <remarks>
		///  char
		/// </remarks>
		public char StiffenerPlateEndConditions {
			get {
				return _StiffenerPlateEndConditions;
			}
			set {
				if ((_StiffenerPlateEndConditions != value)) {
					char previousValue = _StiffenerPlateEndConditions;
					_StiffenerPlateEndConditions = value;
					this.RaisePropertyChanged<char>("StiffenerPlateEndConditions", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		/// <remarks>
		///  char
		/// </remarks>
		public char PressureApplicationSide {
			get {
				return _PressureApplicationSide;
			}
			set {
				if ((_PressureApplicationSide != value)) {
					char previousValue = _PressureApplicationSide;
					_PressureApplicationSide = value;
					this.RaisePropertyChanged<char>("PressureApplicationSide", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public int IsCurvedSingleFieldLocatedWithinPlanePartialOrTotalField {
			get {
				return _IsCurvedSingleFieldLocatedWithinPlanePartialOrTotalField;
			}
			set {
				// The stored int passes unchanged to the getter and the event, with no mapping to
				// true or false.
				if ((_IsCurvedSingleFieldLocatedWithinPlanePartialOrTotalField != value)) {
					int previousValue = _IsCurvedSingleFieldLocatedWithinPlanePartialOrTotalField;
					_IsCurvedSingleFieldLocatedWithinPlanePartialOrTotalField = value;
					this.RaisePropertyChanged<int>("IsCurvedSingleFieldLocatedWithinPlanePartialOrTotalField", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public int NumberOfElementaryPlatePanelBreadths {
			get {
				return _NumberOfElementaryPlatePanelBreadths;
			}
			set {
				if ((_NumberOfElementaryPlatePanelBreadths != value)) {
					int previousValue = _NumberOfElementaryPlatePanelBreadths;
					_NumberOfElementaryPlatePanelBreadths = value;
					this.RaisePropertyChanged<int>("NumberOfElementaryPlatePanelBreadths", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// Event raised when a property changes
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raises the PropertyChanged event
		/// </summary>
		public void RaisePropertyChanged<T>(string property, T previousValue, T newValue) {
			// With no subscribers the call does nothing and no event args are created. With
			// subscribers, each handler receives this instance as the sender.
			if ((this.PropertyChanged != null)) {
				// The type argument T is carried into the args type. A handler that wants the
				// previous and new values passed here must cast to
				// ExtendedPropertyChangedEventArgs with the same T the setter used, for example
				// double for S or short for num_long.
				this.PropertyChanged(this, new ExtendedPropertyChangedEventArgs<T>(property, previousValue, newValue));
			}
		}
		
		/// <summary>
		/// Get/set the associated rules provider
		/// </summary>
		public object Rules {
			get {
				return _rules.Rules;
			}
			set {
				// Replacing the provider here also changes what the binder returned by GetService
				// holds, because both point at the same RuleBinder. No PropertyChanged event is
				// raised for this change.
				_rules.Rules = value;
			}
		}
		
		/// <summary>
		/// Looks up a public method named consequentName on the provider's runtime type that takes
		/// this class as its single argument, and wraps it as a Predicate bound to that provider
		/// instance. It returns null when no provider is set, when no matching method is found, or
		/// when the method cannot bind to Predicate, for example because it does not return bool.
		/// </summary>
		private Predicate<HSR_Ch6_Sc3_Buckling_Interface> BindConsequent(string consequentName) {
			if ((_rules.Rules != null)) {
				// A null consequentName makes GetMethod throw ArgumentNullException instead of
				// returning null.
				MethodInfo rulesMethod = _rules.Rules.GetType().GetMethod(consequentName, new Type[] {
							typeof(HSR_Ch6_Sc3_Buckling_Interface)});
				if ((rulesMethod != null)) {
					// Passing false for throwOnBindFailure turns a signature mismatch into a null
					// result rather than an exception. The as cast then yields either the typed
					// predicate or null.
					return (Delegate.CreateDelegate(typeof(Predicate<HSR_Ch6_Sc3_Buckling_Interface>), _rules.Rules, rulesMethod, false) as Predicate<HSR_Ch6_Sc3_Buckling_Interface>);
				}
			}
			return null;
		}
		
		/// <summary>
		/// Return a binder when requested
		/// </summary>
		public object GetService(Type serviceType) {
			// Only IRuleBinder is served. Any other type, including IServiceProvider or this class
			// itself, gets null, and a null serviceType throws NullReferenceException at the
			// Equals call.
			if ((serviceType.Equals(typeof(IRuleBinder)) == true)) {
				return _rules;
			}
			return null;
		}

			/// <summary>
			/// Only a holder for the provider object; it does not check what is stored in it.
			/// </summary>
			private class RuleBinder : IRuleBinder {
			
			public object Rules {
				get;
				set;
			}
		}
	}
}
