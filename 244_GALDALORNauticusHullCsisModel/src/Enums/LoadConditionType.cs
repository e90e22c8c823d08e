using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Provide names and recommended data source for load condition types
    /// </summary>
    public class LoadConditionType
    {
        
    }
}
