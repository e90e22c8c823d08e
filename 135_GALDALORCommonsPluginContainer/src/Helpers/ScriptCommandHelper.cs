/*
 * Runs user scripts as one undoable, suspended model change, and builds an HTML reference of
 * everything marked visible to scripting. RunScript suspends the data flow, strips non-ASCII
 * characters, optionally opens an undo transaction and executes the script inside a services
 * suspension scope. Its finally block then either commits, announces the change and requests a
 * geometry update, or cancels the transaction. GenerateHtmlHelpForScripting reflects over the
 * loaded assemblies and collects header, property, function and enum member fragments into
 * HtmlClassEntry objects. It then sorts them and joins them between the page header and footer.
 * The two methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using ActiproSoftware.Text.Languages.JavaScript.Ast.Implementation;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Extensions;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils.Intellisense;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System.Text.RegularExpressions;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Commons.Plugin.Container.Helpers
{
    // RelationalGenerator:IgnoreFile - Manually coded. No generation needed

    public static class ScriptCommandHelper
    {
        /// <summary>
        /// Returns false at once for a null, empty or whitespace script, before any suspension or
        /// transaction starts. Otherwise it returns true only when Execute completed without
        /// throwing. The catch logs errors and reports them to the scripting message log instead of
        /// rethrowing them.
        /// </summary>
        public static async Task<bool> RunScript(string script, IScriptingService scriptingService, IUndoRedoService undoRedoService, IJournalService journalService, bool createUndoTransaction = true)
        {
            if (string.IsNullOrWhiteSpace(script))
            {
                return false;
            }

            // The finally block reads this flag to choose between committing and rolling back.
            bool success = false;
            // Suspension starts before the try so that every path through finally can end it. Each
            // branch there calls EndSuspend when the service exists.
            DataFlowService.Service?.BeginSuspend();
            // Declared outside the try so the catch can journal it. For example, "café" becomes
            // "caf".
            string noEmoticoneScript = "";
            try
            {
                // first remove all emoticons (all non-ASCII characters) from the string
                noEmoticoneScript = Regex.Replace(script, "[^\x00-\x7F]", string.Empty);

                // The cleaned script text becomes the description of the undo transaction.
                if (createUndoTransaction)
                {
                    undoRedoService?.BeginUndoTransaction(new UndoDescription(noEmoticoneScript));
                }
                IGlobalGeometryAndRoomsService globalGeomService = ServiceContainer.Current.TryResolve<IGlobalGeometryAndRoomsService>();

                // The scope wraps only the Execute call, so it is disposed before success is set
                // and before the finally block runs.
                using (var suspendScope = new SuspendServicesScope(null, DataFlowService.Service, journalService, null, globalGeomService,false))
                {
                    scriptingService.Execute(noEmoticoneScript);
                }
                success = true;
            }
            catch (Exception ex)
            {
                // Appends the cleaned script through AppendJavaScriptComment before any error
                // reporting.
                journalService.AppendJavaScriptComment(noEmoticoneScript);

                LogService.Error(ex, true, false);
                // A reflection-wrapped error carries the standard "target of an invocation"
                // message. When such a wrapper has an inner exception, its own message is skipped
                // and only the inner cause is added below. Any other exception, or a wrapper
                // without an inner exception, has its own message added.
                if (!ex.Message.StartsWith("Exception has been thrown by the target of an invocation.") || ex.InnerException == null)
                {
                    ((ScriptingService)scriptingService).MessageLog.AddError(ex.Message, "", ex);
                }

                // The inner exception is logged as well and added to the message log without an
                // exception object.
                if (ex.InnerException != null)
                {
                    LogService.Error(ex.InnerException, true, true);
                    ((ScriptingService)scriptingService).MessageLog.AddError(ex.InnerException.Message, "", null);
                }
            }
            finally
            {
                // Commit path: the undo transaction ends first, then the change is announced and
                // the data flow resumes.
                if (success)
                {
                    if (createUndoTransaction)
                    {
                        undoRedoService?.EndUndoTransaction();
                    }

                    var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                    var workspace =
                        ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
                    // The message and the geometry update happen only when both an aggregator and
                    // a PluginWorkspace exist. Otherwise only the suspension ends and the incident
                    // is reset.
                    if (eventAggregator != null
                        && workspace != null)
                    {
                        // Passes ScriptingService.ChangeIncident along with the change.
                        // ResetChangeInsident clears it only after the publish and the update.
                        eventAggregator.Publish(
                            new WorkspaceChanged(WorkspaceChangeAction.ModelTransformed, workspace,
                                workspace.LastChange, ScriptingService.ChangeIncident
                            ));
                        // EndSuspend comes before UpdateAsync, so the geometry update is requested
                        // with this method's suspension already lifted.
                        if (DataFlowService.Service != null)
                        {
                            DataFlowService.Service?.EndSuspend();
                            // Because this await sits in finally, the returned task completes only
                            // after the geometry update finishes.
                            await DataFlowService.Service.UpdateAsync("Geometry");
                        }

                        ScriptingService.ResetChangeInsident();
                    }
                    else
                    {
                        DataFlowService.Service?.EndSuspend();
                        ScriptingService.ResetChangeInsident();
                    }
                }
                else
                {
                    // Rollback path: the undo cancellation and the geometry BeginUpdate run inside
                    // both suspension scopes. The data flow suspension started before the try ends
                    // only after those scopes are disposed.
                    using (var suspendAttributeScope = new SuspendDataFlowServiceScope(true, false))
                    {
                        using (var suspendScope = new SuspendServicesScope(null, DataFlowService.Service, journalService, null, null, false))
                        {
                            if (createUndoTransaction)
                            {
                                // Cancelled only when this call opened the transaction, matching
                                // the check at the start.
                                undoRedoService?.CancelUndoTransaction();
                            }
                            DataFlowService.Service?.BeginUpdate("Geometry");
                        }
                    }

                    DataFlowService.Service?.EndSuspend();
                }
            }

            return success;
        }

        
        /// <summary>
        /// Holds one section of the page: the header in HtmlString, the enum list wrappers, and
        /// per-member fragments kept apart so they can be sorted by name before output.
        /// </summary>
        private class HtmlClassEntry
        {
            public string Name { get; set; }
            public string HtmlString { get; set; }
            public string HtmlStringPreFields { get; set; }
            public string HtmlStringPostFields { get; set; }

            public List<HtmlChildEntry> Functions { get; set; } = new List<HtmlChildEntry>();
            public List<HtmlChildEntry> Properties { get; set; } = new List<HtmlChildEntry>();
            public List<HtmlChildEntry> Fields { get; set; } = new List<HtmlChildEntry>();
        }

        private class HtmlChildEntry
        {
            public string Name { get; set; }
            public string HtmlString { get; set; }
        }

        /// <summary>
        /// Returns a complete HTML page. Types marked ScriptingVisibleClass get their own section.
        /// ScriptingVisible methods of all other types go to the global section.
        /// </summary>
        public static string GenerateHtmlHelpForScripting()
        {
            var htmlReference = new List<HtmlClassEntry>();
            // Section for methods declared on types without the class attribute. It never receives
            // properties or fields.
            HtmlClassEntry globalHtmlClassEntry =new HtmlClassEntry();

            StringBuilder builder = new StringBuilder();
            builder.Append("<h1> Global functions </h1>");
            globalHtmlClassEntry.HtmlString = builder.ToString();
            
            
            // loop all classes
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] assemblyTypes = null;
                bool exception = false;
                // An assembly whose GetTypes throws is skipped entirely rather than partially
                // listed.
                try
                {
                    assemblyTypes = assembly.GetTypes();
                }
                catch
                {
                    exception = true;
                }

                if (!exception)
                {
                    foreach (var type in assemblyTypes)
                    {
                        // Stays null for types without ScriptingVisibleClass. Later steps use that
                        // null to send methods to the global section and to skip properties and
                        // fields.
                        HtmlClassEntry htmlClassEntry = null;
                        StringBuilder functionString = new StringBuilder();
                        // if it is a class visible for scripting
                        if (!EnumerableExtensions.IsNullOrEmpty(type.GetCustomAttributes(typeof(ScriptingVisibleClass))))
                        {
                            // get the description
                            string typeDescription = type.GetSummary();

                            // add new class description
                            htmlClassEntry = new HtmlClassEntry() {Name = type.Name};
                            string typeString = "Class";
                            // Enums are recognised by a direct System.Enum base type and labelled
                            // Enum. Every other type is labelled Class.
                            if (type.BaseType == typeof(System.Enum))
                            {
                                typeString = "Enum";
                            }

                            // Header markup: an empty spacing row, then the type name and kind,
                            // then the summary text.
                            builder = new StringBuilder();
                            builder.AppendLine("      <div class=\"row\"><h1><br/><br/>");
                            builder.AppendLine("      </h1></div>");
                            builder.AppendLine("      <div class=\"row\">");
                            builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"caribbean-text\"><h1>" +
                                               type.Name + " </h1></span> </div>");
                            builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"black-text\"><h1>" +
                                               typeString + "</h1></span> </div>");
                            builder.AppendLine("      </div>");
                            builder.AppendLine("      <div class=\"row\">");
                            builder.AppendLine(
                                "         <div class=\"col-md1 mr-1\"><span class=\"black-text\"><h5>Summary</h5></span></div>");
                            builder.AppendLine("      </div>");
                            builder.AppendLine("      <div class=\"row\">");
                            builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"black-text\">" +
                                               typeDescription + "</span></div>");
                            builder.AppendLine("      </div>");

                            htmlClassEntry.HtmlString = builder.ToString();
                            htmlReference.Add(htmlClassEntry);
                        }

                        // Get the methods within the type and list them
                        foreach (var method in type.GetMethods())
                        {
                            // Each ScriptingVisible attribute on a public method adds one function
                            // fragment. Methods without the attribute are left out.
                            foreach (ScriptingVisible attribute in Attribute.GetCustomAttributes(method,
                                typeof(ScriptingVisible)))

                            {
                                FunctionDeclarationNH declaration = new FunctionDeclarationNH(method.Name);
                                string methodDescription = method.GetSummary();
                                declaration.FunctionDescription = methodDescription;
                                // The fragment comes from a FunctionContentProvider over a
                                // FunctionDeclarationNH that holds the method name and summary,
                                // with ParameterIndex set to -1.
                                string contentString =
                                    new FunctionContentProvider(declaration, false)
                                    {
                                        Description = method.GetSummary(),
                                        ParameterIndex = -1
                                    }.GetContentStringHtml();
                                // write the function html representation
                                if (htmlClassEntry != null)
                                {
                                    htmlClassEntry.Functions.Add(new HtmlChildEntry()
                                    {
                                        Name = method.Name, HtmlString = contentString + "<br>"
                                    });
                                }
                                else
                                {
                                    globalHtmlClassEntry.Functions.Add(new HtmlChildEntry()
                                    {
                                        Name = method.Name, HtmlString = contentString + "<br>"
                                    });
                                }
                            }
                        }


                        if (htmlClassEntry != null)
                        {
                            htmlClassEntry.HtmlString += functionString.ToString();
                        }
                        else
                        {
                            globalHtmlClassEntry.HtmlString += functionString.ToString();
                        }

                        // if not a top class -> add properties and fields!
                        if (htmlClassEntry != null)
                        {
                            // Get the properties within the type and list them
                            foreach (var property in type.GetProperties())
                            {
                                // Properties are collected only for visible classes. Each
                                // ScriptingVisible attribute adds one fragment built from the
                                // name, property type and summary.
                                foreach (ScriptingVisible attribute in Attribute.GetCustomAttributes(property,
                                    typeof(ScriptingVisible)))

                                {
                                    string propertyDescription = property.GetSummary();
                                    Type propertyType = property.PropertyType;
                                    string name = property.Name;
                                    string htmlService =
                                        HtmlHelper.WriteHtmlPropertyFlexHelp(
                                                name, propertyType, propertyDescription);
                                    // add to our section
                                    if (htmlClassEntry != null)
                                    {
                                        htmlClassEntry.Properties.Add(new HtmlChildEntry()
                                            {Name = name, HtmlString = htmlService + "<br>"});
                                    }
                                    else
                                    {
                                        globalHtmlClassEntry.Properties.Add(new HtmlChildEntry()
                                            {Name = name, HtmlString = htmlService + "<br>"});
                                    }
                                }
                            }

                            // check if we are enum based
                            if (type.BaseType == typeof(System.Enum))

                            {
                                // add fields
                                FieldInfo[] fieldInfos = type.GetFields();
                                // The list header is set for every enum, but it is written out
                                // only when at least one field was collected.
                                htmlClassEntry.HtmlStringPreFields =
                                    HtmlHelper.WriteHtmlEnumMemberListHeaderFlexHelp();
                                foreach (var fieldInfo in fieldInfos)
                                {
                                    // Only enum fields carrying ScriptingVisible are listed, in
                                    // the order GetFields returns them. Unlike properties and
                                    // functions, they are not sorted later.
                                    foreach (ScriptingVisible attribute in Attribute.GetCustomAttributes(fieldInfo,
                                        typeof(ScriptingVisible)))

                                    {
                                        string descriptionEnum = fieldInfo.GetSummary();
                                        string nameEnum = fieldInfo.Name;
                                        string htmlServiceEnum =
                                            HtmlHelper.WriteHtmlEnumMemberFlexHelp(
                                                    nameEnum, descriptionEnum);
                                        // add to our section
                                        if (htmlClassEntry != null)
                                        {
                                            htmlClassEntry.Fields.Add(new HtmlChildEntry()
                                                {Name = nameEnum, HtmlString = htmlServiceEnum + "<br>"});
                                        }
                                    }
                                }

                                // ending clause
                                htmlClassEntry.HtmlStringPostFields =
                                    HtmlHelper.WriteHtmlEnumMemberEndingFlexHelp();
                            }
                        }
                    }
                }
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(HtmlHelper.GetHtmlStartOfPage());
            // Sorting with the culture-aware string.Compare happens before the global entry is
            // inserted at index 0, so the global section always comes first. For example, sections
            // B and A are written as global, A, B.
            htmlReference.Sort((e1, e2) => string.Compare(e1.Name, e2.Name));
            htmlReference.Insert(0, globalHtmlClassEntry);
            // Each section is written as its header, then properties by name, then functions by
            // name, then the enum field list, followed by a line break.
            foreach (var htmlClassEntry in htmlReference)
            {
                sb.Append(htmlClassEntry.HtmlString);

                htmlClassEntry.Properties.Sort((p1, p2) => string.Compare(p1.Name, p2.Name));
                foreach (var htmlChildEntry in htmlClassEntry.Properties)
                {
                    sb.Append(htmlChildEntry.HtmlString);
                }

                htmlClassEntry.Functions.Sort((f1, f2) => string.Compare(f1.Name, f2.Name));
                foreach (var htmlChildEntry in htmlClassEntry.Functions)
                {
                    sb.Append(htmlChildEntry.HtmlString);
                }

                // This check means an enum with no visible fields gets neither the list header nor
                // its ending.
                if (htmlClassEntry.Fields.Count > 0)
                {
                    sb.Append(htmlClassEntry.HtmlStringPreFields);
                    foreach (var htmlChildEntry in htmlClassEntry.Fields)
                    {
                        sb.Append(htmlChildEntry.HtmlString);
                    }
                    sb.Append(htmlClassEntry.HtmlStringPostFields);
                }

                sb.Append("<br/>");
            }

            sb.Append(HtmlHelper.GetHtmlBottomOfPage());

            return sb.ToString();
        }
    }
}
