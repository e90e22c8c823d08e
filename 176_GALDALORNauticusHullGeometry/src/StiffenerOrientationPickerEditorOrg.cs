/*
 * List editor that offers figure styles as sample glyphs in a list box at most 300 pixels high.
 * FillList takes the current style, or that of the first provider in a composite, and collects the
 * styles compatible with it. Each glyph is wrapped in a Grid whose Tag holds the style, and
 * Validate and UpdateEditor read that Tag back.
 */
using System.Collections.Generic;
using System.Linq;
using GuiLabs.Undo;
using DynamicGeometry;
using System.Windows.Controls;
using System.Windows;

namespace GALDALOR.Nauticus.HullGeometry
{
	public class StiffenerOrientationPickerEditorOrg : SelectorValueEditor, IValueEditor
	{
		public override void FillList()
		{
			IFigureStyle sample = Value.GetValue<IFigureStyle>();
			if (sample == null && Value is CompositeValueProvider)
			{
				sample = (Value as CompositeValueProvider).InnerList[0].GetValue<IFigureStyle>();
			}

			if (sample == null)
			{
				base.FillList();
				return;
			}

			IEnumerable<IFigureStyle> styles = sample.GetCompatibleStyles();
			IFigure valueOwner = Value.Parent as IFigure;
			if (valueOwner != null && sample != null)
			{
				// When the value belongs to a figure, the style manager's supported styles for
				// that figure replace the compatible ones.
				styles = sample.StyleManager.GetSupportedStyles(valueOwner);
			}
			
			Items = styles.Select(s => GetGlyph(s)).ToList();
			base.FillList();

		}

		protected override Selector CreateSelector()
		{
			ListBox lb = new ListBox();
			lb.MaxHeight = 300;
			return lb;
		}

		private FrameworkElement GetGlyph(IFigureStyle s)
		{
			FrameworkElement glyph = s.GetSampleGlyph();
			glyph.Margin = new Thickness(10);
			return new Grid() { Children = { glyph }, Tag = s };
		}

		protected override ValidationResult Validate(object value)
		{
			IFigureStyle style = ((value as FrameworkElement).Tag as IFigureStyle);
			ValidationResult res = new ValidationResult();
			if (style != null)
			{
				res.IsValid = true;
				res.Value = style;
			}
			return res;

		}

		public override void UpdateEditor()
		{
			object value = GetValue();
			if (value == null || Items == null)
				return;
			foreach (object ob in Items)
			{
				// Items are matched by reference between their Tag and the current value.
				if ((ob as FrameworkElement).Tag == value)
				{
					guard = true;
					Selector.SelectedItem = ob;
					guard = false;
				}
			}
			return;
		}

	}
}
