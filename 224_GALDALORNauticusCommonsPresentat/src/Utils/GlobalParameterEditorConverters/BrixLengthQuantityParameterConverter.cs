namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
	using GALDALOR.Brix.Units;

	using QuantityTypes;

	/// <summary>
	/// Converter for Brix Length type to be used for data binding with a value converter.
	/// </summary>
	public class BrixLengthQuantityParameterConverter : BrixQuantityParameterConverter<GALDALOR.Brix.Units.Length, global::QuantityTypes.Length>
	{
		
	}
}
