/*
 * Integer-backed enumeration with an undefined zero default and two test values.
 */
using Weldetec.TaskExecution;

namespace GALDALOR.ShipRules.Common
{
   public enum EnumTesting:int
   {
      Undefined = 0,
      Test1 = 1,
      Test2 = 2
   }

}
