namespace GALDALOR.ShipRules.HSR {
	using System;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using System.Reflection;
	using GALDALOR.BRIX.Rules.Runtime;
	
	/// <summary>
	/// Class exposing the fact object asserted and retracted by the compiled rule assembly
	/// </summary>
	[ComVisibleAttribute(true), ClassInterfaceAttribute(ClassInterfaceType.AutoDual), GuidAttribute("4637a15a-a384-4154-be77-4c540df32a32")]
	public class HSRCommonType : IHSRCommonType, INotifyPropertyChanged, IServiceProvider {
		
		/// <summary>
		/// All four start at 0, pi included. Nothing in this class assigns them, so anything
		/// reading g, pi, rho_seawater or C before they are set gets 0.
		/// </summary>
		private double _g;
		
		private double _pi;
		
		private double _rho_seawater;
		
		private double _C;
		
		private readonly RuleBinder _rules = new RuleBinder();
		
		/// <summary>
		/// Create new instance of HSRCommonType
		/// </summary>
		public HSRCommonType() {
		}
		
		/// <summary>
		/// Create new instance of HSRCommonType
		/// </summary>
		public HSRCommonType(object rules) : 
				this() {
			_rules.Rules = rules;
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double g {
			get {
				return _g;
			}
			set {
				// Doubles compare by IEEE rules: 0.0 and -0.0 count as equal and stay silent,
				// while NaN assigned over NaN raises an event every time.
				if ((_g != value)) {
					double previousValue = _g;
					_g = value;
					this.RaisePropertyChanged<double>("g", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double pi {
			get {
				return _pi;
			}
			set {
				if ((_pi != value)) {
					double previousValue = _pi;
					_pi = value;
					this.RaisePropertyChanged<double>("pi", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double rho_seawater {
			get {
				return _rho_seawater;
			}
			set {
				if ((_rho_seawater != value)) {
					double previousValue = _rho_seawater;
					_rho_seawater = value;
					this.RaisePropertyChanged<double>("rho_seawater", previousValue, value);
				}
			}
		}
		
		/// <summary>
		/// get/set property
		/// Attributt: 
		/// </summary>
		public double C {
			get {
				return _C;
			}
			set {
				if ((_C != value)) {
					double previousValue = _C;
					_C = value;
					this.RaisePropertyChanged<double>("C", previousValue, value);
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
				// Changing the provider raises no PropertyChanged; the shared binder reflects it
				// at once.
				_rules.Rules = value;
			}
		}
		
		private Predicate<HSRCommonType> BindConsequent(string consequentName) {
			// Null is returned instead of an exception when there is no provider or no
			// bool-returning public method taking exactly this class.
			if ((_rules.Rules != null)) {
				MethodInfo rulesMethod = _rules.Rules.GetType().GetMethod(consequentName, new Type[] {
							typeof(HSRCommonType)});
				if ((rulesMethod != null)) {
					return (Delegate.CreateDelegate(typeof(Predicate<HSRCommonType>), _rules.Rules, rulesMethod, false) as Predicate<HSRCommonType>);
				}
			}
			return null;
		}
		
		/// <summary>
		/// Return a binder when requested
		/// </summary>
		public object GetService(Type serviceType) {
			// Only an exact IRuleBinder request is answered; a null serviceType throws.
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
