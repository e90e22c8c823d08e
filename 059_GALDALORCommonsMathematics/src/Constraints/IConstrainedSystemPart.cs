/*
 * A system part links back to its system and refreshes its Configuration from an array.
 */
namespace GALDALOR.Commons.Mathematics.Constraints
{
    public partial interface IConstrainedSystemPart
    {
        IConstrainedSystem ConstrainedSystem { get; set; }
        double[] Configuration { get; }
        void Update(double[] configuration);
    }
}
