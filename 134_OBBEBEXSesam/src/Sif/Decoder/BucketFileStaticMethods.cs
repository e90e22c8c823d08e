/*
 * Builds file paths in a BackingData subfolder of the given path and creates that folder when it
 * is missing. The four public methods differ only in the type suffix they pass to GetFileName.
 */
using System;
using System.Globalization;
using System.IO;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class BucketFileStaticMethods
   {
      /// <summary>
      /// Suffixes that mark the file kind in the name; every path ends with Ext.
      /// </summary>
      private const string Type1 = "_bucket";
      private const string Type1Sin = "_sin_bucket";
      private const string Type2 = "_model";
      private const string Type3 = "_container";
      private const string Ext = ".srs";

      public static string GetUniqueFileNameForContainerFiles(string path, string name, int number)
      {
         return GetFileName(path, name, number, Type3);
      }

      public static string GetUniqueFileNameForBucketFiles(string path, string name, int number)
      {
         return GetFileName(path, name, number, Type1);
      }

      public static string GetUniqueFileNameForSinBucketFiles(string path, string name, int number)
      {
         return GetFileName(path, name, number, Type1Sin);
      }

      public static string GetUniqueFileNameForBackingStorageFiles(string path, string name, int number)
      {
         return GetFileName(path, name, number, Type2);
      }

      // #########  Private Methods #########

      private static string GetFileName(string path, string name, int number, string type)
      {
         // Creating the folder here lets callers open the returned path for writing straight away.
         var folderName = Path.Combine(path, "BackingData");
         if (!Directory.Exists(folderName))
         {
             Directory.CreateDirectory(folderName);
         }

         // The name is trimmed and upper-cased, followed by the suffix, the number and a random
         // segment. For example, " abc " with number 7 for a container gives "ABC_container7" plus
         // a random part and ".srs".
         var filePath = Path.Combine(folderName, name.Trim().ToUpperInvariant() + type + GetFileNameNumberString(number) + Path.GetRandomFileName() + Ext);
         // Picks a new random segment until no file has that path; the file itself is not created
         // here.
         while (File.Exists(filePath))
         {
            filePath = Path.Combine(folderName, name.Trim().ToUpperInvariant() + type + GetFileNameNumberString(number) + Path.GetRandomFileName() + Ext);
         }

         return filePath;
      }

      private static string GetFileNameNumberString(int number)
      {
         // Invariant culture keeps the digits the same on every locale; a negative number keeps
         // its minus sign.
         return number.ToString(CultureInfo.InvariantCulture).Trim();
      }
   }
}
