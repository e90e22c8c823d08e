/*
 * Design-time support for the table style: a component designer whose property filtering adds
 * nothing of its own and defers to the base, and a collection editor whose new items are always
 * FunDataGridTableStyle instances.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace GALDALOR.BRIX.Win.Toolbox
{
	public class FunDataGridTableStyleDesigner :  ComponentDesigner
	{
		bool mInPostFilterProp = false;

		public FunDataGridTableStyleDesigner()
		{
		}

		protected override void PostFilterProperties(IDictionary properties)
		{
			// The flag blocks reentrant calls; finally always runs the base filter and then clears
			// the flag.
			if(!mInPostFilterProp)
			{
				mInPostFilterProp = true;
				try
				{
					//no custom props yet here
				}
				catch(Exception e)
				{
					MessageBox.Show("Exception caught in FunDataGridTableStyleDesigner: " + e.ToString());
				}
				finally
				{
					base.PostFilterProperties(properties);
					mInPostFilterProp = false;
				}
			}
		}
	}

	public class FunDataGridTableStylesCollectionEditor : CollectionEditor
	{
		public FunDataGridTableStylesCollectionEditor(Type type) : base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] {typeof(FunDataGridTableStyle)};
		}
	}


}
