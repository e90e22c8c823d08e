/*
 * Declares settable switches and file paths for writing a result file and a capacity model.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IStructuralObject
    {
        bool WriteResultFile { get; set; }
        string ResultFileNamePath { get; set; }

        bool WriteCapacityModel { get; set; }
        string CapacityModelFileNamePath { get; set; }
    }
}
