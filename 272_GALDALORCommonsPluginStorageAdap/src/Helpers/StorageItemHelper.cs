using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;

namespace GALDALOR.Commons.Plugin.Storage.Adapters.Helpers
{
    public class StorageItemHelper
    {
        public static bool CheckIn(string fileNamePath, string description, string utcTimeTicks)
        {
            var xmlSerializer = new XmlSerializer(typeof(StorageItemXml));
            HistoryEntry checkIn = new HistoryEntry
            {
                Description = description, DateTimeString = utcTimeTicks, HistoryType = EnumHistoryType.CheckIn,
                Signature = Environment.UserName
            };
            var retry = RETRY_OPEN_FILE;
            while (true)
            {
                try
                {
                    using (var fileStream = new FileStream(fileNamePath, FileMode.Open))
                    {
                        var xmlNode = (StorageItemXml)xmlSerializer.Deserialize(fileStream);
                        var lastEntry = xmlNode.History.LastOrDefault();
                        if (lastEntry != null && lastEntry.Signature == Environment.UserName && lastEntry.HistoryType == EnumHistoryType.CheckOut)
                        {
                            xmlNode.History.Add(checkIn);

                            fileStream.Seek(0, SeekOrigin.Begin);
                            xmlSerializer.Serialize(fileStream, xmlNode);
                            break;
                        }

                        return false;
                    }
                }
                catch (IOException)
                {
                    if (--retry > 0)
                    {
                        Thread.Sleep(200);
                        continue;
                    }

                    throw;
                }

            }

            return true;
        }

        public static bool CheckOut(string fileNamePath)
        {
            var xmlSerializer = new XmlSerializer(typeof(StorageItemXml));
            HistoryEntry checkOut = new HistoryEntry
            {
                Description = "CheckOut",
                DateTimeString = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture),
                HistoryType = EnumHistoryType.CheckOut,
                Signature = Environment.UserName
            };

            var retry = RETRY_OPEN_FILE;
            while (true)
            {
                try
                {
                    using (var fileStream = new FileStream(fileNamePath, FileMode.Open))
                    {
                        var xmlNode = (StorageItemXml)xmlSerializer.Deserialize(fileStream);
                        var lastEntry = xmlNode.History.LastOrDefault();
                        if (lastEntry.HistoryType == EnumHistoryType.CheckOut)
                        {
                            throw new Exception(Path.GetFileName(fileNamePath) + " is already checked out by " +
                                                lastEntry.Signature + ".");
                        }

                        xmlNode.History.Add(checkOut);

                        fileStream.Seek(0, SeekOrigin.Begin);
                        xmlSerializer.Serialize(fileStream, xmlNode);
                    }

                    break;
                }
                catch (IOException)
                {
                    if (--retry > 0)
                    {
                        Thread.Sleep(200);
                        continue;
                    }

                    throw;
                }
            }

            return true;
        }

        public static bool UndoCheckOut(string fileNamePath)
        {
            if (!File.Exists(fileNamePath))
            {
                return false;
            }

            var xmlSerializer = new XmlSerializer(typeof(StorageItemXml));

            var retry = RETRY_OPEN_FILE;
            while (true)
            {
                try
                {
                    using (var fileStream = new FileStream(fileNamePath, FileMode.Open))
                    {
                        var isModified = false;
                        var xmlNode = (StorageItemXml)xmlSerializer.Deserialize(fileStream);

                        var userEntries = xmlNode.History.FindAll(p => p.Signature == Environment.UserName);

                        for (var i = userEntries.Count - 1; i >= 0; i--)
                        {
                            var entry = userEntries[i];
                            if (entry.HistoryType != EnumHistoryType.CheckOut)
                            {
                                break;
                            }

                            xmlNode.History.Remove(entry);
                            isModified = true;
                        }

                        if (isModified)
                        {
                            fileStream.Seek(0, SeekOrigin.Begin);
                            fileStream.SetLength(0);
                            xmlSerializer.Serialize(fileStream, xmlNode);
                        }
                    }

                    break;
                }
                catch (IOException)
                {
                    if (--retry > 0)
                    {
                        Thread.Sleep(200);
                        continue;
                    }

                    throw;
                }
            }

            return true;
        }

