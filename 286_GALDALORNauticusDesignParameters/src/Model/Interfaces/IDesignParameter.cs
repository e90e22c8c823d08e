/*
 * Contract for a design parameter: a name, an expression and change notification.
 */
using System.ComponentModel;

namespace GALDALOR.Nauticus.DesignParameters.Plugin.Model.Interfaces
{
    public interface IDesignParameter
    {
        event PropertyChangedEventHandler PropertyChanged;
        string DynamicName { get; set; }
        string Expression { get; set; }
    }
}
