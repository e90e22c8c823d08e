// Stand-in for ActiproSoftware's SyntaxEditor IntelliPrompt (not served by a registry): completion
// lists and parameter info shown in popups under the editor, content providers that turn a small
// HTML subset into text, and image kinds; only the members callers use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt
{
    public interface IContentProvider
    {
        object GetContent();
    }

    /// <summary>Content that marks one parameter of a signature.</summary>
    public interface IParameterizedContentProvider : IContentProvider
    {
        int? ParameterIndex { get; set; }
    }

    public interface IImageSourceProvider
    {
        System.Windows.Media.ImageSource GetImageSource();
    }

    /// <summary>Opens parameter info for the call at the caret of a view.</summary>
    public interface IParameterInfoProvider
    {
        bool RequestSession(IEditorView view);
    }

    public enum CommonImageKind
    {
        Class,
        EnumItemPublic,
        Keyword,
        Method,
        Property,
        Variable
    }
}

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;

    public class CommonImageSourceProvider : IImageSourceProvider
    {
        public CommonImageSourceProvider(CommonImageKind kind)
        {
            Kind = kind;
        }

        public CommonImageKind Kind { get; private set; }

        /// <summary>No images are drawn here.</summary>
        public System.Windows.Media.ImageSource GetImageSource()
        {
            // Always null in this stub, so items show no icon, whereas SyntaxEditor's
            // CommonImageSourceProvider returns the image for the kind.
            return null;
        }
    }

    /// <summary>Content from HTML: the tags are dropped, line breaks kept and entities decoded.</summary>
    public class HtmlContentProvider : IContentProvider
    {
        private readonly string html;

        public HtmlContentProvider(string html)
        {
            this.html = html ?? string.Empty;
        }

        public static string Escape(string text)
        {
            return WebUtility.HtmlEncode(text);
        }

        /// <summary>
        /// SyntaxEditor's HtmlContentProvider renders its HTML subset with formatting such as bold
        /// and italics; this stub loses all formatting and shows plain wrapped text.
        /// </summary>
        public object GetContent()
        {
            string text = Regex.Replace(html, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", string.Empty);
            return new TextBlock { Text = WebUtility.HtmlDecode(text).Trim(), TextWrapping = TextWrapping.Wrap, MaxWidth = 500 };
        }
    }

    public class CompletionItem
    {
        public CompletionItem(string text, IImageSourceProvider imageSourceProvider, IContentProvider descriptionProvider)
        {
            Text = text;
            ImageSourceProvider = imageSourceProvider;
            DescriptionProvider = descriptionProvider;
        }

        public string Text { get; private set; }

        public IImageSourceProvider ImageSourceProvider { get; private set; }

        public IContentProvider DescriptionProvider { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }

    public class CompletionItemCollection : List<CompletionItem>
    {
        /// <summary>Groups additions; the list is shown only when the session opens, so it just marks the scope.</summary>
        public IDisposable CreateBatch()
        {
            return new Batch();
        }

        private class Batch : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }

    /// <summary>A popup under the editor, listed among its open sessions while shown.</summary>
    public abstract class IntelliPromptSessionBase
    {
        protected readonly Popup Popup = new Popup { Placement = PlacementMode.Bottom, StaysOpen = false };

        public event EventHandler Closed;

        public IEditorView View { get; private set; }

        public bool IsOpen { get; private set; }

        protected void Show(IEditorView view, UIElement content)
        {
            if (IsOpen && View != view)
                Close(true);
            View = view;
            Popup.Child = new Border { Child = content, BorderThickness = new Thickness(1), BorderBrush = SystemColors.ActiveBorderBrush, Background = SystemColors.InfoBrush };
            Popup.PlacementTarget = view.SyntaxEditor;
            Popup.IsOpen = true;
            if (!IsOpen)
                view.SyntaxEditor.IntelliPrompt.Sessions.Add(this);
            IsOpen = true;
        }

        public void Close(bool cancelled)
        {
            if (!IsOpen)
                return;
            IsOpen = false;
            Popup.IsOpen = false;
            View.SyntaxEditor.IntelliPrompt.Sessions.Remove(this);
            if (Closed != null)
                Closed(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A completion list: Enter, Tab or a double-click (or a commit character) puts the selected
    /// item in place of the word before the caret; Escape cancels.
    /// </summary>
    public class CompletionSession : IntelliPromptSessionBase
    {
        private readonly ListBox list = new ListBox { MaxHeight = 200, MinWidth = 150 };

        public CompletionSession()
        {
            Items = new CompletionItemCollection();
            CommitCharacters = new List<char>();
            AllowedCharacters = new List<char>();
            CanCommitWithoutPopup = true;
            list.MouseDoubleClick += (s, e) => Commit();
        }

        public event EventHandler Committed;

        public CompletionItemCollection Items { get; private set; }

        public IList<char> CommitCharacters { get; private set; }

        public IList<char> AllowedCharacters { get; private set; }

        public bool CanCommitWithoutPopup { get; set; }

        public void SortItems()
        {
            Items.Sort((a, b) => string.Compare(a.Text, b.Text, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Nothing is filtered or matched as the user types in this stub: the list keeps all items,
        /// and only Up, Down, Escape, Enter and Tab are handled, whereas SyntaxEditor selects the
        /// best match as text is typed.
        /// </summary>
        public void Open(IEditorView view)
        {
            bool wasOpen = IsOpen;
            list.ItemsSource = null;
            list.ItemsSource = Items.ToList();
            list.SelectedIndex = Items.Count > 0 ? 0 : -1;
            Show(view, list);
            if (!wasOpen)
                view.SyntaxEditor.PreviewKeyDown += OnEditorPreviewKeyDown;
        }

        public void Cancel()
        {
            Close(true);
        }

        /// <summary>Puts the selected item in place of the word typed before the caret.</summary>
        public void Commit()
        {
            var item = list.SelectedItem as CompletionItem;
            if (!IsOpen || item == null)
                return;
            var reader = View.GetReader();
            int length = 0;
            if (reader.ReadTokenReverse() != null && reader.TokenText.All(c => char.IsLetterOrDigit(c) || AllowedCharacters.Contains(c))
                && reader.Offset + reader.TokenText.Length == View.CaretOffset)
                length = reader.TokenText.Length;
            IEditorView view = View;
            Close(false);
            view.ReplaceBeforeCaret(length, item.Text);
            if (Committed != null)
                Committed(this, EventArgs.Empty);
        }

        private void OnEditorPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!IsOpen)
            {
                ((UIElement)sender).PreviewKeyDown -= OnEditorPreviewKeyDown;
                return;
            }
            // Only Enter and Tab can commit, and only when '\n' or '\t' is in CommitCharacters;
            // other commit characters never commit here, unlike SyntaxEditor, where typing one
            // such as '(' commits the selection.
            char key = e.Key == Key.Enter ? '\n' : e.Key == Key.Tab ? '\t' : '\0';
            if (e.Key == Key.Escape)
            {
                Cancel();
                e.Handled = true;
            }
            else if (e.Key == Key.Down || e.Key == Key.Up)
            {
                list.SelectedIndex = Math.Max(0, Math.Min(list.Items.Count - 1, list.SelectedIndex + (e.Key == Key.Down ? 1 : -1)));
                e.Handled = true;
            }
            else if (key != '\0' && CommitCharacters.Contains(key))
            {
                Commit();
                e.Handled = true;
            }
        }
    }

    public class SignatureItem
    {
        public SignatureItem(IContentProvider contentProvider)
        {
            ContentProvider = contentProvider;
        }

        public IContentProvider ContentProvider { get; private set; }
    }

    /// <summary>Parameter info: shows the content of its first signature under the editor.</summary>
    public class ParameterInfoSession : IntelliPromptSessionBase
    {
        public ParameterInfoSession()
        {
            Items = new List<SignatureItem>();
        }

        public IList<SignatureItem> Items { get; private set; }

        public void Open(IEditorView view)
        {
            SignatureItem item = Items.FirstOrDefault();
            var content = item == null ? null : item.ContentProvider.GetContent();
            // Only the first signature is ever shown and ParameterIndex is never read; there is no
            // stepping through signatures with Up and Down as in SyntaxEditor.
            Show(view, content as UIElement ?? new TextBlock { Text = content == null ? string.Empty : content.ToString() });
        }
    }
}
