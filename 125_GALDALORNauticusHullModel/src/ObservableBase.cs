/*
 * Supplies a settable ScriptableName, inherited by MainDimensions, that starts as null.
 */
namespace GALDALOR.Nauticus.Hull.Model
{
    public class ObservableBase
    {
        public string ScriptableName { get; set; }
    }
}
