/*
 * Starts the Windows Forms rule editor, handing the first command-line argument, if any, to the
 * main form as a rule project file before running it.
 */
using System;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Rules.Win
{
    public class BRIXRuleEditor
    {
        /// <summary>
        /// Windows Forms requires a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main(String[] args)
        {
            Application.EnableVisualStyles();

            // Stays null when no arguments are given.
            String projectFile = null;
            if (args.Length > 0)
            {
                projectFile = args[0];
            }
            MainForm editor = new MainForm();
            editor.CommandLineRuleProjectFile = projectFile;

            Application.Run(editor);
        }
    }
}
