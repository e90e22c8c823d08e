namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   ///  This data type contains attributes for each physical quantity
   /// </summary>
   public class Quantity
   {
      /// <summary>
      /// 'NumericValue' contains the numerical value of the property
      /// </summary>
      public double NumericValue { get; set; }

      /// <summary>
      /// 'Unit' defines the applied unit for the numerical value.
      /// </summary>
      public string Unit { get; set; }
   }
}
