/*
 * Plain data holder for version numbers, a host string and a preformatted version string, with no
 * behaviour of its own.
 */
namespace PULS.DataStructures
{
  public class PULSVersionOut
  {

    public int URLVersionMajor { get; set; }
    public int URLVersionMinor { get; set; }
    public int PULSVersion { get; set; }
    public int BuildVersion { get; set; }
    public string Host { get; set; }
    public string VersionString { get; set; }
  }

}
