/*
 * Base for a type as the code generator sees it; it holds only the type name, which the
 * parameterless constructor leaves empty.
 */
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.CodeGen
{
	public abstract class CodeGenType
  {
    protected CodeGenType()
    {
      _typeName = "";
    }

    protected CodeGenType(string typeName)
    {
      _typeName = typeName;
    }

    string _typeName;
    public string TypeName
    {
      get { return _typeName; }
    }
  }
}
