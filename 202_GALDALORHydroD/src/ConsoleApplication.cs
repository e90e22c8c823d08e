/*
 * Entry point that builds a console bootstrapper and hands it control through Run.
 */
namespace GALDALOR.HydroD
{
    public class ConsoleApplication
    {
        public static void Main()
        {
            new ConsoleBootstrapper().Run();
        }
    }
}
