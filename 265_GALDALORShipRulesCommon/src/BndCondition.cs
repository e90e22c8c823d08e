/*
 * Reduces a set of boundary conditions to six fixed slots in the order Dx, Dy, Dz, Rx, Ry, Rz,
 * each holding a condition code and a spring stiffness. The constructor fills the slots from the
 * input and leaves an empty code and zero stiffness for any degree of freedom not given.
 * Comparisons render both objects as parenthesised, comma-separated strings and compare the text,
 * so stiffness equality depends on the requested rounding.
 */
using System;
using System.Collections.Generic;
using GRAPI;
using GALDALOR.ShipRules.Common;


namespace GALDALOR.ShipRules.Common
{
   public class BndCondition
   {
      private List<string> _bcs;
      private List<double> _sps;

      // collect constraint information
      public BndCondition(GRAPI.BoundaryConditionsType bc)
      {
         // initialize
         _bcs = new List<string>();
         _sps = new List<double>();
         // Presetting all six slots lets the switch below assign by index; without it, _bcs[index]
         // would be out of range.
         for (int i = 0; i < 6; i++)
         {
            _bcs.Add("");
            _sps.Add(0);
         }

         if (bc != null)
         {
            if (bc.BoundaryCondition != null && bc.BoundaryCondition.Exists && bc.BoundaryCondition.Count > 0)
            {
               for (int i = 0; i < bc.BoundaryCondition.Count; i++)
               {
                  int index = -1;
                  GRAPI.BoundaryConditionType constraint = bc.BoundaryCondition.At(i);
                  // An unrecognised DOF name leaves index at -1 and the entry is ignored; a
                  // repeated DOF overwrites the earlier one.
                  switch (constraint.DOF.Value)
                  {
                     case "Dx":
                        index = 0;
                        break;
                     case "Dy":
                        index = 1;
                        break;
                     case "Dz":
                        index = 2;
                        break;
                     case "Rx":
                        index = 3;
                        break;
                     case "Ry":
                        index = 4;
                        break;
                     case "Rz":
                        index = 5;
                        break;
                     default:
                        break;
                  }
                  if (index >= 0)
                  {
                     _bcs[index] = constraint.BC.Value;
                     // If stiffness is absent, the slot keeps its previous value, which is zero
                     // unless an earlier entry for the same DOF set it.
                     if (constraint.SpringStiffness != null && constraint.SpringStiffness.Exists())
                     {
                        _sps[index] = constraint.SpringStiffness.Value;
                     }
                  }
               }
            }
         }
      }


      // get constraint info
      public string GetBCString()
      {
         string ret = "(";
         for(int i = 0; i < _bcs.Count; i++)
         {
            if (i > 0) ret += ",";
            // For example, only Dx set to "F" gives "(F,,,,,)".
            ret = ret + _bcs[i];
         }
         ret += ")";
         return ret;
      }

      public string GetSSString(int decimals)
      {
         string ret = "(";
         for (int i = 0; i < _sps.Count; i++)
         {
            if (i > 0) ret +=",";
            // With decimals 0, 1234.5 becomes 1235, so stiffnesses differing below that precision
            // compare equal.
            double sp = Math.Round(_sps[i], decimals, MidpointRounding.AwayFromZero);
            ret = ret + sp.ToString();
         }
         ret += ")";
         return ret;
      }


      // check if constraint info is the same
      public bool IsEqualBC(BndCondition bc)
      {
         if (bc == null) return false;
         string bt1 = this.GetBCString();
         string bt2 = bc.GetBCString();
         return bt1 == bt2;
      }

      public bool IsEqualSS(BndCondition bc, int decimals)
      {
         if (bc == null) return false;
         string st1 = this.GetSSString(decimals);
         string st2 = bc.GetSSString(decimals);
         return st1 == st2;
      }

   }
}
