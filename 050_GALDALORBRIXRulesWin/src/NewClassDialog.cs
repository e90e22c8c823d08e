using System.Windows.Forms;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// Asks for the type name of a new interface class, or enum when isEnum is set.
    /// </summary>
    public class NewClassDialog : Form
    {
        private readonly TextBox _textBoxName = new TextBox();

        public NewClassDialog(bool isEnum)
        {
            Text = isEnum ? "New Enum" : "New Class";
            NameDialogLayout.Build(this, isEnum ? "Enum name" : "Class name", _textBoxName,
                delegate { return System.CodeDom.Compiler.CodeGenerator.IsValidLanguageIndependentIdentifier(ClassName) ? null : "Enter a valid type name."; });
        }

        public string ClassName
        {
            get { return _textBoxName.Text.Trim(); }
        }
    }
}
