/*
 * Holds oil film text supplied by the caller for one operating condition and renders it under a
 * header naming the result and the condition.
 */
using System.Text;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class OilFilmResult
    {
        private readonly string _name;
        private readonly OperatingCondition _operatingCondition;
        public string Content { get => _content; set => _content = value; }
        private string _content = string.Empty;

        public OilFilmResult(OperatingCondition oc, string resultName)
        {
            _name = resultName;
            _operatingCondition = oc;
        }


        public string GetRichtTextResult(bool isMelvenixRule=true)
        {
            var sb = new StringBuilder();
            sb.Append(_name.ToUpper() + " - OPERATING CONDITION " + _operatingCondition.Index + " (" + _operatingCondition.Name.ToUpper() + ")\r\n");
            // The rule reference line is included by default and is left out only when the caller
            // passes false.
            if (isMelvenixRule)
            {
                sb.AppendLine("According to RendaFen Pt.4 Ch. 2 Sec.4 [2.1.6]");
            }
            sb.Append("---------------------------------------------------------------------------------------\r\n");
            // Content is appended as given, followed by a line break; if Content was never set,
            // only the header and separator are printed.
            sb.AppendLine(_content);
            return sb.ToString();
        }
    }
}
