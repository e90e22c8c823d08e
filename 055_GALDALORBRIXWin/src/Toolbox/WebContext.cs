using System;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Basis;
using System.Web;

namespace GALDALOR.BRIX.Win.Toolbox
{
    /// <summary>
    /// Static helpers that carry a tool's state and context between the desktop tool and a web
    /// page, through the "PLACookie" cookie and the "ToolState" and "ToolContext" URL parameters.
    /// </summary>
    class WebContext
    {

        /// <summary>
        /// The cookie value takes priority over the request parameter. Any value that does not
        /// parse as a ToolStateEnum name, including a missing one, falls back to ReadOnly.
        /// </summary>
        public static ToolStateEnum GetToolState(HttpContext context)
        {
            HttpRequest request = context.Request;
            string currentState = "";
            HttpCookie cookie = request.Cookies["PLACookie"];
            if (cookie != null)
            {
                currentState = cookie["ToolState"];
            }
            // An empty cookie value counts as missing, so the request parameters are tried next.
            if ((currentState == null) || (currentState == ""))
                currentState = request.Params["ToolState"];
            ToolStateEnum state;
            try
            {
                // The parse ignores case, so "readonly" and "ReadOnly" give the same state. A null
                // string throws and lands in the fallback below.
                state = (ToolStateEnum)Enum.Parse(typeof(ToolStateEnum), currentState, true);
            }
            catch (Exception)
            {
                state = ToolStateEnum.ReadOnly;
            }
            return state;
        }

        /// <summary>
        /// The state name is written without URL encoding. This relies on enum names holding only
        /// characters that are valid in a URL.
        /// </summary>
        public static string AddToolStateToUrl(ToolStateEnum state, string url)
        { 
            string newUrl = WebContext.AddParamToUrl("ToolState", state.ToString(), url, false);
            return newUrl;
        }
        public static void AddToolStateToCookie(ToolStateEnum state, HttpContext context)
        {
            HttpResponse response = context.Response;
            // This reuses a PLACookie already on the response, so other values set in the same
            // response are kept alongside ToolState.
            HttpCookie cookie = response.Cookies["PLACookie"];
            bool newCookie = false;
            if (cookie == null)
            {
                cookie = new HttpCookie("PLACookie");
                newCookie = true;
            }
            cookie["ToolState"] = state.ToString();
            // Only a newly created cookie is added. Adding again would put a second PLACookie on
            // the response.
            if (newCookie)
                response.Cookies.Add(cookie);
        }

        /// <summary>
        /// Removes the given named parameter and its value from url
        /// </summary>
        /// <param name="param">parameter</param>
        /// <param name="url">url to remove from</param>
        public static string RemoveNamedParameterFromUrl(string param, string url)
        {
            string modifiedUrl = url;
            // A '?' at position 0 gives index 0, which is not > 0, so such a URL is returned
            // unchanged.
            int index = modifiedUrl.IndexOf("?");
            if (index > 0)
            {
                // The name match ignores case and includes the leading '?' or '&' and the trailing
                // '=', so "id" does not match "userid=". Only the first occurrence is handled.
                int paramIndex = modifiedUrl.ToLower().IndexOf("?" + param.Trim().ToLower() + "=", index);
                if (paramIndex < 0)
                    paramIndex = modifiedUrl.ToLower().IndexOf("&" + param.Trim().ToLower() + "=", index);
                // This moves paramIndex past the '?' or '&' onto the name itself. A miss stays at
                // -1 and fails the check below.
                if (paramIndex >= 0)
                    paramIndex++;
                if (paramIndex >= index)
                {
                    int separator = modifiedUrl.IndexOf("&", paramIndex);
                    if (separator == -1)
                    {
                        //Param name is the last param in the url, remove it.
                        modifiedUrl = modifiedUrl.Substring(0, paramIndex - 1);
                    }
                    else
                    {
                        // This keeps the text up to the name and drops everything through the next
                        // '&'. Example: "a?x=1&y=2" with x gives "a?y=2".
                        string newUrl = modifiedUrl.Substring(0, paramIndex);
                        newUrl += modifiedUrl.Substring(separator + 1);
                        modifiedUrl = newUrl;
                    }
                }
            }
            return modifiedUrl;
        }

