/*
 * Supplies the list of column-style types that the designer's collection editor offers to add. It
 * probes for two external column-style types by name. If both are found, it offers one full list.
 * Otherwise it joins whichever partial lists apply. FunUserControlColumn is added at the end in
 * every case.
 */
using System;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Customize the column collection to allow the column types to render when editing
	/// </summary>
	public class FunColumnStylesCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		/// <summary>
		/// The type is the collection being edited, and it is passed on unchanged.
		/// </summary>
		public FunColumnStylesCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()	 
		{ 
			// Each group starts empty, so a group that is not found adds nothing when the lists
			// are joined.
			Type[] ColumnStyles  = new Type[0]; 
			Type[] DataGridTextBoxColumnStyles = new Type[0]; 
			Type[] FunColumnStyles  = new Type[0]; 

			// Determine if  structures are available. 
			bool hasAssettaCS  = (System.Type.GetType("Assetta.ColumnStyles.ComboBoxColumn") != null); 
			// Type.GetType with a name that is not assembly-qualified searches only the calling
			// assembly and mscorlib.
			bool hasAssettaTBCSS = (System.Type.GetType("Assetta.ColumnStyles.BooleanColumn") != null); 

			Type[] CombinedColumnStyles;

			// Build lists of available controls. 
			if( hasAssettaCS && hasAssettaTBCSS ) 
			{ 
				// All Controls are available. 
				Type[] TempColumnStyles = {System.Type.GetType("Assetta.ColumnStyles.LabelColumn"), System.Type.GetType("Assetta.ColumnStyles.LinkLabelColumn"), System.Type.GetType("Assetta.ColumnStyles.TextBoxColumn"), System.Type.GetType("Assetta.ColumnStyles.BooleanColumn"), System.Type.GetType("Assetta.ColumnStyles.DateTimePickerColumn"), System.Type.GetType("Assetta.ColumnStyles.ImageColumn"), System.Type.GetType("Assetta.ColumnStyles.PasswordColumn"), System.Type.GetType("Assetta.ColumnStyles.ComboBoxColumn"), System.Type.GetType("Assetta.ColumnStyles.FormattedTextBoxColumn"), System.Type.GetType("Assetta.ColumnStyles.DomainUpDownColumn"), System.Type.GetType("Assetta.ColumnStyles.NumericUpDownColumn")}; 
				// With both probes resolved, all eleven named types are offered in this order.
				ColumnStyles =TempColumnStyles; 
				CombinedColumnStyles = ColumnStyles;
			} 
			else
			{
				// Define the columns that are common to the toolkit assemblies, which are only avaialble to the control if the user has downloaded them. 
				// Check ab sembly for Column Styles. 
				if ( hasAssettaCS ) 
				{ 
					// These five types are used only when the first probe resolved.
					Type[] TempDataGridTextBoxColumnStyles = { System.Type.GetType("Assetta.ColumnStyles.LinkLabelColumn"), System.Type.GetType("Assetta.ColumnStyles.DateTimePickerColumn"), System.Type.GetType("Assetta.ColumnStyles.ImageColumn"), System.Type.GetType("Assetta.ColumnStyles.ComboBoxColumn"), System.Type.GetType("Assetta.ColumnStyles.FormattedTextBoxColumn") }; 
					DataGridTextBoxColumnStyles = TempDataGridTextBoxColumnStyles; 
				} 
  
				// Check assembly for Custom Column Styles. 
				if ( hasAssettaTBCSS ) 
				{ 
					// These six types are used only when the second probe resolved.
					Type[] tempFunColumnStyles = {System.Type.GetType("Assetta.ColumnStyles.LabelColumn"), System.Type.GetType("Assetta.ColumnStyles.TextBoxColumn"), System.Type.GetType("Assetta.ColumnStyles.BooleanColumn"),  System.Type.GetType("Assetta.ColumnStyles.PasswordColumn"), System.Type.GetType("Assetta.ColumnStyles.DomainUpDownColumn"), System.Type.GetType("Assetta.ColumnStyles.NumericUpDownColumn") }; 
					FunColumnStyles = tempFunColumnStyles; 
				} 

				// Combine the lists. 
				int curIndex; 
				int nextCombineIndex; 
				// For example, if only the first probe resolved, the sizes are 5 + 0, giving 5
				// slots. The first list is copied from index 0 and the second starts right after
				// it. If neither resolved, the array is empty.
				curIndex = DataGridTextBoxColumnStyles.Length + FunColumnStyles.Length; 
				CombinedColumnStyles = new Type[curIndex]; 

				nextCombineIndex = 0; 
				Array.Copy(DataGridTextBoxColumnStyles,0,CombinedColumnStyles,nextCombineIndex, DataGridTextBoxColumnStyles.Length); 
				nextCombineIndex = nextCombineIndex + DataGridTextBoxColumnStyles.Length; 
				Array.Copy(FunColumnStyles,0,CombinedColumnStyles,nextCombineIndex,FunColumnStyles.Length); 
				nextCombineIndex = nextCombineIndex + FunColumnStyles.Length; 
			}

			// The toolbox's own user-control column is always offered, after any external types.
			Type[] tempDataGridTextBoxColumnStyles = {typeof(FunUserControlColumn)};
			DataGridTextBoxColumnStyles = tempDataGridTextBoxColumnStyles;

			ArrayList controls = new ArrayList();
			controls.AddRange(CombinedColumnStyles);
			controls.AddRange(DataGridTextBoxColumnStyles);
			// Passing typeof(Type) makes ToArray return a real Type[], which the cast needs.
			return (Type[])controls.ToArray (typeof(Type)); 
		} 



    
	}
}
