/*
 * Works out which nodal result groups the result file holds, registers on-disk buckets for them,
 * and, for one superelement, copies top-level transformation cards from its global model file into
 * two separate bucket files. The constructor looks up each group table once and derives the Write
 * flags and NodeResultPresent, so Prepare must follow construction. Inside Prepare, bucket
 * registration comes first. The model file is then read card by card, BNDOF and BNTRCOS cards are
 * routed to lazily created bucket administrators, and Complete finishes the ones that were
 * created. The two private NotCreated flags are the state linking the Add methods, Complete and
 * LocalTransformationInfoIsFound.
 */
namespace OBBEBEX.Sesam.SuperElementResultLib
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using OBBEBEX.Sesam.SuperElementResultApi;
    using SifApi.Core;
    using Sif.Decoder;
    using SifApi.DataTypes;

    public static class NodeResultDataAdministratorFactory
    {
        /// <summary>
        /// Builds the concrete administrator; the group-table lookups happen in its constructor.
        /// </summary>
        public static INodeResultDataAdministrator Create(IResultDataAdministrator resultFileAdm, string userFolder)
        {
            return new AdminNodeResultData(resultFileAdm, userFolder);
        }
    }

    public class AdminNodeResultData : INodeResultDataAdministrator
    {
        /// <summary>
        /// Null until Prepare stores the first BNDOF card; AddBndofTop sets it, and every later
        /// BNDOF card reuses it.
        /// </summary>
        public ISifBucketFileAdministrator BndofBucketFileAdministrator { get; private set; }

        public ISifBucketFileAdministrator BntrcosBucketFileAdministrator { get; private set; }

        /// <summary>
        /// True only after Prepare has stored at least one BNDOF and at least one BNTRCOS card. It
        /// stays false if node results are absent or no model file name was returned.
        /// </summary>
        public bool LocalTransformationInfoIsFound { get; private set; }

        /// <summary>
        /// Derived from seven of the Write flags. WriteRsummass is not among them, so a result file
        /// holding only the mass-sum group leaves this false.
        /// </summary>
        public bool NodeResultPresent { get; }

        public IResultDataAdministrator ResultFileAdm { get; }

        public bool WriteRdmlfact { get; }

        public bool WriteRsumload { get; }

        public bool WriteRsummass { get; }

        public bool WriteRsumreac { get; }

        public bool WriteRvnodacc { get; }

        public bool WriteRvnoddis { get; }

        public bool WriteRvnodvel { get; }

        public bool WriteRvnodrea { get; }

        /// <summary>
        /// Fixed file number for every result-file bucket registered in Prepare.
        /// </summary>
        const int FileNumber = 1;
        const int NumberOfRdnodresInMemory = 6;  // x, y, z, rx, ry, rz
        const int NumberOfRsumInMemory = 100;

        const int SizeOfRvnodBuckets = 10;
        const int NumberOfRvnodInMemory = 100;

        const int NumberOfRdmlfactInMemory = 10;

        const int SizeOfBCBuckets = 10;
        const int NumberOfBCDataInMemory = 100;
        /// <summary>
        /// Passed as maxNumberOfSetsInBuffer to both transformation bucket administrators; nothing
        /// shown assigns it again.
        /// </summary>
        int MaxNumberOfSetsInBuffer = 1;

        public void Prepare(KeyValuePair<int, KeyValuePair<int, int>> sup,
                            ICommandLineArgumentInterpreter commandLineArgumentInterpreter,
                            IMapFileInterpreter mapFileInterpreter)
        {
            // Everything up to the LocalTransformationInfoIsFound assignment, including the model
            // file scan, is skipped when no node result group was found.
            if (NodeResultPresent)
            {
                // RDNODRES, and the RDNODREA and RDNODBOC groups below, use 6 both as bucket size
                // and as in-memory count, one per component listed at the constant.
                ResultFileAdm.CreateBucketForSingleIntIndexOnSin("RDNODRES",
                                                                 FileNumber,
                                                                 NumberOfRdnodresInMemory,
                                                                 NumberOfRdnodresInMemory);

                ResultFileAdm.CreateBucketForPairsIntIndexOnSin(AdmDataGroups.DisplacementDataGroup.RvnodaccDataGroupName,
                                                                  FileNumber,
                                                                  SizeOfRvnodBuckets,
                                                                  NumberOfRvnodInMemory);
                ResultFileAdm.CreateBucketForPairsIntIndexOnSin(AdmDataGroups.DisplacementDataGroup.RvnoddisDataGroupName,
                                                                  FileNumber,
                                                                  SizeOfRvnodBuckets,
                                                                  NumberOfRvnodInMemory);
                ResultFileAdm.CreateBucketForPairsIntIndexOnSin(AdmDataGroups.DisplacementDataGroup.RvnodvelDataGroupName,
                                                                  FileNumber,
                                                                  SizeOfRvnodBuckets,
                                                                  NumberOfRvnodInMemory);
                // RDMLFACT is single-indexed, unlike the Rvnod groups around it, and keeps only 10
                // entries in memory.
                ResultFileAdm.CreateBucketForSingleIntIndexOnSin(AdmDataGroups.DisplacementDataGroup.RdmlfactDataGroupName,
                                                                   FileNumber,
                                                                   SizeOfRvnodBuckets,
                                                                   NumberOfRdmlfactInMemory);

                ResultFileAdm.CreateBucketForPairsIntIndexOnSin(AdmDataGroups.DisplacementDataGroup.RvnodreaDataGroupName,
                                                                  FileNumber,
                                                                  SizeOfRvnodBuckets,
                                                                  NumberOfRvnodInMemory);
                ResultFileAdm.CreateBucketForSingleIntIndexOnSin(AdmDataGroups.DisplacementDataGroup.RdnodreaDataGroupName,
                                                                   FileNumber,
                                                                   NumberOfRdnodresInMemory,
                                                                   NumberOfRdnodresInMemory);
                ResultFileAdm.CreateBucketForSingleIntIndexOnSin(AdmDataGroups.DisplacementDataGroup.RdnodbocDataGroupName,
                                                                   FileNumber,
                                                                   NumberOfRdnodresInMemory,
                                                                   NumberOfRdnodresInMemory);

                // Load and reaction sums use 100 for both bucket size and in-memory count.
                ResultFileAdm.CreateBucketForSingleIntIndexOnSin(AdmDataGroups.DisplacementDataGroup.RsumloadDataGroupName,
                                                                   FileNumber,
                                                                   NumberOfRsumInMemory,
                                                                   NumberOfRsumInMemory);
                ResultFileAdm.CreateBucketForSingleIntIndexOnSin(AdmDataGroups.DisplacementDataGroup.RsumreacDataGroupName,
                                                                   FileNumber,
                                                                   NumberOfRsumInMemory,
                                                                   NumberOfRsumInMemory);
                string globalModelFileName;
                // sup.Value.Value, written as an invariant-culture integer string, is what
                // ModelFileName receives, and sup.Value.Key becomes the file number for the
                // transformation buckets. For example, sup.Value of (3, 7) passes "7" and stores
                // under file number 3. When no name is returned, the scan and Complete are skipped
                // and both administrators stay uncreated.
                if (SuperElementResultFileNames.ModelFileName(sup.Value.Value.ToString(CultureInfo.InvariantCulture),
                                                              commandLineArgumentInterpreter,
                                                              out globalModelFileName))
                {
                    int superElementTypeNumber = sup.Value.Key;
                    // The file type comes from StaticHelper for the same path and is handed to the
                    // reader so it can open the file correctly.
                    SifApi.Core.CoreDefinitions.SifFileType globalFileType = StaticHelper.GetSifFileType(new FileInfo(globalModelFileName));
                    SifModelReader sifReader = new SifModelReader(new FileInfo(globalModelFileName), globalFileType);
                    // Every card in the file is read; AddTopLevelTransformations acts only on
                    // BNDOF and BNTRCOS cards and ignores the rest.
                    while (!sifReader.EndOfFile)
                    {
                        ISifCard card = sifReader.ReadCard();
                        AddTopLevelTransformations(card, superElementTypeNumber, mapFileInterpreter);
                    }
                    // Must follow the whole scan, since cards keep being appended to the buckets
                    // until the end of the file.
                    Complete();
                }
                // Both flags start true in the constructor and are cleared only by the Add
                // methods, so this is true only when both card kinds occurred.
                LocalTransformationInfoIsFound = !BndofAdmIntIsNotCreated && !BntrcosAdmIntIsNotCreated;
            }

            // Runs independently of NodeResultPresent, so the mass-sum bucket is created whenever
            // its group table exists.
            if (WriteRsummass)
            {
                ResultFileAdm.CreateBucketForSingleIntIndexOnSin(AdmDataGroups.DisplacementDataGroup.RsummassDataGroupName,
                                                                   FileNumber,
                                                                   NumberOfRsumInMemory,
                                                                   NumberOfRsumInMemory);
            }
        }

        public AdminNodeResultData(IResultDataAdministrator resultFileAdm, string userFolder)
        {
            ResultFileAdm = resultFileAdm;
            UserFolder = userFolder;
            RvnodaccDataGroupTable = ResultFileAdm.GetDataGroupTable(AdmDataGroups.DisplacementDataGroup.RvnodaccDataGroupName);
            RvnoddisDataGroupTable = ResultFileAdm.GetDataGroupTable(AdmDataGroups.DisplacementDataGroup.RvnoddisDataGroupName);
            RvnodvelDataGroupTable = ResultFileAdm.GetDataGroupTable(AdmDataGroups.DisplacementDataGroup.RvnodvelDataGroupName);
            RdmlfactDataGroupTable = ResultFileAdm.GetDataGroupTable(AdmDataGroups.DisplacementDataGroup.RdmlfactDataGroupName);
            WriteRdmlfact = RdmlfactDataGroupTable != null;
            WriteRvnodacc = RvnodaccDataGroupTable != null;
            WriteRvnoddis = RvnoddisDataGroupTable != null;
            WriteRvnodvel = RvnodvelDataGroupTable != null;
            RvnodreaDataGroupTable = ResultFileAdm.GetDataGroupTable(AdmDataGroups.DisplacementDataGroup.RvnodreaDataGroupName);
            WriteRvnodrea = RvnodreaDataGroupTable != null;

            RsumloadDataGroupTable = ResultFileAdm.GetDataGroupTable(AdmDataGroups.DisplacementDataGroup.RsumloadDataGroupName);
            RsummassDataGroupTable = ResultFileAdm.GetDataGroupTable(AdmDataGroups.DisplacementDataGroup.RsummassDataGroupName);
            RsumreacDataGroupTable = ResultFileAdm.GetDataGroupTable(AdmDataGroups.DisplacementDataGroup.RsumreacDataGroupName);
            WriteRsumload = RsumloadDataGroupTable != null;
            WriteRsummass = RsummassDataGroupTable != null;
            WriteRsumreac = RsumreacDataGroupTable != null;

            // Both start as not created; AddBndofTop and AddBntrcosTop clear them when they build
            // their administrators.
            BndofAdmIntIsNotCreated = true;
            BntrcosAdmIntIsNotCreated = true;
            if (WriteRvnodacc ||
                WriteRvnoddis ||
                WriteRvnodvel ||
                WriteRdmlfact ||
                WriteRvnodrea ||
                WriteRsumload ||
                WriteRsumreac)
            {
                NodeResultPresent = true;
            }
            else
            {
                NodeResultPresent = false;
            }
        }

        string UserFolder { get; }

        IDataGroupTable RdmlfactDataGroupTable { get; }

        IDataGroupTable RvnodaccDataGroupTable { get; }

        IDataGroupTable RvnoddisDataGroupTable { get; }

        IDataGroupTable RvnodvelDataGroupTable { get; }

        IDataGroupTable RvnodreaDataGroupTable { get; }

        IDataGroupTable RsumloadDataGroupTable { get; }

        IDataGroupTable RsummassDataGroupTable { get; }

        IDataGroupTable RsumreacDataGroupTable { get; }

        private bool BndofAdmIntIsNotCreated { get; set; }

        private bool BntrcosAdmIntIsNotCreated { get; set; }

        private void AddTopLevelTransformations(ISifCard sifCard,
                                                int hierarchyRef,
                                                IMapFileInterpreter mapFileInterpreter)
        {
            // Idents are upper-cased and right-padded to eight characters, so for example "bndof"
            // matches "BNDOF   ".
            switch (sifCard.Ident.ToUpperInvariant().PadRight(8))
            {
                case "BNDOF   ":
                    Bndof bndofCard = new Bndof();
                    bndofCard.InitializeSif(sifCard.Data);
                    // BNDOF cards carry a local node number, which is translated to the global one
                    // through the top-level inverse map before it is used as the key.
                    if (mapFileInterpreter.TopLevelInverseMap.TryGetValue(bndofCard.Nodeno, out int globalNodeNumber))
                    {
                        AddBndofTop(superElementTypeNumber: hierarchyRef,
                                       id: SifIndexFactory.Create(globalNodeNumber),
                                       data: bndofCard.GetLfData());
                    }
                    else
                    {
                        // An unmapped node throws and ends the scan, so Complete is not reached in
                        // that case.
                        throw new System.InvalidProgramException($"ModelDataAdapter.Add -- Cannot find global node number for local node = {bndofCard.Nodeno.ToString(CultureInfo.InvariantCulture)}");
                    }
                    break;
                case "BNTRCOS ":
                    Bntrcos bntrcosCard = new Bntrcos();
                    bntrcosCard.InitializeSif(sifCard.Data);
                    // BNTRCOS cards are keyed by their transformation number directly, with no map
                    // lookup.
                    AddBntrcosTop(superElementTypeNumber: hierarchyRef,
                                     id: SifIndexFactory.Create(bntrcosCard.Transno),
                                     data: bntrcosCard.GetLfData());
                    break;
                default: return;
            }
        }

        /// <summary>
        /// On the first call, creates the BNDOF administrator in the user folder, with the
        /// superelement type number as its file number. Every call then adds the card's data to it.
        /// </summary>
        private void AddBndofTop(int superElementTypeNumber, ISifIndex id, double[] data)
        {
            if (BndofAdmIntIsNotCreated)
            {
                BndofBucketFileAdministrator = SifBucketFileAdministratorFactory.Create(userPath: UserFolder,
                                                                              name: AdmInternalDataGroupStructure.TopLevelTransformationBndofSifCardName,
                                                                              fileNumber: superElementTypeNumber,
                                                                              maximalNumberOfEntriesInABucket: SizeOfBCBuckets,
                                                                              maximalDataSizeInMemory: NumberOfBCDataInMemory,
                                                                              maxNumberOfSetsInBuffer: MaxNumberOfSetsInBuffer);
                BndofAdmIntIsNotCreated = false;
            }
            BndofBucketFileAdministrator.AddForOneBucketOnly(id, data);
        }

        /// <summary>
        /// Same lazy-creation pattern as AddBndofTop, but for BNTRCOS data, which is kept in its
        /// own administrator and bucket file.
        /// </summary>
        private void AddBntrcosTop(int superElementTypeNumber, ISifIndex id, double[] data)
        {
            if (BntrcosAdmIntIsNotCreated)
            {
                BntrcosBucketFileAdministrator = SifBucketFileAdministratorFactory.Create(userPath: UserFolder,
                                                                                   name: AdmInternalDataGroupStructure.TopLevelTransformationBntrcosSifCardName,
                                                                                   fileNumber: superElementTypeNumber,
                                                                                   maximalNumberOfEntriesInABucket: SizeOfBCBuckets,
                                                                                   maximalDataSizeInMemory: NumberOfBCDataInMemory,
                                                                                   maxNumberOfSetsInBuffer: MaxNumberOfSetsInBuffer);
                BntrcosAdmIntIsNotCreated = false;
            }
            BntrcosBucketFileAdministrator.AddForOneBucketOnly(id, data);
        }

        /// <summary>
        /// Finishes only the administrators that were created; the flag checks keep Complete from
        /// being called on a null property when a card kind never appeared.
        /// </summary>
        private void Complete()
        {
            if (!BndofAdmIntIsNotCreated)
            {
                BndofBucketFileAdministrator.Complete();
            }
            if (!BntrcosAdmIntIsNotCreated)
            {
                BntrcosBucketFileAdministrator.Complete();
            }
        }
    }
}
