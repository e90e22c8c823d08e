/*
 * Exposes one application version's details through getter methods only, under a fixed GUID for
 * COM identification.
 */
using System;
using System.Runtime.InteropServices;

namespace GALDALOR.ApplicationVersionManager.Core
{
    [Guid("BC1720F8-4B4F-4C04-8AD1-05C6DE622255")]
    public interface IApplicationWrapper
    {
        string GetVersion();

        string GetName();

        string GetInstallPath();

        bool GetIsDefault();

        string GetExeFilePath();

        string GetProductType();
    }
}
