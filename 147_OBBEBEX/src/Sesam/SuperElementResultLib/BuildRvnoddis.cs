/*
 * Declares the BuildRvnoddis class, which has no members.
 */
namespace OBBEBEX.Sesam.SuperElementResultLib
{
    public class BuildRvnoddis
    {
    }
}
