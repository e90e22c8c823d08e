/*
 * Holds the settings of one conversion and renders them back into a command-line argument list.
 * The direction lives in Option, and the NastranToSesam flag reads and writes it. GetCmdLineArgs
 * builds the list in a fixed order, and GetArgumentsAsString joins it with spaces, quoting each
 * value.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GALDALOR.Sesam.Converters.Common.Services.ConversionArguments
{
   public class Arguments : IArguments
   {
      public enum ConversionOption
      {
         SesamToNastran,
         NastranToSesam
      }

      /// <summary>
      /// MemberwiseClone copies field by field; the properties here are value types and strings, so
      /// changing the copy's settings leaves the original untouched.
      /// </summary>
      public Arguments ShallowCopy()
      {
         return (Arguments)MemberwiseClone();
      }

      /// <summary>
      /// Gaps in node and element numbering are allowed unless a caller turns them off.
      /// </summary>
      public Arguments()
      {
         AllowGapsInElements = true;
         AllowGapsInNodes = true;
      }

      public bool? ShowProgress { get; set; }

      public bool AllowGapsInNodes { get; set; }

      public bool AllowGapsInElements { get; set; }

      public int? StartingNodeId { get; set; }

      public int? StartingElementId { get; set; }

      public int? StartingPropertyId { get; set; }

      public string InputPath { get; set; }

      public string OutputPath { get; set; }

      public string SesPath { get; set; }

      public string LogPath { get; set; }

      public bool NastranToSesam
      {
         get
         {
            // Comparing a null Option with an enum value yields false, so an unset direction
            // counts as SesamToNastran.
            return Option == ConversionOption.NastranToSesam;
         }
         set
         {
            Option = value ? ConversionOption.NastranToSesam : ConversionOption.SesamToNastran;
         }
      }

      public ConversionOption? Option { get; set; }

      public string GetArgumentsAsString()
      {
         StringBuilder result = new StringBuilder();
         foreach (string arg in GetCmdLineArgs(true))
         {
            result.Append(arg);
            result.Append(' ');
         }

         return result.ToString();
      }

      public IEnumerable<string> GetCmdLineArgs(bool shouldEscape = false)
      {
         // ReSharper disable LocalizableElement
         var result = new List<string>();
         result.Add(this.NastranToSesam ? "-n" : "-s");
         result.Add("-i");
         result.Add(this.Escape(this.InputPath, shouldEscape));
         if (!string.IsNullOrWhiteSpace(this.OutputPath))
         {
            result.Add("-o");
            result.Add(this.Escape(this.OutputPath, shouldEscape));
         }
         else
         {
            // With no output path given, the input file's directory is passed as -o, e.g. input
            // C:\m\a.bdf gives C:\m.
            result.Add("-o");
            result.Add(this.Escape(Path.GetDirectoryName(this.InputPath), shouldEscape));
         }

         if (!string.IsNullOrWhiteSpace(this.LogPath))
         {
            result.Add("-l");
            result.Add(this.Escape(this.LogPath, shouldEscape));
         }

         if (!string.IsNullOrWhiteSpace(this.SesPath))
         {
            result.Add("--ses");
            result.Add(this.Escape(this.SesPath, shouldEscape));
         }

         if (this.NastranToSesam)
         {
            // Gap flags and starting ids are emitted only for NastranToSesam; none of them is
            // written for the other direction.
            result.Add("--ngap");
            result.Add(this.AllowGapsInNodes ? "1" : "0");
            result.Add("--egap");
            result.Add(this.AllowGapsInElements ? "1" : "0");
            if (this.StartingNodeId != null)
            {
               result.Add("--nid");
               // The nullable's ToString gives the plain number, e.g. 1000, which becomes "1000"
               // when escaping.
               result.Add(this.Escape(this.StartingNodeId.ToString(), shouldEscape));
            }

            if (this.StartingElementId != null)
            {
               result.Add("--eid");
               result.Add(this.Escape(this.StartingElementId.ToString(), shouldEscape));
            }

            if (this.StartingPropertyId != null)
            {
               result.Add("--pid");
               result.Add(this.Escape(this.StartingPropertyId.ToString(), shouldEscape));
            }
         }

         return result;
      }

      /// <summary>
      /// Wraps the value in double quotes only when asked; a null value becomes an empty quoted
      /// pair.
      /// </summary>
      private string Escape(string s, bool shouldEscape)
      {
         if (!shouldEscape)
         {
            return s;
         }

         return "\"" + s + "\"";
      }
   }
}
