/*
 * Offers parameter help for scripting functions in a syntax editor. Typed characters decide when
 * the session is opened, refreshed or closed. RequestSession scans back from the caret to the
 * opening bracket of the call and looks the name up among the scripting-visible methods of the
 * global script objects. It then shows one signature with the current parameter highlighted.
 */
using System.Linq;
using System.Reflection;
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Commons.PresentationCore.Extensions;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Intellisense
{
    /// <summary>
    /// Shows the signature of a global script function while its arguments are typed: "(" after
    /// the function's name opens it, "," marks the next parameter, ")" closes it.
    /// </summary>
    public class ParameterInfoProvider : IParameterInfoProvider, IEditorDocumentTextChangeEventSink
    {
        private readonly ParameterInfoSession _session = new ParameterInfoSession();

        public void NotifyDocumentTextChanged(SyntaxEditor editor, EditorSnapshotChangedEventArgs e)
        {
            // A comma reruns the request so the highlight moves to the next parameter; any ")"
            // closes the session, including one that ends a nested call.
            if (e.TypedText == "(" || e.TypedText == ",")
                RequestSession(editor.ActiveView);
            else if (e.TypedText == ")")
                _session.Close(false);
        }

        public bool RequestSession(IEditorView view)
        {
            // Walk back to the "(" that opens the call at the caret, counting the commas of that
            // call (not those of nested calls) to find the parameter being typed.
            ITextSnapshotReader reader = view.GetReader();
            int depth = 0, parameterIndex = 0;
            char c;
            // The loop ends on '\0' at the start of the text. For "f(a, g(b, c), " the comma
            // inside g( ) is at depth 1 and not counted, g's "(" brings depth back to 0, and the
            // scan stops at f's "(" with index 2.
            while ((c = reader.ReadCharacterReverse()) != '\0')
            {
                // The post-decrement tests depth before lowering it, so an unmatched "(" ends the
                // scan while a matched one only cancels a ")".
                if (c == ')')
                    depth++;
                else if (c == '(' && depth-- == 0)
                    break;
                else if (c == ',' && depth == 0)
                    parameterIndex++;
            }

            var scriptingService = ServiceContainer.Current.Resolve<IScriptingService>() as ScriptingService;
            MethodInfo method = null;
            // The token just before "(" is the function name; the first public method with that
            // name and the ScriptingVisible attribute is used, so only one overload's signature is
            // shown.
            if (c == '(' && reader.ReadTokenReverse() != null && scriptingService != null)
            {
                method = scriptingService.GlobalObjects
                    .SelectMany(o => o.GetType().GetMethods())
                    .FirstOrDefault(m => m.Name == reader.TokenText && m.IsDefined(typeof(ScriptingVisible)));
            }
            if (method == null)
            {
                // Reached when there is no call at the caret, no name, no scripting service or no
                // matching method; any open session is closed.
                _session.Close(true);
                return false;
            }

            var declaration = new FunctionDeclarationNH(method.Name) { FunctionDescription = method.GetSummary() };
            foreach (ParameterInfo parameter in method.GetParameters())
            {
                declaration.Parameters.Add(new ParameterDeclaration { Text = parameter.Name });
                declaration.ParameterDescriptions.Add(new ParameterDeclarationNH
                {
                    Name = parameter.Name, TypeName = parameter.ParameterType.Name, Description = string.Empty
                });
            }

            // Cleared so that only the current signature is listed.
            _session.Items.Clear();
            _session.Items.Add(new SignatureItem(new FunctionContentProvider(declaration, true)
            {
                ParameterIndex = parameterIndex < declaration.Parameters.Count ? parameterIndex : null
            }));
            _session.Open(view);
            return true;
        }
    }
}
