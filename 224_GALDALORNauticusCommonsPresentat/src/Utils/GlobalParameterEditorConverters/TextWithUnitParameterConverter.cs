/*
 * Behaves exactly like TextParameterConverter but under its own type name.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
	public class TextWithUnitParameterConverter: TextParameterConverter
	{
	}
}
