using System.Threading.Tasks;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    /// <summary>
    /// Tree node operations that run as one unit against the store.
    /// </summary>
    public interface ITreeObjectAtomics
    {
        Task<ICalculation> CopyCalculationAsync(ITreeObject parent, string calcName, ICalculation refCalc);
    }
}
