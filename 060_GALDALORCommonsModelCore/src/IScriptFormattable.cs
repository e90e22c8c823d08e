/*
 * Declares a one-method contract through which implementers supply a string form of themselves.
 */
namespace GALDALOR.Commons.ModelCore
{
	public interface IScriptFormattable
	{
		string FormatRValue();
	}
}