        public static bool RemoveRevisions(string itemPath, int maxCount)
        {
            var historyPath = itemPath + HISTORYEXT;
            if (!File.Exists(historyPath))
            {
                return false;
            }

            try
            {
                var xmlSerializer = new XmlSerializer(typeof(StorageItemXml));
                using (var fileStream = new FileStream(historyPath, FileMode.Open))
                {
                    var isModified = false;
                    var xmlNode = (StorageItemXml)xmlSerializer.Deserialize(fileStream);

                    var toRemove = new List<HistoryEntry>();
                    var count = 0;
                    for (var i = xmlNode.History.Count - 1; i >= 0; i--)
                    {
                        if (xmlNode.History[i].HistoryType != EnumHistoryType.CheckIn)
                        {
                            continue;
                        }

                        count++;
                        if (count <= maxCount)
                        {
                            continue;
                        }

                        toRemove.Add(xmlNode.History[i]);
                        if (i - 1 >= 0 && xmlNode.History[i - 1].HistoryType == EnumHistoryType.CheckOut)
                        {
                            toRemove.Add(xmlNode.History[i - 1]);
                        }
                    }

                    foreach (var entry in toRemove)
                    {
                        var path = itemPath + "." + entry.DateTimeString;
                        if (File.Exists(path))
                        {
                            File.Delete(path);
                        }

                        xmlNode.History.Remove(entry);
                        isModified = true;
                    }

                    if (isModified)
                    {
                        fileStream.Seek(0, SeekOrigin.Begin);
                        fileStream.SetLength(0);
                        xmlSerializer.Serialize(fileStream, xmlNode);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Error in RemoveRevision: " + itemPath + "\r\n" + e.Message);
            }

            return true;
        }

        public static StorageItem Open(string fileNamePath)
        {
            StorageItem result;

            var xmlSerializer = new XmlSerializer(typeof(StorageItemXml));
            FileStream fileStream = null;
            FileInfo tmpFile = null;

            var itemFile = new FileInfo(fileNamePath);
            if (itemFile.Exists)
            {
                tmpFile = itemFile.CopyTo(Path.GetTempFileName(), true);
                tmpFile.IsReadOnly = false;
                fileStream = new FileStream(tmpFile.FullName, FileMode.Open);
            }
            else
            {
                return null;
            }

            try
            {
                var xmlNode = (StorageItemXml)xmlSerializer.Deserialize(fileStream);

                result = new StorageItem
                {
                    FileName = xmlNode.FileName,
                    RelativePath = xmlNode.RelativePath
                };

                foreach (var entry in xmlNode.History)
                {
                    result.History.Add(entry);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Error when opening file: " + fileNamePath + "\r\n" + e.Message);
            }
            finally
            {
                fileStream.Close();
                if (tmpFile.Exists)
                {
                    tmpFile.Delete();
                }
            }

            return result;
        }

        public static void Save(string fileNamePath, StorageItem storageItem)
        {
            var storageItemXml = new StorageItemXml();
            foreach (var entry in storageItem.History)
            {
                storageItemXml.History.Add((HistoryEntry)entry);
            }

            storageItemXml.FileName = storageItem.FileName;
            storageItemXml.RelativePath = storageItem.RelativePath;

            var xmlSerializer = new XmlSerializer(typeof(StorageItemXml));
            TextWriter textWriter = null;
            try
            {
                textWriter = new StreamWriter(fileNamePath);
                xmlSerializer.Serialize(textWriter, storageItemXml);
            }
            catch (Exception e)
            {
                throw new Exception("Error when saving file: " + fileNamePath + "\r\n" + e.Message);
            }
            finally
            {
                textWriter?.Close();
            }
        }

        public const string HISTORYEXT = ".history";

        private const int RETRY_OPEN_FILE = 3;
    }
}
