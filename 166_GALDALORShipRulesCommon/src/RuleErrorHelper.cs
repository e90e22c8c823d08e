/*
 * Helpers for startup message logs: one loads a startup XML file through a new StartUpUtility and
 * returns its message log, and the other prints each message's text on its own console line.
 */
using System;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.ShipRules.Common
{
    public class RuleErrorHelper
    {
        public static LMessage[] LoadMessagesFromStartupXML(string fileNameAndPath)
        {
            StartUpUtility suUtility = new StartUpUtility();

            suUtility.LoadStartupXML(fileNameAndPath);

            return suUtility.GetMessageLog();
        }

        public static void DumMessagesToConsole(LMessage[] messages)
        {
            foreach( LMessage message in messages)
            {
                Console.WriteLine(message.Message);
            }
        }
    }
}
