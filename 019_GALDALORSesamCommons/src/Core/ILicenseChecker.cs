/*
 * Contract for deciding whether a given enum licence key is granted.
 */
using System;

namespace GALDALOR.Sesam.Commons.Core
{
    public interface ILicenseChecker
    {
        bool Check(Enum licenseKey);
    }
}
