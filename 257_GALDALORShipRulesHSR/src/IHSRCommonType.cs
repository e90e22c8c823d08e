/*
 * A contract for four settable double properties, with no behaviour.
 */
namespace GALDALOR.ShipRules.HSR
{
  public interface IHSRCommonType
  {
    #region "Properties"
    double g { get; set; }
    double pi { get; set; }
    double rho_seawater { get; set; }
    double C { get; set; }
    #endregion
  }
}
