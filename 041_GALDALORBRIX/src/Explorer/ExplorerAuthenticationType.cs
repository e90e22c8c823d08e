namespace GALDALOR.BRIX.Explorer
{
 /// <summary>
 /// Authentication types used by the explorer.
 /// </summary>
 public enum ExplorerAuthenticationType : int
 {
  /// <summary>
  /// None is 0, which is the default value of this enum.
  /// </summary>
  None,
  UserNamePassword,
  Integrated,
 }
}
