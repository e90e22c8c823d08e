/*
 * Keeps the local user's per-task debug settings as a list of ItemDebugData and stores them as an
 * XML file through XmlSerializer. UpdateDebugCondition adds, changes or removes the entry for one
 * task. SaveXMLFile writes the list only when FileHasChanged finds that the serialized result
 * differs from the file on disk. LoadFromFile reads a saved file back, or returns an empty manager
 * when the file does not exist.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    [XmlInclude(typeof(Model.ItemDebugData))]
    public class UserDataManager
    {
        private List<ItemDebugData> _debugdataList = new List<ItemDebugData>();


        public UserDataManager()
        {
        }

        #region PublicMembers

        /// <summary>
        /// The public getter and setter are what make XmlSerializer write and read the list.
        /// </summary>
        public List<ItemDebugData> DebugdataList
        {
            set
            {
                _debugdataList = value;
            }
            get
            {
                return _debugdataList;
            }
        }
        
        ///<summary>
        /// Updates the debug conditions of a task 
        ///</summary>
        public void UpdateDebugCondition(Guid taskId, bool hasDebugConditionStart, string conditionStart, bool hasDebugConditionComplete, string conditionComplete)
        {
            // The entry for the task is removed when both flags are off and both condition texts
            // are empty; otherwise it is created if missing and overwritten in full. Both strings
            // must be non-null, since their Length is read. For example, (id, false, "", true,
            // "x>3") creates or updates the entry, and a later (id, false, "", false, "") removes
            // it.
            if (!hasDebugConditionStart && conditionStart.Length <= 0 && !hasDebugConditionComplete && 
                conditionComplete.Length <= 0)
            {
                ItemDebugData existingItem = _debugdataList.Find(delegate(ItemDebugData data)
                {
                    if (data.Oid == taskId)
                        return true;
                    return false;
                });

                if (existingItem != null)
                {
                    _debugdataList.Remove(existingItem);
                }
            }
            else
            {
                ItemDebugData existingItem = _debugdataList.Find(delegate(ItemDebugData data)
                {
                    if (data.Oid == taskId)
                        return true;
                    return false;
                });

                // A new entry is appended before it is filled; the list holds the reference, so
                // the assignments below still reach it.
                if (existingItem == null)
                {
                    existingItem = new ItemDebugData();
                    _debugdataList.Add(existingItem);
                }

                        existingItem.Oid = taskId;
                existingItem.HasBreakPointStart = hasDebugConditionStart;
                existingItem.DebugConditionStart = conditionStart;

                existingItem.HasBreakPointComplete = hasDebugConditionComplete;
                existingItem.DebugConditionAfter = conditionComplete;
            }
        }




        ///<summary>
        /// Save the user data to XML file 
        ///</summary>
        public bool SaveXMLFile( string saveFileName )
        {
            // add file extension, if not exits
            string extension = Path.GetExtension(saveFileName);

            // An extension is added only when the name has none. "debug" becomes "debug." plus
            // FileExtension, while "debug." only has FileExtension appended, so exactly one dot
            // separates the two.
            if (extension == null || extension == "")
            {
                if (!saveFileName.EndsWith("."))
                {
                    saveFileName += ".";
                }
                saveFileName += TaskDiagramModel.FileExtension;
            }

            XmlSerializer ser = new XmlSerializer(typeof(UserDataManager));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("rd", "www.ruledata.example");

            TextWriter writer = null;
            bool bResult = true;

            // When the serialized content matches the existing file byte for byte, nothing is
            // written and true is returned.
            if(FileHasChanged(saveFileName, ser, ns) == false) return bResult;

            try
            {
                writer = new StreamWriter(saveFileName);
                ser.Serialize(writer, this, ns);
            }
            catch (Exception ex)
            {
                bResult = false;
                throw new Exception("Error saving local user data!", ex);
            }
            finally
            {
                // The writer is closed whether serialization succeeded or threw.
                if (writer != null)
                    writer.Close();
            }

            return bResult;
        }

        /// <summary>
        /// Serializes this manager to a temporary file with the same serializer and namespaces,
        /// then compares that file with the target, first by length and then byte by byte. Any
        /// exception, such as a target file that does not exist yet, makes it report a change, so
        /// the caller goes on to write.
        /// </summary>
        bool FileHasChanged(string saveFileName, XmlSerializer ser, XmlSerializerNamespaces ns)
        {
            try
            {
                string temp = Path.GetTempFileName();

                StreamWriter sw = new StreamWriter(temp);
                ser.Serialize(sw, this, ns);
                sw.Close();

                using (FileStream tempStream = new FileStream(temp, FileMode.Open, FileAccess.Read))
                {
                    using (FileStream realStream = new FileStream(saveFileName, FileMode.Open, FileAccess.Read))
                    {
                        // Check the file sizes. If they are not the same, the files are not the same.
                        if (realStream.Length != tempStream.Length)
                        {
                            System.IO.File.Delete(temp);
                            return true;
                        }

                        // Read and compare a byte from each file until eiter a
                        // non-matching set of bytes is found or until the end of
                        // file1 is reached.
                        byte[] tempByte = new byte[1];
                        byte[] realByte = new byte[1];
                        // The lengths are already known to be equal here, so stepping through
                        // tempStream's length covers both files one byte per read.
                        for (int i = 0; i < tempStream.Length; i++)
                        {
                            tempStream.Read(tempByte, 0, 1);
                            realStream.Read(realByte, 0, 1);

                            if (tempByte[0] != realByte[0])
                            {
                                System.IO.File.Delete(temp);
                                return true;
                            }
                        }
                    }
                }
                System.IO.File.Delete(temp);
                return false;
            }
            catch
            {
            }
            return true;
        }



        ///<summary>
        /// Create a datamanager fom file  
        ///</summary>
        public static UserDataManager LoadFromFile(string filename)
        {
            // Deserialization reads from a temporary copy of the file rather than the file itself,
            // and the copy is deleted after a successful load.
            XmlSerializer ser = new XmlSerializer(typeof(UserDataManager));
            FileStream stream = null;
            UserDataManager usDataManager = null;


            System.IO.FileInfo tempFi = null;

            System.IO.FileInfo fi = new System.IO.FileInfo(filename);


            if (fi.Exists)
            {
                tempFi = fi.CopyTo(System.IO.Path.GetTempFileName(), true);

                // The read-only flag is cleared because FileStream with FileMode.Open and no
                // access argument asks for read and write access, which a read-only copy would
                // refuse.
                tempFi.IsReadOnly = false;

                stream = new FileStream(tempFi.FullName, FileMode.Open);
            }
            else
            {
                // A missing file is not an error: it yields an empty manager with no debug
                // entries.
                return new UserDataManager();
            }

            try
            {
                usDataManager = (UserDataManager)ser.Deserialize(stream);
                stream.Close();
                tempFi.Delete();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return usDataManager;
        }


        #endregion

    }
}
