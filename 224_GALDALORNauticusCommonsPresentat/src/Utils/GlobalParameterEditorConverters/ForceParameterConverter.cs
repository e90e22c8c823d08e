namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
	using System.Windows;

	using QuantityTypes;

	public class ForceParameterConverter : QuantityParameterConverter<Force>
	{
		static ForceParameterConverter()
		{
			// Override default unit property metadata with Force specific Force unit
			InternalUnitProperty.OverrideMetadata(typeof(ForceParameterConverter), new PropertyMetadata(Force.Newton));

			// Override real decimal places for forces
			RealDecimalPlacesProperty.OverrideMetadata(typeof(ForceParameterConverter), new PropertyMetadata((uint)2));

            // Override value kind for all forces to be real                       
            ValueKindProperty.OverrideMetadata(typeof(ForceParameterConverter), new PropertyMetadata(ValueKind.Real));
		}
	}
}
