/*
 * Wraps a type name as a CodeGenType, passing it unchanged to the base.
 */
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.Design
{
  public class CodeGenTypeCpp:GALDALOR.BRIX.Rules.CodeGen.CodeGenType
  {
      private string _typeName;
    public CodeGenTypeCpp(string typeName):base (typeName)
    {
        _typeName=typeName;
    }
  }
}