        /// <summary>
        /// Adds/updates the given named parameter and its value from url
        /// </summary>
        /// <param name="param">parameter</param>
        /// <param name="val">value</param>
        /// <param name="url">url to add to</param>
        /// <param name="urlEncodeValue">indicates whether val should be encoded</param>
        public static string AddParamToUrl(string param, string val, string url, bool urlEncodeValue)
        {
            string modifiedUrl = url;
            string trailing = "";
            // This uses the same matching rules as RemoveNamedParameterFromUrl. If the name is
            // already present, its value is replaced where it stands and the parameters after it
            // are kept.
            int index = modifiedUrl.IndexOf("?");
            if (index > 0)
            {
                int paramIndex = modifiedUrl.ToLower().IndexOf("?" + param.Trim().ToLower() + "=", index);
                if (paramIndex < 0)
                    paramIndex = modifiedUrl.ToLower().IndexOf("&" + param.Trim().ToLower() + "=", index);
                if (paramIndex >= 0)
                    paramIndex++;
                if (paramIndex >= index)
                {
                    int separator = modifiedUrl.IndexOf("&", paramIndex);
                    if (separator == -1)
                    {
                        //Param name is the last param in the url, doesn't need trailing part
                        trailing = "";
                    }
                    else
                    {
                        // The trailing part starts at the '&', so the parameters that follow are
                        // appended unchanged after the new value.
                        trailing = trailing + modifiedUrl.Substring(separator);
                    }
                    // For other params, trail them 
                    modifiedUrl = modifiedUrl.Substring(0, paramIndex);
                }
                else
                {
                    // The name is not present but a query exists, so the new pair goes at the end.
                    // Example: "p?a=1" plus b=2 gives "p?a=1&b=2".
                    modifiedUrl = modifiedUrl + "&";
                }
            }
            else
            {
                // This also runs when '?' is at position 0. In that case a second '?' is appended.
                modifiedUrl = modifiedUrl + "?";
            }
            // Callers pass false for values that are already URL-safe. Otherwise val is encoded
            // here and never encoded twice.
            if (urlEncodeValue)
                val = HttpUtility.UrlEncode(val);
            modifiedUrl = modifiedUrl + param + "=" + val;

            //Add trailing part
            modifiedUrl += trailing;
            return modifiedUrl;
        }

        /// <summary>
        /// Gets the value for given named parameter from url
        /// </summary>
        /// <param name="param"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetParameterValueFromUrl(string param, string url)
        {
            string value = "";
            // The whole URL is lowercased before the value is extracted, so the returned value is
            // always lowercase. No URL decoding is applied.
            string lowerCase = url.ToLower();
            string paramLower = param.Trim().ToLower();
            int index = lowerCase.IndexOf("?");
            if (index > 0)
            {
                int paramIndex = lowerCase.IndexOf("?" + paramLower + "=", index);
                if (paramIndex < 0)
                    paramIndex = lowerCase.IndexOf("&" + paramLower + "=", index);
                if (paramIndex >= 0)
                    paramIndex += 1 + paramLower.Length + 1;
                if (paramIndex >= index)
                {
                    int separator = lowerCase.IndexOf("&", paramIndex);
                    if (separator == -1)
                    {
                        value = lowerCase.Substring(paramIndex);
                    }
                    else
                    {
                        value = lowerCase.Substring(paramIndex, separator - paramIndex);
                    }
                }
            }
            return value;
        }
        /// <summary>
        /// Adds given BX context to the tool
        /// </summary>
        /// <param name="toolContext"></param>
        /// <param name="url"></param>
        public static string AddToolContextToUrl(
            ContextPropertyCollection toolContext,
            string url)
        {
            string toUrl = url;
            // An empty context adds no parameter, so the URL stays unchanged.
            if (toolContext.Count > 0)
            {
                string contextString = toolContext.GetCommaSeparatedContext();
                // The comma-separated context is URL-encoded, because its commas and other
                // characters would otherwise break the query.
                toUrl = WebContext.AddParamToUrl("ToolContext", contextString, toUrl, true);
            }
            return toUrl;

        }

        /// <summary>
        /// Gets the Tool Context collection from query string and the cookie
        /// </summary>
        /// <param name="context"></param>
        /// <returns>ContextPropertyCollection</returns>
        public static ContextPropertyCollection GetToolContext(HttpContext context)
        {
            string queryContext = null;
            string cookieContext = null;
            HttpRequest request = context.Request;
            queryContext = request.Params["ToolContext"];
            // ASP.NET already decodes request parameters once, which matches the explicit encode
            // in AddToolContextToUrl.
            HttpCookie cookie = request.Cookies["PLACookie"];
            if (cookie != null)
            {
                cookieContext = cookie["ToolContext"];
                cookieContext = HttpUtility.UrlDecode(cookieContext);
            }
            // Cookie values are added first and query values second. On a shared key the query
            // value is applied last.
            ContextPropertyCollection toolContext = new ContextPropertyCollection();
            if (cookieContext != null && cookieContext.Length > 0)
                toolContext.AddCommaSeparatedContext(cookieContext);
            if (queryContext != null && queryContext.Length > 0)
                toolContext.AddCommaSeparatedContext(queryContext);
            return toolContext;
        }

        /// <summary>
        /// Adds tool's context to cookie
        /// </summary>
        /// <param name="toolContext"></param>
        /// <param name="context"></param>
        public static void AddToolContextToCookie(
            ContextPropertyCollection toolContext,
            HttpContext context)
        {
            HttpResponse response = context.Response;
            // This reuses a PLACookie already on the response, so other values set in the same
            // response, such as ToolState, are kept alongside ToolContext.
            HttpCookie cookie = response.Cookies["PLACookie"];
            if (cookie == null)
                cookie = new HttpCookie("PLACookie");
            string contextString = toolContext.GetCommaSeparatedContext();
            cookie["ToolContext"] = HttpUtility.UrlEncode(contextString);
            response.Cookies.Set(cookie);
        }
    }
}
