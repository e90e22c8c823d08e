/*
 * Names planes by the three axis letters X, Y and Z.
 */
namespace OcxReader
{
    public enum PlaneTypeEnum
    {
        X,
        Y,
        Z
    }
}
