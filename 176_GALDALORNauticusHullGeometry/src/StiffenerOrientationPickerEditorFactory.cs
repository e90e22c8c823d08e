/*
 * Offers the orientation picker only for properties of type StiffenerOrientationType that the base
 * factory also accepts.
 */
using System;
using GuiLabs.Undo;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry
{
	public class StiffenerOrientationPickerEditorFactory : BaseValueEditorFactory<StiffenerOrientationPickerEditor>
	{
		public override bool SupportsValue(IValueProvider value)
		{
			return value.Type == typeof(StiffenerOrientationType) && base.SupportsValue(value);
		}
	}
}
