/*
 * Opens an attachment in an external program, blocks until the program exits, and stores the file
 * back if its last-write time changed. The IAttachment constructor lets the attachment create its
 * working file, writes changes into Data, LastModified and ModifiedBy, and then queues a
 * background save. The XmlElement constructor uses OpenXMLAttachment to copy the cached <OID>.bin
 * into a per-OID folder and copies changes back to that cache. In both constructors the open flag
 * is set for the whole call, and the working file and its folder are deleted afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using static GALDALOR.NMCP.WorkflowManager.BL.Utility;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public class OpenAttachment
    {
        private readonly Process _proc;
        private readonly string _watchfile = "";
        /// <summary>
        /// A file that is missing before the wait gets DateTime.Now, so a file created later counts
        /// as changed.
        /// </summary>
        private readonly DateTime _dt;
        
        /// <summary>
        /// All the work happens inside the constructor and blocks until the external program exits.
        /// </summary>
        public OpenAttachment(IAttachment att)
        {
            if (att != null)
            {
                att.IsOpen = true; //prevent user from deleting an attachment while it is activated

                string message;
                _proc = att.Open(out _watchfile, out message);
                if (_proc != null)
                {
                    //wait for the process to exit
                    _dt = System.IO.File.Exists(_watchfile) ? System.IO.File.GetLastWriteTime(_watchfile) : DateTime.Now;
                    _proc.WaitForExit();

                    // Edits to a ReadOnly attachment are discarded.
                    if (!att.ReadOnly && System.IO.File.Exists(_watchfile)
                        && _dt != System.IO.File.GetLastWriteTime(_watchfile))
                    {
                        // The whole file replaces Data, and ModifiedBy gets the upper-cased user
                        // name.
                        att.Data = System.IO.File.ReadAllBytes(_watchfile);
                        att.LastModified = System.IO.File.GetLastWriteTime(_watchfile);
                        att.ModifiedBy = Environment.UserName.ToUpper();
                    }
                }
                else
                {
                    // The attachment's ToString supplies the name in the log text.
                    new Common.Logger.Logger().Warn(typeof(OpenAttachment), "Failed to open attachment " + att);

                    MessageBox.Show("Failed to open attachment\r\n\r\n" + message, "Open attachment", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                if (System.IO.File.Exists(_watchfile))
                {
                    //Delete existing file!
                    try
                    {
                        System.IO.File.Delete(_watchfile);
                        // Removes the folder the working file lived in. This succeeds only if the
                        // folder is empty, and any failure is ignored.
                        System.IO.Directory.Delete(System.IO.Path.GetDirectoryName(_watchfile));
                    }
                    catch 
                    {
                    }
                }

                att.IsOpen = false;
            }
            // Queues a save of the attachment whether or not it changed.
            BackgroundSaving.Save("Attachment updated", att);
        }

        public OpenAttachment(XmlElement xmlatt)
        {
            if (xmlatt != null)
            {
                xmlatt.SetAttribute("IsOpen", "Yes"); //prevent user from deleting an attachment while it is activated

                string message;
                _proc = OpenXMLAttachment(xmlatt, out _watchfile, out message);
                if (_proc != null)
                {
                    //wait for the process to exit
                    _dt = System.IO.File.Exists(_watchfile) ? System.IO.File.GetLastWriteTime(_watchfile) : DateTime.Now;
                    _proc.WaitForExit();

                    // ReadOnly is compared case-insensitively with "true"; a missing attribute
                    // reads as empty, so write-back is allowed.
                    if (xmlatt.GetAttribute("ReadOnly").ToLower() != "true")
                    {
                        //Overwrite the existing attachment with the changed file
                        if (System.IO.File.Exists(_watchfile) && _dt != System.IO.File.GetLastWriteTime(_watchfile))
                        {
                            // The same cache path OpenXMLAttachment copies from, so the edit
                            // replaces the cached copy.
                            var cachePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MELVENIX\\Machinery\\" + xmlatt.GetAttribute("OID") + ".bin");
                            System.IO.File.Copy(_watchfile, cachePath, overwrite: true);
                            // Stored with DateTime.ToString(), the default format of the current
                            // culture.
                            xmlatt.SetAttribute("LastModified", System.IO.File.GetLastWriteTime(_watchfile).ToString());
                        }
                    }
                }
                else
                {
                    // Logs the element's tag name, not its OID.
                    new Common.Logger.Logger().Warn(typeof(OpenAttachment), "Failed to open attachment " + xmlatt?.Name);

                    MessageBox.Show("Failed to open attachment\r\n\r\n" + message, "Open attachment", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                if (System.IO.File.Exists(_watchfile))
                {
                    //Delete existing file!
                    try
                    {
                        System.IO.File.Delete(_watchfile);
                        System.IO.Directory.Delete(System.IO.Path.GetDirectoryName(_watchfile));
                    }
                    catch
                    {
                    }
                }
                xmlatt.SetAttribute("IsOpen", "");
            }
        }

        private Process OpenXMLAttachment(XmlElement xmlatt, out string watchfile, out string message)
        {
            message = "";
            var datapath = PathUtility.GetDataPath() + "\\";

            var watchfile1 = "";
            string toolName = "";
            string arg = "";

            var OIDString = xmlatt.GetAttribute("OID");
            var dpath = datapath + OIDString;
            try
            {
                // A failure here is only logged. The copy below then fails and the open is reported
                // as failed.
                System.IO.Directory.CreateDirectory(dpath);
            }
            catch (System.Exception ex)
            {
                new Common.Logger.Logger().Error(typeof(OpenAttachment), "Unable to open offline attachment", ex);
            }

            var fName = dpath + "\\" + System.IO.Path.GetFileName(xmlatt.GetAttribute("FileName"));
            var cachePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MELVENIX\\Machinery\\" + OIDString + ".bin");
            try
            {
                // A copy failure, for example a missing cache file, ends the open here.
                System.IO.File.Copy(cachePath, fName);
            }
            catch (System.Exception ex)
            {
                new Common.Logger.Logger().Error(typeof(OpenAttachment), "Unable to open offline attachment", ex);
                watchfile = "";
                message = ex.Message;
                return null;
            }
            // The copied file is both the watched file and, unless its extension maps to a
            // program, the thing that is started; Process.Start then opens it with the file's
            // associated program.
            watchfile1 = toolName = fName;

            watchfile = watchfile1;

            Process activeProcess = null;
            if (toolName != "")
            {
                var ext = System.IO.Path.GetExtension(toolName).ToLower();
                if (ext == ".xls" || ext == ".doc")
                {
                    // For .doc the quoted path is preceded by "/z"; for .xls it is just the quoted
                    // path.
                    arg = (ext == ".doc" ? "/z \"" : "\"") + toolName + "\"";
                    toolName = FileVisitor.GetToolForExtension(ext);
                }
                if (toolName != "")
                {
                    try
                    {
                        activeProcess = System.Diagnostics.Process.Start(toolName, arg);
                    }
                    catch (Exception e)
                    {
                        message = e.Message;
                    }
                }
                else {
                            // Reached when no program is mapped to .xls or .doc.
                            message = "Required tool may not be installed";
                }
            }
            return activeProcess;
        }
    }
}
