using System;
using System.Text;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Static constants for the package.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Number of bytes in a megabyte (not really a megabyte).
        /// </summary>
        public const long Megabyte = 1000000;

        /// <summary>
        /// Number of bytes in a mebibyte - 'real' megabyte.
        /// </summary>
        public const long Mebibyte = 1048576;

        /// <summary>
        /// So we can have a user sif def file too - for user data.
        /// </summary>
        public const string UserDataSifDef = "UserData.sifdef";

        /// <summary>
        /// The begin tag for all data types.
        /// </summary>
        public const string BeginDataTypes = "BEG:DATATYPES";

        /// <summary>
        /// The end tag for all data types.
        /// </summary>
        public const string EndDataTypes = "END:DATATYPES";

        /// <summary>
        /// The comment string.
        /// </summary>
        public const string CommentDataTypes = "#";

        /// <summary>
        /// This is => Illegal index 
        /// </summary>
        public const int NotALegalIndex = -1;

        /// <summary>
        /// Finish - all data has been read.
        /// </summary>
        public const long NoMoreDataSets = 00000000;

        /// <summary>
        /// Finish - no more positions in inner bucket.
        /// </summary>
        public const long NoMorePositions = -00000001;

        /// <summary>
        /// Address not found in inner bucket (entry error) or exceeded maximum buckets size (Excel) 
        /// </summary>
        public const long AddressNotFound = -00000001;

        /// <summary>
        /// Signifies that no Sif card was found (should cannot happen)
        /// </summary>
        public const long ZeroAddress = 00000000;

        /// <summary>
        /// Zero
        /// </summary>
        public const int Zero = 0;

        /// <summary>
        /// One
        /// </summary>
        public const int Count = 1;

        /// <summary>
        /// Four
        /// </summary>
        public const int FourCount = 4;

        /// <summary>
        /// Eight
        /// </summary>
        public const long Long0008 = 8;

        /// <summary>
        /// 2051
        /// </summary>
        public const Int32 Int2051 = 2051;

        /// <summary>
        /// Eight
        /// </summary>
        public const Int32 Int0008 = 8;

        /// <summary>
        /// Long counterparts of small counts, kept as long so they can be mixed with stream offsets
        /// and sizes without a cast.
        /// </summary>
        public const long LongFive = 5;
        public const long LongFour = 4;
        public const long LongTwo = 2;
        public const long LongOne = 1;

        /// <summary>
        /// Name iend  there are 8 characters - so 4 integers.
        /// </summary>
        public const string NameIend = "IEND    ";

        /// <summary>
        /// Name allocate  there are 8 characters - so 4 integers.
        /// </summary>
        public const string NameAllocate = "ALLOCATE";

        /// <summary>
        /// Name fileName  there are 8 characters - so 4 integers.
        /// </summary>
        public const string NameFileName = "FILENAME";

        /// <summary>
        /// Name extend  there are 8 characters - so 4 integers.
        /// </summary>
        public const string NameExtend = "EXTEND  ";

        /// <summary>
        /// Name iext  there are 8 characters - so 4 integers.
        /// </summary>
        public const string NameIext = "IEXT    ";

        /// <summary>
        /// Name norsam  there are 8 characters - so 4 integers.
        /// </summary>
        public const string NameNorsam = "NORSAM  ";

        /// <summary>
        /// Name ptab  there are 8 characters - so 4 integers.
        /// </summary>
        public const string NamePtab = "PTAB    ";

        /// <summary>
        /// Name results  there are 8 characters - so 4 integers.
        /// </summary>
        public const string NameResults = "RESULTS ";

        /// <summary>
        /// Name scratch  there are 8 characters - so 4 integers.
        /// </summary>
        public const string NameScratch = "SCRATCH ";

        /// <summary>
        /// Offset in bytes.
        /// </summary>
        public const int Offset = 0;

        /// <summary>
        /// NSPI
        /// </summary>
        public const int NSPI = 2;
    }
}
