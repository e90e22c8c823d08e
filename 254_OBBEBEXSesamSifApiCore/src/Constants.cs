namespace OBBEBEX.Sesam.SifApi.Core
{
    public static class Constants
    {
        // bytes in a megabyte
        public const long Megabyte = 1000000;

        // bytes in a mebibyte
        public const long Mebibyte = 1048576;

        // UserData.sifdef file
        public const string UserDataSifDef = "UserData.sifdef";

        public const string BeginDataTypes = "BEG:DATATYPES";

        public const string EndDataTypes = "END:DATATYPES";

        public const string CommentDataTypes = "#";

        // first index in a multiple-indexed array
        public const int NotALegalIndex = -1;

        // data group addresses read from a SIN file in one batch; the bucket index data holds this many
        public const int MaximalNumberOfDataGroupAddressesToRead = 10;

        // indication of the last data set in a data group
        public const long NoMoreDataSets = 0;

        // null reference
        public const long NoMorePositions = -1;

        // non-existing or non-legal address
        public const long AddressNotFound = -1;

        // null-pointer
        public const long ZeroAddress = 0;

        // common integer values
        public const int Zero = 0;
        public const int Count = 1;
        public const int FourCount = 4;
        public const long Long0008 = 8;
        public const int Int2051 = 2051;
        public const int Int0008 = 8;
        public const long LongFive = 5;
        public const long LongFour = 4;
        public const long LongTwo = 2;
        public const long LongOne = 1;

        // common pointers with names
        public const string NameIend = "IEND    ";
        public const string NameAllocate = "ALLOCATE";
        public const string NameFileName = "FILENAME";
        public const string NameExtend = "EXTEND  ";
        public const string NameIext = "IEXT    ";
        public const string NameNorsam = "NORSAM  ";
        public const string NamePtab = "PTAB    ";
        public const string NameResults = "RESULTS ";
        public const string NameScratch = "SCRATCH ";

        // Offset
        public const int Offset = 0; // Default offset for current memory utilization

        // NSPI current native setting of SPI values (NSPI can be changed by PARAMETERS)
        public const int NSPI = 2;
    }
}
