using System.IO;

/// <summary>
/// This class is constant.
/// </summary>
namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Fixed settings for writing indexed files.
    /// </summary>
    public static class SinDecoderLibOperation
    {
        public enum LineToWriteOption
        {
            SifTool,
            QuestionMark,
            Blank,
            MoreThanOneByte
        }

        public const int BlockSize = 1000;

        public static int FileStreamBufferSize => 0x1000;

        public static int MaxNumberOfSetsInBuffer => 32;

        /// <summary>
        /// CreateNew makes opening fail if the file already exists.
        /// </summary>
        public static FileMode FileStreamFileMode => FileMode.CreateNew;

        public static FileAccess FileStreamFileAccess => FileAccess.ReadWrite;

        public static FileShare FileStreamFileShare => FileShare.ReadWrite;

        /// <summary>
        /// 72 equals the 8 blanks at the front plus 64 characters of text data.
        /// </summary>
        public const int MaxCharacterLength = 72;

        public const int MaxCharacterLengthTdData = 64;

        public const int NumberOfBlanksAtFront = 8;

        public const int NumberOfBytesForInteger = 4;

        public const int TdTextCodingFactor = 100;

        /// <summary>
        /// Sif Suffix information
        /// </summary>
        public const string BackingData = "BackingData";

        public static char GetLegalLineToWriteOption()
        {
            return ' ';
        }

        /// <summary>
        /// In original sif file the data type table is written at the beginning of the file.
        /// In the sin file this is optional. If this is set to 'true', then the filename will be written as the first entry of the Sif file.
        /// In this case, do not write the Date Type table a second time.
        /// This is small memory footprint.
        /// </summary>
        public static bool WriteFileNameOntoSinFile => false;

        /// <summary>
        /// In the current version only one model is stored within one SIN file. This is OK since we can store verison number. For future extensions possibly more at one file.
        /// </summary>
        public static bool AllowForMoreThanOneSuperElementAtSinInputFile => false;

        /// <summary>
        /// For comparison with a working SIF decoder set this value to false. This yields a small memory footprint
        /// Set this to true only if one will read a SIN file directly without the Decoder library.
        /// </summary>
        public static bool UpdatePriorityQueue => false;

        public static bool WriteLogInformation => true;

        public static bool WriteAdditionalLogInformation => false;
    }
}
