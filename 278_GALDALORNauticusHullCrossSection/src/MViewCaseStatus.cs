/*
 * Pairs an object value with an integer index; both start unset.
 */
namespace GALDALOR.Nauticus.Hull.CrossSection {
  public class MViewCaseStatus {
    public object Value;
    public int Index;

    public MViewCaseStatus() { }
    }
}
