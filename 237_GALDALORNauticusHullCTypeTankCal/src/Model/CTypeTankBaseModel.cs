/*
 * Holds CTypeTankData as a node in a composite concept tree and ties its enablement to a shared
 * debug flag.
 */
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Model
{
   public class CTypeTankBaseModel : CompositeConcept
   {
      private CTypeTankData _cTypeTankData;

      #region Properties

      public CTypeTankData CTypeTankData { 
         get
         {
            return _cTypeTankData;
         }
         set
         {
            _cTypeTankData = value;
         }
      }

      #endregion

      /// <summary>
      /// Implicitly calls the parameterless base constructor, so no parent or name is set.
      /// </summary>
      public CTypeTankBaseModel(CTypeTankData CTypeTankData)
      {
         _cTypeTankData = CTypeTankData;
      }

      /// <summary>
      /// Tank data stays null until the property is assigned.
      /// </summary>
      public CTypeTankBaseModel(CompositeConcept parent, string name) : base(parent, name)
      {
      }

      /// <summary>
      /// Overridable; the base result simply follows the shared debug switch.
      /// </summary>
      public virtual bool IsEnabled()
      {
         return GenericDataBaseModel.DebugAllTreeEntriesOn;
      }
   }
}
