namespace GALDALOR.ShipRules.HSR {
	using System;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using System.Reflection;
	using GALDALOR.BRIX.Rules.Runtime;
	
	/// <summary>
	/// Class exposing the fact object asserted and retracted by the compiled rule assembly
	/// </summary>
	[ComVisibleAttribute(true), ClassInterfaceAttribute(ClassInterfaceType.AutoDual), GuidAttribute("90ed1787-bb36-466f-b0f4-279c66a39b37")]
	public class HSR_Ch9_OtherStructures_Interface : IHSR_Ch9_OtherStructures_Interface, INotifyPropertyChanged, IServiceProvider {
		
		/// <summary>
		/// The three ints start at 0 and Curvature at false, so setting those values on a fresh
		/// instance raises nothing.
		/// </summary>
		private int _ForePartPlatingCategory;
		
		private int _PlatingCondition;
		
		private int _StiffenerType;
		
		private bool _Curvature;
		
		/// <summary>
		/// One binder per object for its lifetime. GetService returns it, and the Rules property
		/// reads and writes through it.
		/// </summary>
		private readonly RuleBinder _rules = new RuleBinder();
		
		/// <summary>
		/// Create new instance of HSR_Ch9_OtherStructures_Interface
		/// </summary>
		public HSR_Ch9_OtherStructures_Interface() {
		}
		
		/// <summary>
		/// Create new instance of HSR_Ch9_OtherStructures_Interface
		/// </summary>
		public HSR_Ch9_OtherStructures_Interface(object rules) : 
				this() {
			_rules.Rules = rules;
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public int ForePartPlatingCategory {
			get {
				return _ForePartPlatingCategory;
			}
			set {
				// Only an actual change raises PropertyChanged, carrying both values; 0 to 2
				// reports previous 0 and new 2. The field is updated before the event fires.
				if ((_ForePartPlatingCategory != value)) {
					int previousValue = _ForePartPlatingCategory;
					_ForePartPlatingCategory = value;
					this.RaisePropertyChanged<int>("ForePartPlatingCategory", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public int PlatingCondition {
			get {
				return _PlatingCondition;
			}
			set {
				if ((_PlatingCondition != value)) {
					int previousValue = _PlatingCondition;
					_PlatingCondition = value;
					this.RaisePropertyChanged<int>("PlatingCondition", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public int StiffenerType {
			get {
				return _StiffenerType;
			}
			set {
				if ((_StiffenerType != value)) {
					int previousValue = _StiffenerType;
					_StiffenerType = value;
					this.RaisePropertyChanged<int>("StiffenerType", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public bool Curvature {
			get {
				return _Curvature;
			}
			set {
				if ((_Curvature != value)) {
					bool previousValue = _Curvature;
					_Curvature = value;
					this.RaisePropertyChanged<bool>("Curvature", previousValue, value);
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
			if ((this.PropertyChanged != null)) {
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
				// Replacing the provider raises no event, and holders of the binder from
				// GetService see the change immediately.
				_rules.Rules = value;
			}
		}
		
		private Predicate<HSR_Ch9_OtherStructures_Interface> BindConsequent(string consequentName) {
			if ((_rules.Rules != null)) {
				// Returns null rather than throwing when no provider is set, no public method
				// takes exactly this class as its single parameter, or the match cannot bind as a
				// Predicate.
				MethodInfo rulesMethod = _rules.Rules.GetType().GetMethod(consequentName, new Type[] {
							typeof(HSR_Ch9_OtherStructures_Interface)});
				if ((rulesMethod != null)) {
					return (Delegate.CreateDelegate(typeof(Predicate<HSR_Ch9_OtherStructures_Interface>), _rules.Rules, rulesMethod, false) as Predicate<HSR_Ch9_OtherStructures_Interface>);
				}
			}
			return null;
		}
		
		/// <summary>
		/// Return a binder when requested
		/// </summary>
		public object GetService(Type serviceType) {
			// Only an exact IRuleBinder request gets the binder; everything else gets null.
			if ((serviceType.Equals(typeof(IRuleBinder)) == true)) {
				return _rules;
			}
			return null;
		}

			private class RuleBinder : IRuleBinder {
			
			public object Rules {
				get;
				set;
			}
		}
	}
}
