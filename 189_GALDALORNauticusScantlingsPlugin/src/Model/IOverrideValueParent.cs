using System;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Model
{
   /// <summary> 
   /// Interface for OverrideValue parents that are not the DecoratorData to any notifying value.
   /// </summary> 
   /// <typeparam name="T"> set to the type of OverrideValue enumeration </typeparam>
   public interface IOverrideValueParent<T> where T : Enum
   {
      /// <summary> 
      /// Gets the user value by property type
      /// </summary> 
      /// <param name="propertyType"> Type of the property. </param>
      /// <returns> </returns>
      string GetUserValue(T propertyType);

      /// <summary> 
      /// Sets the user value by property type
      /// </summary> 
      /// <param name="propertyType"> Type of the property </param>
      /// <param name="value"> The value. </param>
      void SetUserValue(T propertyType, string value);
   }
}
