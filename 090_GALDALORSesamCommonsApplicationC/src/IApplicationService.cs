/*
 * Contract to query, check and request application exit with a code.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public interface IApplicationService
    {
        bool IsExiting();

        bool CanExit();

        void Exit(int exitCode);

        bool RequestExit(int exitCode);
    }
}
