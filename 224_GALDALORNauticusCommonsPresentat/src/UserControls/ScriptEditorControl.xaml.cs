/*
 * Adds an Actipro SyntaxEditor for scripts with a code-completion list filled from the scripting
 * service by reflection, along with find and clear actions and callbacks to the host. Typing
 * raises CodeEditor_OnDocumentTextChanged, which creates one shared completion session on first
 * use and chooses what it holds. Identifier characters show every global method, property, visible
 * enum type and script variable. A dot shows the members of the name just before it. Names seen
 * along the way are cached with their types in _typesDict, so a later dot after a listed property
 * can still be resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils.Intellisense;
using CompletionSession = ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation.CompletionSession;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls {
    /// <summary>
    /// Interaction logic for ScriptEditorControl.xaml
    /// </summary>
    public partial class ScriptEditorControl {
        /// <summary>
        /// Callbacks set by the host; each one is run from a menu or click handler and skipped
        /// while it is unset.
        /// </summary>
        public delegate void ClearClickedDelegate();
        public ClearClickedDelegate ClearClicked { get; set; }

        public delegate void OpenFunctionReferenceDelegate();
        public OpenFunctionReferenceDelegate OpenFunctionReference { get; set; }

        public delegate void OpenScriptWindowDelegate();
        public OpenScriptWindowDelegate OpenScriptWindow { get; set; }

        private readonly ScriptingService _scriptingService;

        private CompletionSession _session;
        private ScriptFindDialog _findWindow;
        private readonly Dictionary<string, Type> _typesDict = new Dictionary<string, Type>();


        public ScriptEditorControl() {
            // The resolved service is cast to the concrete ScriptingService because GetKnownTypes,
            // GetVariableNames, GetValue and GlobalObjects are called on it below.
            _scriptingService = ServiceContainer.Current.Resolve<IScriptingService>() as ScriptingService;
            InitializeComponent();

            // Registers a parameter-info provider on the document's language, so it applies to
            // everything edited with that language.
            codeEditor.Document.Language.RegisterService<ParameterInfoProvider>(new ParameterInfoProvider());
            new EditorSearchView() {
                SyntaxEditor = codeEditor,
                IsFindAllButtonVisible = true
            };
        }

        private void MenuShowScriptWindow_OnClick(object sender, RoutedEventArgs e) {
            OpenScriptWindow?.Invoke();
        }

        private void MenuShowFunctionReference_OnClick(object sender, RoutedEventArgs e) {
            OpenFunctionReference?.Invoke();
        }

        public SyntaxEditor CodeEditor => codeEditor;

        private void CodeEditor_OnDocumentTextChanged(object sender, EditorSnapshotChangedEventArgs e) {
            // Deletions and whitespace-only input give an empty or blank TypedText and leave the
            // completion list as it is.
            if (string.IsNullOrWhiteSpace(e.TypedText))
                return;

            if (_session == null)
                StartSession();
                
            

            if (IsTypedTextValid(e.TypedText)) {
                // When the list already has items it stays open and filters as typing goes on. The
                // Committed and Closed handlers empty it, so a fresh list is built only after it
                // has closed.
                if (_session.Items.Count != 0) return;
                OpenSessionWithAllVariables();
            }
            else if (e.TypedText == ".") {
                // Cancels the open list before the member list is built for the name in front of
                // the dot.
                _session.Cancel();
                OpenSessionWithContextualVariables();
            }
            else if (_session.IsOpen) _session.Cancel();
        }

        /// <summary>
        /// Accepts letters, digits and the session's allowed characters, which StartSession limits
        /// to '_'. For example, "ab_1" passes and "a+" fails. The session must already exist.
        /// </summary>
        private bool IsValidCharacter(char c) {
            return char.IsDigit(c) || char.IsLetter(c) || _session.AllowedCharacters.Contains(c);
        }

        private bool IsTypedTextValid(string typedText) {
            return typedText.All(IsValidCharacter);
        }

        /// <summary>
        /// Creates the session once, on first use. Items are cleared whenever it commits or closes,
        /// and Enter and Tab are the only commit keys.
        /// </summary>
        private void StartSession() {
            if (_session != null)
                return;

            _session = new CompletionSession {CanCommitWithoutPopup = false};

            _session.Committed += (sender, args) => _session.Items.Clear();
            _session.Closed += (sender, args) => _session.Items.Clear();
            _session.CommitCharacters.Clear();
            _session.CommitCharacters.Add('\n');
            _session.CommitCharacters.Add('\t');

            _session.AllowedCharacters.Clear();
            _session.AllowedCharacters.Add('_');
        }

        private void OpenSession() {
            _session.SortItems();
            _session.Open(codeEditor.ActiveView);
        }

        private void OpenSessionWithAllVariables() {
            SetAllVariablesAsSessionItems();
            OpenSession();
        }

        private void OpenSessionWithContextualVariables() {
            SetSessionItemsWhenDotIsTyped();
            OpenSession();
        }

        private void SetSessionItemsWhenDotIsTyped() {
            // Caches each known enum type marked ScriptingVisibleClass under its simple name, so
            // that typing "EnumName." can resolve it.
            foreach (Type type in _scriptingService.GetKnownTypes()) {
                if (type.BaseType == typeof(Enum)) {
                    if (type.CustomAttributes.ToList().Find(x => x.AttributeType == typeof(ScriptingVisibleClass)) != null)
                        if (!_typesDict.ContainsKey(type.Name))
                            _typesDict.Add(type.Name, type);
                }
            }
                
            // Every script variable is cached under its own name with the runtime type of its
            // current value. An entry that already exists is kept.
            foreach (var variable in _scriptingService.GetVariableNames()) {
                var type = _scriptingService.GetValue(variable).GetType();

                if (!_typesDict.ContainsKey(variable))
                    _typesDict.Add(variable, type);
            }

            var reader = codeEditor.ActiveView.GetReader();
            // Steps back over the dot just typed, then reads the token before it. For "ship." this
            // yields "ship".
            reader.ReadCharacterReverse();
            var token = reader.ReadTokenReverse();

            // A script variable name is tried first. Otherwise the token must be a name already
            // cached, such as an enum type or a property recorded by an earlier dot.
            var variableName = _scriptingService.HasVariable(reader.TokenText) ? reader.TokenText : null;

            if (variableName == null && _typesDict.ContainsKey(reader.TokenText))
                variableName = reader.TokenText;
                
            if (token == null || string.IsNullOrEmpty(variableName)) return;

            if (_typesDict.ContainsKey(variableName) == false) {
                foreach (var variable in _scriptingService.GetVariableNames()) {
                    var item = _scriptingService.GetValue(variable);
                    var completionItem = new CompletionItem(variable, new CommonImageSourceProvider(CommonImageKind.Variable),
                                                            new CustomContentProvider(item.GetType()));
                    _session.Items.Add(completionItem);
                }
            }
                

            if (_typesDict.ContainsKey(variableName)) {
                var objType = _typesDict[variableName];

                // For an enum, only the fields marked ScriptingVisible are listed, and no
                // properties or methods follow.
                if (objType.BaseType == typeof(Enum)) {
                    foreach (var field in objType.GetFields()) {
                        if (field.CustomAttributes.ToList().Find(x => x.AttributeType == typeof(ScriptingVisible)) != null) {
                            var completionItem = new CompletionItem(field.Name, new CommonImageSourceProvider(CommonImageKind.EnumItemPublic), new CustomContentProvider(objType));
                            _session.Items.Add(completionItem);
                        }
                    }
                    return;
                }

                foreach (var property in objType.GetProperties()) {
                    if (property.CustomAttributes.ToList().Find(x => x.AttributeType == typeof(ScriptingVisible)) != null) {
                        var completionItem = new CompletionItem(property.Name, new CommonImageSourceProvider(CommonImageKind.Variable),
                                                                new CustomContentProvider(property.PropertyType, property));
                        _session.Items.Add(completionItem);

                        // Records the property's type under its bare name, so that after
                        // "ship.Engine" a further dot finds Engine. The key has no owner, so the
                        // first type recorded for a name is the one kept.
                        if (!_typesDict.ContainsKey(property.Name))
                            _typesDict.Add(property.Name, property.PropertyType);
                    }
                }

                foreach (var method in objType.GetMethods()) {
                    if (method.CustomAttributes.ToList().Find(x => x.AttributeType == typeof(ScriptingVisible)) != null) {
                        var completionItem = new CompletionItem(method.Name, new CommonImageSourceProvider(CommonImageKind.Method),
                                                                new CustomContentProvider(objType, method));
                        _session.Items.Add(completionItem);
                    }
                }
                
            }
        }

        /// <summary>
        /// Builds the full list: ScriptingVisible methods and properties of each global object, the
        /// "var" keyword, enum types marked ScriptingVisibleClass, and every script variable, typed
        /// by its current value.
        /// </summary>
        private void SetAllVariablesAsSessionItems() {
            var list = new List<CompletionItem>();

            foreach (var globalObj in _scriptingService.GlobalObjects) {
                foreach (MethodInfo method in globalObj.GetType().GetMethods()) {
                    if (method.CustomAttributes.ToList().Find(x => x.AttributeType == typeof(ScriptingVisible)) != null) {
                        var completionItem = new CompletionItem(method.Name, new CommonImageSourceProvider(CommonImageKind.Method),
                                                                new CustomContentProvider(globalObj.GetType(), method));
                        list.Add(completionItem);
                    }
                }

                foreach (PropertyInfo property in globalObj.GetType().GetProperties()) {
                    if (property.CustomAttributes.ToList().Find(x => x.AttributeType == typeof(ScriptingVisible)) != null) {
                        var completionItem = new CompletionItem(property.Name, new CommonImageSourceProvider(CommonImageKind.Property),
                                                                new CustomContentProvider(globalObj.GetType(), property));
                        list.Add(completionItem);
                    }
                }
            }

            // The "var" keyword goes straight into the session items, ahead of the batched range
            // added at the end.
            _session.Items.Add(new CompletionItem("var", new CommonImageSourceProvider(CommonImageKind.Keyword), null));
                
            foreach (Type type in _scriptingService.GetKnownTypes()) {
                if (type.BaseType == typeof(Enum)) {
                    if (type.CustomAttributes.ToList().Find(x => x.AttributeType == typeof(ScriptingVisibleClass)) != null) {
                        var completionItem = new CompletionItem(type.Name, new CommonImageSourceProvider(CommonImageKind.Class), new CustomContentProvider(type));
                        list.Add(completionItem);
                    }                    
                }
            }

            foreach (var variable in _scriptingService.GetVariableNames()) {
                Type type = _scriptingService.GetValue(variable).GetType();
                var completionItem = new CompletionItem(variable, new CommonImageSourceProvider(CommonImageKind.Variable), new CustomContentProvider(type));
                list.Add(completionItem);
            }

            // Adds the collected items in a single batch instead of one change per item.
            using (_session.Items.CreateBatch())
                _session.Items.AddRange(list);
        }

        /// <summary>
        /// Receives the complete editor text on each user-interface update of the editor.
        /// </summary>
        public JavaScriptAttachment.ScriptModifiedDelegate ScriptModified { get; set; }

        private void CodeEditor_OnUserInterfaceUpdate(object sender, RoutedEventArgs e) {
            ScriptModified?.Invoke(codeEditor.Text);
        }

        private void ScriptEditorControl_OnKeyDown(object sender, KeyEventArgs e) {
            // Only the left Ctrl key together with F opens the find dialog.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.F)) {
                OpenFindWindow();
            }
        }

        public void OpenFindWindow() {
            // Closes any earlier dialog first, so at most one find dialog from this control stays
            // open.
            _findWindow?.Close();
            _findWindow = new ScriptFindDialog(codeEditor);
            _findWindow.Show();            
        }

        private void ClearItem_Click(object sender, RoutedEventArgs e) {
            if (ClearClicked != null) {
                ClearClicked.Invoke();
            }
        }
    }
}
