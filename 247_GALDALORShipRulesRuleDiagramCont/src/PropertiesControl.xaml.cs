/*
 * A WPF properties panel for the rule table edited by the parent TableEditorControl. The
 * constructor fills the name, consequent and author boxes from the parent's table. On OK, the
 * consequent text is parsed and normalized, then stored with the name and author on the table. The
 * parent's title is updated, the property window closed and the table variables rebuilt. Clicking
 * the image opens a small modal window showing an example consequent signature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using GALDALOR.BRIX.Rules;

using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
	using Table = GALDALOR.BRIX.Rules.Design.Table;

	/// <summary>
	/// Interaction logic for PropertiesControl.xaml
	/// </summary>
	public partial class PropertiesControl : UserControl
	{
		#region fields
		NamedConsequent _consequent;
		/// <summary>
		/// Resolved through ParentCtrl on every access, so ParentCtrl must be set before any member
		/// touches Table.
		/// </summary>
		private Table Table { get { return ParentCtrl.Table; } }
		public TableEditorControl ParentCtrl { get; set; }
		#endregion fields

		#region properties
		/// <summary>
		/// Each read re-parses txtConsequent, replaces _consequent and may return null; the setter
		/// only writes the normalized text back when the value is not null.
		/// </summary>
		public NamedConsequent Consequent
		{
			get
			{
				var exprType = _GetCurrentExpressionSyntax();
				_consequent = NamedConsequent.CreateConsequent(txtConsequent.Text
					, exprType);
				if (_consequent != null)
				{
					_consequent.IsPublic = true;
				}
				return _consequent;
			}
			set
			{
				_consequent = value;
				if (_consequent != null)
				{
					txtConsequent.Text = _consequent.GetNormalizedConsequent(
						_GetCurrentExpressionSyntax());
				}
			}
		}

		/// <summary>
		/// Fixed to RuleExpression, so the getter, the setter and OK all parse and normalize with
		/// the same syntax.
		/// </summary>
		private ExpressionType _GetCurrentExpressionSyntax()
		{
			return ExpressionType.RuleExpression;
		}
		#endregion properties
		Registry _registry;
		public PropertiesControl(TableEditorControl parent)
		{
			// Assigned before the text boxes are filled, because those values come from
			// ParentCtrl._table.
			this.ParentCtrl = parent;
			InitializeComponent();
			txtName.Focus();
			txtName.Text = ParentCtrl._table.Name;
			txtConsequent.Text = ParentCtrl._table.ConsequentString;
			txtAuthor.Text = ParentCtrl._table.Author;
			_registry = Registry.GetInstance();
		}
		/// <summary>
		/// Builds a read-only text box that ignores the mouse, with its whole example signature
		/// selected.
		/// </summary>
		public object TextUser()
		{
			TextBox newTextBox = new TextBox();
			newTextBox.Text = "myConsequent(a:int, b:double, out c:string)";
			newTextBox.Margin = new Thickness(1);
			newTextBox.Focus();
			newTextBox.SelectionStart = 0;
			newTextBox.SelectionLength = newTextBox.Text.Length;
			newTextBox.IsReadOnly = true;
			newTextBox.IsHitTestVisible = false;
			return newTextBox;
		}

		/// <summary>
		/// Shows a fixed 380 by 58 tool window; ShowDialog blocks until the user closes it.
		/// </summary>
		public void Image_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			ParentCtrl.exampleWindow = new Window();
			ParentCtrl.exampleWindow.Height = 58;
			ParentCtrl.exampleWindow.Width = 380;
			ParentCtrl.exampleWindow.MaxHeight = 58;
			ParentCtrl.exampleWindow.MaxWidth = 380;
			ParentCtrl.exampleWindow.MinHeight = 58;
			ParentCtrl.exampleWindow.MinWidth = 380;
			ParentCtrl.exampleWindow.Left = 500;
			ParentCtrl.exampleWindow.Top = 350;
			ParentCtrl.exampleWindow.WindowStyle = System.Windows.WindowStyle.ToolWindow;
			ParentCtrl.exampleWindow.Content = TextUser();
			ParentCtrl.exampleWindow.ShowInTaskbar = false;
			ParentCtrl.exampleWindow.ShowDialog();
		}

		private void btnOk_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				List<Vardec> _vardec =new List<Vardec>();
				if (Table != null)
				{
					for (int i = 0; i < Table.Variables.Count(); i++)
						Table.ClearVariableDeclarations();					
				}
				_vardec.AddRange(Table.Variables.Values);

				// A null parse result becomes an empty-named consequent, so Table.NamedConsequent
				// is always assigned.
				NamedConsequent consequent = this.Consequent;
				if (consequent == null)
				{
					consequent = new NamedConsequent(string.Empty);
				}

				var exprType = _GetCurrentExpressionSyntax();

				this.txtConsequent.Text = consequent.GetNormalizedConsequent(exprType);
				Table.NamedConsequent = consequent;
			
				Table.Name = txtName.Text;
				Table.Author = txtAuthor.Text;
				// For a table named Fuel this gives "Table: Fuel ".
				ParentCtrl.txtProjectName.Text = "Table: " + Table.Name + " ";
				ParentCtrl.windowProperty.Close();
				// Runs after the table update so the variables are rebuilt from the new
				// consequent.
				ParentCtrl.ClearTableVariables();
				ParentCtrl.CreateTableVariables();
		}
			catch (ApplicationException ex)
			{
				var errorMsg = ex.Message.ToString();
				var errorCaption = "Error";
				var button = MessageBoxButton.OK;
				var icon = MessageBoxImage.Error;				
				MessageBox.Show(errorMsg, errorCaption, button, icon);

			}
			catch (NullReferenceException ex)
			{
				var errorMsg = ex.Message.ToString();
				var errorCaption = "NullReferenceException";
				var button = MessageBoxButton.OK;
				var icon = MessageBoxImage.Error;
				MessageBox.Show(errorMsg, errorCaption, button, icon);
			}
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			ParentCtrl.windowProperty.Close();
		}
	}
}
