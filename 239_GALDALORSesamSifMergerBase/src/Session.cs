/*
 * Holds static settings shared by every caller in the process, and builds the header lines that
 * identify a program run.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Sesam.SifMerger.Base
{
    public static class Session
    {
        public static string OuputPath { get; set; }
        public static double Precision {get; set;}
        public static int PrintPrecision {get; set;}
        public static string Version { get { return "1.0"; } }

        public static List<string> GetProgramIdentificationStrings()
        {
            // Each header line starts with nine spaces so the labels line up.
            string space = new String(' ', 9);
            // Date and time use the current culture's short formats; the COMPUTER line puts x64 or
            // x86 before the platform name, e.g. "x64 Win32NT".
            List<string> list = new List<string>(new[]{
                string.Format("{0}DATE:       {1}      TIME:           {2}", space, DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString()),
                space + "PROGRAM:    SifMerger     VERSION:        " + Version,
                string.Format("{0}COMPUTER:   {1}{2}",space, Environment.Is64BitOperatingSystem ? "x64 " : "x86 ",Environment.OSVersion.Platform),
                space + "USER:       " + Environment.UserName
            });
            return list;
        }
    }
}
