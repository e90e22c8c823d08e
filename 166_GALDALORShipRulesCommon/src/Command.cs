/*
 * Plain holders for a command name with its argument, and for a service name with its script file;
 * both constructors start every string as empty rather than null.
 */
namespace GALDALOR.ShipRules.Common
{
    public class AppCommand
    {
        public AppCommand()
        {
            Command = "";
            Argument = "";
        }

        public string Command { get; set; }
        public string Argument { get; set; }
    }

    public class ServiceEntry
    {
        public ServiceEntry()
        {
            ServiceName = "";
            ScriptFile = "";
        }

        public string ServiceName { get; set; }
        public string ScriptFile { get; set; }
    }
}
