// Stand-in for ActiproSoftware's SyntaxEditor text model (not served by a registry): the editor
// document, its language and its services, a reader that walks the text backwards by character and
// token, and the JavaScript syntax tree nodes that script help is built from; only the members callers use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ActiproSoftware.Text
{
    /// <summary>Why a text change was made.</summary>
    public enum TextChangeTypes
    {
        Typing,
        TrimTrailingWhitespace,
        Custom
    }

    /// <summary>A language: the services registered on it serve every document that uses it.</summary>
    public interface ISyntaxLanguage
    {
        void RegisterService<T>(T service);

        T GetService<T>() where T : class;

        /// <summary>All registered services that are of type T, whatever key they were registered under.</summary>
        IEnumerable<T> GetServices<T>();
    }

    /// <summary>The text of an editor with its language.</summary>
    public interface IEditorDocument
    {
        ISyntaxLanguage Language { get; }

        bool IsReadOnly { get; set; }

        string FileName { get; set; }

        string Text { get; }

        void SetText(string text);

        void AppendText(TextChangeTypes type, string text);

        void LoadFile(Stream stream, Encoding encoding);
    }

    /// <summary>A token of the text.</summary>
    public interface IToken
    {
        int StartOffset { get; }

        int Length { get; }
    }

    /// <summary>Reads the text backwards from an offset.</summary>
    public interface ITextSnapshotReader
    {
        int Offset { get; }

        /// <summary>The text of the token read last.</summary>
        string TokenText { get; }

        /// <summary>The character before the offset (and moves before it), or '\0' at the start.</summary>
        char ReadCharacterReverse();

        /// <summary>
        /// The token before the offset (and moves before it): a run of letters, digits and
        /// underscores, or one other character; white space before the offset is skipped. Null at the start.
        /// </summary>
        IToken ReadTokenReverse();
    }
}

namespace ActiproSoftware.Text.Implementation
{
    using ActiproSoftware.Text;

    public class SyntaxLanguage : ISyntaxLanguage
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void RegisterService<T>(T service)
        {
            services[typeof(T)] = service;
        }

        public T GetService<T>() where T : class
        {
            object service;
            return services.TryGetValue(typeof(T), out service) ? (T)service : null;
        }

        public IEnumerable<T> GetServices<T>()
        {
            return services.Values.OfType<T>().ToList();
        }
    }

    /// <summary>The text of an editor; each change is reported with what was typed.</summary>
    public class EditorDocument : IEditorDocument
    {
        private string text = string.Empty;

        public EditorDocument()
        {
            Language = new SyntaxLanguage();
        }

        /// <summary>Raised after a change, with the typed text (null for a change not typed by the user).</summary>
        public event EventHandler<TextChangedArgs> TextChanged;

        public ISyntaxLanguage Language { get; private set; }

        public bool IsReadOnly { get; set; }

        public string FileName { get; set; }

        public string Text
        {
            get { return text; }
            set { Change(value ?? string.Empty, null); }
        }

        public void SetText(string value)
        {
            Text = value;
        }

        public void AppendText(TextChangeTypes type, string value)
        {
            Change(text + value, type == TextChangeTypes.Typing ? value : null);
        }

        public void LoadFile(Stream stream, Encoding encoding)
        {
            using (var reader = new StreamReader(stream, encoding))
                Text = reader.ReadToEnd();
        }

        /// <summary>Sets the text as the user typed it in the editor.</summary>
        internal void Change(string value, string typedText)
        {
            text = value;
            if (TextChanged != null)
                TextChanged(this, new TextChangedArgs(typedText));
        }

        public class TextChangedArgs : EventArgs
        {
            public TextChangedArgs(string typedText)
            {
                TypedText = typedText;
            }

            public string TypedText { get; private set; }
        }
    }

    /// <summary>Reads a text backwards from an offset.</summary>
    public class TextSnapshotReader : ITextSnapshotReader
    {
        private readonly string text;

        public TextSnapshotReader(string text, int offset)
        {
            this.text = text ?? string.Empty;
            Offset = Math.Max(0, Math.Min(offset, this.text.Length));
        }

        public int Offset { get; private set; }

        public string TokenText { get; private set; }

        public char ReadCharacterReverse()
        {
            if (Offset == 0)
                return '\0';
            Offset--;
            return text[Offset];
        }

        public IToken ReadTokenReverse()
        {
            while (Offset > 0 && char.IsWhiteSpace(text[Offset - 1]))
                Offset--;
            if (Offset == 0)
            {
                TokenText = string.Empty;
                return null;
            }
            int end = Offset;
            if (IsWordCharacter(text[Offset - 1]))
            {
                while (Offset > 0 && IsWordCharacter(text[Offset - 1]))
                    Offset--;
            }
            else
            {
                Offset--;
            }
            TokenText = text.Substring(Offset, end - Offset);
            return new Token(Offset, end - Offset);
        }

        private static bool IsWordCharacter(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '$';
        }

        private class Token : IToken
        {
            public Token(int startOffset, int length)
            {
                StartOffset = startOffset;
                Length = length;
            }

            public int StartOffset { get; private set; }

            public int Length { get; private set; }
        }
    }
}

namespace ActiproSoftware.Text.Languages.JavaScript.Ast.Implementation
{
    /// <summary>A node that binds a name (a parameter, for one).</summary>
    public interface IPattern
    {
        /// <summary>The node as text, indented by the given depth.</summary>
        string ToTreeString(int indent);
    }

    public class Identifier : IPattern
    {
        public Identifier()
        {
        }

        public Identifier(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        public virtual string Value
        {
            get { return Text; }
            set { Text = value; }
        }

        public string ToTreeString(int indent)
        {
            return new string(' ', indent * 2) + Text;
        }
    }

    public class FunctionDeclaration
    {
        public FunctionDeclaration()
        {
            Parameters = new List<IPattern>();
        }

        public Identifier Name { get; set; }

        public IList<IPattern> Parameters { get; private set; }
    }
}
