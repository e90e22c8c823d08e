/*
 * Holds script text as an attachment. Save writes Script to a stream, LoadAttachment reads it back
 * through the base class's workspace stream, and ScriptModified replaces it, matching
 * ScriptModifiedDelegate. A new instance starts with a help comment as its script.
 */
using System;
using System.IO;

namespace GALDALOR.Commons.Plugin.Model
{
    public class JavaScriptAttachment :AttachmentBase
    {
        public delegate void ScriptModifiedDelegate(string script);

        public void ScriptModified(string script)
        {
            Script = script;
        }

        public override string TypeName
        {
            get
            {
                return this.GetType().FullName;
            }
        }

        public string Script { get; set; } =
            "/*\r\n    Press<Ctrl><Space> to get help on Javascript language.\r\n    Press<.> to get access to Nauticus Hull model and global functions.\r\n*/";

        public override string FileName { get; set; }

        public override bool Save(Stream stream)
        {
            // Disposing the writer also closes the caller's stream.
            using (var sw = new StreamWriter(stream))
            {
                sw.Write(Script);
            }
            return true;
        }

        public void LoadAttachment()
        {
            try
            {
                using (var inputStream = GetInputStream())
                {
                    // A missing or empty file keeps the current Script, such as the default help
                    // text, yet IsLoaded is still set.
                    if (inputStream != null && inputStream.Length > 0)
                    {
                        using (var textReader = new StreamReader(inputStream))
                        {
                            Script = textReader.ReadToEnd();
                        }
                    }
                }

                IsLoaded = true;
            }
            catch (Exception)
            {
                // A read error is only logged and leaves IsLoaded unchanged.
                Service.LogService.ErrorMessage("Workspace", "Can't read attachment: " + FileName, true);
            }
        }
    }
}
