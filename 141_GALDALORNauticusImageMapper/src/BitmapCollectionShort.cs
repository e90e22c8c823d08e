using GALDALOR.Commons.PDFLibraryAll.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.ImageMapper
{
    /// <summary>
    /// For deserializtion (when opening NScene file) does not load image into memory until its selected
    /// </summary>
    public class BitmapCollectionShort : ObservableCollection<MappedBitmapShort>
    {
        /// <summary>
        /// Files to be deleted from disk the next time the collection is saved.
        /// </summary>
        protected List<string> _pendingFilesToBeDeleted = new List<string>();
        /// <summary>
        /// Renamed files; the files with the previous names are moved to the new names the next time the collection is saved.
        /// Key: previous name, Value: new name
        /// </summary>
        protected Dictionary<string, string> _pendingFilesToBeRenamed = new Dictionary<string, string>();
        /// <summary>
        /// When writing to a file, this applies pending deletes, then moves renamed originals,
        /// then writes image data into the stream's folder, and finally serialises the XML. For
        /// streams that are not files, only the XML is written.
        /// </summary>
        internal void Save(Stream stream)
        {
            Exception saveError = null;
            if (stream is FileStream)
            {
                //  save all to the folder

                string path = System.IO.Path.GetDirectoryName((stream as FileStream).Name);

                //  deleted from disk
                foreach (string file in _pendingFilesToBeDeleted)
                {
                    string filePath = System.IO.Path.Combine(path, file);
                    // Only deletes names that resolve inside the save folder. This keeps a stored
                    // name containing ".." from reaching outside it.
                    if (IsInFolder(path, filePath) && System.IO.File.Exists(filePath))
                    {
                        try
                        {
                            System.IO.File.Delete(filePath);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Could not delete file " + filePath + ". " + ex.Message);
                        }
                    }
                }

                // Cleared even if some deletes failed. Those files are not retried.
                _pendingFilesToBeDeleted.Clear();

                //  deleted from disk, the renamed files
                foreach (string file in _pendingFilesToBeRenamed.Keys)
                {
                    string filePath = System.IO.Path.Combine(path, file);
                    if (IsInFolder(path, filePath) && System.IO.File.Exists(filePath))
                    {
                        try
                        {
                            string newFilePath = System.IO.Path.Combine(path, _pendingFilesToBeRenamed[file]);
                            if (IsInFolder(path, newFilePath) && !System.IO.File.Exists(newFilePath))
                                System.IO.File.Move(filePath, newFilePath);
                            else
                                System.IO.File.Delete(filePath);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Could not delete file that have been renamed." + filePath + ". " + ex.Message);
                        }
                    }
                }
                _pendingFilesToBeRenamed.Clear();


                //  save the files
                foreach (MappedBitmapShort bmp in this)
                {
                    try
                    {
                        //  if an image has a path to user folder we need to comnvert it to a relative path
                        if (System.IO.Path.IsPathRooted(bmp.Map.Image) && !bmp.Map.Image.StartsWith(path, StringComparison.InvariantCultureIgnoreCase))
                        {
                            string original = System.IO.Path.GetFileName(bmp.Map.Image);
                            string destination = System.IO.Path.Combine(path, original);
                            System.IO.File.Copy(bmp.Map.Image, destination, true);

                            bmp.Map.Image = original;
                            bmp.IsImageChanged = false;
                        }
                        else //  it should be in the same folder as this file
                        {
                            string fileName = System.IO.Path.GetFileName(bmp.Map.Image);
                            string fullPath = System.IO.Path.Combine(path, fileName);


                            // Only images marked changed and holding data in memory are rewritten.
                            // Others keep their existing file on disk.
                            if (bmp.IsAnyData())
                            {
                                using (FileStream fs = new FileStream(fullPath, FileMode.Create))
                                {
                                    if (bmp.IsVectorImage())
                                    {
                                        PDFCanvasSerialize pdfCanvas = bmp.PDFCanvas;
                                        pdfCanvas.SerializeToFileStream(fs);
                                    }
                                    else if (bmp.IsBitmap())
                                    {
                                        //  saving image
                                        bmp.ImageStream.Seek(0, SeekOrigin.Begin);
                                        bmp.ImageStream.CopyTo(fs);
                                    }
                                }
                            }
                            // Image always ends up stored as a bare file name, relative to the
                            // save folder.
                            bmp.Map.Image = fileName;

                            if (bmp.IsImageChanged)
                                bmp.IsImageChanged = false;
                        }
                    }
                    catch (Exception e)
                    {
                        // The other images are still saved and the XML is still written, so
                        // the index is not lost; the first error is thrown after that.
                        Console.WriteLine(e.Message);
                        saveError = saveError ?? e;
                    }
                }
            }

            XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(BitmapCollectionShort));
            serializer.Serialize(stream, this);
            if (saveError != null)
                throw saveError;
        }

        public static bool IsXMLFile(String fileNamePath)
        {
            string ext = Path.GetExtension(fileNamePath);
            return ext.ToUpper() == ".XML";
        }

        /// <summary>
        /// Appending a separator stops a sibling such as "C:\\dirX" from matching the root
        /// "C:\\dir".
        /// </summary>
        private static bool IsInFolder(string folder, string filePath)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(filePath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// bmpVectorFile can be a filename or file path...
        /// if filename.xml, the 'filename' compared with filename.png in 'mapped' bitmap files
        /// </summary>
        internal static BitmapCollectionShort Open(Stream stream, string bmpVectorFile)
        {
            if (stream == null)
            {
                throw new Exception("File for bitmaps not found.");
            }

            if (stream.Length == 0)
            {
                return new BitmapCollectionShort();
            }

            string filePathXML = "";
            if (!string.IsNullOrEmpty(bmpVectorFile))
                filePathXML = Path.GetFileName(bmpVectorFile);

            XmlSerializer serializer = new XmlSerializer(typeof(BitmapCollectionShort));

            BitmapCollectionShort list = serializer.Deserialize(stream) as BitmapCollectionShort;

            if (stream is FileStream)
            {
                //  move image to memory stream 
                string folder = System.IO.Path.GetDirectoryName((stream as FileStream).Name);
                foreach (MappedBitmapShort itm in list)
                {
                    string imageFile = Path.Combine(folder, itm.Map.Image);
                    if (IsInFolder(folder, imageFile) && File.Exists(imageFile))
                    {
                        bool xml = IsXMLFile(imageFile);
                        //here we need to find the image file path by name! ignore extension at this moment...
                        if (!string.IsNullOrEmpty(filePathXML))
                        {
                            if (itm.Map.Image == filePathXML)
                            {
                                if (xml == true)
                                {
                                    //  the vector image is loaded on the application's dispatcher
                                    Thread oThread = new Thread(new ThreadStart(() =>
                                    {
                                        try
                                        {
                                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                            {
                                                itm.PDFCanvas = new PDFCanvas();

                                                PDFCanvasSerialize pdfCanvas = itm.PDFCanvas;
                                                pdfCanvas.DeSerializeFromXML(imageFile);
                                            });
                                        }
                                        catch (Exception ex)
                                        {
                                            Console.WriteLine(ex);
                                        }
                                        //    for this thread to receive events of the app :)
                                        System.Windows.Threading.Dispatcher.Run();
                                    }));



                                    //	Set the ApartmentState property of the Thread object to ApartmentState.STA

                                    //	before starting the thread.
                                    oThread.SetApartmentState(System.Threading.ApartmentState.STA);

                                    //	Start thread (When started, this thread invokes the ThreadStart() method.)
                                    oThread.IsBackground = true;  //  close with object..
                                    oThread.Start();

                                }
                                else
                                {
                                    //  Load image

                                    MemoryStream ms = new MemoryStream(File.ReadAllBytes(imageFile));
                                    ms.Seek(0, SeekOrigin.Begin);
                                    itm.ImageStream = ms;
                                }
                                // Marks the item as changed so the next Save writes the loaded
                                // data back to the folder.
                                itm.IsImageChanged = true;
                            }
                        }
                    }
                    else
                    {
                        Console.WriteLine("Image file not found: " + imageFile);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Makes Image unique by appending _1, _2 and so on to the base name. For example, "a.png"
        /// becomes "a_1.png". Numbering stops at 9999 even if that name is taken, and the passed
        /// object is changed in place.
        /// </summary>
        public new void Add(MappedBitmapShort bmp)
        {
            //  unique filename

            string name = System.IO.Path.GetFileNameWithoutExtension(bmp.Map.Image);
            string ext = System.IO.Path.GetExtension(bmp.Map.Image);
            int i = 1;

            while (this.Count(p => p.Map.Image == bmp.Map.Image) > 0 && i < 9999)
            {
                bmp.Map.Image = name + "_" + i.ToString() + ext;
                i++;
            }

            base.Add(bmp);
        }

        /// <summary>
        /// A relative name that exists in the workspace folder is queued for deletion on the next
        /// Save. Rooted paths are only removed from the list.
        /// </summary>
        public void Remove(MappedBitmapShort bmp, string absWorkspaceItemFolder)
        {
            if (Contains(bmp))
            {

                if (!System.IO.Path.IsPathRooted(bmp.Map.Image))
                {
                    //    Just to ensure that we are talking about a workspace related file.
                    if (File.Exists(Path.Combine(absWorkspaceItemFolder, bmp.Map.Image)) &&
                       _pendingFilesToBeDeleted.Contains(bmp.Map.Image) == false)
                    {
                        _pendingFilesToBeDeleted.Add(bmp.Map.Image);
                    }
                }

                // This calls the base Remove(item), not this two-argument overload.
                Remove(bmp);
            }
        }

        /// <summary>
        /// Keeps the old extension if the new name lacks it. For a workspace file, the first old
        /// name is queued, so the old file is moved to the new name on the next Save. Data in
        /// memory is then written over it.
        /// </summary>
        public void Rename(MappedBitmapShort bmp, string newFileName, string absWorkspaceItemFolder)
        {
            if (Contains(bmp))
            {
                string ext = System.IO.Path.GetExtension(bmp.Map.Image);
                if (string.IsNullOrWhiteSpace(ext) == false)
                {
                    if (newFileName.EndsWith(ext) == false)
                        newFileName += ext;
                }

                if (!System.IO.Path.IsPathRooted(bmp.Map.Image))
                {
                    //    Just to ensure that we are talking about a workspace related file.
                    if (File.Exists(Path.Combine(absWorkspaceItemFolder, bmp.Map.Image)) &&
                       _pendingFilesToBeRenamed.ContainsKey(bmp.Map.Image) == false)
                    {
                        _pendingFilesToBeRenamed.Add(bmp.Map.Image, newFileName);
                    }
                    else
                    {
                        string previous = _pendingFilesToBeRenamed.FirstOrDefault(p => p.Value == bmp.Map.Image).Key;
                        if (previous == newFileName)
                            _pendingFilesToBeRenamed.Remove(previous);
                        else if (previous != null)
                            _pendingFilesToBeRenamed[previous] = newFileName;
                    }
                }
                bmp.Map.Image = newFileName;
            }
        }
    }
}
