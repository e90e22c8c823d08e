/*
 * Builds a signature from the script id, whether the value can be set, and its type; StyleDisplay
 * properties with a parent also add the style type for the parent's type.
 */
using System;
using DynamicGeometry;
using System.Windows.Controls;
using System.Windows;
using GuiLabs.Undo;
using System.Linq.Expressions;
using GALDALOR.Nauticus.Hull.CrossSection;
using System.Windows.Markup;


namespace GALDALOR.Nauticus.HullGeometry
{
	public class StiffenerOrientationPropertyValueProvider : PropertyValue
	{
		public override string GetSignature()
		{
			string sig = ScriptId + CanSetValue.ToString() + Type.ToString();
			if ( ScriptId == "StyleDisplay" && Parent != null )
			{
				sig+=StyleManager.GetStyleType( Parent.GetType() );
			}
			return sig;

		}
	}
}
