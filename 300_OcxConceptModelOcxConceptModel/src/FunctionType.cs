using OcxConceptModel.OcxConceptModel.Enums;

namespace OcxConceptModel.OcxConceptModel
{
   public class FunctionType
   {
      /// <summary>
      /// The default is the Invalid enum value with an empty text, never null.
      /// </summary>
      public FunctionType()
      {
         EnumValue = FunctionTypeEnum.Invalid;
         Value     = string.Empty;
      }

      public FunctionType(FunctionTypeEnum enumValue, string value)
      {
         EnumValue = enumValue;
         Value     = value;
      }

      /// <summary>
      /// Defined as an enumeration
      /// </summary>
      public FunctionTypeEnum EnumValue { get; set; }

      /// <summary>
      /// value that represent Function from composites database
      /// </summary>
      public string Value { get; set; }
   }
}
