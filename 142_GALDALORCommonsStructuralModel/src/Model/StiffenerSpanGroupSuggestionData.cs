/*
 * Carries two flags and the spans posStiffenerSpan and negStiffenerSpan for a stiffener span group
 * suggestion.
 */
namespace GALDALOR.Commons.StructuralModel.Model;

public class StiffenerSpanGroupSuggestionData
{
    public bool StiffenerGroupSatisfied { get; set; }
    public bool FirstStiffenerSpan { get; set; }
    public StiffenerSpan posStiffenerSpan { get; set; }
    public StiffenerSpan negStiffenerSpan { get; set; }
}
