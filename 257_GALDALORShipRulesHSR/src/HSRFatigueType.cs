/*
 * A COM-visible state object for one fatigue check. Scalar inputs are settable properties that
 * raise PropertyChanged with both the old and new value, and only when the value changes. Vector
 * and matrix data are get-only arrays with fixed sizes, allocated once in the constructor; callers
 * write their elements in place, and those writes raise no notification. A rules object can be
 * attached, either in the constructor or through Rules. GetService hands out that rules object's
 * holder, and BindConsequent looks up methods on it by name.
 */
using System;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.ShipRules.HSR
{
  /// <summary>
  /// The fixed Guid keeps the class identity stable for COM clients. AutoDual exposes the class's
  /// own members in its COM interface, so reordering or changing public members changes the layout
  /// that already-built COM clients bind to.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(true)]
  [System.Runtime.InteropServices.Guid("5d37d786-21bd-474b-9b84-cf6fb18d4568")]
  [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
  public class HSRFatigueType : IHSRFatigueType, System.ComponentModel.INotifyPropertyChanged, IServiceProvider
  {
    #region "Fields"
    /// <summary>
    /// Backing fields for the notifying properties. Strings start as null and numbers start as zero
    /// until set.
    /// </summary>
    private int _LoadCondition;
    private int _LoadCase;
    private int _IndexCurrentHotSpot;
    private int _StressMethod;
    private string _BulkCarrierType;
    private int _IndexLoadCondition1;
    /// <summary>
    /// Per-entry vectors of length 4, allocated in the constructor.
    /// </summary>
    private double[] _sigma_mean_I;
    private double[] _delta_sigma_W_I;
    private int _CalculationPoint;
    private double[] _sigma_res;
    private int _IndexMaxRes;
    private string _StiffenerLocation;
    private double _SoftToe_toeHeight;
    private double _Bracket_toeHeight;
    private int _WeldType;
    private double[] _KdF_FE;
    private double[] _KdA_FE;
    private double[] _Kgl_FE;
    private double[] _Kgh_FE;
    /// <summary>
    /// 4 by 12 matrices that are read and written through their get-only properties.
    /// </summary>
    private double[,] _dAijkRelativeDisplacement;
    private double[,] _dFijkRelativeDisplacement;
    private double _w;
    private double[] _dSAk_RelativeDisplacement;
    private double[] _dSFk_RelativeDisplacement;
    private double _TlcMid_Homogeneous;
    private double _TlcMid_Alternate;
    private double _TlcMid_NormalBallast;
    private double _TlcMid_HeavyBallast;
    /// <summary>
    /// _logPerm and _logRelativeDisplacements both have 104 rows, so a row index in one addresses
    /// the same row in the other.
    /// </summary>
    private int[,] _logPerm;
    private double[,] _logRelativeDisplacements;
    private int _logCounter;
    #endregion

    #region "Constructors"

    /// <summary>
    /// Allocates every array at its fixed size. Because the array properties have no setter, these
    /// sizes hold for the object's life, and an index past them throws IndexOutOfRangeException.
    /// </summary>
    public HSRFatigueType()
    {
      _sigma_mean_I = new double[4];
      _delta_sigma_W_I = new double[4];
      _sigma_res = new double[4];
      _KdF_FE = new double[2];
      _KdA_FE = new double[2];
      _Kgl_FE = new double[2];
      _Kgh_FE = new double[2];
      _dAijkRelativeDisplacement = new double[4, 12];
      _dFijkRelativeDisplacement = new double[4, 12];
      _dSAk_RelativeDisplacement = new double[4];
      _dSFk_RelativeDisplacement = new double[4];
      _logPerm = new int[104, 4];
      _logRelativeDisplacements = new double[104, 7];
    }
    /// <summary>
    /// Chaining to this() allocates the arrays first. _rules already exists from its field
    /// initializer, and setting its Rules here raises no PropertyChanged.
    /// </summary>
    public HSRFatigueType(object rules): this()
    {
      _rules.Rules = rules;
    }
    #endregion

    #region "Properties"
    /// <summary>
    /// Each setter compares, keeps the old value, assigns, then raises, so handlers already see the
    /// new value on the object. For example, changing LoadCase from 0 to 3 raises with previous 0
    /// and new 3, and setting 3 again raises nothing.
    /// </summary>
    public int LoadCondition { get { return _LoadCondition; } set { if (!_LoadCondition.Equals(value)) { var temp = _LoadCondition; _LoadCondition = value; RaisePropertyChanged("LoadCondition", temp, value); } } }
    public int LoadCase { get { return _LoadCase; } set { if (!_LoadCase.Equals(value)) { var temp = _LoadCase; _LoadCase = value; RaisePropertyChanged("LoadCase", temp, value); } } }
    public int IndexCurrentHotSpot { get { return _IndexCurrentHotSpot; } set { if (!_IndexCurrentHotSpot.Equals(value)) { var temp = _IndexCurrentHotSpot; _IndexCurrentHotSpot = value; RaisePropertyChanged("IndexCurrentHotSpot", temp, value); } } }
    public int StressMethod { get { return _StressMethod; } set { if (!_StressMethod.Equals(value)) { var temp = _StressMethod; _StressMethod = value; RaisePropertyChanged("StressMethod", temp, value); } } }
    /// <summary>
    /// The static string.Equals accepts null on either side and compares ordinally, so null to ""
    /// or "A" to "a" counts as a change.
    /// </summary>
    public string BulkCarrierType { get { return _BulkCarrierType; } set { if (!string.Equals(_BulkCarrierType, value)) { var temp = _BulkCarrierType; _BulkCarrierType = value; RaisePropertyChanged("BulkCarrierType", temp, value); } } }
    public int IndexLoadCondition1 { get { return _IndexLoadCondition1; } set { if (!_IndexLoadCondition1.Equals(value)) { var temp = _IndexLoadCondition1; _IndexLoadCondition1 = value; RaisePropertyChanged("IndexLoadCondition1", temp, value); } } }
    /// <summary>
    /// Returns the live array, not a copy, so caller writes change this object's state directly.
    /// </summary>
    public double[] sigma_mean_I { get { return _sigma_mean_I; } }
    public double[] delta_sigma_W_I { get { return _delta_sigma_W_I; } }
    public int CalculationPoint { get { return _CalculationPoint; } set { if (!_CalculationPoint.Equals(value)) { var temp = _CalculationPoint; _CalculationPoint = value; RaisePropertyChanged("CalculationPoint", temp, value); } } }
    public double[] sigma_res { get { return _sigma_res; } }
    public int IndexMaxRes { get { return _IndexMaxRes; } set { if (!_IndexMaxRes.Equals(value)) { var temp = _IndexMaxRes; _IndexMaxRes = value; RaisePropertyChanged("IndexMaxRes", temp, value); } } }
    public string StiffenerLocation { get { return _StiffenerLocation; } set { if (!string.Equals(_StiffenerLocation, value)) { var temp = _StiffenerLocation; _StiffenerLocation = value; RaisePropertyChanged("StiffenerLocation", temp, value); } } }
    /// <summary>
    /// Double setters use !=, and NaN != NaN is true, so assigning NaN over NaN raises a
    /// notification every time.
    /// </summary>
    public double SoftToe_toeHeight { get { return _SoftToe_toeHeight; } set { if (_SoftToe_toeHeight != value) { var temp = _SoftToe_toeHeight; _SoftToe_toeHeight = value; RaisePropertyChanged("SoftToe_toeHeight", temp, value); } } }
    public double Bracket_toeHeight { get { return _Bracket_toeHeight; } set { if (_Bracket_toeHeight != value) { var temp = _Bracket_toeHeight; _Bracket_toeHeight = value; RaisePropertyChanged("Bracket_toeHeight", temp, value); } } }
    public int WeldType { get { return _WeldType; } set { if (!_WeldType.Equals(value)) { var temp = _WeldType; _WeldType = value; RaisePropertyChanged("WeldType", temp, value); } } }
    public double[] KdF_FE { get { return _KdF_FE; } }
    public double[] KdA_FE { get { return _KdA_FE; } }
    public double[] Kgl_FE { get { return _Kgl_FE; } }
    public double[] Kgh_FE { get { return _Kgh_FE; } }
    public double[,] dAijkRelativeDisplacement { get { return _dAijkRelativeDisplacement; } }
    public double[,] dFijkRelativeDisplacement { get { return _dFijkRelativeDisplacement; } }
    public double w { get { return _w; } set { if (_w != value) { var temp = _w; _w = value; RaisePropertyChanged("w", temp, value); } } }
    public double[] dSAk_RelativeDisplacement { get { return _dSAk_RelativeDisplacement; } }
    public double[] dSFk_RelativeDisplacement { get { return _dSFk_RelativeDisplacement; } }
    public double TlcMid_Homogeneous { get { return _TlcMid_Homogeneous; } set { if (_TlcMid_Homogeneous != value) { var temp = _TlcMid_Homogeneous; _TlcMid_Homogeneous = value; RaisePropertyChanged("TlcMid_Homogeneous", temp, value); } } }
    public double TlcMid_Alternate { get { return _TlcMid_Alternate; } set { if (_TlcMid_Alternate != value) { var temp = _TlcMid_Alternate; _TlcMid_Alternate = value; RaisePropertyChanged("TlcMid_Alternate", temp, value); } } }
    public double TlcMid_NormalBallast { get { return _TlcMid_NormalBallast; } set { if (_TlcMid_NormalBallast != value) { var temp = _TlcMid_NormalBallast; _TlcMid_NormalBallast = value; RaisePropertyChanged("TlcMid_NormalBallast", temp, value); } } }
    public double TlcMid_HeavyBallast { get { return _TlcMid_HeavyBallast; } set { if (_TlcMid_HeavyBallast != value) { var temp = _TlcMid_HeavyBallast; _TlcMid_HeavyBallast = value; RaisePropertyChanged("TlcMid_HeavyBallast", temp, value); } } }
    public int[,] logPerm { get { return _logPerm; } }
    public double[,] logRelativeDisplacements { get { return _logRelativeDisplacements; } }
    /// <summary>
    /// logCounter is an ordinary notifying int, and nothing here ties its value to the 104 rows of
    /// the log arrays.
    /// </summary>
    public int logCounter { get { return _logCounter; } set { if (!_logCounter.Equals(value)) { var temp = _logCounter; _logCounter = value; RaisePropertyChanged("logCounter", temp, value); } } }
    #endregion

    #region "PropertyChanged"
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Copies the event into a local before the null check, so a handler removed between the check
    /// and the call cannot cause a null invocation. The generic type comes from the setter (int,
    /// string or double), and ExtendedPropertyChangedEventArgs carries the previous value alongside
    /// the new one.
    /// </summary>
    public void RaisePropertyChanged < PropertyType >(string property, PropertyType previousValue, PropertyType newValue)
    {
      var handler = PropertyChanged;
      if (handler != null)
        handler(this, new ExtendedPropertyChangedEventArgs < PropertyType >(property, previousValue, newValue));
    }
    #endregion

    #region "RuleBinder"
    /// <summary>
    /// The type is private, but GetService returns the instance as IRuleBinder, so outside code
    /// reaches the rules object only through that interface.
    /// </summary>
    private class RuleBinder : IRuleBinder
    {
      private object _rules;
      public object Rules { get { return _rules; } set { _rules = value; } }
    }
    /// <summary>
    /// Readonly and created with the object, so Rules and GetService never see a null holder.
    /// Setting Rules raises no PropertyChanged.
    /// </summary>
    private readonly RuleBinder _rules = new RuleBinder();
    public object Rules { get { return _rules.Rules; } set { _rules.Rules = value; } }
    /// <summary>
    /// Returns a predicate bound to the attached rules object for the public method named
    /// consequentName, or null when it cannot bind.
    /// </summary>
    private System.Predicate<HSRFatigueType> BindConsequent(string consequentName)
    {
      if (_rules.Rules != null)
      {
        // Type.GetMethod with a type array matches only a public method whose single parameter is
        // exactly HSRFatigueType.
        System.Reflection.MethodInfo method = _rules.Rules.GetType().GetMethod(consequentName, new Type[] { typeof(HSRFatigueType) });
        // Passing false to CreateDelegate makes it return null instead of throwing when the method
        // does not fit Predicate, for example when it does not return bool.
        if (method != null)
          return System.Delegate.CreateDelegate(typeof(System.Predicate<HSRFatigueType>), _rules.Rules, method, false) as System.Predicate<HSRFatigueType>;
      }
      return null;
    }
    /// <summary>
    /// Answers only IRuleBinder and returns null for any other type. A null serviceType throws
    /// NullReferenceException from the Equals call.
    /// </summary>
    public object GetService(System.Type serviceType)
    {
      if (serviceType.Equals(typeof(IRuleBinder)))
        return _rules;
      return null;
    }
    #endregion
  }

  /// <summary>
  /// Mirrors the class's public properties for COM and interface callers. The array members stay
  /// get-only here too.
  /// </summary>
  public interface IHSRFatigueType
  {
    int LoadCondition { get; set; }
    int LoadCase { get; set; }
    int IndexCurrentHotSpot { get; set; }
    int StressMethod { get; set; }
    string BulkCarrierType { get; set; }
    int IndexLoadCondition1 { get; set; }
    double[] sigma_mean_I { get; }
    double[] delta_sigma_W_I { get; }
    int CalculationPoint { get; set; }
    double[] sigma_res { get; }
    int IndexMaxRes { get; set; }
    string StiffenerLocation { get; set; }
    double SoftToe_toeHeight { get; set; }
    double Bracket_toeHeight { get; set; }
    int WeldType { get; set; }
    double[] KdF_FE { get; }
    double[] KdA_FE { get; }
    double[] Kgl_FE { get; }
    double[] Kgh_FE { get; }
    double[,] dAijkRelativeDisplacement { get; }
    double[,] dFijkRelativeDisplacement { get; }
    double w { get; set; }
    double[] dSAk_RelativeDisplacement { get; }
    double[] dSFk_RelativeDisplacement { get; }
    double TlcMid_Homogeneous { get; set; }
    double TlcMid_Alternate { get; set; }
    double TlcMid_NormalBallast { get; set; }
    double TlcMid_HeavyBallast { get; set; }
    int[,] logPerm { get; }
    double[,] logRelativeDisplacements { get; }
    int logCounter { get; set; }
  }
  public abstract class IHSRFatigueType_Constants
  {
  }
}
