namespace GALDALOR.Commons.Plugin.Service.Model
{
    /// <summary>
    /// This class contains a list of different model versions (versioning is done by date)
    /// </summary>
    public static class ModelVersion
    {
        /// <summary>
        /// First version
        /// </summary>
        public static int January2018Version => 20180100;

        /// <summary>
        /// Values follow yyyyMM00, so a later version always compares greater, for example 20181000
        /// &gt; 20180100.
        /// </summary>
        public static int October2018Version => 20181000;

        public static int January2021Version => 20210100;

        public static int January2023Version => 20230100;

        public static int January2024Version => 20240100;

        /// <summary>
        /// This is the version we are writing when saving.
        /// </summary>
        public static int NewestXmlVersion => January2024Version; 
    }
}
