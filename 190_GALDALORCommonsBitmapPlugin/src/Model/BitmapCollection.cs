/*
 * Keeps a list of mapped drawings together with their image files in a workspace item folder.
 * Remove and Rename only record old file names in pending lists. Save applies those deletions in
 * the folder of the stream's file, writes every image into that folder and then serializes the
 * collection as XML. Open reads the XML back and loads each image from the same folder: bitmaps go
 * into memory streams, and vector drawings are loaded through the application dispatcher from a
 * separate STA thread. HasChanged tells whether pending work, changed images or rooted image paths
 * mean Save still has files to write.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using GALDALOR.Commons.PDFLibraryAll.Helper;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.BitmapPlugin.Model {

  public class BitmapCollection : ObservableCollection<MappedBitmap> {

    /// <summary>
    /// Returns true if a new image file has to be created 
    /// </summary>
    /// <returns></returns>
    internal bool HasChanged() {

      // Any queued delete or rename means Save still has files to touch in the folder.
      if (_pendingFilesToBeDeleted.Count > 0 || _pendingFilesToBeRenamed.Count > 0) return true;

      if (this.Any(i => i.IsImageChanged)) return true;

      foreach (var item in this) {
        // Save reduces every image path to a bare file name, so a rooted path marks a drawing that
        // has not been saved into the folder yet.
        if (Path.IsPathRooted(item.Map.Image)) return true;

        if (item.IsImageChanged) return true;
      }

      return false;
    }

    /// <summary>
    /// Relative file names queued by Remove; they are deleted from the folder and the list is
    /// cleared on the next Save to a FileStream.
    /// </summary>
    protected List<string> _pendingFilesToBeDeleted = new List<string>();
    /// <summary>
    /// Maps the old relative file name to the new one, filled by Rename. Save uses only the keys,
    /// to delete the old file; the image itself is rewritten from memory under its new name.
    /// </summary>
    protected Dictionary<string, string> _pendingFilesToBeRenamed = new Dictionary<string, string>();

    internal void Save(Stream stream) {

      var absWorkspaceItemFolder = default(string);
      // Files are touched only when the target is a file, because the folder comes from the
      // stream's path; any other stream gets only the XML.
      if (stream is FileStream) {

        absWorkspaceItemFolder = Path.GetDirectoryName((stream as FileStream).Name);

        //Delete images on pending list
        foreach (var file in _pendingFilesToBeDeleted) {
          var absFile = Path.Combine(absWorkspaceItemFolder, file);
          if (File.Exists(absFile)) {
            try {
              File.Delete(absFile);
            } catch (Exception ex) {
              Console.WriteLine("Could not delete file " + absFile + ". " + ex.Message);
            }
          }
        }
        // Cleared even when a delete failed; the failure is only written to the console.
        _pendingFilesToBeDeleted.Clear();

        //Pre-delete where image is renamed
        foreach (var oldFileName in _pendingFilesToBeRenamed.Keys) {
          var absFile = Path.Combine(absWorkspaceItemFolder, oldFileName);
          if (File.Exists(absFile)) {
            try {
              File.Delete(absFile);
            } catch (Exception ex) {
              Console.WriteLine("Could not delete file that have been renamed." + absFile + ". " + ex.Message);
            }
          }
        }
        _pendingFilesToBeRenamed.Clear();
        

        // Save image file
        foreach (var map in this) {

          // Example: Image "C:\Pics\deck.png" with the folder "D:\ws\Drawings" is copied to
          // "D:\ws\Drawings\deck.png", overwriting any file of that name, and Image becomes
          // "deck.png".
          if (Path.IsPathRooted(map.Map.Image) && !map.Map.Image.StartsWith(absWorkspaceItemFolder, StringComparison.InvariantCultureIgnoreCase)) {
            //Absolute path and path not the same as workspace item
            var fileName = Path.GetFileName(map.Map.Image);
            var newImageFilePath = Path.Combine(absWorkspaceItemFolder, fileName);
            File.Copy(map.Map.Image, newImageFilePath, true);                 //* Image has changed so copy operation is always fine
            map.Map.Image = fileName;
            map.IsImageChanged = false;
          } else {
            // Both a relative name and a rooted path already under the folder resolve to the file
            // name inside the folder.
            var fileName = Path.GetFileName(map.Map.Image);
            var imageFilePath = Path.Combine(absWorkspaceItemFolder, fileName);
            // FileMode.Create truncates, so every image is rewritten from memory on each save. A
            // drawing that is neither vector nor bitmap leaves an empty file.
            // A vector drawing whose canvas is not loaded keeps its file on disk as it is.
            if (map.FileExtension != ".xml" || map.PDFCanvas != null)
            using (var fs = new FileStream(imageFilePath, FileMode.Create)) {
              if (map.IsVectorImage()) {
                map.PDFCanvas.SerializeToFileStream(fs);
              } else if (map.IsBitmap()) {
                map.ImageStream.Seek(0, SeekOrigin.Begin);
                map.ImageStream.CopyTo(fs);
              }
            }
            map.Map.Image = fileName;
            if (map.IsImageChanged) {
              map.IsImageChanged = false;
            }
          }

        }
      }

      // Save file that represent this collection
      var xmlSerializer = new XmlSerializer(typeof(BitmapCollection));
      // The XML is written after the image files and records the bare file names set above.
      xmlSerializer.Serialize(stream, this);
    }

    /// <summary>
    /// Throws for a null stream and returns an empty collection for an empty one; images are loaded
    /// only when the stream is a FileStream.
    /// </summary>
    internal static BitmapCollection Open(Stream stream) {
      if (stream == null)
        throw new Exception("File for bitmaps not found.");

      if (stream.Length == 0)
        return new BitmapCollection();

      var xmlSerializer = new XmlSerializer(typeof(BitmapCollection));
      var c = xmlSerializer.Deserialize(stream) as BitmapCollection;

      // Load image files
      if (stream is FileStream) {
        var fileName = (stream as FileStream).Name;
        var absWorkspaceItemFolder = Path.GetDirectoryName(fileName);
        foreach (var itm in c) {
          //Load image file
          var imageFile = Path.Combine(absWorkspaceItemFolder, itm.Map.Image);
          // A stored name that resolves outside the folder, such as "..\other\a.png" or a rooted
          // path elsewhere, is cut to "a.png" so the image is looked for in the folder.
          if (!IsInsideFolder(imageFile, absWorkspaceItemFolder)) {
            //Image files are kept in the workspace item folder
            itm.Map.Image = Path.GetFileName(itm.Map.Image);
            imageFile = Path.Combine(absWorkspaceItemFolder, itm.Map.Image);
          }
          if (File.Exists(imageFile)) {
            if (Path.GetExtension(fileName) != null) {
              if (itm.FileExtension == ".xml") {
                // The canvas is built inside Application.Current.Dispatcher.Invoke, so on the
                // application's dispatcher thread. This thread then runs its own dispatcher loop
                // and, as a background thread, does not keep the process alive. Open can return
                // before PDFCanvas is set.
                var thread = new System.Threading.Thread(() => {
                  try {
                    Application.Current.Dispatcher.Invoke(() => {
                      var canvas = new PDFCanvas();
                      canvas.DeSerializeFromXML(imageFile);
                      itm.PDFCanvas = canvas;
                    });
                  }
                  catch (Exception ex) {
                    Console.WriteLine(ex);
                  }

                  System.Windows.Threading.Dispatcher.Run();
                });
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();

              } else {
                // The whole file is copied into memory, so no handle stays open on it and a later
                // Save can recreate the file with FileMode.Create.
                var imageStream = new MemoryStream(File.ReadAllBytes(imageFile));
                imageStream.Seek(0, SeekOrigin.Begin);
                itm.ImageStream = imageStream;
              }
            }
          } else
            Console.WriteLine("Image file not found: " + imageFile);
        }
      }

      return c;
    }

    /// <summary>
    /// Appending the separator stops "C:\ws\Drawings2\a.png" from matching the folder
    /// "C:\ws\Drawings". The comparison ignores case.
    /// </summary>
    private static bool IsInsideFolder(string path, string folder) {
      var root = Path.GetFullPath(folder);
      if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
        root += Path.DirectorySeparatorChar;
      return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Hides the base Add, so renaming happens only for calls made through a BitmapCollection
    /// reference. Example: with "deck.png" present, a new "deck.png" becomes "deck_1.png", or
    /// "deck_2.png" if that name is taken too. The suffix is always built from the first name.
    /// After 9998 tries the drawing is added as it is.
    /// </summary>
    public new void Add(MappedBitmap bmp) {
      var filename = Path.GetFileNameWithoutExtension(bmp.Map.Image);
      var ext = Path.GetExtension(bmp.Map.Image);

      var i = 1;
      while (this.Count(p => p.Map.Image == bmp.Map.Image) > 0 && i < 9999) {
        bmp.Map.Image = filename + "_" + i + ext;
        i++;
      }

      base.Add(bmp);
    }

    /// <summary>
    /// Does nothing for a drawing not in the collection. Only a relative name whose file exists is
    /// queued, once; for a rooted path just the entry is removed.
    /// </summary>
    public void Remove(MappedBitmap bmp, string absWorkspaceItemFolder) {
      if (Contains(bmp)) {

        if (!Path.IsPathRooted(bmp.Map.Image)) {
          //Relative path to workspace item folder
          if (File.Exists(Path.Combine(absWorkspaceItemFolder, bmp.Map.Image))) {
            if (!_pendingFilesToBeDeleted.Contains(bmp.Map.Image)) {
              _pendingFilesToBeDeleted.Add(bmp.Map.Image);
            }
          }
        }

        // Resolves to the base Collection<T>.Remove(item) overload.
        Remove(bmp);
      }
    }

    public void Rename(MappedBitmap bmp, string newFileName, string absWorkspaceItemFolder) {
      if (Contains(bmp)) {

        var bmpExt = Path.GetExtension(bmp.Map.Image);
        if (!string.IsNullOrWhiteSpace(bmpExt)) {
          // Example: "deck.png" renamed to "main" becomes "main.png". The check is case-sensitive,
          // so "main.PNG" becomes "main.PNG.png".
          if (!newFileName.EndsWith(bmpExt)) {
            newFileName += bmpExt;
          }
        }

        if (!Path.IsPathRooted(bmp.Map.Image)) {
          //Relative path to workspace item folder
          var absImageFile = Path.Combine(absWorkspaceItemFolder, bmp.Map.Image);
          if (File.Exists(absImageFile)) {
            //Remember path to rename at save. If changed again, newfile path is not needed, but old path should still be saved to perform delete
            if (!_pendingFilesToBeRenamed.ContainsKey(bmp.Map.Image)) {
              _pendingFilesToBeRenamed.Add(bmp.Map.Image, newFileName);
            }
          }
        }
        // The name changes even when no file exists or the path is rooted.
        bmp.Map.Image = newFileName;
      }
    }
  }
}
