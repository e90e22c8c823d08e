/*
 * Keeps a bindable Text property and the text of the attached CodeTextBox in step in both
 * directions. Editor changes are copied into Text, and a new Text value from a binding replaces
 * the whole document while keeping the caret from moving forward.
 */
namespace GALDALOR.Commons.Scripting.AutoCompletion.Controls
{
	using System;
	using System.Windows;
	using System.Windows.Interactivity;
	using ICSharpCode.AvalonEdit;

	public sealed class TextChangedBehavior : Behavior<CodeTextBox>
	{
		/// <summary>
		/// Binds two-way by default, so edits flow back to the bound source without the binding
		/// setting a mode.
		/// </summary>
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextChangedBehavior), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPropertyChanged));

		public string Text
		{
			get
			{
				return (string)GetValue(TextProperty);
			}
			set
			{
				SetValue(TextProperty, value);
			}
		}

		protected override void OnAttached()
		{
			base.OnAttached();

			if (this.AssociatedObject != null)
			{
				// Removing before adding keeps a repeated attach from subscribing the handler
				// twice.
				this.AssociatedObject.TextChanged -= this.AssociatedObjectOnTextChanged;
				this.AssociatedObject.TextChanged += this.AssociatedObjectOnTextChanged;
			}
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();

			if (this.AssociatedObject != null)
			{
				this.AssociatedObject.TextChanged -= this.AssociatedObjectOnTextChanged;
			}
		}

		private static void OnPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			var textChangedBehavior = dependencyObject as TextChangedBehavior;
			if (textChangedBehavior != null)
			{
				TextEditor textEditor = textChangedBehavior.AssociatedObject;

				if (textEditor.Document != null)
				{
					var caretOffset = textEditor.CaretOffset;
					// Null becomes empty text; setting the document raises TextChanged, which
					// writes the same string back to Text.
					textEditor.Document.Text = args.NewValue == null ? string.Empty : args.NewValue.ToString();
					// The caret is moved back only when the reload left it past its earlier
					// offset.
					if (textEditor.CaretOffset > caretOffset)
					{
						textEditor.CaretOffset = caretOffset;
					}
				}
			}
		}

		private void AssociatedObjectOnTextChanged(object sender, EventArgs eventArgs)
		{
			var associatedEditor = sender as TextEditor;

			if (associatedEditor != null && associatedEditor.Document != null)
			{
				this.Text = associatedEditor.Document.Text;
			}
		}
	}
}
