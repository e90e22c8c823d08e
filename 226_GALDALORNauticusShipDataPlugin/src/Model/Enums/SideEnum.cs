/*
 * Three side choices, Port, SB and Centre, numbered 0 to 2 in declaration order.
 */
namespace GALDALOR.Nauticus.ShipData.Plugin.Model.Enums
{
  public enum SideEnum
  {
    Port,
    SB,
    Centre
  }
}
