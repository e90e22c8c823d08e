/*
 * Stores a wide set of integer, double, string and boolean values as observable properties, so a
 * rules engine can read them. Each setter compares the incoming value with its backing field. It
 * stores the value and raises PropertyChanged with the property name, the previous value and the
 * new value only when they differ. A rules object can be attached through the constructor or the
 * Rules property. It is kept in a private RuleBinder, which GetService returns to callers asking
 * for IRuleBinder. BindConsequent looks up a public method on that rules object that takes this
 * type and wraps it as a predicate. The class is exposed to COM with a fixed class id and an
 * automatically generated dual interface.
 */
using System;

using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel;

using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.ShipRules.HSR
{
	/// <summary>
	/// Implementation of the Rule Service type HSRDesignLoadsType.
	/// </summary>
	[ComVisible(true)]
	[Guid("4850e46f-902e-461b-b8e8-72cf7179a610")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class HSRDesignLoadsType: IHSRDesignLoadsType, INotifyPropertyChanged, IServiceProvider
	{
	
		/// <summary>
		/// Parameterless constructor, which COM activation needs to create instances. It leaves
		/// every property at its field default (0, false or null) and leaves the rules binder
		/// empty. No PropertyChanged events are raised for these starting values.
		/// </summary>
		public HSRDesignLoadsType()
		{
		}
		/// <summary>
		/// Runs the parameterless constructor first, then attaches the given rules object. This
		/// gives the same result as creating the object and then setting Rules.
		/// </summary>
		public HSRDesignLoadsType(Object rules) : this()
		       {
			// _rules is assigned by its field initializer before any constructor body runs, even
			// though it is declared lower in the file, so it is never null here. Passing null
			// simply leaves the binder without a rules object. This assignment raises no
			// PropertyChanged event, because Rules is not one of the observable properties.
			_rules.Rules = rules;
		}
		
		/// <summary>
		/// Backing field for CompStru. Every observable property in this class pairs a private
		/// field like this with a public property whose setter follows the same compare, store and
		/// notify pattern. The initial value is never announced to listeners, so subscribers learn
		/// only about later changes.
		/// </summary>
		private int _CompStru = 0;
		public int CompStru
		{
			get { return _CompStru; }
			set
			{
				// The equality check makes repeated assignments silent. For example, on a new
				// instance, setting CompStru to 3 raises one event carrying 0 and 3. Setting it to
				// 3 again changes nothing and raises nothing. Setting it back to 0 raises an event
				// carrying 3 and 0.
				if( _CompStru != value )
				{
					// The old value is captured before the field is overwritten. Without this
					// step, the event would report the new value as both previous and current.
					int prev = _CompStru;
					_CompStru = value;
					// The string must match the property name exactly, because listeners identify
					// the changed property only by this text. If the property is renamed and this
					// literal is not updated, listeners filtering on the name stop seeing changes.
					// The generic argument is inferred as int from prev and value.
					RaisePropertyChanged("CompStru", prev, value);
				}
			}
		}

	
		/// <summary>
		/// Double-valued properties use the same pattern, and the setter compares with the !=
		/// operator on double. Because 0.0 and -0.0 compare equal, assigning -0.0 to a fresh
		/// instance raises no event. Because NaN is never equal to itself, every assignment of NaN
		/// raises an event, even when the field already holds NaN.
		/// </summary>
		private double _zml = 0;
		public double zml
		{
			get { return _zml; }
			set
			{
				if( _zml != value )
				{
					double prev = _zml;
					_zml = value;
					// Here the generic argument is inferred as double, so listeners receive
					// ExtendedPropertyChangedEventArgs<double> rather than the int variant. A
					// listener handling several properties must therefore expect event arguments
					// of different generic types.
					RaisePropertyChanged("zml", prev, value);
				}
			}
		}

	
		private double _zFD = 0;
		public double zFD
		{
			get { return _zFD; }
			set
			{
				if( _zFD != value )
				{
					double prev = _zFD;
					_zFD = value;
					RaisePropertyChanged("zFD", prev, value);
				}
			}
		}

	
		private double _zTLH = 0;
		public double zTLH
		{
			get { return _zTLH; }
			set
			{
				if( _zTLH != value )
				{
					double prev = _zTLH;
					_zTLH = value;
					RaisePropertyChanged("zTLH", prev, value);
				}
			}
		}

	
		/// <summary>
		/// This is one of many int-typed properties whose names read like yes/no questions. The
		/// setter accepts any int without a range check, so values other than 0 and 1 are stored
		/// and announced like any other value.
		/// </summary>
		private int _IsForemostTransverseCorrugatedBulkhead = 0;
		public int IsForemostTransverseCorrugatedBulkhead
		{
			get { return _IsForemostTransverseCorrugatedBulkhead; }
			set
			{
				if( _IsForemostTransverseCorrugatedBulkhead != value )
				{
					int prev = _IsForemostTransverseCorrugatedBulkhead;
					_IsForemostTransverseCorrugatedBulkhead = value;
					RaisePropertyChanged("IsForemostTransverseCorrugatedBulkhead", prev, value);
				}
			}
		}

	
		private double _Deadweight = 0;
		public double Deadweight
		{
			get { return _Deadweight; }
			set
			{
				if( _Deadweight != value )
				{
					double prev = _Deadweight;
					_Deadweight = value;
					RaisePropertyChanged("Deadweight", prev, value);
				}
			}
		}

	
		private double _BulkCargoDensityLimit = 0;
		public double BulkCargoDensityLimit
		{
			get { return _BulkCargoDensityLimit; }
			set
			{
				if( _BulkCargoDensityLimit != value )
				{
					double prev = _BulkCargoDensityLimit;
					_BulkCargoDensityLimit = value;
					RaisePropertyChanged("BulkCargoDensityLimit", prev, value);
				}
			}
		}

	
		/// <summary>
		/// Like the other int properties, this stores any integer without validation. Interpreting
		/// the number is left entirely to whatever code reads it.
		/// </summary>
		private int _ShearDirection = 0;
		public int ShearDirection
		{
			get { return _ShearDirection; }
			set
			{
				if( _ShearDirection != value )
				{
					int prev = _ShearDirection;
					_ShearDirection = value;
					RaisePropertyChanged("ShearDirection", prev, value);
				}
			}
		}

	
		private int _IsPrescriptiveRuleRequirements = 0;
		public int IsPrescriptiveRuleRequirements
		{
			get { return _IsPrescriptiveRuleRequirements; }
			set
			{
				if( _IsPrescriptiveRuleRequirements != value )
				{
					int prev = _IsPrescriptiveRuleRequirements;
					_IsPrescriptiveRuleRequirements = value;
					RaisePropertyChanged("IsPrescriptiveRuleRequirements", prev, value);
				}
			}
		}

	
		private int _IsScantlingOfBulkhead = 0;
		public int IsScantlingOfBulkhead
		{
			get { return _IsScantlingOfBulkhead; }
			set
			{
				if( _IsScantlingOfBulkhead != value )
				{
					int prev = _IsScantlingOfBulkhead;
					_IsScantlingOfBulkhead = value;
					RaisePropertyChanged("IsScantlingOfBulkhead", prev, value);
				}
			}
		}

	
		private int _IsDesignLoadingCondition = 0;
		public int IsDesignLoadingCondition
		{
			get { return _IsDesignLoadingCondition; }
			set
			{
				if( _IsDesignLoadingCondition != value )
				{
					int prev = _IsDesignLoadingCondition;
					_IsDesignLoadingCondition = value;
					RaisePropertyChanged("IsDesignLoadingCondition", prev, value);
				}
			}
		}

	
		private int _IsDoubleBottom = 0;
		public int IsDoubleBottom
		{
			get { return _IsDoubleBottom; }
			set
			{
				if( _IsDoubleBottom != value )
				{
					int prev = _IsDoubleBottom;
					_IsDoubleBottom = value;
					RaisePropertyChanged("IsDoubleBottom", prev, value);
				}
			}
		}

	
		private double _StaticPressureOfDistributedLoadCarriedOnExposedDeck = 0;
		public double StaticPressureOfDistributedLoadCarriedOnExposedDeck
		{
			get { return _StaticPressureOfDistributedLoadCarriedOnExposedDeck; }
			set
			{
				if( _StaticPressureOfDistributedLoadCarriedOnExposedDeck != value )
				{
					double prev = _StaticPressureOfDistributedLoadCarriedOnExposedDeck;
					_StaticPressureOfDistributedLoadCarriedOnExposedDeck = value;
					RaisePropertyChanged("StaticPressureOfDistributedLoadCarriedOnExposedDeck", prev, value);
				}
			}
		}

	
		/// <summary>
		/// b1 and B1 further down are separate properties with separate backing fields. Their event
		/// names differ only in letter case, so a listener must compare property names
		/// case-sensitively to tell the two apart.
		/// </summary>
		private double _b1 = 0;
		public double b1
		{
			get { return _b1; }
			set
			{
				if( _b1 != value )
				{
					double prev = _b1;
					_b1 = value;
					RaisePropertyChanged("b1", prev, value);
				}
			}
		}

	
		/// <summary>
		/// This is the upper-case counterpart of b1. Setting one never affects the other or raises
		/// the other's event.
		/// </summary>
		private double _B1 = 0;
		public double B1
		{
			get { return _B1; }
			set
			{
				if( _B1 != value )
				{
					double prev = _B1;
					_B1 = value;
					RaisePropertyChanged("B1", prev, value);
				}
			}
		}

	
		/// <summary>
		/// SuperstructureAndDeckHouse and superstructureType further down are independent int
		/// properties. Setting one neither changes nor notifies the other.
		/// </summary>
		private int _SuperstructureAndDeckHouse = 0;
		public int SuperstructureAndDeckHouse
		{
			get { return _SuperstructureAndDeckHouse; }
			set
			{
				if( _SuperstructureAndDeckHouse != value )
				{
					int prev = _SuperstructureAndDeckHouse;
					_SuperstructureAndDeckHouse = value;
					RaisePropertyChanged("SuperstructureAndDeckHouse", prev, value);
				}
			}
		}

	
		private double _mU = 0;
		public double mU
		{
			get { return _mU; }
			set
			{
				if( _mU != value )
				{
					double prev = _mU;
					_mU = value;
					RaisePropertyChanged("mU", prev, value);
				}
			}
		}

	
		/// <summary>
		/// IsUnitLoad and IsDistributedLoad below are stored independently. Nothing in this class
		/// stops both from being nonzero at once, or clears one when the other is set.
		/// </summary>
		private int _IsUnitLoad = 0;
		public int IsUnitLoad
		{
			get { return _IsUnitLoad; }
			set
			{
				if( _IsUnitLoad != value )
				{
					int prev = _IsUnitLoad;
					_IsUnitLoad = value;
					RaisePropertyChanged("IsUnitLoad", prev, value);
				}
			}
		}

	
		private int _IsDistributedLoad = 0;
		public int IsDistributedLoad
		{
			get { return _IsDistributedLoad; }
			set
			{
				if( _IsDistributedLoad != value )
				{
					int prev = _IsDistributedLoad;
					_IsDistributedLoad = value;
					RaisePropertyChanged("IsDistributedLoad", prev, value);
				}
			}
		}

	
		/// <summary>
		/// TierNo is a plain integer. Negative numbers and zero are stored and announced like any
		/// other value.
		/// </summary>
		private int _TierNo = 0;
		public int TierNo
		{
			get { return _TierNo; }
			set
			{
				if( _TierNo != value )
				{
					int prev = _TierNo;
					_TierNo = value;
					RaisePropertyChanged("TierNo", prev, value);
				}
			}
		}

	
		private int _IsPreliminaryDesignStage = 0;
		public int IsPreliminaryDesignStage
		{
			get { return _IsPreliminaryDesignStage; }
			set
			{
				if( _IsPreliminaryDesignStage != value )
				{
					int prev = _IsPreliminaryDesignStage;
					_IsPreliminaryDesignStage = value;
					RaisePropertyChanged("IsPreliminaryDesignStage", prev, value);
				}
			}
		}

	
		private int _IsExposedPartOfMachineryCasing = 0;
		public int IsExposedPartOfMachineryCasing
		{
			get { return _IsExposedPartOfMachineryCasing; }
			set
			{
				if( _IsExposedPartOfMachineryCasing != value )
				{
					int prev = _IsExposedPartOfMachineryCasing;
					_IsExposedPartOfMachineryCasing = value;
					RaisePropertyChanged("IsExposedPartOfMachineryCasing", prev, value);
				}
			}
		}

	
		private double _hLS = 0;
		public double hLS
		{
			get { return _hLS; }
			set
			{
				if( _hLS != value )
				{
					double prev = _hLS;
					_hLS = value;
					RaisePropertyChanged("hLS", prev, value);
				}
			}
		}

	
		/// <summary>
		/// This int property has no accepted value set defined in this class. Callers and rules
		/// must agree on the numbers they use.
		/// </summary>
		private int _PlateOrStiffener = 0;
		public int PlateOrStiffener
		{
			get { return _PlateOrStiffener; }
			set
			{
				if( _PlateOrStiffener != value )
				{
					int prev = _PlateOrStiffener;
					_PlateOrStiffener = value;
					RaisePropertyChanged("PlateOrStiffener", prev, value);
				}
			}
		}

	
		private int _IsClassNotationNoMp = 0;
		public int IsClassNotationNoMp
		{
			get { return _IsClassNotationNoMp; }
			set
			{
				if( _IsClassNotationNoMp != value )
				{
					int prev = _IsClassNotationNoMp;
					_IsClassNotationNoMp = value;
					RaisePropertyChanged("IsClassNotationNoMp", prev, value);
				}
			}
		}

	
		private double _hVIBPtoUBP = 0;
		public double hVIBPtoUBP
		{
			get { return _hVIBPtoUBP; }
			set
			{
				if( _hVIBPtoUBP != value )
				{
					double prev = _hVIBPtoUBP;
					_hVIBPtoUBP = value;
					RaisePropertyChanged("hVIBPtoUBP", prev, value);
				}
			}
		}

	
		private double _Ti = 0;
		public double Ti
		{
			get { return _Ti; }
			set
			{
				if( _Ti != value )
				{
					double prev = _Ti;
					_Ti = value;
					RaisePropertyChanged("Ti", prev, value);
				}
			}
		}

	
		private double _Thb = 0;
		public double Thb
		{
			get { return _Thb; }
			set
			{
				if( _Thb != value )
				{
					double prev = _Thb;
					_Thb = value;
					RaisePropertyChanged("Thb", prev, value);
				}
			}
		}

	
		private double _Vha = 0;
		public double Vha
		{
			get { return _Vha; }
			set
			{
				if( _Vha != value )
				{
					double prev = _Vha;
					_Vha = value;
					RaisePropertyChanged("Vha", prev, value);
				}
			}
		}

	
		private double _Vhf = 0;
		public double Vhf
		{
			get { return _Vhf; }
			set
			{
				if( _Vhf != value )
				{
					double prev = _Vhf;
					_Vhf = value;
					RaisePropertyChanged("Vhf", prev, value);
				}
			}
		}

	
		private int _IsSectionScantlings = 0;
		public int IsSectionScantlings
		{
			get { return _IsSectionScantlings; }
			set
			{
				if( _IsSectionScantlings != value )
				{
					int prev = _IsSectionScantlings;
					_IsSectionScantlings = value;
					RaisePropertyChanged("IsSectionScantlings", prev, value);
				}
			}
		}

	
		/// <summary>
		/// This property starts a run of related double properties, from Vh through Vhcf. Each is
		/// set and announced on its own, so a listener sees one event per changed value, never a
		/// combined update.
		/// </summary>
		private double _Vh = 0;
		public double Vh
		{
			get { return _Vh; }
			set
			{
				if( _Vh != value )
				{
					double prev = _Vh;
					_Vh = value;
					RaisePropertyChanged("Vh", prev, value);
				}
			}
		}

	
		private double _Vhc = 0;
		public double Vhc
		{
			get { return _Vhc; }
			set
			{
				if( _Vhc != value )
				{
					double prev = _Vhc;
					_Vhc = value;
					RaisePropertyChanged("Vhc", prev, value);
				}
			}
		}

	
		private int _SingleOrAdjacentHolds = 0;
		public int SingleOrAdjacentHolds
		{
			get { return _SingleOrAdjacentHolds; }
			set
			{
				if( _SingleOrAdjacentHolds != value )
				{
					int prev = _SingleOrAdjacentHolds;
					_SingleOrAdjacentHolds = value;
					RaisePropertyChanged("SingleOrAdjacentHolds", prev, value);
				}
			}
		}

	
		/// <summary>
		/// The Mh-prefixed doubles that follow are stored independently of the Vh-prefixed group.
		/// No value in this class is calculated from another; every property holds only what a
		/// caller last assigned.
		/// </summary>
		private double _Mha = 0;
		public double Mha
		{
			get { return _Mha; }
			set
			{
				if( _Mha != value )
				{
					double prev = _Mha;
					_Mha = value;
					RaisePropertyChanged("Mha", prev, value);
				}
			}
		}

	
		private double _Mhf = 0;
		public double Mhf
		{
			get { return _Mhf; }
			set
			{
				if( _Mhf != value )
				{
					double prev = _Mhf;
					_Mhf = value;
					RaisePropertyChanged("Mhf", prev, value);
				}
			}
		}

	
		private double _Mhda = 0;
		public double Mhda
		{
			get { return _Mhda; }
			set
			{
				if( _Mhda != value )
				{
					double prev = _Mhda;
					_Mhda = value;
					RaisePropertyChanged("Mhda", prev, value);
				}
			}
		}

	
		private double _Mhdf = 0;
		public double Mhdf
		{
			get { return _Mhdf; }
			set
			{
				if( _Mhdf != value )
				{
					double prev = _Mhdf;
					_Mhdf = value;
					RaisePropertyChanged("Mhdf", prev, value);
				}
			}
		}

	
		private double _MhdAdj = 0;
		public double MhdAdj
		{
			get { return _MhdAdj; }
			set
			{
				if( _MhdAdj != value )
				{
					double prev = _MhdAdj;
					_MhdAdj = value;
					RaisePropertyChanged("MhdAdj", prev, value);
				}
			}
		}

	
		private double _Vhca = 0;
		public double Vhca
		{
			get { return _Vhca; }
			set
			{
				if( _Vhca != value )
				{
					double prev = _Vhca;
					_Vhca = value;
					RaisePropertyChanged("Vhca", prev, value);
				}
			}
		}

	
		private double _Vhcf = 0;
		public double Vhcf
		{
			get { return _Vhcf; }
			set
			{
				if( _Vhcf != value )
				{
					double prev = _Vhcf;
					_Vhcf = value;
					RaisePropertyChanged("Vhcf", prev, value);
				}
			}
		}

	
		private double _ldb = 0;
		public double ldb
		{
			get { return _ldb; }
			set
			{
				if( _ldb != value )
				{
					double prev = _ldb;
					_ldb = value;
					RaisePropertyChanged("ldb", prev, value);
				}
			}
		}

	
		private double _Bdb = 0;
		public double Bdb
		{
			get { return _Bdb; }
			set
			{
				if( _Bdb != value )
				{
					double prev = _Bdb;
					_Bdb = value;
					RaisePropertyChanged("Bdb", prev, value);
				}
			}
		}

	
		private double _DistanceBetweenCentres = 0;
		public double DistanceBetweenCentres
		{
			get { return _DistanceBetweenCentres; }
			set
			{
				if( _DistanceBetweenCentres != value )
				{
					double prev = _DistanceBetweenCentres;
					_DistanceBetweenCentres = value;
					RaisePropertyChanged("DistanceBetweenCentres", prev, value);
				}
			}
		}

	
		private double _BreadthOfPartSupportedByStringer = 0;
		public double BreadthOfPartSupportedByStringer
		{
			get { return _BreadthOfPartSupportedByStringer; }
			set
			{
				if( _BreadthOfPartSupportedByStringer != value )
				{
					double prev = _BreadthOfPartSupportedByStringer;
					_BreadthOfPartSupportedByStringer = value;
					RaisePropertyChanged("BreadthOfPartSupportedByStringer", prev, value);
				}
			}
		}

	
		/// <summary>
		/// xC_db, yC_db and zC_db are assigned one at a time, and each raises its own event. A
		/// listener reacting to the first event can therefore see a state in which only some of the
		/// three values have been updated. The same applies to the _ds triple and to the
		/// DistributedLoad triple further down.
		/// </summary>
		private double _xC_db = 0;
		public double xC_db
		{
			get { return _xC_db; }
			set
			{
				if( _xC_db != value )
				{
					double prev = _xC_db;
					_xC_db = value;
					RaisePropertyChanged("xC_db", prev, value);
				}
			}
		}

	
		private double _yC_db = 0;
		public double yC_db
		{
			get { return _yC_db; }
			set
			{
				if( _yC_db != value )
				{
					double prev = _yC_db;
					_yC_db = value;
					RaisePropertyChanged("yC_db", prev, value);
				}
			}
		}

	
		private double _zC_db = 0;
		public double zC_db
		{
			get { return _zC_db; }
			set
			{
				if( _zC_db != value )
				{
					double prev = _zC_db;
					_zC_db = value;
					RaisePropertyChanged("zC_db", prev, value);
				}
			}
		}

	
		/// <summary>
		/// This triple follows the same one-value-per-event behaviour described for the _db group
		/// above.
		/// </summary>
		private double _xC_ds = 0;
		public double xC_ds
		{
			get { return _xC_ds; }
			set
			{
				if( _xC_ds != value )
				{
					double prev = _xC_ds;
					_xC_ds = value;
					RaisePropertyChanged("xC_ds", prev, value);
				}
			}
		}

	
		private double _yC_ds = 0;
		public double yC_ds
		{
			get { return _yC_ds; }
			set
			{
				if( _yC_ds != value )
				{
					double prev = _yC_ds;
					_yC_ds = value;
					RaisePropertyChanged("yC_ds", prev, value);
				}
			}
		}

	
		private double _zC_ds = 0;
		public double zC_ds
		{
			get { return _zC_ds; }
			set
			{
				if( _zC_ds != value )
				{
					double prev = _zC_ds;
					_zC_ds = value;
					RaisePropertyChanged("zC_ds", prev, value);
				}
			}
		}

	
		private double _dist_AP = 0;
		public double dist_AP
		{
			get { return _dist_AP; }
			set
			{
				if( _dist_AP != value )
				{
					double prev = _dist_AP;
					_dist_AP = value;
					RaisePropertyChanged("dist_AP", prev, value);
				}
			}
		}

	
		private double _yl = 0;
		public double yl
		{
			get { return _yl; }
			set
			{
				if( _yl != value )
				{
					double prev = _yl;
					_yl = value;
					RaisePropertyChanged("yl", prev, value);
				}
			}
		}

	
		private double _zl = 0;
		public double zl
		{
			get { return _zl; }
			set
			{
				if( _zl != value )
				{
					double prev = _zl;
					_zl = value;
					RaisePropertyChanged("zl", prev, value);
				}
			}
		}

	
		private double _DepthOfGirdersOrStringerAtPointOfConsideration = 0;
		public double DepthOfGirdersOrStringerAtPointOfConsideration
		{
			get { return _DepthOfGirdersOrStringerAtPointOfConsideration; }
			set
			{
				if( _DepthOfGirdersOrStringerAtPointOfConsideration != value )
				{
					double prev = _DepthOfGirdersOrStringerAtPointOfConsideration;
					_DepthOfGirdersOrStringerAtPointOfConsideration = value;
					RaisePropertyChanged("DepthOfGirdersOrStringerAtPointOfConsideration", prev, value);
				}
			}
		}

	
		private double _d0 = 0;
		public double d0
		{
			get { return _d0; }
			set
			{
				if( _d0 != value )
				{
					double prev = _d0;
					_d0 = value;
					RaisePropertyChanged("d0", prev, value);
				}
			}
		}

	
		private double _d1 = 0;
		public double d1
		{
			get { return _d1; }
			set
			{
				if( _d1 != value )
				{
					double prev = _d1;
					_d1 = value;
					RaisePropertyChanged("d1", prev, value);
				}
			}
		}

	
		/// <summary>
		/// This int flag is separate from the boolean IsOpeningProvided and IsOpeningUnreinforced
		/// properties later in the class. Setting either kind leaves the other untouched.
		/// </summary>
		private int _IsGirderOrStringerProvidedWithAnUnreinforcedOpening = 0;
		public int IsGirderOrStringerProvidedWithAnUnreinforcedOpening
		{
			get { return _IsGirderOrStringerProvidedWithAnUnreinforcedOpening; }
			set
			{
				if( _IsGirderOrStringerProvidedWithAnUnreinforcedOpening != value )
				{
					int prev = _IsGirderOrStringerProvidedWithAnUnreinforcedOpening;
					_IsGirderOrStringerProvidedWithAnUnreinforcedOpening = value;
					RaisePropertyChanged("IsGirderOrStringerProvidedWithAnUnreinforcedOpening", prev, value);
				}
			}
		}

	
		private double _S1 = 0;
		public double S1
		{
			get { return _S1; }
			set
			{
				if( _S1 != value )
				{
					double prev = _S1;
					_S1 = value;
					RaisePropertyChanged("S1", prev, value);
				}
			}
		}

	
		private int _CentreOrSideGirder = 0;
		public int CentreOrSideGirder
		{
			get { return _CentreOrSideGirder; }
			set
			{
				if( _CentreOrSideGirder != value )
				{
					int prev = _CentreOrSideGirder;
					_CentreOrSideGirder = value;
					RaisePropertyChanged("CentreOrSideGirder", prev, value);
				}
			}
		}

	
		private double _MajorDiameterOfTheOpenings = 0;
		public double MajorDiameterOfTheOpenings
		{
			get { return _MajorDiameterOfTheOpenings; }
			set
			{
				if( _MajorDiameterOfTheOpenings != value )
				{
					double prev = _MajorDiameterOfTheOpenings;
					_MajorDiameterOfTheOpenings = value;
					RaisePropertyChanged("MajorDiameterOfTheOpenings", prev, value);
				}
			}
		}

	
		private double _hds = 0;
		public double hds
		{
			get { return _hds; }
			set
			{
				if( _hds != value )
				{
					double prev = _hds;
					_hds = value;
					RaisePropertyChanged("hds", prev, value);
				}
			}
		}

	
		private double _lds = 0;
		public double lds
		{
			get { return _lds; }
			set
			{
				if( _lds != value )
				{
					double prev = _lds;
					_lds = value;
					RaisePropertyChanged("lds", prev, value);
				}
			}
		}

	
		/// <summary>
		/// Setting all three values of this triple raises three separate events, in the order the
		/// caller assigns them.
		/// </summary>
		private double _xCg_DistributedLoad = 0;
		public double xCg_DistributedLoad
		{
			get { return _xCg_DistributedLoad; }
			set
			{
				if( _xCg_DistributedLoad != value )
				{
					double prev = _xCg_DistributedLoad;
					_xCg_DistributedLoad = value;
					RaisePropertyChanged("xCg_DistributedLoad", prev, value);
				}
			}
		}

	
		private double _yCg_DistributedLoad = 0;
		public double yCg_DistributedLoad
		{
			get { return _yCg_DistributedLoad; }
			set
			{
				if( _yCg_DistributedLoad != value )
				{
					double prev = _yCg_DistributedLoad;
					_yCg_DistributedLoad = value;
					RaisePropertyChanged("yCg_DistributedLoad", prev, value);
				}
			}
		}

	
		private double _zCg_DistributedLoad = 0;
		public double zCg_DistributedLoad
		{
			get { return _zCg_DistributedLoad; }
			set
			{
				if( _zCg_DistributedLoad != value )
				{
					double prev = _zCg_DistributedLoad;
					_zCg_DistributedLoad = value;
					RaisePropertyChanged("zCg_DistributedLoad", prev, value);
				}
			}
		}

	
		private int _IsInCargoArea = 0;
		public int IsInCargoArea
		{
			get { return _IsInCargoArea; }
			set
			{
				if( _IsInCargoArea != value )
				{
					int prev = _IsInCargoArea;
					_IsInCargoArea = value;
					RaisePropertyChanged("IsInCargoArea", prev, value);
				}
			}
		}

	
		private int _IsSimplySupportedOnOneOrBothEnds = 0;
		public int IsSimplySupportedOnOneOrBothEnds
		{
			get { return _IsSimplySupportedOnOneOrBothEnds; }
			set
			{
				if( _IsSimplySupportedOnOneOrBothEnds != value )
				{
					int prev = _IsSimplySupportedOnOneOrBothEnds;
					_IsSimplySupportedOnOneOrBothEnds = value;
					RaisePropertyChanged("IsSimplySupportedOnOneOrBothEnds", prev, value);
				}
			}
		}

	
		/// <summary>
		/// This property opens the group whose names end in _HatchCoverRules. The group uses the
		/// same setter pattern and has no checks between its members. For example, the short side
		/// may be set larger than the long side without any error or adjustment.
		/// </summary>
		private double _shortSideOfElementaryPlate_HatchCoverRules = 0;
		public double shortSideOfElementaryPlate_HatchCoverRules
		{
			get { return _shortSideOfElementaryPlate_HatchCoverRules; }
			set
			{
				if( _shortSideOfElementaryPlate_HatchCoverRules != value )
				{
					double prev = _shortSideOfElementaryPlate_HatchCoverRules;
					_shortSideOfElementaryPlate_HatchCoverRules = value;
					RaisePropertyChanged("shortSideOfElementaryPlate_HatchCoverRules", prev, value);
				}
			}
		}

	
		private double _shortSideOfPlatePanel_HatchCoverRules = 0;
		public double shortSideOfPlatePanel_HatchCoverRules
		{
			get { return _shortSideOfPlatePanel_HatchCoverRules; }
			set
			{
				if( _shortSideOfPlatePanel_HatchCoverRules != value )
				{
					double prev = _shortSideOfPlatePanel_HatchCoverRules;
					_shortSideOfPlatePanel_HatchCoverRules = value;
					RaisePropertyChanged("shortSideOfPlatePanel_HatchCoverRules", prev, value);
				}
			}
		}

	
		private double _longSideOfPlatePanel_HatchCoverRules = 0;
		public double longSideOfPlatePanel_HatchCoverRules
		{
			get { return _longSideOfPlatePanel_HatchCoverRules; }
			set
			{
				if( _longSideOfPlatePanel_HatchCoverRules != value )
				{
					double prev = _longSideOfPlatePanel_HatchCoverRules;
					_longSideOfPlatePanel_HatchCoverRules = value;
					RaisePropertyChanged("longSideOfPlatePanel_HatchCoverRules", prev, value);
				}
			}
		}

	
		private double _compressiveStressRatio_HatchCoverRules = 0;
		public double compressiveStressRatio_HatchCoverRules
		{
			get { return _compressiveStressRatio_HatchCoverRules; }
			set
			{
				if( _compressiveStressRatio_HatchCoverRules != value )
				{
					double prev = _compressiveStressRatio_HatchCoverRules;
					_compressiveStressRatio_HatchCoverRules = value;
					RaisePropertyChanged("compressiveStressRatio_HatchCoverRules", prev, value);
				}
			}
		}

	
		private double _netThicknessOfHatchCoverTopPlating_HatchCoverRules = 0;
		public double netThicknessOfHatchCoverTopPlating_HatchCoverRules
		{
			get { return _netThicknessOfHatchCoverTopPlating_HatchCoverRules; }
			set
			{
				if( _netThicknessOfHatchCoverTopPlating_HatchCoverRules != value )
				{
					double prev = _netThicknessOfHatchCoverTopPlating_HatchCoverRules;
					_netThicknessOfHatchCoverTopPlating_HatchCoverRules = value;
					RaisePropertyChanged("netThicknessOfHatchCoverTopPlating_HatchCoverRules", prev, value);
				}
			}
		}

	
		private double _normalstressInPSMAttachedPlating_HatchCoverRules = 0;
		public double normalstressInPSMAttachedPlating_HatchCoverRules
		{
			get { return _normalstressInPSMAttachedPlating_HatchCoverRules; }
			set
			{
				if( _normalstressInPSMAttachedPlating_HatchCoverRules != value )
				{
					double prev = _normalstressInPSMAttachedPlating_HatchCoverRules;
					_normalstressInPSMAttachedPlating_HatchCoverRules = value;
					RaisePropertyChanged("normalstressInPSMAttachedPlating_HatchCoverRules", prev, value);
				}
			}
		}

	
		private int _IsBracketFittedAtBothEnds_HatchCoverRules = 0;
		public int IsBracketFittedAtBothEnds_HatchCoverRules
		{
			get { return _IsBracketFittedAtBothEnds_HatchCoverRules; }
			set
			{
				if( _IsBracketFittedAtBothEnds_HatchCoverRules != value )
				{
					int prev = _IsBracketFittedAtBothEnds_HatchCoverRules;
					_IsBracketFittedAtBothEnds_HatchCoverRules = value;
					RaisePropertyChanged("IsBracketFittedAtBothEnds_HatchCoverRules", prev, value);
				}
			}
		}

	
		private double _minimumBracketsArmLength_HatchCoverRules = 0;
		public double minimumBracketsArmLength_HatchCoverRules
		{
			get { return _minimumBracketsArmLength_HatchCoverRules; }
			set
			{
				if( _minimumBracketsArmLength_HatchCoverRules != value )
				{
					double prev = _minimumBracketsArmLength_HatchCoverRules;
					_minimumBracketsArmLength_HatchCoverRules = value;
					RaisePropertyChanged("minimumBracketsArmLength_HatchCoverRules", prev, value);
				}
			}
		}

	
		private double _bracketsGrossSpan_HatchCoverRules = 0;
		public double bracketsGrossSpan_HatchCoverRules
		{
			get { return _bracketsGrossSpan_HatchCoverRules; }
			set
			{
				if( _bracketsGrossSpan_HatchCoverRules != value )
				{
					double prev = _bracketsGrossSpan_HatchCoverRules;
					_bracketsGrossSpan_HatchCoverRules = value;
					RaisePropertyChanged("bracketsGrossSpan_HatchCoverRules", prev, value);
				}
			}
		}

	
		private double _netThicknessOfAttachedPlating_HatchCoverRules = 0;
		public double netThicknessOfAttachedPlating_HatchCoverRules
		{
			get { return _netThicknessOfAttachedPlating_HatchCoverRules; }
			set
			{
				if( _netThicknessOfAttachedPlating_HatchCoverRules != value )
				{
					double prev = _netThicknessOfAttachedPlating_HatchCoverRules;
					_netThicknessOfAttachedPlating_HatchCoverRules = value;
					RaisePropertyChanged("netThicknessOfAttachedPlating_HatchCoverRules", prev, value);
				}
			}
		}

	
		private double _compressiveStressInFacePlate_HatchCoverRules = 0;
		public double compressiveStressInFacePlate_HatchCoverRules
		{
			get { return _compressiveStressInFacePlate_HatchCoverRules; }
			set
			{
				if( _compressiveStressInFacePlate_HatchCoverRules != value )
				{
					double prev = _compressiveStressInFacePlate_HatchCoverRules;
					_compressiveStressInFacePlate_HatchCoverRules = value;
					RaisePropertyChanged("compressiveStressInFacePlate_HatchCoverRules", prev, value);
				}
			}
		}

	
		private double _halfDistanceToAttachedPSM_Side1_HatchCoverRules = 0;
		public double halfDistanceToAttachedPSM_Side1_HatchCoverRules
		{
			get { return _halfDistanceToAttachedPSM_Side1_HatchCoverRules; }
			set
			{
				if( _halfDistanceToAttachedPSM_Side1_HatchCoverRules != value )
				{
					double prev = _halfDistanceToAttachedPSM_Side1_HatchCoverRules;
					_halfDistanceToAttachedPSM_Side1_HatchCoverRules = value;
					RaisePropertyChanged("halfDistanceToAttachedPSM_Side1_HatchCoverRules", prev, value);
				}
			}
		}

	
		private double _halfDistanceToAttachedPSM_Side2_HatchCoverRules = 0;
		public double halfDistanceToAttachedPSM_Side2_HatchCoverRules
		{
			get { return _halfDistanceToAttachedPSM_Side2_HatchCoverRules; }
			set
			{
				if( _halfDistanceToAttachedPSM_Side2_HatchCoverRules != value )
				{
					double prev = _halfDistanceToAttachedPSM_Side2_HatchCoverRules;
					_halfDistanceToAttachedPSM_Side2_HatchCoverRules = value;
					RaisePropertyChanged("halfDistanceToAttachedPSM_Side2_HatchCoverRules", prev, value);
				}
			}
		}

	
		private double _greaterDimensionOfWebPanelOfPSM_HatchCoverRules = 0;
		public double greaterDimensionOfWebPanelOfPSM_HatchCoverRules
		{
			get { return _greaterDimensionOfWebPanelOfPSM_HatchCoverRules; }
			set
			{
				if( _greaterDimensionOfWebPanelOfPSM_HatchCoverRules != value )
				{
					double prev = _greaterDimensionOfWebPanelOfPSM_HatchCoverRules;
					_greaterDimensionOfWebPanelOfPSM_HatchCoverRules = value;
					RaisePropertyChanged("greaterDimensionOfWebPanelOfPSM_HatchCoverRules", prev, value);
				}
			}
		}

	
		private double _smallerDimensionOfWebPanelOfPSM_HatchCoverRules = 0;
		public double smallerDimensionOfWebPanelOfPSM_HatchCoverRules
		{
			get { return _smallerDimensionOfWebPanelOfPSM_HatchCoverRules; }
			set
			{
				if( _smallerDimensionOfWebPanelOfPSM_HatchCoverRules != value )
				{
					double prev = _smallerDimensionOfWebPanelOfPSM_HatchCoverRules;
					_smallerDimensionOfWebPanelOfPSM_HatchCoverRules = value;
					RaisePropertyChanged("smallerDimensionOfWebPanelOfPSM_HatchCoverRules", prev, value);
				}
			}
		}

	
		private int _IsCargoBallastHold_HatchCoverRules = 0;
		public int IsCargoBallastHold_HatchCoverRules
		{
			get { return _IsCargoBallastHold_HatchCoverRules; }
			set
			{
				if( _IsCargoBallastHold_HatchCoverRules != value )
				{
					int prev = _IsCargoBallastHold_HatchCoverRules;
					_IsCargoBallastHold_HatchCoverRules = value;
					RaisePropertyChanged("IsCargoBallastHold_HatchCoverRules", prev, value);
				}
			}
		}

	
		private int _supportType_HatchCoverRules = 0;
		public int supportType_HatchCoverRules
		{
			get { return _supportType_HatchCoverRules; }
			set
			{
				if( _supportType_HatchCoverRules != value )
				{
					int prev = _supportType_HatchCoverRules;
					_supportType_HatchCoverRules = value;
					RaisePropertyChanged("supportType_HatchCoverRules", prev, value);
				}
			}
		}

	
		/// <summary>
		/// bf_l, bf_u, tf_l, tf_u, h and tw are plain doubles with no relationship enforced between
		/// them. Each change raises its own event.
		/// </summary>
		private double _bf_l = 0;
		public double bf_l
		{
			get { return _bf_l; }
			set
			{
				if( _bf_l != value )
				{
					double prev = _bf_l;
					_bf_l = value;
					RaisePropertyChanged("bf_l", prev, value);
				}
			}
		}

	
		private double _bf_u = 0;
		public double bf_u
		{
			get { return _bf_u; }
			set
			{
				if( _bf_u != value )
				{
					double prev = _bf_u;
					_bf_u = value;
					RaisePropertyChanged("bf_u", prev, value);
				}
			}
		}

	
		private double _tf_l = 0;
		public double tf_l
		{
			get { return _tf_l; }
			set
			{
				if( _tf_l != value )
				{
					double prev = _tf_l;
					_tf_l = value;
					RaisePropertyChanged("tf_l", prev, value);
				}
			}
		}

	
		private double _tf_u = 0;
		public double tf_u
		{
			get { return _tf_u; }
			set
			{
				if( _tf_u != value )
				{
					double prev = _tf_u;
					_tf_u = value;
					RaisePropertyChanged("tf_u", prev, value);
				}
			}
		}

	
		private double _h = 0;
		public double h
		{
			get { return _h; }
			set
			{
				if( _h != value )
				{
					double prev = _h;
					_h = value;
					RaisePropertyChanged("h", prev, value);
				}
			}
		}

	
		private double _tw = 0;
		public double tw
		{
			get { return _tw; }
			set
			{
				if( _tw != value )
				{
					double prev = _tw;
					_tw = value;
					RaisePropertyChanged("tw", prev, value);
				}
			}
		}

	
		private int _hatchCoverType_HatchCoverRules = 0;
		public int hatchCoverType_HatchCoverRules
		{
			get { return _hatchCoverType_HatchCoverRules; }
			set
			{
				if( _hatchCoverType_HatchCoverRules != value )
				{
					int prev = _hatchCoverType_HatchCoverRules;
					_hatchCoverType_HatchCoverRules = value;
					RaisePropertyChanged("hatchCoverType_HatchCoverRules", prev, value);
				}
			}
		}

	
		private int _isAttachedPlatingOfPSM_HatchCoverRules = 0;
		public int isAttachedPlatingOfPSM_HatchCoverRules
		{
			get { return _isAttachedPlatingOfPSM_HatchCoverRules; }
			set
			{
				if( _isAttachedPlatingOfPSM_HatchCoverRules != value )
				{
					int prev = _isAttachedPlatingOfPSM_HatchCoverRules;
					_isAttachedPlatingOfPSM_HatchCoverRules = value;
					RaisePropertyChanged("isAttachedPlatingOfPSM_HatchCoverRules", prev, value);
				}
			}
		}

	
		private double _zDistanceFH = 0;
		public double zDistanceFH
		{
			get { return _zDistanceFH; }
			set
			{
				if( _zDistanceFH != value )
				{
					double prev = _zDistanceFH;
					_zDistanceFH = value;
					RaisePropertyChanged("zDistanceFH", prev, value);
				}
			}
		}

	
		private int _superstructureType = 0;
		public int superstructureType
		{
			get { return _superstructureType; }
			set
			{
				if( _superstructureType != value )
				{
					int prev = _superstructureType;
					_superstructureType = value;
					RaisePropertyChanged("superstructureType", prev, value);
				}
			}
		}

	
		/// <summary>
		/// The only string property in the class. Its backing field starts as null rather than an
		/// empty string.
		/// </summary>
		private string _stiffeningType_HatchCoverRules = null;
		public string stiffeningType_HatchCoverRules
		{
			get { return _stiffeningType_HatchCoverRules; }
			set
			{
				// For strings, != compares contents, not references. Assigning a different string
				// object with the same characters raises no event. Changing from null to an empty
				// string does raise one, with null as the previous value.
				if( _stiffeningType_HatchCoverRules != value )
				{
					string prev = _stiffeningType_HatchCoverRules;
					_stiffeningType_HatchCoverRules = value;
					// The generic argument is inferred as string, so listeners receive
					// string-typed event arguments whose previous value can be null.
					RaisePropertyChanged("stiffeningType_HatchCoverRules", prev, value);
				}
			}
		}

	
		private int _IsMaximumNormalStressDueToPSMInput_HatchCoverRules = 0;
		public int IsMaximumNormalStressDueToPSMInput_HatchCoverRules
		{
			get { return _IsMaximumNormalStressDueToPSMInput_HatchCoverRules; }
			set
			{
				if( _IsMaximumNormalStressDueToPSMInput_HatchCoverRules != value )
				{
					int prev = _IsMaximumNormalStressDueToPSMInput_HatchCoverRules;
					_IsMaximumNormalStressDueToPSMInput_HatchCoverRules = value;
					RaisePropertyChanged("IsMaximumNormalStressDueToPSMInput_HatchCoverRules", prev, value);
				}
			}
		}

	
		private double _netThicknessOfWebOfPSM = 0;
		public double netThicknessOfWebOfPSM
		{
			get { return _netThicknessOfWebOfPSM; }
			set
			{
				if( _netThicknessOfWebOfPSM != value )
				{
					double prev = _netThicknessOfWebOfPSM;
					_netThicknessOfWebOfPSM = value;
					RaisePropertyChanged("netThicknessOfWebOfPSM", prev, value);
				}
			}
		}

	
		private double _spanOfPSM_HatchCover = 0;
		public double spanOfPSM_HatchCover
		{
			get { return _spanOfPSM_HatchCover; }
			set
			{
				if( _spanOfPSM_HatchCover != value )
				{
					double prev = _spanOfPSM_HatchCover;
					_spanOfPSM_HatchCover = value;
					RaisePropertyChanged("spanOfPSM_HatchCover", prev, value);
				}
			}
		}

	
		private int _PressureType_HatchCoverRules = 0;
		public int PressureType_HatchCoverRules
		{
			get { return _PressureType_HatchCoverRules; }
			set
			{
				if( _PressureType_HatchCoverRules != value )
				{
					int prev = _PressureType_HatchCoverRules;
					_PressureType_HatchCoverRules = value;
					RaisePropertyChanged("PressureType_HatchCoverRules", prev, value);
				}
			}
		}

	
		private int _loadPointPosition_HatchCoverRules = 0;
		public int loadPointPosition_HatchCoverRules
		{
			get { return _loadPointPosition_HatchCoverRules; }
			set
			{
				if( _loadPointPosition_HatchCoverRules != value )
				{
					int prev = _loadPointPosition_HatchCoverRules;
					_loadPointPosition_HatchCoverRules = value;
					RaisePropertyChanged("loadPointPosition_HatchCoverRules", prev, value);
				}
			}
		}

	
		private double _zBottBhd = 0;
		public double zBottBhd
		{
			get { return _zBottBhd; }
			set
			{
				if( _zBottBhd != value )
				{
					double prev = _zBottBhd;
					_zBottBhd = value;
					RaisePropertyChanged("zBottBhd", prev, value);
				}
			}
		}

	
		private int _shedderArr = 0;
		public int shedderArr
		{
			get { return _shedderArr; }
			set
			{
				if( _shedderArr != value )
				{
					int prev = _shedderArr;
					_shedderArr = value;
					RaisePropertyChanged("shedderArr", prev, value);
				}
			}
		}

	
		/// <summary>
		/// This property opens a group of bool properties that default to false. Because a bool has
		/// only two values, every event from these setters reports a flip from one value to the
		/// other.
		/// </summary>
		private bool _IsIntermediateLongitudinalsProvidedBetweenOrdinaryStiffeners = false;
		public bool IsIntermediateLongitudinalsProvidedBetweenOrdinaryStiffeners
		{
			get { return _IsIntermediateLongitudinalsProvidedBetweenOrdinaryStiffeners; }
			set
			{
				if( _IsIntermediateLongitudinalsProvidedBetweenOrdinaryStiffeners != value )
				{
					bool prev = _IsIntermediateLongitudinalsProvidedBetweenOrdinaryStiffeners;
					_IsIntermediateLongitudinalsProvidedBetweenOrdinaryStiffeners = value;
					// The generic argument is inferred as bool for this and the other boolean
					// properties.
					RaisePropertyChanged("IsIntermediateLongitudinalsProvidedBetweenOrdinaryStiffeners", prev, value);
				}
			}
		}

	
		private bool _IsOpeningProvided = false;
		public bool IsOpeningProvided
		{
			get { return _IsOpeningProvided; }
			set
			{
				if( _IsOpeningProvided != value )
				{
					bool prev = _IsOpeningProvided;
					_IsOpeningProvided = value;
					RaisePropertyChanged("IsOpeningProvided", prev, value);
				}
			}
		}

	
		private bool _IsOpeningUnreinforced = false;
		public bool IsOpeningUnreinforced
		{
			get { return _IsOpeningUnreinforced; }
			set
			{
				if( _IsOpeningUnreinforced != value )
				{
					bool prev = _IsOpeningUnreinforced;
					_IsOpeningUnreinforced = value;
					RaisePropertyChanged("IsOpeningUnreinforced", prev, value);
				}
			}
		}

	
		private bool _IsSlotWithReinforcement = false;
		public bool IsSlotWithReinforcement
		{
			get { return _IsSlotWithReinforcement; }
			set
			{
				if( _IsSlotWithReinforcement != value )
				{
					bool prev = _IsSlotWithReinforcement;
					_IsSlotWithReinforcement = value;
					RaisePropertyChanged("IsSlotWithReinforcement", prev, value);
				}
			}
		}

	
		/// <summary>
		/// This property opens a run of doubles for floors, girders and openings. Each starts at 0,
		/// and no value is derived from another here. For example, DepthModifiedOfSolidFloor does
		/// not follow changes to DepthOfSolidFloor; it changes only when assigned directly.
		/// </summary>
		private double _SpacingOfFloors = 0;
		public double SpacingOfFloors
		{
			get { return _SpacingOfFloors; }
			set
			{
				if( _SpacingOfFloors != value )
				{
					double prev = _SpacingOfFloors;
					_SpacingOfFloors = value;
					RaisePropertyChanged("SpacingOfFloors", prev, value);
				}
			}
		}

	
		private double _DepthOfFloorOpening = 0;
		public double DepthOfFloorOpening
		{
			get { return _DepthOfFloorOpening; }
			set
			{
				if( _DepthOfFloorOpening != value )
				{
					double prev = _DepthOfFloorOpening;
					_DepthOfFloorOpening = value;
					RaisePropertyChanged("DepthOfFloorOpening", prev, value);
				}
			}
		}

	
		private double _DepthOfSolidFloor = 0;
		public double DepthOfSolidFloor
		{
			get { return _DepthOfSolidFloor; }
			set
			{
				if( _DepthOfSolidFloor != value )
				{
					double prev = _DepthOfSolidFloor;
					_DepthOfSolidFloor = value;
					RaisePropertyChanged("DepthOfSolidFloor", prev, value);
				}
			}
		}

	
		private double _DepthOfUnreinforcedSlots = 0;
		public double DepthOfUnreinforcedSlots
		{
			get { return _DepthOfUnreinforcedSlots; }
			set
			{
				if( _DepthOfUnreinforcedSlots != value )
				{
					double prev = _DepthOfUnreinforcedSlots;
					_DepthOfUnreinforcedSlots = value;
					RaisePropertyChanged("DepthOfUnreinforcedSlots", prev, value);
				}
			}
		}

	
		private double _MajorDiameterOfFloorOpening = 0;
		public double MajorDiameterOfFloorOpening
		{
			get { return _MajorDiameterOfFloorOpening; }
			set
			{
				if( _MajorDiameterOfFloorOpening != value )
				{
					double prev = _MajorDiameterOfFloorOpening;
					_MajorDiameterOfFloorOpening = value;
					RaisePropertyChanged("MajorDiameterOfFloorOpening", prev, value);
				}
			}
		}

	
		private double _LoadedAreaBetweenSupports = 0;
		public double LoadedAreaBetweenSupports
		{
			get { return _LoadedAreaBetweenSupports; }
			set
			{
				if( _LoadedAreaBetweenSupports != value )
				{
					double prev = _LoadedAreaBetweenSupports;
					_LoadedAreaBetweenSupports = value;
					RaisePropertyChanged("LoadedAreaBetweenSupports", prev, value);
				}
			}
		}

	
		private double _SpacingOfGirders = 0;
		public double SpacingOfGirders
		{
			get { return _SpacingOfGirders; }
			set
			{
				if( _SpacingOfGirders != value )
				{
					double prev = _SpacingOfGirders;
					_SpacingOfGirders = value;
					RaisePropertyChanged("SpacingOfGirders", prev, value);
				}
			}
		}

	
		private double _DepthModifiedOfSolidFloor = 0;
		public double DepthModifiedOfSolidFloor
		{
			get { return _DepthModifiedOfSolidFloor; }
			set
			{
				if( _DepthModifiedOfSolidFloor != value )
				{
					double prev = _DepthModifiedOfSolidFloor;
					_DepthModifiedOfSolidFloor = value;
					RaisePropertyChanged("DepthModifiedOfSolidFloor", prev, value);
				}
			}
		}

	
		private double _DepthOfGirder = 0;
		public double DepthOfGirder
		{
			get { return _DepthOfGirder; }
			set
			{
				if( _DepthOfGirder != value )
				{
					double prev = _DepthOfGirder;
					_DepthOfGirder = value;
					RaisePropertyChanged("DepthOfGirder", prev, value);
				}
			}
		}

	
		private double _DepthModifiedOfGirder = 0;
		public double DepthModifiedOfGirder
		{
			get { return _DepthModifiedOfGirder; }
			set
			{
				if( _DepthModifiedOfGirder != value )
				{
					double prev = _DepthModifiedOfGirder;
					_DepthModifiedOfGirder = value;
					RaisePropertyChanged("DepthModifiedOfGirder", prev, value);
				}
			}
		}

	
		/// <summary>
		/// The last observable property, following the same bool pattern as the group above.
		/// </summary>
		private bool _IsInMachineryArea = false;
		public bool IsInMachineryArea
		{
			get { return _IsInMachineryArea; }
			set
			{
				if( _IsInMachineryArea != value )
				{
					bool prev = _IsInMachineryArea;
					_IsInMachineryArea = value;
					RaisePropertyChanged("IsInMachineryArea", prev, value);
				}
			}
		}


		/// <summary>
		/// Raised by every property setter, but only when a value actually changes. Its event
		/// arguments are ExtendedPropertyChangedEventArgs&lt;T&gt; instances, so a handler can cast
		/// them to read the previous and new values.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Public and generic, so code outside the class can raise the event too, with any name and
		/// value type. The property setters are the only callers shown here, and each passes its
		/// own name and the matching field type.
		/// </summary>
		public void RaisePropertyChanged<T>( string property, T previousValue, T newValue )
		{
			// With no subscribers the delegate is null. Invoking it then would throw a
			// NullReferenceException, so the event is simply skipped, and a value change made
			// before anyone subscribes is never reported.
			if ( PropertyChanged != null )
			{
				// The sender is always this instance. Handlers run synchronously inside the
				// setter, after the backing field has been updated, so reading the property from a
				// handler already returns the new value.
				PropertyChanged( this, new ExtendedPropertyChangedEventArgs<T>( property, previousValue, newValue ) );
			}
		}

		/// <summary>
		/// Readonly, so the same binder instance is used for the object's whole lifetime; only its
		/// Rules content changes. The Rules property and GetService both reach this one instance,
		/// so a rules object set through either path is visible through the other.
		/// </summary>
		private readonly RuleBinder _rules = new RuleBinder();

		/// <summary>
		/// Passes reads and writes straight through to the binder. Unlike the other properties,
		/// setting Rules raises no PropertyChanged event.
		/// </summary>
		public Object Rules
		{
			get { return _rules.Rules; }
			set { _rules.Rules = value; }
		}

		/// <summary>
		/// Finds a public method on the attached rules object by name whose single parameter is
		/// HSRDesignLoadsType. It returns that method as a predicate bound to the rules object, or
		/// null when no predicate can be built.
		/// </summary>
		private Predicate<HSRDesignLoadsType> BindConsequent(string consequentName)
		{
			// With no rules object attached there is nothing to search, so the method falls
			// through to return null.
			if( _rules.Rules != null )
			{
				// This GetMethod overload searches only public methods, and only for the given
				// parameter list. A method with the right name but a different parameter list is
				// not returned, and a missing name yields null rather than an exception.
				var method = _rules.Rules.GetType().GetMethod( consequentName, new Type[] { typeof( HSRDesignLoadsType ) } );
				if( method != null )
				{
					// Passing false for throwOnBindFailure makes CreateDelegate return null,
					// instead of throwing, when the found method cannot bind to
					// Predicate<HSRDesignLoadsType>, for example because it does not return bool.
					// The delegate is bound to the rules object current at this call, so later
					// replacing Rules does not change a predicate already returned.
					return Delegate.CreateDelegate( typeof( Predicate<HSRDesignLoadsType> ), _rules.Rules, method, false ) as Predicate<HSRDesignLoadsType>;
				}
			}
			// Reached when no rules object is attached or no public method with that name and
			// parameter exists. Callers must check for null before invoking the result.
			return null;
		}

		/// <summary>
		/// A minimal IRuleBinder that holds the rules object in one property. Being private and
		/// nested, it can be reached from outside only through GetService, and only as IRuleBinder.
		/// </summary>
		private class RuleBinder : IRuleBinder
		{
			/// <summary>
			/// Can hold any object or null. It does no validation, and assigning it raises no
			/// notifications.
			/// </summary>
			public Object Rules { get; set; }
		}

		/// <summary>
		/// IServiceProvider implementation that returns this object's rule binder when IRuleBinder
		/// is requested, and null for every other service type.
		/// </summary>
		public object GetService(Type serviceType)
		{
			// Equals requires the exact IRuleBinder type, so asking for a base or related
			// interface returns null. A null serviceType causes a NullReferenceException, because
			// Equals is called on it.
			if (serviceType.Equals(typeof(IRuleBinder)))
				return _rules;
			// Any other requested service is reported as unavailable by returning null rather than
			// throwing.
			return null;
		}

	}
}
