/*
 * Hands out a fresh integer id on each CreateNextId call.
 */
namespace GALDALOR.Sesam.Converters.Common.Services.Common;

public interface IIdGenerator
{
    int CreateNextId();
}
