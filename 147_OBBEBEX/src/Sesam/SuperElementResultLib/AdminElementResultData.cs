/*
 * Works out from the result file which element result groups (forces, strain, stress) exist and,
 * if any do, registers on-disk buckets for them and for their supporting model and Rd result
 * groups. The factory is the way in. The constructor looks up the three group tables once and
 * derives the Write flags and ElementResultPresent from which lookups returned non-null. Prepare
 * must run after construction and does nothing when no element result group was found. It also
 * reads the static SequentialBlockRead switch to decide whether the stress group gets a bucket.
 */
namespace OBBEBEX.Sesam.SuperElementResultLib
{
    using SifApi.Core;
    using SifApi.DataTypes;
    using OBBEBEX.Sesam.SuperElementResultApi;

    public static class ElementResultDataAdministratorFactory
    {
        /// <summary>
        /// Builds the concrete administrator; all group-table lookups happen in its constructor.
        /// </summary>
        public static IElementResultDataAdministrator Create(IResultDataAdministrator resultFileAdm, string userFolder)
        {
            return new AdminElementResultData(resultFileAdm, userFolder);
        }
    }

    public class AdminElementResultData : IElementResultDataAdministrator
    {
        /// <summary>
        /// True when at least one of the forces, strain or stress group tables was found; it gates
        /// every bucket creation in Prepare.
        /// </summary>
        public bool ElementResultPresent { get; }

        public IResultDataAdministrator ResultFileAdm { get; }

        /// <summary>
        /// Public, unlike the forces and strain tables below; it is null when the result file has
        /// no stress group, which also leaves WriteRvstress false.
        /// </summary>
        public IDataGroupTable RvstressDataGroupTable { get; }

        public string UserFolder { get; }

        public bool WriteRvforces { get; }

        public bool WriteRvstrain { get; }

        public bool WriteRvstress { get; }

        /// <summary>
        /// Bucket settings shared by every CreateBucket call in Prepare. The file number is fixed
        /// at 1. Single-index groups use buckets of 10 with 200 entries in memory. Pair-indexed
        /// groups use buckets of 10 with the in-memory count of 0 given below.
        /// </summary>
        const int FileNumber = 1;
        const int SizeOfModelDataBuckets = 10;
        const int NumberOfModelDataInMemory = 200;
        const int SizeOfRdDataBuckets = 10;
        const int NumberOfRdDataInMemory = 200;
        const int SizeOfRvelmBuckets = 10;
        const int NumberOfRvelmInMemory = 0;

        public void Prepare()
        {
            if (ElementResultPresent)
            {
                // Single-int-indexed buckets for the model data and the Rd result groups; the two
                // literal names are eight characters wide, trailing spaces included.
                ResultFileAdm.CreateBucketForSingleIntIndexOnSin(AdmDataGroups.ModelDataGroup.Gelmnt1ModelDataGroupName,
                                                                 FileNumber,
                                                                 SizeOfModelDataBuckets,
                                                                 NumberOfModelDataInMemory);
                ResultFileAdm.CreateBucketForSingleIntIndexOnSin("GCOORD  ",
                                                                 FileNumber,
                                                                 SizeOfModelDataBuckets,
                                                                 NumberOfModelDataInMemory);
                ResultFileAdm.CreateBucketForSingleIntIndexOnSin("RDFORCES",
                                                                   FileNumber,
                                                                   SizeOfRdDataBuckets,
                                                                   NumberOfRdDataInMemory);
                ResultFileAdm.CreateBucketForSingleIntIndexOnSin(AdmDataGroups.StressDataGroup.RdielcorDataGroupName,
                                                                   FileNumber,
                                                                   SizeOfRdDataBuckets,
                                                                   NumberOfRdDataInMemory);
                ResultFileAdm.CreateBucketForSingleIntIndexOnSin(AdmDataGroups.StressDataGroup.RdstrainDataGroupName,
                                                                   FileNumber,
                                                                   SizeOfRdDataBuckets,
                                                                   NumberOfRdDataInMemory);
                ResultFileAdm.CreateBucketForSingleIntIndexOnSin(AdmDataGroups.StressDataGroup.RdstressDataGroupName,
                                                                   FileNumber,
                                                                   SizeOfRdDataBuckets,
                                                                   NumberOfRdDataInMemory);

                // Pair-indexed buckets for the points, forces and strain groups are created
                // whenever any element result exists, even if the Write flag for that particular
                // group is false.
                ResultFileAdm.CreateBucketForPairsIntIndexOnSin(AdmDataGroups.StressDataGroup.RdpointsDataGroupName,
                                                                  FileNumber,
                                                                  SizeOfRvelmBuckets,
                                                                  NumberOfRvelmInMemory);

                ResultFileAdm.CreateBucketForPairsIntIndexOnSin(AdmDataGroups.StressDataGroup.RvforcesDataGroupName,
                                                                  FileNumber,
                                                                  SizeOfRvelmBuckets,
                                                                  NumberOfRvelmInMemory);
                ResultFileAdm.CreateBucketForPairsIntIndexOnSin(AdmDataGroups.StressDataGroup.RvstrainDataGroupName,
                                                                  FileNumber,
                                                                  SizeOfRvelmBuckets,
                                                                  NumberOfRvelmInMemory);
                // When SequentialBlockRead is set, the stress group gets no pair-indexed bucket
                // here, while the other pair-indexed groups still do.
                if (!SuperElementResultOperation.SequentialBlockRead)
                {
                    ResultFileAdm.CreateBucketForPairsIntIndexOnSin(AdmDataGroups.StressDataGroup.RvstressDataGroupName,
                                                                      FileNumber,
                                                                      SizeOfRvelmBuckets,
                                                                      NumberOfRvelmInMemory);
                }
            }
        }
        public AdminElementResultData(IResultDataAdministrator resultFileAdm, string userFolder)
        {
            ResultFileAdm = resultFileAdm;
            UserFolder = userFolder;
            RvforcesDataGroupTable = ResultFileAdm.GetDataGroupTable(AdmDataGroups.StressDataGroup.RvforcesDataGroupName);
            RvstrainDataGroupTable = ResultFileAdm.GetDataGroupTable(AdmDataGroups.StressDataGroup.RvstrainDataGroupName);
            RvstressDataGroupTable = ResultFileAdm.GetDataGroupTable(AdmDataGroups.StressDataGroup.RvstressDataGroupName);
            // A missing group comes back as a null table, so each flag just records whether its
            // lookup succeeded. For example, forces and strain present but stress absent gives
            // true, true, false, and ElementResultPresent becomes true.
            WriteRvforces = RvforcesDataGroupTable != null;
            WriteRvstrain = RvstrainDataGroupTable != null;
            WriteRvstress = RvstressDataGroupTable != null;
            if (WriteRvforces || WriteRvstrain || WriteRvstress)
            {
                ElementResultPresent = true;
            }
            else
            {
                ElementResultPresent = false;
            }
        }

        /// <summary>
        /// Kept private; only whether each is null is exposed, through WriteRvforces and
        /// WriteRvstrain.
        /// </summary>
        private IDataGroupTable RvforcesDataGroupTable { get; }

        private IDataGroupTable RvstrainDataGroupTable { get; }
    }
}
