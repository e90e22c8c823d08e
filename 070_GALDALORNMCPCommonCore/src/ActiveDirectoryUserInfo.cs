/*
 * Holds the account attributes read by ADQueryHelper. Every property starts as an empty string, so
 * an attribute absent in the directory reads as empty rather than null. The setters are internal,
 * so only this assembly fills them in.
 */
namespace GALDALOR.NMCP.Common.Core
{
    public class ActiveDirectoryUserInfo
    {
        public ActiveDirectoryUserInfo()
        {
            Signature = string.Empty;
            FullName = string.Empty;
            FirstName = string.Empty;
            LastName = string.Empty;
            DepartmentLongName = string.Empty;
            DepartmentShortName = string.Empty;
            Mail = string.Empty;
        }
        public string Signature { get; internal set; }
        public string FullName { get; internal set; }
        public string FirstName { get; internal set; }
        public string LastName { get; internal set; }
        public string DepartmentShortName { get; internal set; }
        public string DepartmentLongName { get; internal set; }
        public string Mail { get; internal set; }
    }
}
