/*
 * Runs a calculation tool as an external process, blocks until it exits, and then writes back any
 * watched file whose last-write time changed. The ICalculation constructor only stores the
 * calculation, so ActivateAsync must be called to do the work. The XmlElement constructor runs the
 * whole offline cycle itself and relies on ActivateOfflineCalculation to create the working files
 * and start the process. Both paths share _proc, _watchfiles and _dt: timestamps are taken before
 * WaitForExit and compared after it. Afterwards the watched files are deleted and the active flag
 * is cleared, so the item can be deleted again.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Xml;
using GALDALOR.NMCP.Common.Core;
using static GALDALOR.NMCP.WorkflowManager.BL.Utility;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using GALDALOR.NMCP.Common.Logger;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public class ActiveCalculation
    {
        /// <summary>
        /// Process started by the activation; when it is null there is no wait and no change
        /// detection.
        /// </summary>
        private Process _proc;
        private readonly ICalculation _calc;
        /// <summary>
        /// Paths of the files the tool may change; entry i pairs with _dt[i].
        /// </summary>
        private string[] _watchfiles;
        /// <summary>
        /// Last-write times taken before the wait. A file that is missing at that point gets
        /// DateTime.Now, so a file the tool creates later will almost always count as changed.
        /// </summary>
        private DateTime[] _dt;
        /// <summary>
        /// Prefix of the temporary project file, followed by the OID and .xml; the cleanup pattern
        /// in ActivateOfflineCalculation matches names built with it.
        /// </summary>
        private const string _NAUTICUSCALCULATION_PREFIX = "NauticusCalc_";

        /// <summary>
        /// Only stores the calculation; no files are created and no process is started until
        /// ActivateAsync runs.
        /// </summary>
        public ActiveCalculation(ICalculation calc)
        {
            _calc = calc;
        }

        /// <summary>
        /// Calls the calculation's own Activate, waits for the tool, uploads each changed watched
        /// file through UpdateAttachmentAsync, stamps History and LastModified, deletes the working
        /// files and queues a partial save. When Activate sets okToError, the error dialog, the
        /// file cleanup and the save are skipped. The method runs synchronously on the caller's
        /// thread until the first await, so WaitForExit blocks that thread.
        /// </summary>
        public async Task ActivateAsync()
        {
            bool okToError = false;
            // Taken before Activate so the later checks use the value the calculation had when
            // activation began.
            string opener = _calc.OpenedBy;
            // Upper-cased so it can be compared with OpenedBy and matches the user name written
            // into History below.
            string currentUser = System.Environment.UserName.ToUpper();

            _calc.IsActive = true; //prevent user from deleting an attachment while it is activated

            string msg;
            // Activate fills _watchfiles, msg and okToError. The cleanup loop below reads
            // _watchfiles whenever okToError is false, even if no process started, so Activate
            // must supply an array in that case.
            _proc = _calc.Activate(out _watchfiles, out msg, out okToError);
            if (_proc != null)
            {
                //wait for the process to exit
                _dt = new DateTime[_watchfiles.Length];
                for (int i = 0; i < _watchfiles.Length; i++)
                {
                    // Record each file's timestamp before the tool can touch it.
                    _dt[i] = System.IO.File.Exists(_watchfiles[i]) ? System.IO.File.GetLastWriteTime(_watchfiles[i]) : DateTime.Now;
                }
                _proc.WaitForExit();

                bool isChanged = true;
                // When the calculation is writable and marked as opened by a different user, ask
                // before submitting. Answering No sets isChanged to false, so nothing is uploaded,
                // but the files are still deleted below and the edits are lost.
                if (!_calc.ReadOnly && opener != "" && opener != currentUser)
                {
                    if (MessageBox.Show("The calculation is opened by " + opener + "\r\nSubmit changes anyway?", "Submit calculation changes",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                    {
                        isChanged = false;                    
                    }
                }

                bool updateDone = false;
                for (int i = 0; i < _watchfiles.Length; i++)
                {
                    if (System.IO.File.Exists(_watchfiles[i]))
                    {
                        // Uploads only if the calculation is writable, the user confirmed, and the
                        // last-write time moved. For example, a time captured at 10:00:00 and a
                        // save by the tool at 10:05:12 differ, so that file is uploaded.
                        if (!_calc.ReadOnly && isChanged && _dt[i] != System.IO.File.GetLastWriteTime(_watchfiles[i]))
                        {
                            string mainOID = _calc.OID.ToString();
                            string oidstr = _watchfiles[i].Replace((mainOID + "_"), "");
                            // After this await the continuation may run on a thread-pool thread,
                            // so the code that follows does no UI work.
                            await _calc.UpdateAttachmentAsync(_watchfiles[i]).ConfigureAwait(false);
                            updateDone = true;
                        }
                    }
                }
                if (updateDone)
                {
                    // Replaces History with a single timestamped "Changed by" line rather than
                    // appending to it.
                    _calc.History = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - Changed by " + Environment.UserName.ToUpper();
                    _calc.LastModified = System.DateTime.Now;
                }
            }
            else if (!okToError)
            {
                // Reached only when no process started and Activate did not set okToError.
                ShowActivationError(msg);
            }

            // When okToError is set, the watched files are left in place.
            if (!okToError)
            {
                //Deletes watched files and folders.
                for (int i = 0; i < _watchfiles.Length; i++)
                {
                    if (System.IO.File.Exists(_watchfiles[i]))
                    {
                        try
                        {
                            System.IO.File.Delete(_watchfiles[i]);
                            // A FormFlow file sits in its own folder, so that folder is removed as
                            // well. A non-recursive Directory.Delete throws if the folder still
                            // holds files, and the empty catch ignores that.
                            if (_calc.ToolType == ToolType.FormFlow)
                                System.IO.Directory.Delete(System.IO.Path.GetDirectoryName(_watchfiles[i]));
                        }
                        catch
                        { 
                        }
                    }
                }
            }
            // Cleared even when activation failed, so the attachment can be deleted again;
            // ReadOnly is reset as well.
            _calc.IsActive = false;
            _calc.ReadOnly = false;

            // OpenedBy is cleared only when the current user set it; a mark left by another user
            // stays.
            if (opener == currentUser)
                _calc.OpenedBy = "";

            // Queues a partial save with the updated flags and history; it is skipped when
            // okToError is set.
            if (!okToError)
                BackgroundSaving.Save("Calculation updated", _calc, SavingType.PartialBoth);
        }

        /// <summary>
        /// Wraps a raw window handle so that MessageBox.Show can use it as the dialog owner.
        /// </summary>
        private class WindowHandleOwner : IWin32Window
        {
            public IntPtr Handle { get; }

            public WindowHandleOwner(IntPtr handle)
            {
                Handle = handle;
            }
        }

        /// <summary>
        /// Shows an activation failure in an error dialog. When a WPF application exists and the
        /// caller is not on its dispatcher thread, the call is rerun there. With no WPF
        /// application, the dialog appears on the current thread.
        /// </summary>
        private static void ShowActivationError(string message)
        {
            Dispatcher dispatcher = System.Windows.Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                // Invoke blocks the caller until the user closes the dialog on the dispatcher
                // thread.
                dispatcher.Invoke(() => ShowActivationError(message));
                return;
            }

            IntPtr ownerHandle = IntPtr.Zero;
            try
            {
                // MainWindowHandle is zero when the process has no main window, and then the
                // dialog is shown without an owner.
                ownerHandle = Process.GetCurrentProcess().MainWindowHandle;
            }
            catch
            {
                // Best-effort only; fall back to non-owned dialog.
            }

            if (ownerHandle != IntPtr.Zero)
            {
                MessageBox.Show(
                    new WindowHandleOwner(ownerHandle),
                    "Failed to activate calculation\r\n\r\n" + message,
                    "Activate calculation",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show(
                    "Failed to activate calculation\r\n\r\n" + message,
                    "Activate calculation",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Creates the working files for an offline calculation described by xmlcalc and starts its
        /// tool. It returns the process, or null if none was started, and sets embedInWorkflow for
        /// tool version 6 or later. Version 6 or later never starts a process.
        /// </summary>
        private Process ActivateOfflineCalculation(XmlElement xmlcalc, out string[] watchfiles, out string message, out bool embedInWorkflow)
        {
            string toolName = "";
            string arg = "";
            watchfiles = null;
            message = "";
            embedInWorkflow = false;

            // The data path with a trailing backslash, so the OID folder name can be appended
            // directly.
            var datapath = PathUtility.GetDataPath() + "\\";

 
            // Stays 0 for the Excel and FormFlow types, so the version-below-6 checks further down
            // let their tool start.
            int currentVersion = 0;
            // Enum.Parse throws when the ToolType attribute is empty or is not a member name.
            var TType = (ToolType)System.Enum.Parse(typeof(ToolType), xmlcalc.GetAttribute("ToolType"));
            switch (TType)
            {
                // Excel and FormFlow share one branch: the cached file is copied and opened
                // directly.
                case ToolType.Excel:
                case ToolType.FormFlow:
                    {
                        //Create a new filestructure for formflow calculationtool.
                        string dpath = datapath + xmlcalc.GetAttribute("OID");
                        System.IO.Directory.CreateDirectory(dpath);
                        string fileName = dpath + "\\" + System.IO.Path.GetFileName(xmlcalc.GetAttribute("FileName"));
                        // Copies the offline <OID>.bin into a per-OID folder under the data path,
                        // with the attachment's file name. For OID 42 and FileName "C:\x\calc.xls" this
                        // gives datapath\42\calc.xls. Overwrite allows a copy left from an earlier
                        // run.
                        System.IO.File.Copy(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MELVENIX\\Machinery\\" + xmlcalc.GetAttribute("OID") + ".bin"), fileName, true);
                        // At first the tool is the copied file itself; the extension check below
                        // replaces it with the program mapped to .xls or .doc.
                        toolName = fileName;
                        watchfiles = new string[1];
                        watchfiles[0] = fileName;
                    }
                    break;
                // Builds or restores a project XML in the temp folder, then picks a tool path and
                // a profile argument.
                case ToolType.Nauticus:
                    {
                        var tmppath = FileVisitor.GetTempPath();

                        //Cleanup any accidently left files
                        foreach (string filename1 in System.IO.Directory.GetFiles(tmppath, "NauticusCalc*.xml"))
                        {
                            // Files that cannot be deleted, for example because they are locked,
                            // are skipped.
                            try { System.IO.File.Delete(filename1); }
                            catch { }
                        }

                        string profile = xmlcalc.GetAttribute("ProgID");
                        // An empty result is treated as no profile.
                        string unProfile = FileVisitor.NauticusProfile(profile);

                        // Shaft Fatigue falls back to the Shaft Vibration profile. The profile
                        // variable stays changed, so the generated program name and the Torsional
                        // Vibrations check below use the new value.
                        if (unProfile == "" && profile == "Shaft Fatigue")
                        {
                            profile = "Shaft Vibration";
                            unProfile = FileVisitor.NauticusProfile(profile);
                        }

                        string version = xmlcalc.GetAttribute("ToolVersion");
                        // An empty ToolVersion gives 0; otherwise the main version from
                        // VersionService is converted with Convert.ToInt32, which throws on text
                        // that is not a number.
                        currentVersion = version == "" ? 0 : System.Convert.ToInt32(VersionService.GetMainVersion(version));

                        // Version 6 and later run embedded: no process is started below, and the
                        // caller leaves the temp files in place.
                        if (currentVersion >= 6)
                            embedInWorkflow = true;

                        var additionalFileExtensions = PathUtility.GetAdditionalFileExtensions(xmlcalc.GetAttribute("ProgID"));
                        // One slot for the project XML plus one per extra extension; for example,
                        // two extensions give three watched files.
                        int nFiles = 1 + (additionalFileExtensions != null ? additionalFileExtensions.Length : 0);
                        watchfiles = new string[nFiles];

                        // Without a profile, only version 6 or later continues. Older versions
                        // return null with every watch slot still null.
                        if (unProfile == "" && currentVersion < 6)
                            return null;

                        var xmlFile = _NAUTICUSCALCULATION_PREFIX + xmlcalc.GetAttribute("OID") + ".xml";
                        var fName = tmppath + xmlFile;
                        watchfiles[0] = fName;
                        // For OID 42 and an extension ".x", most profiles watch tmp plus prefix
                        // plus "42.x". Torsional Vibrations keeps the .xml suffix and watches the
                        // name ending in "42.xml.x".
                        for (int i = 0; additionalFileExtensions != null && i < additionalFileExtensions.Length; i++)
                        {
                            if (profile != "Torsional Vibrations")
                                watchfiles[1 + i] = tmppath + System.IO.Path.GetFileNameWithoutExtension(xmlFile) + additionalFileExtensions[i];
                            else
                                watchfiles[1 + i] = tmppath + xmlFile + additionalFileExtensions[i];
                        }

                        var dpath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MELVENIX\\Machinery\\";

                        // The File child element decides where the data comes from: if it is
                        // present, the cached <OID>.bin is copied; if it is absent, a minimal
                        // project is generated.
                        var xmlnode = xmlcalc.SelectSingleNode("File") as XmlElement;
                        
                        if (xmlnode == null)
                        {
                            // Before version 6, Gear Faceload gets " Distribution" appended to the
                            // program name written into the project.
                            var progId = profile == "Gear Faceload" && currentVersion < 6 ? profile + " Distribution" : profile;

                            // The calculation name and status are XML-escaped; the upper-cased
                            // user name and the date are inserted as they are.
                            string xmltext = ("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>\r\n" + "<Project>\r\n" + "<ProjectInfo>\r\n" + "<CalculationProgram>" + progId + "</CalculationProgram>\r\n" + "<RespPerson>" + Environment.UserName.ToUpper() + "</RespPerson>\r\n" + "<RespSection></RespSection>\r\n" + "<Date>" + System.DateTime.Now.ToString("yyyy-MM-dd") + "</Date>\r\n" + "<Description>" + System.Security.SecurityElement.Escape(xmlcalc.GetAttribute("CalculationName")) + "</Description>\r\n" + "<Status>" + System.Security.SecurityElement.Escape(xmlcalc.GetAttribute("Status")) + "</Status>\r\n" + "</ProjectInfo></Project>");
                            var xmldata = new byte[xmltext.Length];
                            // Each char is narrowed to one byte, which matches the ISO-8859-1
                            // declaration for characters up to U+00FF.
                            for (int i = 0; i < xmltext.Length; i++)
                                xmldata[i] = (byte)xmltext[i];

                            FileVisitor.WriteAllBytes(fName, xmldata);
                        }
                        else
                        {
                            System.IO.File.Copy(dpath + xmlcalc.GetAttribute("OID") + ".bin", fName);
                        }

                        // A profile ending in .xml selects the Net tool with "-f"; any other
                        // profile selects the Com tool with "-NoCISLogon -Profile". In both cases
                        // the profile name is joined to that tool's profile folder.
                        if (System.IO.Path.GetExtension(unProfile) == ".xml")
                        {
                            toolName = PathUtility.GetBrixExplorerNetPath();
                            arg = "-f \"" + System.IO.Path.Combine(PathUtility.GetBrixExplorerNetProfilePath(), unProfile) + "\"";
                        }
                        else
                        {
                            toolName = PathUtility.GetBrixExplorerComPath();
                            arg = "-NoCISLogon -Profile \"" + System.IO.Path.Combine(PathUtility.GetBrixExplorerComProfilePath(), unProfile) + "\"";
                        }
                    }
                    break;
            }

            Process activeProcess = null;

            if (toolName != "")
            {
                var ext = System.IO.Path.GetExtension(toolName).ToLower();
                // An .xls or .doc file becomes a quoted argument, and .doc also gets "/z". For
                // datapath\42\calc.xls the argument is the quoted path, and the tool is whatever
                // FileVisitor maps to .xls.
                if (ext == ".xls" || ext == ".doc")
                {
                    arg = (ext == ".doc" ? "/z \"" : "\"") + toolName + "\"";
                    toolName = FileVisitor.GetToolForExtension(ext);
                }

                // For version 6 or later this block is skipped, so the method returns null with an
                // empty message.
                if (toolName != "" && currentVersion < 6)
                {
                    try
                    {
                        activeProcess = System.Diagnostics.Process.Start(toolName, arg);
                    }
                    catch (System.Exception e)
                    {
                        // A failed start leaves the process null and passes the exception text to
                        // the caller for the dialog.
                        message = e.Message;
                    }
                }
                else if (currentVersion < 6)
                {
                    // Reached when no program is mapped to the file's extension.
                    message = "Required tool may not be installed";
                }
            }
            return activeProcess;
        }

        /// <summary>
        /// Runs the whole offline activation synchronously inside the constructor. It marks the
        /// element active, starts the tool and waits for it, copies a changed calculation file back
        /// to the cache, deletes the working files and clears the mark.
        /// </summary>
        public ActiveCalculation(XmlElement xmlcalc)
        {
            if (xmlcalc != null)
            {
                xmlcalc.SetAttribute("IsActive", "Yes"); //prevent user from deleting an attachment while it is activated

                string message;
                bool embedInWorkflow;
                _proc = ActivateOfflineCalculation(xmlcalc, out _watchfiles, out message, out embedInWorkflow);
                
                if (_proc != null)
                {
                    //wait for the process to exit
                    _dt = new DateTime[_watchfiles.Length];
                    for (int i = 0; i < _watchfiles.Length; i++)
                    {
                        _dt[i] = System.IO.File.Exists(_watchfiles[i]) ? System.IO.File.GetLastWriteTime(_watchfiles[i]) : DateTime.Now;
                    }
                    // Blocks the constructing thread until the tool closes.
                    _proc.WaitForExit();

                    // Only the calculation file has an offline store: the cached <OID>.bin that
                    // TakeCalculationOffline writes and ConvertOfflineData reads back.
                    if (System.IO.File.Exists(_watchfiles[0]) && _dt[0] != System.IO.File.GetLastWriteTime(_watchfiles[0]))
                    {
                        System.IO.File.Copy(_watchfiles[0], System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MELVENIX\\Machinery\\" + xmlcalc.GetAttribute("OID") + ".bin"), true);
                        // Stored with DateTime.ToString(), the default format of the current
                        // culture.
                        xmlcalc.SetAttribute("LastModified", System.IO.File.GetLastWriteTime(_watchfiles[0]).ToString());
                    }
                }
                else if (!embedInWorkflow)
                {
                    // Embedded version 6 or later tools never return a process, so no error is
                    // shown for them.
                    ShowActivationError(message);
                }

                // The temp files of embedded tools are left in place.
                if (!embedInWorkflow)
                {
                    for (int i = 0; i < _watchfiles.Length; i++)
                    {
                        if (System.IO.File.Exists(_watchfiles[i]))
                        {
                            try
                            {
                                System.IO.File.Delete(_watchfiles[i]);
                                // ToolType is parsed again here; as in ActivateAsync, the per-OID
                                // folder is removed only for FormFlow.
                                if (((ToolType)System.Enum.Parse(typeof(ToolType), xmlcalc.GetAttribute("ToolType"))) == ToolType.FormFlow)
                                    System.IO.Directory.Delete(System.IO.Path.GetDirectoryName(_watchfiles[i]));
                            }
                            catch
                            { }
                        }
                    }
                }
                // The mark is cleared to an empty string rather than to a "No" value.
                xmlcalc.SetAttribute("IsActive", "");
            }
        }
    }
}
