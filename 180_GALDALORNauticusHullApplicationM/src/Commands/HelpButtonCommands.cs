/*
 * Opens product help documents from help-menu commands. Each public Show method passes one fixed
 * document name to DisplayHelpFile. DisplayHelpFile builds a file URI from the running assembly's
 * folder plus the help subfolder returned by GetPathForManuals, then hands it to the Windows
 * shell. DisplayFile opens a caller-supplied path without that prefix. The class holds no state,
 * so its methods can be called in any order.
 */
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using HelpProvider = GALDALOR.Commons.Plugin.Container.Helpers.HelpProvider;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Commands
{
    public class HelpButtonCommands
    {
        public void ShowInstGuide()
        {
            // DisplayHelpFile catches and shows its own exceptions, so this outer catch only logs
            // to the console anything raised outside that handler.
            try
            {
                // Spaces are written as %20 because the name becomes part of a file URI, and the
                // string is passed on without further encoding.
                DisplayHelpFile("Nauticus%20Hull%20Installation%20Guide.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowRelDoc()
        {
            try
            {
                DisplayHelpFile("ReleaseDoc.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowExplHull()
        {
            try
            {
                DisplayHelpFile("BrixExplorerHull.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowConvJobs()
        {
            try
            {
                DisplayHelpFile("ConvertOldJobs.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowRudder()
        {
            try
            {
                DisplayHelpFile("rudder.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowContSec()
        {
            try
            {
                DisplayHelpFile("ContainerSecuring.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowGlobULS()
        {
            try
            {
                DisplayHelpFile("UsersManual_GlobalULS.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowSimpTor()
        {
            try
            {
                DisplayHelpFile("Simplified%20Torsion.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowSimpFat()
        {
            try
            {
                DisplayHelpFile("FatigueUser.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowSectSca()
        {
            try
            {
                // Opens the same document as ShowRelDoc.
                DisplayHelpFile("ReleaseDoc.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void Show3DCom()
        {
            try
            {
                DisplayHelpFile("pilotwum.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void Show3DHow()
        {
            try
            {
                DisplayHelpFile("3DBeamHow2.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void Show3DMan()
        {
            try
            {
                DisplayHelpFile("3DBeamManual.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowPulsMan()
        {
            try
            {
                DisplayHelpFile("UsersManual_PULS.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowGenCross()
        {
            try
            {
                DisplayHelpFile("Cross%20Sections.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowProfEdit()
        {
            try
            {
                // A .chm help file rather than a PDF; the shell opens it with whatever application
                // is registered for that extension.
                DisplayHelpFile("ProfEdit.chm");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowDXFImp()
        {
            try
            {
                DisplayHelpFile("dxf_guidelines.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowCargoHold()
        {
            try
            {
                DisplayHelpFile("NauticusHullFEA.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowBuck1A1()
        {
            try
            {
                DisplayHelpFile("MELVENIX-1A1-Ship-FEABucklingPostProcessing.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowBuckBulk()
        {
            try
            {
                DisplayHelpFile("CSR-BulkShip-FEABucklingPostProcessing.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowBuckTank()
        {
            try
            {
                DisplayHelpFile("CSR-TankShip-FEABucklingPostProcessing.pdf");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private string GetPathForManuals()
        {
            try
            {
                // GetDirectoryName strips the assembly's file name and leaves its folder.
                // Path.Combine then appends the help folder but adds no trailing separator, so the
                // result ends in one only if HelpProvider.HelpFileFolder does.
                return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), HelpProvider.HelpFileFolder);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return string.Empty;
            }
        }

        private void DisplayHelpFile(string fileName)
        {
            try
            {
                var p = new Process();
                var path = "file:///" + @GetPathForManuals() + fileName;
                p.StartInfo.FileName = path;
                // Shell execution lets a URI or document open through its registered handler;
                // without it, Process.Start would try to run the target as an executable.
                p.StartInfo.UseShellExecute = true;
                p.Start();
            }
            catch (Exception ex)
            {
                // Failures here, such as the exception Process.Start throws when the shell cannot
                // open the target, are shown to the user in a dialog rather than only logged.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Opens a caller-supplied path or URI as given, with no help-folder prefix; unlike
        /// DisplayHelpFile, it reports failures only to the console, so the user sees nothing when
        /// the open fails.
        /// </summary>
        public void DisplayFile(string helpPath)
        {
            try
            {
                var p = new Process
                {
                    StartInfo =
                    {
                        FileName = helpPath,
                        UseShellExecute = true,
                        Verb = "open"
                    }
                };

                    p.Start();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

    }

}
