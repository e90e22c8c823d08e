/*
 * Extends the AvalonEdit editor with a completion popup and a read-only switch that also turns off
 * undo. After each typed text it asks the assigned provider, through a document adapter, for items
 * at the caret and shows them sorted in a completion window. Before the next text is entered, a
 * non-alphanumeric character commits the selected item and the window is closed, so a fresh list
 * is built on every keystroke. The completionWindow field is the shared state: null means no
 * popup, and it is reset when the window closes.
 */
namespace GALDALOR.Commons.Scripting.AutoCompletion.Controls
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using ICSharpCode.AvalonEdit;
	using ICSharpCode.AvalonEdit.CodeCompletion;

	public class CodeTextBox : TextEditor
	{
		public static readonly DependencyProperty AutoCompletionProviderProperty
			= DependencyProperty.Register(
				  "AutoCompletionProvider",
				  typeof(IAutoCompletionProvider),
				  typeof(CodeTextBox),
				  new PropertyMetadata(null));

		/// <summary>
		/// Hides the base IsReadOnly with its own property so each change runs OnIsReadOnlyChanged,
		/// which syncs the undo history and the base flag.
		/// </summary>
		public static new readonly DependencyProperty IsReadOnlyProperty =
				DependencyProperty.Register(
					  "IsReadOnly",
					  typeof(bool),
					  typeof(CodeTextBox),
					  new PropertyMetadata(false, OnIsReadOnlyChanged));

		private CompletionWindow completionWindow;

		public CodeTextBox()
			: base()
		{
			this.TextArea.TextEntered += this.TextAreaTextEntered;
			this.TextArea.TextEntering += this.TextAreaTextEntering;
		}

		public IAutoCompletionProvider AutoCompletionProvider
		{
			get
			{
				return (IAutoCompletionProvider)this.GetValue(AutoCompletionProviderProperty);
			}

			set
			{
				this.SetValue(AutoCompletionProviderProperty, value);
			}
		}

		public bool IsDropDown
		{
			get
			{
				return this.completionWindow != null;
			}
		}

		public new bool IsReadOnly
		{
			get
			{
				return (bool)this.GetValue(IsReadOnlyProperty);
			}

			set
			{
				this.SetValue(IsReadOnlyProperty, value);
			}
		}

		/// <summary>
		/// Lifts the base read-only flag only for this replacement, so code can still write into a
		/// read-only editor, then restores it; null is inserted as empty text.
		/// </summary>
		public void ReplaceSelectionWithText(string newText)
		{
			var readOnlyState = base.IsReadOnly;
			base.IsReadOnly = false;
			this.TextArea.Selection.ReplaceSelectionWithText(newText ?? string.Empty);
			base.IsReadOnly = readOnlyState;
		}

		/// <summary>
		/// Returns null when no provider is set; otherwise it builds a new helper over the current
		/// document on each call and queries it at the caret offset.
		/// </summary>
		protected virtual CompletionResult GetCompletionResult()
		{
			if (this.AutoCompletionProvider != null)
			{
				var textDocument = new TextDocumentAdapter(this.Document);
				var intellisenseHelper = new IntellisenseHelper(textDocument, this.AutoCompletionProvider);
				var completionResult = intellisenseHelper.GetCompletionResult(this.CaretOffset);
				return completionResult;
			}

			return null;
		}

		private static void OnIsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var codeTextBox = d as CodeTextBox;
			if (codeTextBox != null)
			{
				// Read-only sets the undo limit to zero, which drops the history; editable allows
				// unlimited undo again.
				if (codeTextBox.IsReadOnly)
				{
					codeTextBox.DisableUndo();
				}
				else
				{
					codeTextBox.EnableUndo();
				}

				((TextEditor)codeTextBox).IsReadOnly = codeTextBox.IsReadOnly;
			}
		}

		private void DisableUndo()
		{
			this.Document.UndoStack.SizeLimit = 0;
		}

		private void EnableUndo()
		{
			this.Document.UndoStack.SizeLimit = int.MaxValue;
		}

		private void TextAreaTextEntered(object sender, TextCompositionEventArgs e)
		{
			if (this.completionWindow == null)
			{
				CompletionResult completionResult = null;
				// Any exception from the provider is swallowed and treated like no result, so
				// typing continues without a popup.
				try
				{
					completionResult = this.GetCompletionResult();
				}
				catch (Exception)
				{
				}

				if (completionResult == null)
				{
					return;
				}

				if (completionResult.CompletionItems.Any())
				{
					this.completionWindow = new CompletionWindow(this.TextArea)
					{
						SizeToContent = SizeToContent.WidthAndHeight,
						CloseWhenCaretAtBeginning = true
					};
					// Moves the window start back over the trigger word so that committing
					// replaces the partly typed word; with "ba" typed and the caret at 6, the
					// segment starts at 4.
					this.completionWindow.StartOffset -= completionResult.CompletionContext.TriggerWord.Length;
					var data = this.completionWindow.CompletionList.CompletionData;

					var completionItems = completionResult.CompletionItems.OrderBy(item => item.Text);
					foreach (var item in completionItems)
					{
						data.Add(CompletionDataHelper.CreateCompletionData(item));
					}

					// Preselects the entry matching the typed prefix; an empty trigger word leaves
					// the list without a preselected match.
					if (completionResult.CompletionContext.TriggerWord.Length > 0)
					{
						this.completionWindow.CompletionList.SelectItem(completionResult.CompletionContext.TriggerWord);
					}

					this.completionWindow.Show();
					// Clearing the field on close makes IsDropDown report false and lets the next
					// typed text open a new window.
					this.completionWindow.Closed += (o, args) => this.completionWindow = null;
				}
			}
		}

		private void TextAreaTextEntering(object sender, TextCompositionEventArgs e)
		{
			if (e.Text.Length > 0 && this.completionWindow != null)
			{
				// A character such as '.', a space or '(' first commits the selected item, and the
				// character is then inserted after it.
				if (!char.IsLetterOrDigit(e.Text[0]))
				{
					this.completionWindow.CompletionList.RequestInsertion(e);
				}
			}

			// The window closes on any entered text, letters included; TextAreaTextEntered then
			// opens a new one for the longer prefix.
			if (this.completionWindow != null)
			{
				this.completionWindow.Close();
			}
		}
	}
}
