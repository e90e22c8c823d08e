/*
 * Builds the HTML shown in script-editor IntelliPrompt tooltips and help pages.
 * CustomContentProvider turns a type, method or property into a one-line tooltip built from its
 * documentation summary, and logs failures instead of throwing them. FunctionContentProvider
 * renders a FunctionDeclarationNH through HtmlHelper, choosing a full help panel or a compact
 * signature tooltip from its ParameterIndex. FunctionDeclarationNH pairs each entry of the base
 * Parameters list with a ParameterDeclarationNH at the same position, and every HtmlHelper writer
 * depends on the two lists lining up. HtmlHelper also supplies the page head, with the embedded
 * Bootstrap CSS inlined, and the footer that wrap the help fragments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Languages.JavaScript.Ast.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters;
using System.Reflection;
using GALDALOR.Nauticus.Commons.PresentationCore.Extensions;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Intellisense
{
    #region CustomContentProvider
    /// <summary>
    /// Tooltip content for a reflected type, or for one of its methods or properties. Each
    /// constructor sets at most one member, and when no member is set the type's own summary is
    /// used.
    /// </summary>
    class CustomContentProvider : IContentProvider
    {

        /// <summary>
        /// Always set. It supplies the name prefix of the tooltip text and the name in log
        /// messages.
        /// </summary>
        private readonly Type type;
        private readonly MethodInfo methodInfo;
        private readonly PropertyInfo propertyInfo;

        public CustomContentProvider(Type type)
        {
            this.type = type;
        }

        public CustomContentProvider(Type type, MethodInfo methodInfoP)
        {
            this.type = type;
            this.methodInfo = methodInfoP;
        }

        public CustomContentProvider(Type type, PropertyInfo propertyInfoP)
        {
            this.type = type;
            this.propertyInfo = propertyInfoP;
        }

        /// <summary>
        ///     Returns the content for the tooltip.
        /// </summary>
        /// <returns>The tooltip's content.</returns>
        public object GetContent()
        {
            // Any exception from building or rendering the HTML is logged under the "Scripting"
            // category and turns into a null result. A member without a usable summary therefore
            // shows no tooltip instead of raising an error.
            try
            {
                // Plain numeric types get no tooltip at all.
                if (type == typeof(double) || type == typeof(int))
                {
                    return null;
                }
                return new HtmlContentProvider(GetContentStringHtml()).GetContent();

            }catch(Exception)
            {
                LogService.InfoMessage("Scripting", "Missing documentation for " + type.Name, true, false);
            }
            return null;
        }

        private string GetContentStringHtml()
        {
            try
            {

                string summary = "";

                // The summary source follows which constructor was used. The method check comes
                // before the property check, so a method summary would be chosen if both were
                // somehow set.
                if (methodInfo == null && propertyInfo == null)
                {
                    summary = DocumenationExtensions.GetSummary(type);

                }
                else if (methodInfo != null)
                {
                    summary = DocumenationExtensions.GetSummary(methodInfo);
                }
                else if (propertyInfo != null)
                {
                    summary = DocumenationExtensions.GetSummary(propertyInfo);
                }

                // The result is the type name, a colon and the summary inside one black span. The
                // summary is inserted without HTML escaping.
                return string.Format("<span style=\"color:black;\">" + type.Name + ": " + summary + "</span>");


            }
            catch (Exception)
            {
                LogService.InfoMessage("Scripting", "Missing documentation for " + type.Name, true, false);

            }
            // This line is reached only after a logged exception, and the null then passes back to
            // GetContent.
            return null;
        }
    }
    #endregion

    /// <summary>
    /// Parameterized tooltip content for a script function. ParameterIndex selects how it is
    /// rendered, and Description supplies the summary text for both renderings.
    /// </summary>
    public class FunctionContentProvider : IParameterizedContentProvider
    {
        private FunctionDeclaration functionDecl;
        private bool includeImage;
        private int? parameterIndex;

        /// <summary>
        /// The topic's description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        ///     Initializes a new instance of <see cref="FunctionContentProvider"/>.
        /// </summary>
        /// <param name="functionDecl">The declaration for a function to provide content for.</param>
        /// <param name="includeImage">Whether to include an image before the tooltip's title.</param>
        public FunctionContentProvider(FunctionDeclaration functionDecl, bool includeImage)
        {
            // The constructor rejects a null declaration here. Every later rendering reads the
            // declaration's name and parameters, so a null would otherwise fail at display time.
            if (functionDecl == null)
            {
                throw new ArgumentNullException("functionDecl");
            }

            this.functionDecl = functionDecl;
            this.includeImage = includeImage;
        }

        /// <summary>
        /// Gets the html content for this <see cref="FunctionContentProvider"/>.
        /// </summary>
        public object GetContent()
        {
            return new HtmlContentProvider(GetContentStringHtml()).GetContent();
        }


        /// <summary>
        /// Returns the html for this <see cref="FunctionContentProvider"/>.
        /// </summary>
        public string GetContentStringHtml()
        {

            // The as-cast gives null for a plain FunctionDeclaration. Both HtmlHelper writers read
            // this object's parameter lists, so callers must pass a FunctionDeclarationNH.
            FunctionDeclarationNH nhFuncDecl = (functionDecl as FunctionDeclarationNH);


            string string_ret;
            // This is a lifted comparison, and null < 0 is false. A null index therefore takes the
            // Actipro branch along with 0 and above. For example, -1 gives the flex help panel,
            // while null or 2 gives the compact tooltip.
            if (parameterIndex < 0)
                 string_ret = HtmlHelper.WriteHtmlFunctionFlexHelp(functionDecl.Name.Text, nhFuncDecl, parameterIndex, Description);
            else
                string_ret = HtmlHelper.WriteHtmlFunctionActipro(includeImage, functionDecl.Name.Text, nhFuncDecl, parameterIndex, Description);

            return string_ret;
        }

        /// <summary>
        /// Gets or sets the index of the currently edited parameter whose content will be displayed.
        /// </summary>
        public int? ParameterIndex
        {
            get
            {
                return parameterIndex;
            }
            set
            {
                parameterIndex = value;
            }
        }
    }

    /// <summary>
    /// Adds a description and a positional list of parameter descriptions to the Actipro function
    /// declaration. Entry i describes base Parameters[i], and the writers index both lists with the
    /// same i. ParameterDescriptions therefore needs at least as many entries as Parameters.
    /// </summary>
    public class FunctionDeclarationNH : FunctionDeclaration
    {

        public string FunctionDescription { set; get; } 
        // this first list are the input parameters
        private List<ParameterDeclarationNH> _parameterDescriptions = new List<ParameterDeclarationNH>();

        public FunctionDeclarationNH()
        {
        }

        /// <summary>
        /// The name is stored through the base Name property as an Identifier, and the writers read
        /// it back through Name.Text.
        /// </summary>
        public FunctionDeclarationNH(string functionName):base()
        {
            base.Name = new Identifier(functionName);
        }

        /// <summary>
        /// The setter replaces the whole list. The replacement must keep the same positional
        /// pairing with Parameters.
        /// </summary>
        public List<ParameterDeclarationNH> ParameterDescriptions
        {
            get { return _parameterDescriptions; }
            set { _parameterDescriptions = value; }
        }

    }

    /// <summary>
    /// Plain data holder for one parameter's display name, type name and description text, rendered
    /// as given.
    /// </summary>
    public class ParameterDeclarationNH
    {
        public ParameterDeclarationNH()
        {    
        }

        public string Name { set; get; }
        public string TypeName { set; get; }
        public string Description { set; get; }

    }



    /// <summary>
    /// Static HTML builders. A full page is GetHtmlStartOfPage, then any fragments from the Write
    /// methods, then GetHtmlBottomOfPage. The compact Actipro tooltip is a standalone fragment.
    /// </summary>
    public class HtmlHelper
    {
        public static string GetHtmlBottomOfPage()
        {
            // Closes the containers opened at the end of GetHtmlStartOfPage2, then closes the
            // document.
            return @"
            </div>
        </div>
	</div>
</body>
</div>
</html>
            ";
        }

        /// <summary>
        /// The order matters here. Part 1 ends inside an open style element, the CSS text goes
        /// there, and part 2 starts by closing that element.
        /// </summary>
        public static string GetHtmlStartOfPage()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(GetHtmlStartOfPage1());
            // This is the manifest name of a resource embedded in this assembly, written as the
            // dotted, namespace-qualified path.
            builder.Append(HtmlHelper.ReadCSSResource("GALDALOR.Nauticus.Commons.PresentationCore.CSS.bootstrap.min.css"));
            builder.Append(GetHtmlStartOfPage2());

            return builder.ToString();
        }

        public static string GetHtmlStartOfPage1()
        {
            return @"
 <!DOCTYPE html>
<html>
<head>
    <title>Nauticus Hull Script Helper</title>
    <meta charset=""utf-8"" />
      <!-- Bootstrap CSS-->
		<style>";
        }

        public static string GetHtmlStartOfPage2()
        {
            // Defines the blue-text, caribbean-text and function-div classes that the fragment
            // writers use, then opens the body and the column container that fragments are
            // appended into.
            return @"
			</style>
         <style>     

            .blue-text {
            color: blue;
            }	

		.caribbean-text{
            color: #007d9a;
		}		
		.function-div {
            background: #f9f9f9;
			border: 1px solid #ccc;
			padding: 15px 25px 15px 25px;
            }
        </style>
    </head>
<body>
    <div id=""nauticus-help"">
        <div class=""container-fluid"">
            <div class=""my-3"" style=""display: flex; flex-direction: column;"">
                
        ";
        }

        /// <summary>
        /// Writes a property help block with the type name and property name on one row, then a
        /// Summary heading and the description. propertyType must be non-null because its Name is
        /// read, and both strings are inserted unescaped.
        /// </summary>
        public static string WriteHtmlPropertyFlexHelp(string propertyName, Type propertyType, string description)
        {


            StringBuilder builder = new StringBuilder();
            builder.AppendLine("<div class=\"function-div\">");
            builder.AppendLine("   <div class=\"\">");

            builder.AppendLine("      <div class=\"row\">");
            builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"blue-text\">" + propertyType.Name + "</span> </div>");
            builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"caribbean-text\">" + propertyName + "</span></div>");
            builder.AppendLine("      </div>");
            builder.AppendLine("      <div class=\"row\">");
            builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"black-text\"><h5>Summary</h5></span> </div>");
            builder.AppendLine("      </div>");

            builder.AppendLine("      <div class=\"row\">");
            builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"black-text\">" + description + "</span></div>");
            builder.AppendLine("      </div>");

            builder.AppendLine("      </div>");
            builder.AppendLine("      </div>");


            return builder.ToString();
        }

        /// <summary>
        /// used on tests
        /// </summary>
        /// <returns></returns>
        public static string WriteHtmlEnumMemberListHeaderFlexHelp()
        {
            // Opens the two divs that WriteHtmlEnumMemberEndingFlexHelp closes. Rows from
            // WriteHtmlEnumMemberFlexHelp go between the two calls.
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("<div class=\"function-div\">");
            builder.AppendLine("   <div class=\"\">");


            return builder.ToString();
        }

        /// <summary>
        ///  used on tests
        /// </summary>
        /// <returns></returns>
        public static string WriteHtmlEnumMemberEndingFlexHelp()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("   </div>");
            builder.AppendLine("</div>");

            return builder.ToString();
        }

        /// <summary>
        /// Writes one enum member row with the name and the description side by side, both inserted
        /// unescaped.
        /// </summary>
        public static string WriteHtmlEnumMemberFlexHelp(string propertyName, string description)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("      <div class=\"row\">");
            builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"caribbean-text\">" + propertyName + "</span></div>");
            builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"black-text\">" + description + "</span></div>");
            builder.AppendLine("      </div>");


            return builder.ToString();
        }


        /// <summary>
        /// Writes the full help panel: a signature row, a Summary section with the description,
        /// then a Parameters section with one row per parameter.
        /// </summary>
        public static string WriteHtmlFunctionFlexHelp(string functionName, FunctionDeclarationNH nhFuncDecl,
            int? parameterIndex, string description)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("<div class=\"function-div\">");
            builder.AppendLine("   <div class=\"\">");

            builder.AppendLine("      <div class=\"row\">");
            builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"blue-text\">function</span> </div>");
            builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"caribbean-text\">" +
                              functionName + "</span></div>");
            builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"black-text\">(</span></div>");

            // The loop count comes from Parameters, but the text comes from ParameterDescriptions
            // at the same index. A comma precedes every parameter after the first.
            for (int i = 0; i < nhFuncDecl.Parameters.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(", ");
                }
                IPattern parameter = nhFuncDecl.Parameters[i];

                ParameterDeclarationNH nhParDecl = nhFuncDecl.ParameterDescriptions[i];
                builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"blue-text\">" +
                                  nhParDecl.TypeName + " </span></div>");

                // Names are plain only when the index is negative. A null or non-negative index
                // bolds every name, not just one. When this method is called from
                // FunctionContentProvider, the index is always negative.
                if (parameterIndex < 0)
                {
                    builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"black-text\">" +
                                      nhParDecl.Name + "</span></div>");
                }
                else
                {
                    builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"black-text\"><b>" +
                                      nhParDecl.Name + "</b></span></div>");
                }

            }
            builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"black-text\">)</span></div>");

            builder.AppendLine("      </div>");


            //DETAIL FOR function
            builder.AppendLine("      <div class=\"row\">");
            builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"black-text\"><h5>Summary</h5></span></div>");
            builder.AppendLine("\t\t</div>");
            builder.AppendLine("      <div class=\"row\">");
            builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"black-text\"> " +
                             description + "</span></div>");
            builder.AppendLine("\t\t</div>");

            builder.AppendLine("      <div class=\"row\">");
            builder.AppendLine("         <div class=\"col-md1 mr-1\"><span class=\"black-text\"><h5>Parameters</h5></span></div>");
            builder.AppendLine("\t\t</div>");
            // The second pass lists each parameter's bold name, its type and its description,
            // again pairing the two lists by position.
            for (int i = 0; i < nhFuncDecl.Parameters.Count; i++)
            {
                IPattern parameter = nhFuncDecl.Parameters[i];
                ParameterDeclarationNH nhParDecl = nhFuncDecl.ParameterDescriptions[i];


                builder.AppendLine("      <div class=\"row\">");
                builder.AppendLine("         <div class=\"col-md3 mr-1 ml-3\"><span class=\"black-text\"><b>" +
                                  nhParDecl.Name + "</b></span></div>");
                builder.AppendLine("         <div class=\"col-md3 mr-1 ml-2\"><span class=\"blue-text\">" +
                                  nhParDecl.TypeName + "</span></div>");
                builder.AppendLine("         <div class=\"col-md3 mr-1 ml-1\"><span class=\"black-text\">" +
                                  nhParDecl.Description + "</span></div>");
                builder.AppendLine("   </div>");

            }
            builder.AppendLine("   </div>");
            builder.AppendLine("</div>");

            return builder.ToString();
        }

        /// <summary>
        /// Writes the compact tooltip: an optional method icon, the signature with the selected
        /// parameter in bold, the function summary, and then either that parameter's description or
        /// a parameter count.
        /// </summary>
        public static string WriteHtmlFunctionActipro(bool includeImage, string functionName, FunctionDeclarationNH nhFuncDecl, 
            int? parameterIndex, string description)
        {
            StringBuilder builder = new StringBuilder();
           
            if (includeImage)
            {
                // The image source is built from the escaped name of CommonImageKind.Method.
                builder.Append(@"<img src=""resource:");
                builder.Append(HtmlContentProvider.Escape(CommonImageKind.Method.ToString()));
                builder.Append(@""" align=""absbottom"" /> ");
            }

            builder.Append(@"<span style=""color:blue;"">function</span> ");
            builder.Append(@"<span style=""color:#007d9a;""> ");
            // Only the function name is escaped. Type names, parameter names and descriptions are
            // appended as raw HTML.
            builder.Append(HtmlContentProvider.Escape(nhFuncDecl.Name.Text));
            builder.Append(@"</span> ");
            builder.Append(@"<span style=""color:black;""> ");
            builder.Append("(");
            builder.Append(@"</span> ");

            string parameterFunctionDescription = "";
            for (int i = 0; i < nhFuncDecl.Parameters.Count; i++)
            {
                if (i > 0)
                    builder.Append(", ");

                IPattern parameter = nhFuncDecl.Parameters[i];
                ParameterDeclarationNH nhParDecl = nhFuncDecl.ParameterDescriptions[i];
                // The opening bold tag is written only when the index is non-null, at least 0 and
                // equal to i. The closing tag below tests i == parameterIndex, which is false for
                // null, so the two tags stay paired. The selected pattern's ToTreeString(0)
                // becomes the label for its description.
                if (parameterIndex >= 0 && i == parameterIndex.GetValueOrDefault())
                {
                    builder.Append("<b>");
                    parameterFunctionDescription = parameter.ToTreeString(0);
                }
                builder.Append(@"<span style =""color: blue;"">");
                builder.Append(nhParDecl.TypeName + "&nbsp;&nbsp;");
                builder.Append("</span>");

                builder.Append(@"<span style=""color: black;"">");
                builder.Append(nhParDecl.Name);
                builder.Append("</span>");

                if (i == parameterIndex)
                {
                    builder.Append("</b>");
                }

            }

            builder.Append(")<br/>");

            builder.Append(@"<span style=""color:black;""> ");

            builder.Append("<b>Summary:</b> " + nhFuncDecl.FunctionDescription);
            builder.Append("</span><br/>");
            // The detail line needs a non-null index and a non-empty description list. The index
            // reads ParameterDescriptions directly, so it must be below that list's Count. If no
            // parameter matched, the label stays empty.
            if (nhFuncDecl != null && nhFuncDecl.ParameterDescriptions.Count > 0 && parameterIndex != null)
            {
                builder.Append("<span style=\"color: black;\"><b>" + parameterFunctionDescription + ": </b>" + nhFuncDecl.ParameterDescriptions[parameterIndex.GetValueOrDefault()].Description + "</span>");
            }
            else
            {
                // This is the fallback when there is no index or no descriptions. For example, a
                // count of 1 gives "This function has 1 parameter." and a count of 3 or 0 gives
                // "parameters".
                builder.AppendFormat(@"<br/><span style=""color:black;"">This function has {0} parameter{1}.</span>", nhFuncDecl.Parameters.Count, nhFuncDecl.Parameters.Count == 1 ? string.Empty : "s");
            }

            return builder.ToString();
        }

        /// <summary>
        /// Reads in an embedded resource as a string.
        /// </summary>
        /// <param name="resourceName">The name of the resource to read in (ex. - MyNamespace.MyFile.txt).</param>
        /// <returns>The resource as a string.</returns>
        public static string ReadCSSResource(string resourceName)
        {
            string returnValue = null;

            // A resource name not found in the assembly yields a null stream, which the
            // StreamReader constructor rejects with ArgumentNullException. Otherwise the whole
            // resource is read as text, and both objects are disposed by the using blocks.
            using (Stream stream = System.Reflection.Assembly.GetAssembly(typeof(HtmlHelper)).GetManifestResourceStream(resourceName))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    returnValue = reader.ReadToEnd();
                    reader.Close();
                }
            }

            return returnValue;
        }
    }

}
