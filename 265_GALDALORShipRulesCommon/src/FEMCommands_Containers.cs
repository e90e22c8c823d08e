namespace GALDALOR.ShipRules.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
    using GALDALOR.Nauticus.Hull.CrossSection;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
    using GALDALOR.Nauticus.Hull.CsisModel.Enums;

    public class FEMCommands_Containers : FEMCommands_Parent
    {
        private FEMCommands_HatchCovers _hcCmd;
        private FEMCommands_CrossSections _crossSecCmd;

        public FEMCommands_Containers(
            CsisShip csisShip)
                : base(
                    csisShip)
        {
            _hcCmd = null;
            _crossSecCmd = null;
        }
        public FEMCommands_Containers(
            FEMCommands_Parent command)
                : base(
                    command.GetCSISShip())
        {
            // Only a command built from another command writes to this log file and copies that
            // command's state.
            _logFile = "LoadConditionLog.txt";
            Initialize(command);
            _hcCmd = null;
            _crossSecCmd = null;
        }

        #region Private Help Functions
        /// <summary>
        /// Default CG height (thr z-value of the CogZ percentage) for container calculations
        /// </summary>
        private double CogZDefault
        {
            get
            {
                // The centre of gravity height is a percentage of container height measured from
                // the bottom, so 50 is mid height.
                double cogZ = 50;
                if (RuleCategory == (long)RuleCategories.CSR_Bulk)
                {
                    cogZ = 45; // Align with FEM.
                }
                return cogZ;
            }
        }

        #endregion
        #region FEMCommand_Parent Functions

        /// <summary>
        /// Helper class for Hatch Cover commands, used for accessing common functions to both Containers and Hatch Covers
        /// </summary>
        private FEMCommands_HatchCovers HcCmd
        {
            get
            {
                if (_hcCmd == null)
                {
                    // Created on first use and then reused, so containers and hatch covers share
                    // one helper.
                    _hcCmd = new FEMCommands_HatchCovers(this);
                }
                return _hcCmd;
            }
        }

        /// <summary>
        /// Helper class for Cross Section commands, used for accessing common functions
        /// </summary>
        private FEMCommands_CrossSections CrossSecCmd
        {
            get
            {
                if (_crossSecCmd == null)
                {
                    _crossSecCmd = new FEMCommands_CrossSections(this);
                }
                return _crossSecCmd;
            }
        }

        private MCrossSection GetAftCrossSectionInBay(CContainerBay containerBay)
        {
            if (containerBay == null) return null;
            double aftBulkheadX = FEMCommands_Compartments.GetCSISContainerBayXAft(containerBay);
            double fwdBulkheadX = FEMCommands_Compartments.GetCSISContainerBayXFwd(containerBay);
            CBoundingBox boundingBox = GetBoundingBoxForContainerHold(containerBay);
            // Aft section is taken a quarter of the bay length from the aft bulkhead. Example:
            // bulkheads at 10 and 30 give x = 15.
            return CrossSecCmd.GetCrossSectionAtX(aftBulkheadX + (fwdBulkheadX - aftBulkheadX) / 4, boundingBox);
        }

        private MCrossSection GetFwdCrossSectionInBay(CContainerBay containerBay)
        {
            if (containerBay == null) return null;
            double aftBulkheadX = FEMCommands_Compartments.GetCSISContainerBayXAft(containerBay);
            double fwdBulkheadX = FEMCommands_Compartments.GetCSISContainerBayXFwd(containerBay);
            CBoundingBox boundingBox = GetBoundingBoxForContainerHold(containerBay);
            // Fwd section is taken a quarter of the bay length from the fwd bulkhead. Example:
            // bulkheads at 10 and 30 give x = 25.
            return CrossSecCmd.GetCrossSectionAtX(fwdBulkheadX - (fwdBulkheadX - aftBulkheadX) / 4, boundingBox);
        }

        private CBoundingBox GetBoundingBoxForContainerHold(CContainerBay containerBay)
        {
            CCompartment csisCompartment = (containerBay != null) ? containerBay.CCompartment : null;
            // Uses only the first bounding box row of the compartment. Returns null when there is
            // no bay, no compartment or no box.
            return (csisCompartment == null) ? null : ((csisCompartment.GetCBoundingBoxRows()).FirstOrDefault<CBoundingBox>());
        }

        /// <summary>
        /// Builds a new container row under containerArr with a fresh id. It sets the stack and
        /// tier names from the numbers, so callers need not set names themselves.
        /// </summary>
        private CContainer CreateContainer(
            CContainerArr containerArr,
            int containerLength,
            int containerHeight,
            int stack,
            int tier,
            double weightAft,
            double weightFwd,
            double cogZAft,
            double cogZFwd,
            bool aftRelevant,
            bool fwdRelevant)
        {
            if (containerArr == null)
            {
                return null;
            }

            // Create the container
            CContainer container = csisCompAndLoadsDSF.CreateContainer(_csisCompAndLoadsDS, Guid.NewGuid(), new Guid(containerArr.C_OID));

            // Set container data
            container.mLength = containerLength;
            container.mHeight = containerHeight;
            container.mStack = stack;
            container.mTier = tier;
            container.mWeightAftContainer = weightAft;
            container.mWeightFwdContainer = weightFwd;
            container.mZcogAft = cogZAft;
            container.mZcogFwd = cogZFwd;
            container.mAftContainerRelevant = aftRelevant;
            container.mFwdContainerRelevant = fwdRelevant;
            SetContainerStackName(container);
            SetContainerTierName(container);

            return container;
        }

        /// <summary>
        /// Create a container in a container array based on values supplied
        /// </summary>
        /// <param name="containerArr">Container Arrangement to create container in</param>
        /// <param name="containerBay">Container Bay to which the container is to be created</param>
        /// <param name="stack">Stack no at which container is to be created</param>
        /// <param name="tier">Tier no at which container is to be created</param>
        /// <param name="containerLength">Container Length (0 = 20ft / 1 = 40ft)</param>
        /// <param name="containerHeight">Container height (0 = 8ft / 1 = 8'6" / 2 = 9ft / 3 = 9'6")</param>
        /// <param name="containerWeightAft">Weight of container in aft part (for 20ft & 40ft containers) - whole weight for 40ft container</param>
        /// <param name="containerWeightFwd">Weight of container in fwd part (for 20ft & 40ft containers) - 0 for 40ft container</param>
        /// <param name="userSelectedCrossSection">Cross-section at which container is to be located</param>
        /// <param name="maxStacksInWidth">Maximum number of stacks as per user</param>
        /// <param name="minGapBetweenStack">Minimum gap between stacks as per user</param>
        /// <returns>Created Container</returns>
        public CContainer CreateContainerInBay(
            CContainerArr containerArr,
            CContainerBay containerBay,
            int stack,
            int tier,
            int containerLength,
            int containerHeight,
            double containerWeightAft,
            double containerWeightFwd,
            MCrossSection userSelectedCrossSection,
            int maxStacksInWidth,
            double minGapBetweenStack)
        {
            if (containerArr == null)
            {
                return null;
            }
            if (containerBay == null)
            {
                return null;
            }

            // Get containers in stack
            List<CContainer> containers = new List<CContainer>();
            GetContainersInStack(containerArr, stack, containers);

            // Create container
            CContainer container = CreateContainer(containerArr, containerLength, containerHeight, stack, tier, containerWeightAft, containerWeightFwd, CogZDefault, CogZDefault, true, true);

            // Modify contained tiers
            if (containers.Count > 0)
            {
                // Containers at or above the insertion tier move up one. This must happen before
                // the Z pass, which stacks containers in tier order.
                foreach (CContainer c in containers)
                {
                    int containerTier = GetContainerTier(c);
                    if (containerTier >= tier)
                    {
                        c.mTier = containerTier + 1;
                        SetContainerTierName(c);
                    }
                }
            }

            // Calculate Z positions of all containers in stack
            CalculateContainersZPosInStack(containerArr, containerBay, stack, userSelectedCrossSection, maxStacksInWidth, minGapBetweenStack, Double.MaxValue);

            // Default stack Y-values needed so we know what we are changing the created container to below
            SetContainerMinY(container, -GetContainerBreadth() / 2);
            SetContainerMaxY(container, GetContainerBreadth() / 2);

            // Modify Y positions based on given stack no
            List<double> minY = new List<double>();
            List<double> maxY = new List<double>();
            List<int> stackNos = new List<int>();
            double zPos = (GetContainerMinZ(container) + GetContainerMaxZ(container)) / 2;
            // Breadth fallback 0 makes the slot search use the compartment box breadth when the
            // section gives none.
            if (GetContainerStacksAtZ(containerBay, zPos, 0, maxStacksInWidth, minGapBetweenStack, minY, maxY, stackNos, userSelectedCrossSection, userSelectedCrossSection) > 0)
            {
                if (stackNos.Contains(stack))
                {
                    int idx = stackNos.IndexOf(stack);
                    double minyVal = (minY[idx] + maxY[idx]) / 2;
                    SetContainerMinY(container, minyVal - GetContainerBreadth() / 2);
                    SetContainerMaxY(container, minyVal + GetContainerBreadth() / 2);
                }
            }

            // Align containers in stack
            AlignContainersInStack(containerArr, stack);

            // Check each container in stack against hold boundaries
            containers.Clear();
            GetContainersInStack(containerArr, stack, containers);
            foreach (CContainer c in containers)
            {
                CheckContainerVsHoldBoundaries(c, containerBay, userSelectedCrossSection, userSelectedCrossSection);
            }

            // Recalculate sort value
            RecalculateSortValue(containerArr);

            return container;
        }

        /// <summary>
        /// Create a container on the deck based on values supplied
        /// </summary>
        /// <param name="containerArr">Container Arrangement to create container in</param>
        /// <param name="hatchCoverArr">Hatch Cover Arrangement to create container on</param>
        /// <param name="stack">Stack no at which container is to be created</param>
        /// <param name="tier">Tier no at which container is to be created</param>
        /// <param name="containerLength">Container Length (0 = 20ft / 1 = 40ft)</param>
        /// <param name="containerHeight">Container height (0 = 8ft / 1 = 8'6" / 2 = 9ft / 3 = 9'6")</param>
        /// <param name="containerWeightAft">Weight of container in aft part (for 20ft & 40ft containers) - whole weight for 40ft container</param>
        /// <param name="containerWeightFwd">Weight of container in fwd part (for 20ft & 40ft containers) - 0 for 40ft container</param>
        /// <returns>Created Container</returns>
        public CContainer CreateContainerOnHatch(
            CContainerArr containerArr,
            CHatchCoverArr hatchCoverArr,
            List<CContainer> refContainers,
            int stack,
            int tier,
            int containerLength,
            int containerHeight,
            double containerWeightAft,
            double containerWeightFwd)
        {
            if (containerArr == null)
            {
                return null;
            }
            if (hatchCoverArr == null)
            {
                return null;
            }

            // Get stacks at hatch cover
            List<double> minY = new List<double>();
            List<double> maxY = new List<double>();
            List<int> stackNos = new List<int>();
            // Stack slots are found before the new row is added, so the new container does not
            // affect the stack count. refContainers is only used when the arrangement has no
            // containers yet.
            GetContainerStacksAtHatchCoverArr(hatchCoverArr, containerArr, 0, refContainers, minY, maxY, stackNos);

            // Get containers in stack
            List<CContainer> containers = new List<CContainer>();
            GetContainersInStack(containerArr, stack, containers);

            // Create container
            CContainer container = CreateContainer(containerArr, containerLength, containerHeight, stack, tier, containerWeightAft, containerWeightFwd, CogZDefault, CogZDefault, true, true);

            // Modify contained tiers
            if (containers.Count > 0)
            {
                foreach (CContainer c in containers)
                {
                    int containerTier = GetContainerTier(c);
                    if (containerTier >= tier)
                    {
                        c.mTier = containerTier + 1;
                        SetContainerTierName(c);
                    }
                }
            }

            // Default stack Y-values below
            CheckContainerVsHatchCoverExtent(container, hatchCoverArr);
            SetContainerMinY(container, -GetContainerBreadth() / 2);
            SetContainerMaxY(container, GetContainerBreadth() / 2);
            if (stackNos.Contains(stack))
            {
                int idx = stackNos.IndexOf(stack);
                double minyVal = (minY[idx] + maxY[idx]) / 2;
                SetContainerMinY(container, minyVal - GetContainerBreadth() / 2);
                SetContainerMaxY(container, minyVal + GetContainerBreadth() / 2);
            }

            // Calculate the Z position of the stack
            CalculateContainersZPosInStack(containerArr, hatchCoverArr, stack);

            // Align containers in stack
            AlignContainersInStack(containerArr, stack);

            // Recalculate sort value
            RecalculateSortValue(containerArr);

            return container;
        }

        /// <summary>
        /// Generate containers in holds for a container array
        /// </summary>
        /// <param name="containerArr">Container Arrangement to create containers in</param>
        /// <param name="containerBay">Container Bay to create containers in</param>
        /// <param name="containerLength">Container Length</param>
        /// <param name="containerHeight">Container Height</param>
        /// <param name="containerWeight">Container Weight (not for 40ft container)</param>
        /// <param name="containersInStack">Containers In Stack</param>
        /// <param name="has40FtOnTop">Whether there are 40ft containers on top or not</param>
        /// <param name="noOf40FtOnTop">No. of 40ft containers on top</param>
        /// <param name="containerWeight40Ft">Container Weight for 40 ft containers</param>
        /// <param name="containers">Containers created list</param>
        /// <param name="userSelectedCrossSection">Cross-section to select containers at</param>
        /// <param name="maxStacksInWidth">Maximum stacks as per user</param>
        /// <param name="minGapBetweenStack">Minimum gap between stacks as per user</param>
        public void GenerateContainersInBay(
            CContainerArr containerArr,
            CContainerBay containerBay,
            int containerLength,
            int containerHeight,
            double containerWeight,
            int containersInStack,
            bool has40FtOnTop,
            int noOf40FtOnTop,
            double containerWeight40Ft,
            List<CContainer> containers,
            MCrossSection userSelectedCrossSection,
            int maxStacksInWidth,
            double minGapBetweenStack)
        {
            if (containerArr == null)
            {
                return;
            }
            if (containerBay == null)
            {
                return;
            }
            if (containers == null)
            {
                return;
            }
            if (containerBay.IsmXAftNull())
            {
                return;
            }
            if (containersInStack <= 0)
            {
                return;
            }

            // Get container attributes
            double ch = GetContainerHeight(containerHeight);
            double cb = GetContainerBreadth();

            // Get container bay bottom height
            double startz0 = GetContainerBayBottomHeight(containerBay, 0, userSelectedCrossSection, userSelectedCrossSection);
            Vector baseMin = new Vector();
            Vector baseMax = new Vector();
            FEMCommands_Compartments.GetCSISCompartmentBoundingBox(containerBay.CCompartment, baseMin, baseMax);
            double baseTopHeight = baseMax.z;
            // Containers start at the bay bottom, but the fit check uses the lower of that and the
            // compartment box bottom.
            double startz = Math.Min(baseMin.z, startz0);

            // Check no. of containers
            int possibleContainersInStack = (int)((baseTopHeight - startz) / ch);
            if (containersInStack > possibleContainersInStack)
            {
                containersInStack = possibleContainersInStack;
            }

            // Go through containers in stack
            double zpos = 0; // Breadth covered by the previous tier
            for (int j = 1; j <= containersInStack; ++j)
            {
                // Get container data
                int contLength = containerLength;
                double contWeight = containerWeight;
                // Only with 20ft stacks: the top noOf40FtOnTop tiers become 40ft with their own
                // weight. Example: 5 tiers with 2 on top makes tiers 4 and 5 40ft.
                if (containerLength == 0 & has40FtOnTop)
                {
                    if (j > (containersInStack - noOf40FtOnTop))
                    {
                        contLength = 1;
                        contWeight = containerWeight40Ft;
                    }
                }

                // Calculate the Z value for the z position
                double zval = startz0 + ch / 2;

                // Get stacks for the Z value
                List<double> minY = new List<double>();
                List<double> maxY = new List<double>();
                List<int> stack = new List<int>();
                GetContainerStacksAtZ(containerBay, zval, zpos, maxStacksInWidth, minGapBetweenStack, minY, maxY, stack, userSelectedCrossSection, userSelectedCrossSection);

                // Create container
                for (int i = 0; i < stack.Count; i++)
                {
                    // The same weight goes in both aft and fwd fields. For a 40ft container only
                    // the aft field is then counted.
                    CContainer container = CreateContainer(containerArr, contLength, containerHeight, stack[i], j, contWeight, contWeight, CogZDefault, CogZDefault, true, true);
                    SetContainerMinY(container, ((minY[i] + maxY[i]) / 2 - cb / 2));
                    SetContainerMaxY(container, ((minY[i] + maxY[i]) / 2 + cb / 2));
                    containers.Add(container);
                }

                // Calculate the breadth covered by this tier from the min and max y values
                double minValue = double.MaxValue;
                double maxValue = double.MinValue;
                for (int i = 0; i < minY.Count; i++)
                {
                    minValue = Math.Min(minValue, minY[i]);
                    maxValue = Math.Max(maxValue, maxY[i]);
                }

                // The next tier falls back to the breadth this tier spanned. An empty tier leaves
                // it at double.MinValue minus double.MaxValue.
                zpos = maxValue - minValue; // Breadth covered by this tier

                startz0 += ch;
            }

            // Align containers in stack
            int containerArrMinStackNo = GetContainerArrangementMinStackNo(containerArr);
            {
                int containerArrMaxStackNo = GetContainerArrangementMaxStackNo(containerArr);
                // The stack range covers every stack in the arrangement, not only the ones made
                // here. Containers whose top exceeds the compartment top are deleted.
                for (int i = containerArrMinStackNo; i <= containerArrMaxStackNo; i++)
                {
                    AlignContainersInStack(containerArr, i);
                    CalculateContainersZPosInStack(containerArr, containerBay, i, userSelectedCrossSection, maxStacksInWidth, minGapBetweenStack, baseTopHeight);
                }
            }

            // Check each container against hold boundaries
            foreach (CContainer c in containers)
            {
                // Rows deleted by the Z pass are still in the list, so they are skipped here.
                if (c.RowState != System.Data.DataRowState.Deleted && c.RowState != System.Data.DataRowState.Detached)
                {
                    CheckContainerVsHoldBoundaries(c, containerBay, userSelectedCrossSection, userSelectedCrossSection);
                }
            }

            // Recalculate sort value
            RecalculateSortValue(containerArr);
        }

        /// <summary>
        /// Generate containers on hatch covers for a Container Arrangement
        /// </summary>
        /// <param name="containerArr">Container Arrangement to create containers in</param>
        /// <param name="hatchCoverArr">Hatch Cover Arrangement to create containers at</param>
        /// <param name="containerLength">Container length</param>
        /// <param name="containerHeight">Container height</param>
        /// <param name="containerWeight">Container weight (not for 40ft containers)</param>
        /// <param name="containersInStack">Containers in stack</param>
        /// <param name="stacksInWidth">Stacks in width</param>
        /// <param name="keepStackWeight">Whether to keep stack weight or not</param>
        /// <param name="has40FtOnTop">Whether 40ft containers are on top</param>
        /// <param name="noOf40FtOnTop">No. of 40ft containers on top</param>
        /// <param name="containerWeight40Ft">Container weight for 40ft containers</param>
        /// <param name="containers">Containers created list</param>
        public void GenerateContainersOnHatch(
            CContainerArr containerArr,
            CHatchCoverArr hatchCoverArr,
            int containerLength,
            int containerHeight,
            double containerWeight,
            int containersInStack,
            int stacksInWidth,
            bool keepStackWeight,
            bool has40FtOnTop,
            int noOf40FtOnTop,
            double containerWeight40Ft,
            List<CContainer> containers)
        {
            if (containerArr == null)
            {
                return;
            }
            if (hatchCoverArr == null)
            {
                return;
            }
            if (containers == null)
            {
                return;
            }
            if (containersInStack <= 0)
            {
                return;
            }
            if (stacksInWidth <= 0)
            {
                return;
            }

            // Get container attributes
            double cb = GetContainerBreadth();

            // Get stack y(min), y(max) and stack no at hatch covers
            List<double> minY = new List<double>();
            List<double> maxY = new List<double>();
            List<int> stacks = new List<int>();
            // Passing stacksInWidth fixes the stack count, so containers already in the
            // arrangement do not change the layout.
            GetContainerStacksAtHatchCoverArr(hatchCoverArr, containerArr, stacksInWidth, null, minY, maxY, stacks);

            // Go through containers in stack
            for (int j = 1; j <= containersInStack; ++j)
            {
                // Get container data
                int contLength = containerLength;
                double contWeight = containerWeight;
                if (containerLength == 0 & has40FtOnTop)
                {
                    if (j > (containersInStack - noOf40FtOnTop))
                    {
                        contLength = 1;
                        contWeight = containerWeight40Ft;
                    }
                }

                // Create containers
                for (int i = 0; i < stacks.Count; i++)
                {
                    // Create container
                    CContainer container = CreateContainer(containerArr, contLength, containerHeight, stacks[i], j, contWeight, contWeight, CogZDefault, CogZDefault, true, true);
                    SetContainerMinY(container, ((minY[i] + maxY[i]) / 2 - cb / 2));
                    SetContainerMaxY(container, ((minY[i] + maxY[i]) / 2 + cb / 2));
                    containers.Add(container);

                    // Check container vs hatch cover
                    CheckContainerVsHatchCoverExtent(container, hatchCoverArr);
                }
            }

            // Align containers in stack
            int containerArrMinStackNo = GetContainerArrangementMinStackNo(containerArr);
            int containerArrMaxStackNo = GetContainerArrangementMaxStackNo(containerArr);
            for (int i = containerArrMinStackNo; i <= containerArrMaxStackNo; i++)
            {
                AlignContainersInStack(containerArr, i);
                CalculateContainersZPosInStack(containerArr, hatchCoverArr, i);
            }

            //
            // Remove surplus containers if there are no hatch covers
            //
            if (hatchCoverArr.mNoOfHatchCovers == 0)
            {
                // Get deck zmin
                double zmin0 = double.MaxValue;
                List<CContainer> containers0 = new List<CContainer>();
                // The lowest tier-1 bottom is the reference deck height for trimming.
                GetContainersInTier(containerArr, 1, containers0);
                foreach (CContainer c in containers0)
                {
                    if (!c.IsmMinZNull())
                    {
                        if (c.mMinZ < zmin0)
                        {
                            zmin0 = c.mMinZ;
                        }
                    }
                }

                // Go through stacks
                for (int i = containerArrMinStackNo; i <= containerArrMaxStackNo; i++)
                {
                    containers = new List<CContainer>();
                    GetContainersInStack(containerArr, i, containers);
                    if (containers.Count > 0)
                    {
                        double zmin = containers[0].mMinZ;
                        double containerHgt = GetContainerHeight(containers[0]);
                        // mMinZ is in mm and the container height is in m, hence the factor 1000.
                        // Example: a stack sitting 5182 mm above the lowest tier-1 bottom, with
                        // 2.591 m containers, counts as 2 trimmed tiers. Convert.ToInt32 rounds to
                        // the nearest integer, and halves go to even.
                        int trimmedTiers = Convert.ToInt32((zmin - zmin0) / (1000 * containerHgt));
                        if (trimmedTiers > 0)
                        {
                            // Modify tier no
                            double surplusWeightAft = 0;
                            double surplusWeightFwd = 0;
                            for (int k = 0; k < containers.Count; k++)
                            {
                                CContainer c = containers[k];
                                // Renumbers the stack so its tiers match the ship-wide tier level.
                                // Containers that would land above containersInStack are deleted,
                                // and their weight is collected.
                                int tier = k + trimmedTiers + 1;
                                if (tier > containersInStack)
                                {
                                    surplusWeightAft += GetContainerWeightAft(c);
                                    surplusWeightFwd += GetContainerWeightFwd(c);
                                    c.Delete();
                                }
                                else
                                {
                                    c.mTier = tier;
                                    SetContainerTierName(c);
                                }
                            }

                            // Remove invalid containers
                            for (int k = containers.Count - 1; k >= 0; k--)
                            {
                                if (containers[k].RowState == System.Data.DataRowState.Deleted || containers[k].RowState == System.Data.DataRowState.Detached)
                                {
                                    containers.RemoveAt(k);
                                }
                            }

                            // Adjust container weights 
                            if (keepStackWeight)
                            {
                                if (containers.Count > 0)
                                {
                                    // The removed weight is spread evenly over the remaining
                                    // containers in the stack. Example: two removed containers of
                                    // 20 t aft each, with 3 remaining, add 13.333 t aft to each.
                                    double weightAft = surplusWeightAft / containers.Count;
                                    double weightFwd = surplusWeightFwd / containers.Count;
                                    for (int k = 0; k < containers.Count; k++)
                                    {
                                        containers[k].mWeightAftContainer = Math.Round(containers[k].mWeightAftContainer + weightAft, 3);
                                        containers[k].mWeightFwdContainer = Math.Round(containers[k].mWeightFwdContainer + weightFwd, 3);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Recalculate sort value
            RecalculateSortValue(containerArr);
        }

        /// <summary>
        /// Paste containers in a container arrangement in holds
        /// </summary>
        /// <param name="containerArr">Container arrangement</param>
        /// <param name="containerBay">Container bay</param>
        /// <param name="pasteContainersTable">Containers copy to paste in the given container arrangement</param>
        /// <param name="containers">Containers created list</param>
        /// <param name="userSelectedCrossSection">User selected cross-section</param>
        public void PasteContainersInBay(
            CContainerArr containerArr,
            CContainerBay containerBay,
            CContainerDataTable pasteContainersTable,
            List<CContainer> containers,
            MCrossSection userSelectedCrossSection)
        {
            if (containerArr == null)
            {
                return;
            }
            if (containerBay == null)
            {
                return;
            }
            if (pasteContainersTable == null)
            {
                return;
            }
            if (containers == null)
            {
                return;
            }

            // Get valid stack nos
            List<int> stackValidations = new List<int>();
            // The valid stacks are those found 0.5 m below depth D with no limit on count and no
            // gap.
            GetValidStacksForNewContainerInBay(containerBay, stackValidations, userSelectedCrossSection);

            // Go through containers to paste
            List<CContainer> pasteContainers = new List<CContainer>();
            foreach (CContainer pasteContainer in pasteContainersTable)
            {
                // Check container
                if (pasteContainer != null)
                {
                    if (pasteContainer.RowState != System.Data.DataRowState.Deleted && pasteContainer.RowState != System.Data.DataRowState.Detached)
                    {
                        if (!pasteContainer.IsmLengthNull() && !pasteContainer.IsmHeightNull())
                        {
                            // Validate stack no
                            int stack = GetContainerStack(pasteContainer);
                            if (stackValidations.Contains(stack))
                            {
                                SetContainerSortValue(pasteContainer);
                                pasteContainers.Add(pasteContainer);
                            }
                        }
                    }
                }
            }

            // Rearrange pasted containers on basis of Sort Value - new containers are to be created one at a time to see space requirement for next stack to paste
            SortContainers(pasteContainers);
            foreach (CContainer pasteContainer in pasteContainers)
            {
                int stackNo = GetContainerStack(pasteContainer);

                // Get new tier no
                int gap = 999;
                double width = 0;
                List<int> tierValidations = new List<int>();
                GetValidTiersForNewContainerInBay(containerArr, containerBay, stackNo, tierValidations, userSelectedCrossSection, gap, width);

                // Paste container in the bottom-most tier possible
                if (tierValidations.Count > 0)
                {
                    // Takes the last entry, which for an occupied stack is one above the current
                    // top tier.
                    int tierNo = tierValidations[tierValidations.Count - 1];
                    CContainer container = CreateContainerInBay(containerArr, containerBay, stackNo, tierNo, pasteContainer.mLength, pasteContainer.mHeight, GetContainerWeightAft(pasteContainer), GetContainerWeightFwd(pasteContainer), userSelectedCrossSection, gap, width);
                    if (container != null)
                    {
                        containers.Add(container);
                    }
                }
            }
        }

        /// <summary>
        /// Paste containers in a container arrangement on the deck
        /// </summary>
        /// <param name="containerArr">Container Arrangement</param>
        /// <param name="hatchCoverArr">Hatch Cover Arrangement</param>
        /// <param name="pasteContainersTable">Paste Containers copy to paste in the given container arrangement</param>
        /// <param name="containers">Containers created list</param>
        public void PasteContainersOnHatch(
            CContainerArr containerArr,
            CHatchCoverArr hatchCoverArr,
            CContainerDataTable pasteContainersTable,
            List<CContainer> containers)
        {
            if (containerArr == null)
            {
                return;
            }
            if (hatchCoverArr == null)
            {
                return;
            }
            if (pasteContainersTable == null)
            {
                return;
            }
            if (containers == null)
            {
                return;
            }

            // Go through containers to paste
            List<CContainer> pasteContainers = new List<CContainer>();
            // All pasted containers are gathered before stack validation, so their positions can
            // set the stack layout when the arrangement is empty.
            foreach (CContainer pasteContainer in pasteContainersTable)
            {
                // Check container
                if (pasteContainer != null)
                {
                    if (pasteContainer.RowState != System.Data.DataRowState.Deleted && pasteContainer.RowState != System.Data.DataRowState.Detached)
                    {
                        if (!pasteContainer.IsmLengthNull() && !pasteContainer.IsmHeightNull())
                        {
                            pasteContainers.Add(pasteContainer);
                        }
                    }
                }
            }

            // Get valid stack nos
            List<double> minY = new List<double>();
            List<double> maxY = new List<double>();
            List<int> stackValidations = new List<int>();
            GetContainerStacksAtHatchCoverArr(hatchCoverArr, containerArr, 0, pasteContainers, minY, maxY, stackValidations);

            // Get valid containers
            List<CContainer> validContainers = new List<CContainer>();
            // The paste table is read a second time to keep only containers whose stack exists in
            // that layout.
            foreach (CContainer pasteContainer in pasteContainersTable)
            {
                // Check container
                if (pasteContainer != null)
                {
                    if (pasteContainer.RowState != System.Data.DataRowState.Deleted && pasteContainer.RowState != System.Data.DataRowState.Detached)
                    {
                        if (!pasteContainer.IsmLengthNull() && !pasteContainer.IsmHeightNull())
                        {
                            // Validate stack no
                            int stack = GetContainerStack(pasteContainer);
                            if (stackValidations.Contains(stack))
                            {
                                SetContainerSortValue(pasteContainer);
                                validContainers.Add(pasteContainer);
                            }
                        }
                    }
                }
            }

            // Rearrange pasted containers on basis of Sort Value - new containers are to be created one at a time to see space requirement for next stack to paste
            SortContainers(validContainers);
            foreach (CContainer pasteContainer in validContainers)
            {
                int stackNo = GetContainerStack(pasteContainer);

                // Get new tier no
                List<int> tierValidations = new List<int>();
                GetValidTiersForNewContainerOnHatch(containerArr, hatchCoverArr, stackNo, tierValidations);

                // Paste container in the bottom-most tier possible
                if (tierValidations.Count > 0)
                {
                    int tierNo = tierValidations[tierValidations.Count - 1];
                    CContainer container = CreateContainerOnHatch(containerArr, hatchCoverArr, pasteContainers, stackNo, tierNo, pasteContainer.mLength, pasteContainer.mHeight, GetContainerWeightAft(pasteContainer), GetContainerWeightFwd(pasteContainer));
                    if (container != null)
                    {
                        containers.Add(container);
                    }
                }
            }
        }

        /// <summary>
        /// Check whether the given container is within the boundary of the given container holds or not
        /// </summary>
        /// <param name="container">Container to check against boundaries</param>
        /// <param name="containerBay">Container holds to be checked against</param>
        /// <param name="crossSectionAft">Specific cross-section which has to be checked - calculates cross-section if not given</param>
        /// <param name="crossSectionFwd">Specific cross-section which has to be checked - calculates cross-section if not given</param>
        public void CheckContainerVsHoldBoundaries(
            CContainer container,
            CContainerBay containerBay,
            MCrossSection crossSectionAft,
            MCrossSection crossSectionFwd)
        {
            if (container == null) return;
            if (containerBay == null) return;

            if (crossSectionAft == null)
            {
                crossSectionAft = GetAftCrossSectionInBay(containerBay);
            }
            if (crossSectionFwd == null)
            {
                crossSectionFwd = GetFwdCrossSectionInBay(containerBay);
            }
            if (crossSectionAft == null) return;
            if (crossSectionFwd == null) return;

            // Get container dimensions
            double cMinY = 0;
            double cMaxY = 0;
            double cMinZ = 0;
            double cMaxZ = 0;
            GetContainerBoundingBox(container, ref cMinY, ref cMaxY, ref cMinZ, ref cMaxZ);

            bool relevantAft = true;
            double holdBottomAft = CrossSecCmd.GetCrossSectionHoldBottomHeight(crossSectionAft, (cMinY + cMaxY) / 2);
            // The breadth is read at the container centre height, capped 0.5 m below the depth D
            // so the reading stays inside the hold. The distance from the centreline is the
            // absolute centre Y.
            double holdBreadthAft = CrossSecCmd.GetCrossSectionHoldBreadth(crossSectionAft, Math.Min((cMinZ + cMaxZ) / 2, ShipHM.MainDimensions.D - 0.5), Math.Abs(cMinY + cMaxY) / 2);
            Vector bottomCompartmentMin = new Vector();
            Vector bottomCompartmentMax = new Vector();
            FEMCommands_Compartments.GetCSISCompartmentBoundingBox(containerBay.CCompartment, bottomCompartmentMin, bottomCompartmentMax);
            // The hold bottom is never taken below the compartment box bottom. A zero breadth from
            // the section falls back to the compartment box breadth.
            if (holdBottomAft < bottomCompartmentMin.z) holdBottomAft = bottomCompartmentMin.z;
            if (holdBreadthAft <= 0) holdBreadthAft = bottomCompartmentMax.y - bottomCompartmentMin.y;
            if (cMinZ < holdBottomAft - 0.5) relevantAft = false; // Container should not be below the hold bottom (with a margin of 0.5m)
            if (cMinY < -holdBreadthAft / 2 - 0.5) relevantAft = false; // Container should not be outside the hold breadth (with a margin of 0.5m)
            if (cMaxY > holdBreadthAft / 2 + 0.5) relevantAft = false; // Container should not be outside the hold breadth (with a margin of 0.5m)

            bool relevantFwd = true;
            double holdBottomFwd = CrossSecCmd.GetCrossSectionHoldBottomHeight(crossSectionFwd, (cMinY + cMaxY) / 2);
            double holdBreadthFwd = CrossSecCmd.GetCrossSectionHoldBreadth(crossSectionFwd, Math.Min((cMinZ + cMaxZ) / 2, ShipHM.MainDimensions.D - 0.5), Math.Abs(cMinY + cMaxY) / 2);
            if (holdBottomFwd < bottomCompartmentMin.z) holdBottomFwd = bottomCompartmentMin.z;
            if (holdBreadthFwd <= 0) holdBreadthFwd = bottomCompartmentMax.y - bottomCompartmentMin.y;
            if (cMinZ < holdBottomFwd - 0.5) relevantFwd = false; // Container should not be below the hold bottom (with a margin of 0.5m)
            if (cMinY < -holdBreadthFwd / 2 - 0.5) relevantFwd = false; // Container should not be outside the hold breadth (with a margin of 0.5m)
            if (cMaxY > holdBreadthFwd / 2 + 0.5) relevantFwd = false; // Container should not be outside the hold breadth (with a margin of 0.5m)

            // In a bay that is not 40ft, the fwd half is never relevant, so any 40ft container is
            // reduced to 20ft below.
            if (!FEMCommands_Compartments.GetCSISContainerBay40ft(containerBay)) relevantFwd = false;

            // If either end is not relevant, then make container 20ft in length only
            if (!relevantAft || !relevantFwd)
            {
                if (GetContainerLengthType(container) == (int)MELVENIXContainerLengthEnum.ft40)
                {
                    // Change container length
                    container.mLength = (int)MELVENIXContainerLengthEnum.ft20;

                    // Change container weight
                    double w = GetContainerWeightAft(container) / 2;
                    container.mWeightAftContainer = w;
                    container.mWeightFwdContainer = w;
                }
            }

            // Update relevant aft and fwd
            if (GetContainerRelevantAft(container) != relevantAft)
            {
                container.mAftContainerRelevant = relevantAft;
            }
            if (GetContainerRelevantFwd(container) != relevantFwd)
            {
                container.mFwdContainerRelevant = relevantFwd;
            }

            // Remove container if both ends are not relevant
            if (relevantAft == false && relevantFwd == false)
            {
                container.Delete();
            }
        }

        /// <summary>
        /// Check whether the given container is within the boundary of the given hatch cover extent or not
        /// </summary>
        /// <param name="container">Container to check against hatch coverextent</param>
        /// <param name="hatchCoverArr">Hatch cover arrangement to check against</param>
        public void CheckContainerVsHatchCoverExtent(
            CContainer container,
            CHatchCoverArr hatchCoverArr)
        {
            if (container == null) return;
            if (hatchCoverArr == null) return;

            bool relevantAft = true;
            bool relevantFwd = true;
            if (!FEMCommands_HatchCovers.GetHatchCoverArrangement40ft(hatchCoverArr))
            {
                if (GetContainerLengthType(container) == (int)MELVENIXContainerLengthEnum.ft40)
                {
                    // Change container length
                    container.mLength = (int)MELVENIXContainerLengthEnum.ft20;

                    // Change container weight
                    double w = GetContainerWeightAft(container) / 2;
                    container.mWeightAftContainer = w;
                    container.mWeightFwdContainer = w;
                }

                // On a 20ft-only hatch cover arrangement, only the aft half counts. Any 40ft
                // container is first reduced to 20ft with its weight split.
                relevantFwd = false;
            }

            // Update relevant aft and fwd
            if (GetContainerRelevantAft(container) != relevantAft)
            {
                container.mAftContainerRelevant = relevantAft;
            }
            if (GetContainerRelevantFwd(container) != relevantFwd)
            {
                container.mFwdContainerRelevant = relevantFwd;
            }
        }

        /// <summary>
        /// Align all containers in a stack to the Y position of the bottom container
        /// </summary>
        /// <param name="containerArr">Container Arrangement</param>
        /// <param name="stack">Stack</param>
        private static void AlignContainersInStack(CContainerArr containerArr, int stack)
        {
            if (containerArr == null)
            {
                return;
            }

            // Get containers at stack
            List<CContainer> containers = new List<CContainer>();
            GetContainersInStack(containerArr, stack, containers);
            // A stack of zero or one container has nothing to align.
            if (containers.Count <= 1)
            {
                return;
            }

            // Use Y position of the bottom container for the rest of the stack
            CContainer bottomContainer = containers[0];
            double minY = GetContainerMinY(bottomContainer);
            double maxY = GetContainerMaxY(bottomContainer);
            for (int i = 1; i < containers.Count; i++)
            {
                CContainer container = containers[i];
                SetContainerMinY(container, minY);
                SetContainerMaxY(container, maxY);
            }
        }

        /// <summary>
        /// Get stacks at hatch cover extent
        /// </summary>
        /// <param name="hatchCoverArr">Hatch Cover Arrangement</param>
        /// <param name="containerArr">Container Arrangement</param>
        /// <param name="stacksInWidth">Stacks in width - if zero then calculates the same</param>
        /// <param name="refContainers">Reference containers to use while calculating the stack nos - if zero then calculates the same</param>
        /// <param name="minY">List of min Y positions (output parameter)</param>
        /// <param name="maxY">List of max Y positions (output parameter)</param>
        /// <param name="stack">List of stack nos (output parameter)</param>
        /// <returns>No. of stacks</returns>
        private static int GetContainerStacksAtHatchCoverArr(CHatchCoverArr hatchCoverArr, CContainerArr containerArr, int stacksInWidth, List<CContainer> refContainers, List<double> minY, List<double> maxY, List<int> stack)
        {
            if (hatchCoverArr == null)
            {
                return 0;
            }
            if (minY == null)
            {
                return 0;
            }
            if (maxY == null)
            {
                return 0;
            }
            if (stack == null)
            {
                return 0;
            }

            // Get container dimensions
            double cb = GetContainerBreadth();
            // The free space is halved, giving the clearance on each side of one stack.
            double freeSpace = FEMCommands_HatchCovers.GetHatchCoverArrangementFreeSpaceStacks(hatchCoverArr) / 2;

            // Get no. of stacks in width
            int noOfStacks;
            bool addedGap = false;
            if (stacksInWidth > 0)
            {
                noOfStacks = stacksInWidth;
            }
            else
            {
                List<CContainer> lstContainers = new List<CContainer>();
                if (containerArr != null)
                {
                    GetContainersInContainerArr(containerArr, lstContainers);
                }
                // Reference containers only steer the stack parity when the arrangement has no
                // containers of its own.
                if (lstContainers.Count <= 0 && refContainers != null)
                {
                    lstContainers.AddRange(refContainers);
                }
                // Stack pitch is the container breadth plus the free space on both sides. Four
                // stacks are added before the count is trimmed below.
                noOfStacks = (int)(FEMCommands_HatchCovers.GetHatchCoverArrangementTotalWidth(hatchCoverArr) / (cb + 2 * freeSpace));
                noOfStacks += 4; // Adding 2 stacks to each side in order to keep some minimum gap by default

                if (lstContainers.Count > 0)
                {
                    double cgY = double.MaxValue;
                    foreach (CContainer container in lstContainers)
                    {
                        double cy = Math.Abs(GetContainerCGy(container));
                        if (cy < cgY)
                        {
                            cgY = cy;
                        }
                    }
                    // Takes the fractional part of the smallest |CGy| divided by the pitch. If it
                    // lies between 0.25 and 0.75, the existing stacks straddle the centreline and
                    // an even count with no centre stack is used. Otherwise an odd count with a
                    // centre stack 0 is used.
                    if (cgY / (cb + 2 * freeSpace) - (int)(cgY / (cb + 2 * freeSpace)) > 0.25 && cgY / (cb + 2 * freeSpace) - (int)(cgY / (cb + 2 * freeSpace)) < 0.75)
                    {
                        if (noOfStacks % 2 != 0)
                        {
                            noOfStacks++;
                        }
                    }
                    else
                    {
                        addedGap = true;
                        if (noOfStacks % 2 == 0)
                        {
                            noOfStacks++;
                        }
                    }
                }
            }
            // A null or zero cover count both mean the arrangement has no hatch covers.
            if (hatchCoverArr.IsmNoOfHatchCoversNull() || hatchCoverArr.mNoOfHatchCovers == 0)
            {
                // mWidthHC1 is in mm. Example: 25000 mm with a pitch of 2.6384 gives 25 / 2.6384 =
                // 9.48, which rounds to 9 stacks as the cap.
                int hcNoOfStacks = Convert.ToInt32(Math.Round(hatchCoverArr.mWidthHC1 / 1000 / (cb + 2 * freeSpace), 0, MidpointRounding.AwayFromZero));
                if (noOfStacks > hcNoOfStacks)
                {
                    noOfStacks = hcNoOfStacks;
                }
            }
            // An odd count can only be filled symmetrically with a centre stack 0, so one is
            // forced here.
            if (noOfStacks % 2 != 0)
            {
                addedGap = true;
            }

            // Center stacks
            double stackPos = 0;
            if (addedGap)
            {
                // The centre stack is shifted by 1e-6 m, so its centre Y is slightly below zero
                // rather than exactly zero.
                minY.Add(-cb / 2 - (1e-6));
                maxY.Add(cb / 2 - (1e-6));
                stack.Add(0);
            }
            else
            {
                // Starting at minus half a pitch puts the first pair of stacks at plus and minus
                // half a pitch, leaving the centreline between them.
                stackPos = -cb / 2 - freeSpace;
            }

            // Set positions based on hatch cover and no. of stacks
            int stackNo = 0;
            // The negative side takes odd stack numbers and the positive side takes even ones. The
            // pitch is cb + 2 * freeSpace.
            while (stack.Count < noOfStacks)
            {
                // negative y side
                stackPos = stackPos + cb + 2 * freeSpace;
                stackNo++;
                minY.Add(-stackPos - cb / 2);
                maxY.Add(-stackPos + cb / 2);
                stack.Add(stackNo);

                // positive y side
                stackNo++;
                minY.Add(stackPos - cb / 2);
                maxY.Add(stackPos + cb / 2);
                stack.Add(stackNo);
            }

            return noOfStacks;
        }

        /// <summary>
        /// Calculate the Y position for all containers on the deck based on given hatch cover arrangement
        /// </summary>
        /// <param name="containerArr">Container Arrangement</param>
        /// <param name="hatchCoverArr">Hatch Cover Arrangement</param>
        public void CalculateContainersYPosOnDeck(CContainerArr containerArr, CHatchCoverArr hatchCoverArr)
        {
            if (containerArr == null)
            {
                return;
            }
            if (hatchCoverArr == null)
            {
                return;
            }

            // Get new min/max Y positions
            List<double> minY = new List<double>();
            List<double> maxY = new List<double>();
            List<int> stacks = new List<int>();
            GetContainerStacksAtHatchCoverArr(hatchCoverArr, containerArr, 0, null, minY, maxY, stacks);

            // Align containers to new y positions
            List<CContainer> containers = new List<CContainer>();
            GetContainersInContainerArr(containerArr, containers);
            foreach (CContainer container in containers)
            {
                // Get min/max y values
                int stack = GetContainerStack(container);
                if (stacks.Contains(stack))
                {
                    int idx = stacks.IndexOf(stack);
                    // Only containers whose stack number exists in the new layout are moved; the
                    // others keep their Y.
                    if (minY.Count > idx && maxY.Count > idx)
                    {
                        SetContainerMinY(container, minY[idx]);
                        SetContainerMaxY(container, maxY[idx]);
                    }
                }
            }
        }

        /// <summary>
        /// Calculate the Z position for all containers in a given stack based on given parameters
        /// </summary>
        /// <param name="containerArr">Container Arrangement</param>
        /// <param name="containerBay">Container Bay</param>
        /// <param name="stack">Stack</param>
        /// <param name="userSelectedCrossSection">User selected Cross-section - optional</param>
        /// <param name="maxStacksInWidth">Max stacks in width</param>
        /// <param name="minGapBetweenStack">Min gap between stacks</param>
        public void CalculateContainersZPosInStack(CContainerArr containerArr, CContainerBay containerBay, int stack, MCrossSection userSelectedCrossSection, int maxStacksInWidth, double minGapBetweenStack, double maxTopZ)
        {
            if (containerArr == null)
            {
                return;
            }
            if (containerBay == null)
            {
                return;
            }

            // Get containers at stack
            List<CContainer> containers = new List<CContainer>();
            GetContainersInStack(containerArr, stack, containers);
            if (containers.Count <= 0)
            {
                return;
            }

            // Loop through containers
            List<CContainer> containersToDelete = new List<CContainer>();
            // The stack bottom is read at this stack's own Y, so outer stacks can start higher
            // where the hold floor rises.
            double height = GetContainerBayBottomHeight(containerBay, stack, userSelectedCrossSection, maxStacksInWidth, minGapBetweenStack);
            for (int i = 0; i < containers.Count; i++)
            {
                // Get container data
                CContainer container = containers[i];
                double cheight = GetContainerHeight(container);

                // Set container z data
                SetContainerMinZ(container, height);
                SetContainerMaxZ(container, height + cheight);
                height += cheight;

                // Check if above top
                if (height > maxTopZ)
                {
                    containersToDelete.Add(container);
                }
            }

            // Delete containers above top
            for (int i = containersToDelete.Count - 1; i >= 0; i--)
            {
                CContainer container = containersToDelete[i];
                DeleteContainer(containerArr, container);
            }
        }

        /// <summary>
        /// Calculate the Z position for all containers in a given stack based on given parameters
        /// </summary>
        /// <param name="containerArr">Container Arrangement</param>
        /// <param name="hatchCoverArr">Hatch Cover Arrangement</param>
        /// <param name="stack">Stack</param>
        public void CalculateContainersZPosInStack(CContainerArr containerArr, CHatchCoverArr hatchCoverArr, int stack)
        {
            if (containerArr == null)
            {
                return;
            }
            if (hatchCoverArr == null)
            {
                return;
            }

            // Get containers at stack
            List<CContainer> containers = new List<CContainer>();
            GetContainersInStack(containerArr, stack, containers);
            if (containers.Count <= 0)
            {
                return;
            }

            // Get start height
            double height = HcCmd.GetHatchCoverArrangementTop(hatchCoverArr);

            // If there are no hatch covers
            if (hatchCoverArr.mNoOfHatchCovers == 0)
            {
                // Get cross-section - if possible
                double midX = (hatchCoverArr.mXAft + hatchCoverArr.mXFwd) / 2000;
                double midY = (containers[0].mMinY + containers[0].mMaxY) / 2000;
                // Without hatch covers, stacks within the hatch width sit on the highest deck
                // structure at their Y. Stacks outside that width keep the cover top height.
                if (Math.Abs(midY) < hatchCoverArr.mWidthHC1 / 2000)
                {
                    MCrossSection crossSection = CrossSecCmd.GetCrossSectionAtX(midX, null);
                    height = CrossSectionUtils.GetHighestDeckStructureHeightAtY(crossSection, midY);
                }
            }

            // Loop through containers to set height
            for (int i = 0; i < containers.Count; i++)
            {
                CContainer container = containers[i];
                double cheight = GetContainerHeight(container);
                SetContainerMinZ(container, height);
                SetContainerMaxZ(container, height + cheight);
                height += cheight;
            }
        }

        /// <summary>
        /// Calculate the Z position for all containers on the deck based on given parameters
        /// </summary>
        /// <param name="containerArr">Container Arrangement</param>
        /// <param name="hatchCoverArr">Hatch Cover Arrangement</param>
        public void CalculateContainersZPosOnDeck(CContainerArr containerArr, CHatchCoverArr hatchCoverArr)
        {
            if (containerArr == null)
            {
                return;
            }
            if (hatchCoverArr == null)
            {
                return;
            }

            // Loop through stacks
            int minStackNo = GetContainerArrangementMinStackNo(containerArr);
            int maxStackNo = GetContainerArrangementMaxStackNo(containerArr);
            for (int stackNo = minStackNo; stackNo <= maxStackNo; stackNo++)
            {
                CalculateContainersZPosInStack(containerArr, hatchCoverArr, stackNo);
            }
        }

        /// <summary>
        /// Get all containers in a given stack and return all containers in vertical order, from bottom to top
        /// </summary>
        /// <param name="containerArr">Container Arrangement</param>
        /// <param name="stack">Stack</param>
        /// <param name="containers">Containers list</param>
        public static void GetContainersInStack(CContainerArr containerArr, int stack, List<CContainer> containers)
        {
            // Validation
            if (containerArr == null)
            {
                return;
            }
            if (containers == null)
            {
                return;
            }

            // Get containers
            List<CContainer> allContainers = new List<CContainer>();
            GetContainersInContainerArr(containerArr, allContainers);
            foreach (CContainer container in allContainers)
            {
                if (GetContainerStack(container) == stack)
                {
                    containers.Add(container);
                }
            }

            // Sort containers based on tier no
            for (int i = 0; i < containers.Count - 1; i++)
            {
                for (int j = i + 1; j < containers.Count; j++)
                {
                    CContainer container1 = containers[i];
                    CContainer container2 = containers[j];
                    if (GetContainerTier(container2) < GetContainerTier(container1))
                    {
                        containers[i] = container2;
                        containers[j] = container1;
                    }
                }
            }
        }

        /// <summary>
        /// Get all containers in a given tier and return all containers sorted by their transverse (Y) position
        /// </summary>
        /// <param name="containerArr">Container Arrangement</param>
        /// <param name="tier">Tier</param>
        /// <param name="containers">Containers list</param>
        static void GetContainersInTier(CContainerArr containerArr, int tier, List<CContainer> containers)
        {
            // Validation
            if (containerArr == null)
            {
                return;
            }
            if (containers == null)
            {
                return;
            }

            // Get containers
            List<CContainer> allContainers = new List<CContainer>();
            GetContainersInContainerArr(containerArr, allContainers);
            foreach (CContainer container in allContainers)
            {
                if (GetContainerTier(container) == tier)
                {
                    containers.Add(container);
                }
            }

            // Sort containers based on cgy
            for (int i = 0; i < containers.Count - 1; i++)
            {
                for (int j = i + 1; j < containers.Count; j++)
                {
                    CContainer container1 = containers[i];
                    CContainer container2 = containers[j];
                    if (GetContainerCGy(container2) < GetContainerCGy(container1))
                    {
                        containers[i] = container2;
                        containers[j] = container1;
                    }
                }
            }
        }

        /// <summary>
        /// Get all containers in container arrangement and return in no specific order
        /// </summary>        
        /// <param name="containerArr">Container</param>
        /// <param name="containers">Containers list</param>
        public static void GetContainersInContainerArr(CContainerArr containerArr, List<CContainer> containers)
        {
            // Validation
            if (containerArr == null)
            {
                return;
            }
            if (containers == null)
            {
                return;
            }

            // Get containers
            CContainer[] allContainers = containerArr.GetCContainerRows();
            if (!(allContainers == null || allContainers.Length == 0))
            {
                foreach (CContainer container in allContainers)
                {
                    if (container != null)
                    {
                        // Deleted and detached rows are skipped. Every list built from this one
                        // therefore excludes removed containers.
                        if (container.RowState != System.Data.DataRowState.Deleted && container.RowState != System.Data.DataRowState.Detached)
                        {
                            containers.Add(container);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get the bottom-most containers for both aft and fwd (if present)
        /// </summary>
        /// <param name="containerArr">Container arrangement</param>
        /// <param name="stack">Stack no</param>
        /// <param name="bottomContainerAft">Bottom-most container towards aft (output parameter)</param>
        /// <param name="bottomContainerFwd">Bottom-most container towards fwd (output parameter)</param>
        /// <param name="trierIdxAft">Tier index in list for bottomContainerAft</param>
        /// <param name="tierIdxFwd">Tier index in list for bottomContainerFwd</param>
        public static void GetBottomContainersInStack(CContainerArr containerArr, int stack, out CContainer bottomContainerAft, out CContainer bottomContainerFwd, out int trierIdxAft, out int tierIdxFwd)
        {
            trierIdxAft = -1;
            tierIdxFwd = -1;
            bottomContainerAft = null;
            bottomContainerFwd = null;

            // Return if container arrangement is null
            if (containerArr == null)
            {
                return;
            }

            // Get Containers on the stack
            List<CContainer> containers = new List<CContainer>();
            GetContainersInStack(containerArr, stack, containers);
            if (containers.Count <= 0)
            {
                return;
            }

            // Get bottom-most container vertically towards aft and fwd
            for (int i = 0; i < containers.Count && bottomContainerAft == null; i++)
            {
                CContainer container = containers[i];
                if (GetContainerRelevantAft(container))
                {
                    trierIdxAft = i;
                    bottomContainerAft = container;
                }
            }
            for (int i = 0; i < containers.Count && bottomContainerFwd == null; i++)
            {
                CContainer container = containers[i];
                if (GetContainerRelevantFwd(container))
                {
                    tierIdxFwd = i;
                    bottomContainerFwd = container;
                }
            }
        }

        /// <summary>
        /// Get stacks at a given height
        /// </summary>
        /// <param name="containerBay">Cointainer Bay</param>
        /// <param name="zPos">Z-position for the row</param>
        /// <param name="holdBreadthIfZero">Hold breadth if zero breadth from cross-section is returned</param>
        /// <param name="stack">List of stack nos (output parameter)</param>
        /// <param name="minY">List of min Y positions (output parameter)</param>
        /// <param name="maxY">List of max Y positions (output parameter)</param>
        /// <param name="crossSectionAft">Specific cross-section which has to be used - only for output</param>
        /// <param name="crossSectionFwd">Specific cross-section which has to be used - only for output</param>
        /// <returns>No. of stacks</returns>
        public int GetContainerStacksAtZ(
            CContainerBay containerBay,
            double zPos,
            double holdBreadthIfZero,
            int maxStacksInWidth,
            double minGapBetweenStacks,
            List<double> minY,
            List<double> maxY,
            List<int> stack,
            MCrossSection crossSectionAft,
            MCrossSection crossSectionFwd)
        {
            if (containerBay == null)
            {
                return 0;
            }
            if (minY == null)
            {
                return 0;
            }
            if (maxY == null)
            {
                return 0;
            }
            if (stack == null)
            {
                return 0;
            }

            if (containerBay.IsmXAftNull())
            {
                return 0;
            }

            // Get hold breadth if zero breadth is to be returned from cross_section
            if (holdBreadthIfZero <= 0)
            {
                if (containerBay.CCompartment != null)
                {
                    Vector minxyz = new Vector();
                    Vector maxxyz = new Vector();
                    FEMCommands_Compartments.GetCSISCompartmentBoundingBox(containerBay.CCompartment, minxyz, maxxyz);
                    holdBreadthIfZero = (maxxyz.y - minxyz.y);
                }
            }

            // Get container dimensions
            double cb = GetContainerBreadth();

            // Get cross-section if not given
            if (crossSectionAft == null)
            {
                crossSectionAft = GetAftCrossSectionInBay(containerBay);
            }
            if (crossSectionFwd == null)
            {
                crossSectionFwd = GetFwdCrossSectionInBay(containerBay);
            }
            if (crossSectionAft == null || crossSectionFwd == null)
            {
                return 0;
            }

            // Get hold bottom height and hold breadth
            double hgtBelow = Math.Max(CrossSecCmd.GetCrossSectionHoldBottomHeight(crossSectionAft, 0), CrossSecCmd.GetCrossSectionHoldBottomHeight(crossSectionFwd, 0));
            // The base breadth is read 1 m above the higher of the two hold bottoms. The stack
            // count and gap set from it stay fixed for every tier.
            double hold = Math.Max(CrossSecCmd.GetCrossSectionHoldBreadth(crossSectionAft, hgtBelow + 1, 0), CrossSecCmd.GetCrossSectionHoldBreadth(crossSectionFwd, hgtBelow + 1, 0));
            if (hold < 1e-6) hold = holdBreadthIfZero;
            int possibleStacks = (int)(hold / (cb + minGapBetweenStacks));

            // Get number of stacks
            if (possibleStacks > maxStacksInWidth)
            {
                possibleStacks = maxStacksInWidth;
            }

            bool centerStack = possibleStacks % 2 != 0;
            // Gap on each side of a stack at the base width. Example: hold 20, cb 2.4384, minGap
            // 0.1 gives possibleStacks = (int)(20 / 2.5384) = 7 and gap0 = (20 - 17.0688) / 14,
            // about 0.209.
            double gap0 = (hold - possibleStacks * cb) / (2 * possibleStacks);

            // Get hold breadth at given Z
            double holdBreadth = Math.Max(CrossSecCmd.GetCrossSectionHoldBreadth(crossSectionAft, zPos, 0), CrossSecCmd.GetCrossSectionHoldBreadth(crossSectionFwd, zPos, 0));
            // Below the hold bottom, or where the sections give no breadth, the fallback breadth
            // is used instead.
            if (holdBreadth < 1e-6 || zPos < hgtBelow)
            {
                holdBreadth = holdBreadthIfZero;
            }

            // Get new possible stacks
            int newPossibleStacks = (int)(holdBreadth / (cb + minGapBetweenStacks));
            if (newPossibleStacks <= 0)
            {
                return 0;
            }

            // Set gap
            double gap = gap0;
            if (gap < (minGapBetweenStacks / 2))
            {
                gap = minGapBetweenStacks / 2;
            }

            // Get stack positions
            if (newPossibleStacks > maxStacksInWidth)
            {
                newPossibleStacks = maxStacksInWidth;
            }
            bool newCenterStack = newPossibleStacks % 2 != 0;
            // The stack count at this height must have the same odd/even parity as the base count.
            // Otherwise stack 0 would be centred in one tier and not in the next, and the stacks
            // would not line up vertically.
            if (centerStack != newCenterStack)
            {
                newPossibleStacks--;
                newCenterStack = centerStack;
            }
            double stackPos = 0;
            // With an odd count, stack 0 sits on the centreline. Its Y range includes the gap on
            // both sides.
            if (newCenterStack)
            {
                minY.Add(-cb / 2 - gap);
                maxY.Add(cb / 2 + gap);
                stack.Add(0);
            }
            else
            {
                stackPos = -cb / 2 - gap;
            }
            {
                int stackNo = 0;
                // Each pass adds one stack on the negative side (odd numbers) and one on the
                // positive side (even numbers). The parity match above makes the loop end exactly
                // on newPossibleStacks.
                while (stack.Count < newPossibleStacks)
                {
                    // negative y side
                    stackPos += (cb + 2 * gap);
                    stackNo++;
                    minY.Add(-stackPos - cb / 2 - gap);
                    maxY.Add(-stackPos + cb / 2 + gap);
                    stack.Add(stackNo);

                    // positive y side
                    stackNo++;
                    minY.Add(stackPos - cb / 2 - gap);
                    maxY.Add(stackPos + cb / 2 + gap);
                    stack.Add(stackNo);

                    if (stack.Count == possibleStacks && newPossibleStacks > possibleStacks)
                    {
                        // Once the stacks that fitted the base breadth are placed, the extra outer
                        // stacks at this height share what is left of the breadth. Example:
                        // holdBreadth 25, cb 2.4384, gap 0.2, possibleStacks 7, newPossibleStacks
                        // 9. The new gap is (25 - 2.8384 * 7 - 2 * 2.4384) / 4, which is about
                        // 0.064.
                        gap = (holdBreadth - (cb + gap * 2) * possibleStacks - (newPossibleStacks - possibleStacks) * cb) / (2 * (newPossibleStacks - possibleStacks));
                    }
                }
            }

            // Return
            return newPossibleStacks;
        }

        private double GetContainerBayBottomHeight(CContainerBay containerBay, double yPos, MCrossSection crossSectionAft, MCrossSection crossSectionFwd)
        {
            if (containerBay == null)
            {
                return 0;
            }

            // Get cross-section if not given
            if (crossSectionAft == null)
            {
                crossSectionAft = GetAftCrossSectionInBay(containerBay);
            }
            if (crossSectionFwd == null)
            {
                crossSectionFwd = GetFwdCrossSectionInBay(containerBay);
            }
            if (crossSectionAft == null || crossSectionFwd == null)
            {
                return 0;
            }

            // Get box height
            double height = Math.Min(CrossSecCmd.GetCrossSectionHoldBottomHeight(crossSectionAft, yPos), CrossSecCmd.GetCrossSectionHoldBottomHeight(crossSectionFwd, yPos));
            if (containerBay.CCompartment != null)
            {
                Vector minxyz = new Vector();
                Vector maxxyz = new Vector();
                FEMCommands_Compartments.GetCSISCompartmentBoundingBox(containerBay.CCompartment, minxyz, maxxyz);
                double compartmentHeight = minxyz.z;
                if (compartmentHeight > height)
                {
                    height = compartmentHeight;
                }
            }
            return height;
        }

        private double GetContainerBayBottomHeight(CContainerBay containerBay, int stack, MCrossSection userSelectedCrossSection, int maxStacksInWidth, double minGapBetweenStack)
        {
            if (containerBay == null)
            {
                return 0;
            }

            // Get stack positions
            List<double> minY = new List<double>();
            List<double> maxY = new List<double>();
            List<int> stacks = new List<int>();
            // The stack's Y is taken from the layout 0.5 m below depth D. An unknown stack number
            // gives a bottom height of 0.
            if (GetContainerStacksAtZ(containerBay, ShipHM.MainDimensions.D - 0.5, 0, maxStacksInWidth, minGapBetweenStack, minY, maxY, stacks, userSelectedCrossSection, userSelectedCrossSection) <= 0)
            {
                return 0;
            }

            // Get y value for stack
            if (!stacks.Contains(stack))
            {
                return 0;
            }
            int idx = stacks.IndexOf(stack);
            double yPos = (minY[idx] + maxY[idx]) / 2;

            // Get container bay height at y position
            double height = GetContainerBayBottomHeight(containerBay, yPos, userSelectedCrossSection, userSelectedCrossSection);
            return height;
        }

        /// <summary>
        /// Get the min(aft) stack no
        /// </summary>
        /// <param name="containerArr">Container arrangement</param>
        /// <returns>Min stack number</returns>
        public static int GetContainerArrangementMinStackNo(CContainerArr containerArr)
        {
            if (containerArr == null)
            {
                // -1 marks a missing or empty arrangement. Loops from min to max stack then do one
                // pass with stack -1, which matches no container.
                return -1;
            }

            // Get containers
            List<CContainer> containers = new List<CContainer>();
            GetContainersInContainerArr(containerArr, containers);
            if (containers.Count <= 0)
            {
                return -1;
            }

            // Find min stack no
            int stackNo = int.MaxValue;
            foreach (CContainer container in containers)
            {
                stackNo = Math.Min(stackNo, GetContainerStack(container));
            }
            return stackNo;
        }

        /// <summary>
        /// Get the max(fwd) stack no
        /// </summary>
        /// <param name="containerArr">Container arrangement</param>
        /// <returns>Max stack number</returns>
        public static int GetContainerArrangementMaxStackNo(CContainerArr containerArr)
        {
            if (containerArr == null)
            {
                return -1;
            }

            // Get containers
            List<CContainer> containers = new List<CContainer>();
            GetContainersInContainerArr(containerArr, containers);
            if (containers.Count <= 0)
            {
                return -1;
            }

            // Find max stack no
            int stackNo = -1;
            foreach (CContainer container in containers)
            {
                stackNo = Math.Max(stackNo, GetContainerStack(container));
            }
            return stackNo;
        }

        /// <summary>
        /// Method to get valid stacks for new container to paste in a container array for containers in holds
        /// </summary>
        /// <param name="containerBay">Given container bay</param>
        /// <param name="stacks">Stacks list to return the stacks in (output value)</param>
        /// <param name="userSelectedCrossSection">By default, cross-section has to be obtained to check for stacks - this is optional and can be provided if already calculated</param>
        /// <returns>No. of stacks found</returns>
        public int GetValidStacksForNewContainerInBay(CContainerBay containerBay, List<int> stacks, MCrossSection userSelectedCrossSection)
        {
            if (containerBay == null)
            {
                return 0;
            }
            if (stacks == null)
            {
                return 0;
            }

            // Get stacks of holds
            List<double> minY = new List<double>();
            List<double> maxY = new List<double>();
            return GetContainerStacksAtZ(containerBay, ShipHM.MainDimensions.D - 0.5, 0, 999, 0, minY, maxY, stacks, userSelectedCrossSection, userSelectedCrossSection);
        }

        /// <summary>
        /// Method to get valid stacks for new container to paste in a container array for containers on hatch
        /// </summary>
        /// <param name="hatchCoverArr">Given hatch cover arrangement</param>
        /// <param name="containerArr">Given container arrangement</param>
        /// <param name="stacks">Stacks list to return the stacks in (output value)</param>
        /// <returns>No. of stacks found</returns>
        public static int GetValidStacksForNewContainerOnHatch(CHatchCoverArr hatchCoverArr, CContainerArr containerArr, List<int> stacks)
        {
            if (hatchCoverArr == null)
            {
                return 0;
            }
            if (containerArr == null)
            {
                return 0;
            }
            if (stacks == null)
            {
                return 0;
            }

            // Get stacks of holds
            List<double> minY = new List<double>();
            List<double> maxY = new List<double>();
            return GetContainerStacksAtHatchCoverArr(hatchCoverArr, containerArr, 0, null, minY, maxY, stacks);
        }

        /// <summary>
        /// Method to get valid tiers for new container to paste in a container array
        /// </summary>
        /// <param name="containerArr">Given container arrangement</param>
        /// <param name="containerBay">Given container bay</param>
        /// <param name="stack">Stack no</param>
        /// <param name="tiers">List of tiers available at the collective top of the stack (output value)</param>
        /// <param name="userSelectedCrossSection">Optional parameter, to reduce calculating cross-section more than once</param>
        /// <param name="maxStacksInWidth">Maximum stacks in width</param>
        /// <param name="minGapBetweenStack">Minimum gap between stacks</param>
        /// <returns>No. of tiers found</returns>
        public int GetValidTiersForNewContainerInBay(CContainerArr containerArr, CContainerBay containerBay, int stack, List<int> tiers, MCrossSection userSelectedCrossSection, int maxStacksInWidth, double minGapBetweenStack)
        {
            // Validation
            if (containerArr == null)
            {
                return 0;
            }
            if (containerBay == null)
            {
                return 0;
            }
            if (tiers == null)
            {
                return 0;
            }

            // Get stacks
            List<int> stackValidations = new List<int>();
            GetValidStacksForNewContainerInBay(containerBay, stackValidations, userSelectedCrossSection);
            if (!stackValidations.Contains(stack))
            {
                return 0;
            }

            // Get containers in the stack
            List<CContainer> containers = new List<CContainer>();
            GetContainersInStack(containerArr, stack, containers);
            if (containers.Count > 0)
            {
                // Lists every existing tier, then adds one above the top. Callers take the last
                // entry as the paste tier.
                int tier = 0;
                foreach (CContainer container in containers)
                {
                    tier = GetContainerTier(container);
                    tiers.Add(tier);
                }

                // Add extra tier for adding space
                tiers.Add(tier + 1);
            }
            else
            {
                // Get height of bay at the y-position
                double height = GetContainerBayBottomHeight(containerBay, stack, userSelectedCrossSection, maxStacksInWidth, minGapBetweenStack);
                double yPos = GetContainerBayBottomHeight(containerBay, 0, userSelectedCrossSection, userSelectedCrossSection);

                // Uses height type 1 as the reference tier height.
                double containerHgt = GetContainerHeight(1);
                double offset = height - yPos;
                if (offset < (containerHgt / 2))
                {
                    tiers.Add(1);
                }
                else
                {
                    // An empty outer stack whose bottom is raised starts at a higher tier number.
                    // Example: offset 2.6 m with 2.591 m gives round(1.003) + 1 = tier 2.
                    int tier = (int)Math.Round(offset / containerHgt, 0, MidpointRounding.AwayFromZero) + 1;
                    tiers.Add(tier);
                }
            }

            return tiers.Count;
        }

        /// <summary>
        /// Method to get valid tiers for new container to paste in a container array
        /// </summary>
        /// <param name="containerArr">Given container arrangement</param>
        /// <param name="hatchCoverArr">Given hatch cover arrangement</param>
        /// <param name="stack">Stack no</param>
        /// <param name="tiers">List of tiers available at the collective top of the stack (output value)</param>
        /// <returns>No. of tiers found</returns>
        public int GetValidTiersForNewContainerOnHatch(CContainerArr containerArr, CHatchCoverArr hatchCoverArr, int stack, List<int> tiers)
        {
            // Validation
            if (containerArr == null)
            {
                return 0;
            }
            if (hatchCoverArr == null)
            {
                return 0;
            }
            if (tiers == null)
            {
                return 0;
            }

            // Get stacks
            List<int> stackValidations = new List<int>();
            GetValidStacksForNewContainerOnHatch(hatchCoverArr, containerArr, stackValidations);
            if (!stackValidations.Contains(stack))
            {
                return 0;
            }

            // Get containers in the stack
            List<CContainer> containers = new List<CContainer>();
            GetContainersInStack(containerArr, stack, containers);
            if (containers.Count > 0)
            {
                int tier = 0;
                foreach (CContainer container in containers)
                {
                    tier = GetContainerTier(container);
                    tiers.Add(tier);
                }

                // Add extra tier for adding space
                tiers.Add(tier + 1);
            }
            else
            {
                tiers.Add(1);
            }

            return tiers.Count;
        }

        /// <summary>
        /// Delete containers in container holds
        /// </summary>
        /// <param name="containerArr">Given container arrangement</param>
        /// <param name="containerBay">Given container bay</param>
        /// <param name="containers">Containers to delete</param>
        /// <param name="userSelectedCrossSection">Optioanl parameter, to reduce the complexity of calculating cross-section at the containers locations</param>
        public void DeleteContainersInBay(CContainerArr containerArr, CContainerBay containerBay, List<CContainer> containers, MCrossSection userSelectedCrossSection)
        {
            if (containerArr == null)
            {
                return;
            }
            if (containerBay == null)
            {
                return;
            }
            if (containers == null || containers.Count <= 0)
            {
                return;
            }

            // Delete containers
            List<int> stacks = new List<int>();
            foreach (CContainer container in containers)
            {
                // Get stack
                int stack = GetContainerStack(container);
                // Each affected stack is recorded once, so it is re-stacked only once after all
                // deletions.
                if (!stacks.Contains(stack))
                {
                    stacks.Add(stack);
                }

                // Delete container
                DeleteContainer(containerArr, container);
            }

            // Rearrange containers
            int maxStacksInWidth = 999;
            double minGapBetweenStack = 0;
            foreach (int stack in stacks)
            {
                // Reorder containers in the stack
                CalculateContainersZPosInStack(containerArr, containerBay, stack, userSelectedCrossSection, maxStacksInWidth, minGapBetweenStack, Double.MaxValue);

                // Check against hold boundaries
                List<CContainer> stackContainers = new List<CContainer>();
                GetContainersInStack(containerArr, stack, stackContainers);
                foreach (CContainer container in stackContainers)
                {
                    CheckContainerVsHoldBoundaries(container, containerBay, userSelectedCrossSection, userSelectedCrossSection);
                }
            }

            // Recalculate sort value
            RecalculateSortValue(containerArr);
        }

        /// <summary>
        /// Delete containers on hatch covers
        /// </summary>
        /// <param name="containerArr">Given container arrangement</param>
        /// <param name="hatchCoverArr">Given hatch cover arrangement</param>
        /// <param name="containers">Containers to delete</param>
        public void DeleteContainersOnHatchCover(CContainerArr containerArr, CHatchCoverArr hatchCoverArr, List<CContainer> containers)
        {
            if (containerArr == null)
            {
                return;
            }
            if (hatchCoverArr == null)
            {
                return;
            }
            if (containers == null || containers.Count <= 0)
            {
                return;
            }

            // Delete containers
            List<int> stacks = new List<int>();
            foreach (CContainer container in containers)
            {
                // Get stack
                int stack = GetContainerStack(container);
                if (!stacks.Contains(stack))
                {
                    stacks.Add(stack);
                }

                // Delete container
                DeleteContainer(containerArr, container);
            }

            // Rearrange containers
            foreach (int stack in stacks)
            {
                // Reorder containers in the stack
                CalculateContainersZPosInStack(containerArr, hatchCoverArr, stack);
            }

            // Recalculate sort value
            RecalculateSortValue(containerArr);
        }

        /// <summary>
        /// Delete container from container holds or hatch covers
        /// </summary>
        /// <param name="containerArr">Given container arrangement</param>
        /// <param name="container">Container to be deleted</param>
        private void DeleteContainer(CContainerArr containerArr, CContainer container)
        {
            // Validation
            if (containerArr == null)
            {
                return;
            }
            if (container == null)
            {
                return;
            }

            // Change tier no of other containers
            int currTier = GetContainerTier(container);
            int stack = GetContainerStack(container);
            List<CContainer> containersStack = new List<CContainer>();
            GetContainersInStack(containerArr, stack, containersStack);
            foreach (CContainer c in containersStack)
            {
                // Containers above the removed one move down a tier, so tier numbers stay
                // continuous from 1.
                if (GetContainerTier(c) > currTier)
                {
                    c.mTier--;
                    SetContainerTierName(c);
                }
            }

            // Delete container
            _csisCompAndLoadsDS.CContainerTable.RemoveCContainer(container);
            container.Delete();
        }

        /// <summary>
        /// Get container height
        /// </summary>
        /// <param name="containerHeight">Container height type</param>
        /// <returns>Container Height in meters</returns>
        public static double GetContainerHeight(int containerHeight)
        {
            double h = 0;
            // Unknown height types give 0 m.
            switch (containerHeight)
            {
                case (int)MELVENIXContainerHeightEnum.ft8: h = 2.438; break;
                case (int)MELVENIXContainerHeightEnum.ft8inc6: h = 2.591; break;
                case (int)MELVENIXContainerHeightEnum.ft9: h = 2.743; break;
                case (int)MELVENIXContainerHeightEnum.ft9inc6: h = 2.896; break;
            }
            return h;
        }

        /// <summary>
        /// Get container height of CContainer
        /// </summary>
        /// <param name="container">Container</param>
        /// <returns>Container Height in meters</returns>
        public static double GetContainerHeight(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmHeightNull())
            {
                return 0;
            }
            return GetContainerHeight(container.mHeight);
        }

        /// <summary>
        /// Get container height type of CContainer
        /// </summary>
        /// <param name="container">Container</param>
        /// <returns>Container Height Type, similar to user selection</returns>
        public static int GetContainerHeightType(CContainer container)
        {
            if (container == null)
            {
                return -1;
            }
            if (container.IsmHeightNull())
            {
                return -1;
            }
            return container.mHeight;
        }

        /// <summary>
        /// Get container length
        /// </summary>
        /// <param name="containerLength">Container length type</param>
        /// <returns>Container length in meters</returns>
        public static double GetContainerLength(int containerLength)
        {
            double l = 0;
            switch (containerLength)
            {
                // Unknown length types give 0 m. 40ft is taken as exactly two 20ft lengths.
                case (int)MELVENIXContainerLengthEnum.ft20: l = 6.096; break;
                case (int)MELVENIXContainerLengthEnum.ft40: l = 2 * 6.096; break;
            }
            return l;
        }

        /// <summary>
        /// Get container length from container data
        /// </summary>
        /// <param name="container">Container data</param>
        /// <returns>Container length in meters</returns>
        public static double GetContainerLength(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmLengthNull())
            {
                return 0;
            }
            return GetContainerLength(container.mLength);
        }

        /// <summary>
        /// Get container length type
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Length Type, similar to user selection</returns>
        public static int GetContainerLengthType(CContainer container)
        {
            if (container == null)
            {
                return -1;
            }
            if (container.IsmLengthNull())
            {
                return -1;
            }
            return container.mLength;
        }

        /// <summary>
        /// Get container breadth
        /// </summary>
        /// <returns>Container breadth in meters</returns>
        public static double GetContainerBreadth()
        {
            // Every container has the same breadth, in m.
            return 2.4384;
        }

        /// <summary>
        /// Get container min Y
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container minY position</returns>
        public static double GetContainerMinY(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmMinYNull())
            {
                return 0;
            }
            // Y and Z are stored in mm and returned in m. A null value reads as 0.
            return container.mMinY / 1000;
        }

        private static void SetContainerMinY(CContainer container, double minY)
        {
            if (container == null)
            {
                return;
            }
            // The value is written only when it changes by more than 1e-6 mm, so unchanged rows
            // are not marked modified.
            if (container.IsmMinYNull() || Math.Abs(container.mMinY - minY * 1000) > 1e-6)
            {
                container.mMinY = minY * 1000;
            }
        }

        /// <summary>
        /// Get container max Y
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container maxY position</returns>
        public static double GetContainerMaxY(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmMaxYNull())
            {
                return 0;
            }
            return container.mMaxY / 1000;
        }

        private static void SetContainerMaxY(CContainer container, double maxY)
        {
            if (container == null)
            {
                return;
            }
            if (container.IsmMaxYNull() || Math.Abs(container.mMaxY - maxY * 1000) > 1e-6)
            {
                container.mMaxY = maxY * 1000;
            }
        }

        /// <summary>
        /// Get container min Z
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container minZ position</returns>
        public static double GetContainerMinZ(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmMinZNull())
            {
                return 0;
            }
            return container.mMinZ / 1000;
        }

        private static void SetContainerMinZ(CContainer container, double minZ)
        {
            if (container == null)
            {
                return;
            }
            if (container.IsmMinZNull() || Math.Abs(container.mMinZ - minZ * 1000) > 1e-6)
            {
                container.mMinZ = minZ * 1000;
            }
        }

        /// <summary>
        /// Get container max Z
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container maxZ position</returns>
        public static double GetContainerMaxZ(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmMaxZNull())
            {
                return 0;
            }
            return container.mMaxZ / 1000;
        }

        private void SetContainerMaxZ(CContainer container, double maxZ)
        {
            if (container == null)
            {
                return;
            }
            if (container.IsmMaxZNull() || Math.Abs(container.mMaxZ - maxZ * 1000) > 1e-6)
            {
                container.mMaxZ = maxZ * 1000;
            }
        }

        /// <summary>
        /// Get container bounding box
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="minY">Container min Y (output parameter)</param>
        /// <param name="maxY">Container max Y (output parameter)</param>
        /// <param name="minZ">Container min Z (output parameter)</param>
        /// <param name="maxZ">Container max Z (output parameter)</param>
        public static void GetContainerBoundingBox(CContainer container, ref double minY, ref double maxY, ref double minZ, ref double maxZ)
        {
            if (container == null)
            {
                return;
            }
            minY = GetContainerMinY(container);
            maxY = GetContainerMaxY(container);
            minZ = GetContainerMinZ(container);
            maxZ = GetContainerMaxZ(container);
        }

        /// <summary>
        /// Get container aft weight
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container weight for aft part</returns>
        public static double GetContainerWeightAft(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmWeightAftContainerNull())
            {
                return 0;
            }
            return container.mWeightAftContainer;
        }

        /// <summary>
        /// Get container fwd weight
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container weight for fwd part</returns>
        public static double GetContainerWeightFwd(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmWeightFwdContainerNull())
            {
                return 0;
            }
            return container.mWeightFwdContainer;
        }

        /// <summary>
        /// Get container total weight
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Weight</returns>
        public static double GetContainerWeight(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            double weight = 0;
            // For 40ft containers only the aft weight counts, since it holds the whole container
            // weight. The fwd field is not added.
            if (GetContainerLengthType(container) == (int)MELVENIXContainerLengthEnum.ft40)
            {
                if (GetContainerRelevantAft(container))
                {
                    weight = GetContainerWeightAft(container);
                }
            }
            else
            {
                if (GetContainerRelevantAft(container))
                {
                    weight += GetContainerWeightAft(container);
                }
                if (GetContainerRelevantFwd(container))
                {
                    weight += GetContainerWeightFwd(container);
                }
            }
            return weight;
        }

        /// <summary>
        /// Get container cgx for aft part
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="arrangementAftX">X-Value for the start of arrangement</param>
        /// <returns>Container Cgx for aft part</returns>
        public static double GetContainerCGxAft(CContainer container, double arrangementAftX)
        {
            if (container == null)
            {
                return arrangementAftX;
            }
            // The aft part is centred half a length from the arrangement start. For a 40ft
            // container that is aftX + 6.096.
            return arrangementAftX + GetContainerLength(container) / 2;
        }

        /// <summary>
        /// Get container cgx for fwd part
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="arrangementAftX">X-Value for the start of arrangement</param>
        /// <returns>Container Cgx for fwd part</returns>
        public static double GetContainerCGxFwd(CContainer container, double arrangementAftX)
        {
            if (container == null)
            {
                return arrangementAftX;
            }
            // The fwd half of a 20ft slot is centred one and a half lengths from the arrangement
            // start. Example: 20ft length 6.096 gives aftX + 9.144, while the aft half is at aftX
            // + 3.048.
            return arrangementAftX + (double)1.5 * GetContainerLength(container);
        }

        /// <summary>
        /// Get container cgx
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="arrangementAftX">X-Value for the start of arrangement</param>        
        /// <returns>Container Cgx</returns>
        public static double GetContainerCGx(CContainer container, double arrangementAftX)
        {
            if (container == null)
            {
                return arrangementAftX;
            }
            double weight = 0;
            double moment = 0;
            // A 40ft container holds its whole weight in the aft fields and counts only when the
            // aft end is relevant. For 20ft containers, the aft and fwd halves add in separately,
            // each only if that half is relevant.
            if (GetContainerLengthType(container) == (int)MELVENIXContainerLengthEnum.ft40)
            {
                if (GetContainerRelevantAft(container))
                {
                    weight = GetContainerWeightAft(container);
                    moment = weight * GetContainerCGxAft(container, arrangementAftX);
                }
            }
            else
            {
                if (GetContainerRelevantAft(container))
                {
                    weight += GetContainerWeightAft(container);
                    moment += GetContainerWeightAft(container) * GetContainerCGxAft(container, arrangementAftX);
                }
                if (GetContainerRelevantFwd(container))
                {
                    weight += GetContainerWeightFwd(container);
                    moment += GetContainerWeightFwd(container) * GetContainerCGxFwd(container, arrangementAftX);
                }
            }
            double cgx = arrangementAftX;
            // With zero relevant weight, the arrangement start is returned rather than dividing by
            // zero.
            if (weight > 0)
            {
                cgx = moment / weight;
            }
            return cgx;
        }

        /// <summary>
        /// Get container cgy for aft part
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Cgy for aft part</returns>
        public static double GetContainerCGyAft(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            return (GetContainerMinY(container) + GetContainerMaxY(container)) / 2;
        }

        /// <summary>
        /// Get container cgy for fwd part
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Cgy for fwd part</returns>
        public static double GetContainerCGyFwd(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            return (GetContainerMinY(container) + GetContainerMaxY(container)) / 2;
        }

        /// <summary>
        /// Get container cgy
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Cgy</returns>
        public static double GetContainerCGy(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            double weight = 0;
            double moment = 0;
            if (GetContainerLengthType(container) == (int)MELVENIXContainerLengthEnum.ft40)
            {
                if (GetContainerRelevantAft(container))
                {
                    weight = GetContainerWeightAft(container);
                    moment = weight * GetContainerCGyAft(container);
                }
            }
            else
            {
                if (GetContainerRelevantAft(container))
                {
                    weight += GetContainerWeightAft(container);
                    moment += GetContainerWeightAft(container) * GetContainerCGyAft(container);
                }
                if (GetContainerRelevantFwd(container))
                {
                    weight += GetContainerWeightFwd(container);
                    moment += GetContainerWeightFwd(container) * GetContainerCGyFwd(container);
                }
            }
            double cgy = 0;
            if (weight > 0)
            {
                cgy = moment / weight;
            }
            return cgy;
        }

        /// <summary>
        /// Get container cgz for aft part
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Cgz for aft part</returns>
        public static double GetContainerCGzAft(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            double z = GetContainerMinZ(container);
            if (!container.IsmZcogAftNull())
            {
                // mZcogAft is a percentage of the container height measured from its bottom.
                // Example: minZ 10 m, height 2.591, 50 % gives 11.2955 m.
                z += container.mZcogAft / 100 * GetContainerHeight(container);
            }
            return z;
        }

        /// <summary>
        /// Get container cgz for fwd part
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Cgz for fwd part</returns>
        public static double GetContainerCGzFwd(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            double z = GetContainerMinZ(container);
            if (!container.IsmZcogFwdNull())
            {
                z += container.mZcogFwd / 100 * GetContainerHeight(container);// mZcogFwd is % of height, actual z is mZcogFwd% of height + mMinZ
            }
            return z;
        }

        /// <summary>
        /// Get container cgz
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Cgz</returns>
        public static double GetContainerCGz(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            double weight = 0;
            double moment = 0;
            if (GetContainerLengthType(container) == (int)MELVENIXContainerLengthEnum.ft40)
            {
                if (GetContainerRelevantAft(container))
                {
                    weight = GetContainerWeightAft(container);
                    moment = weight * GetContainerCGzAft(container);
                }
            }
            else
            {
                if (GetContainerRelevantAft(container))
                {
                    weight += GetContainerWeightAft(container);
                    moment += GetContainerWeightAft(container) * GetContainerCGzAft(container);
                }
                if (GetContainerRelevantFwd(container))
                {
                    weight += GetContainerWeightFwd(container);
                    moment += GetContainerWeightFwd(container) * GetContainerCGzFwd(container);
                }
            }
            double cgz = 0;
            if (weight > 0)
            {
                cgz = moment / weight;
            }
            return cgz;
        }

        /// <summary>
        /// Get container stack
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container stack no</returns>
        public static int GetContainerStack(CContainer container)
        {
            if (container == null)
            {
                return -1;
            }
            if (container.IsmStackNull())
            {
                return -1;
            }
            return container.mStack;
        }

        /// <summary>
        /// Get container stack name
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container stack name</returns>
        public static string GetContainerStackName(CContainer container)
        {
            if (container == null)
            {
                return "";
            }
            if (container.IsmStackNameNull())
            {
                return "";
            }
            return container.mStackName;
        }

        /// <summary>
        /// Get container stack name based on stack
        /// </summary>
        /// <param name="stack">Container stack</param>
        /// <returns>Container stack name</returns>
        public static string GetContainerStackName(int stack)
        {
            string str = "";
            // Numbers below 10 get a leading zero, so 3 becomes "03" and 12 stays "12".
            if (stack < 10)
            {
                str += "0";
            }
            str += stack.ToString();
            return str;
        }

        /// <summary>
        /// Set container stack name
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="stackName">Container stack name</param>
        public static void SetContainerStackName(CContainer container, string stackName)
        {
            if (container == null)
            {
                return;
            }
            container.mStackName = stackName;
        }

        /// <summary>
        /// Set container stack name
        /// </summary>
        /// <param name="container">Container Data</param>
        public static void SetContainerStackName(CContainer container)
        {
            if (container == null)
            {
                return;
            }
            string stackName = GetContainerStackName(GetContainerStack(container));
            SetContainerStackName(container, stackName);
        }

        /// <summary>
        /// Get container tier
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container tier no</returns>
        public static int GetContainerTier(CContainer container)
        {
            if (container == null)
            {
                return -1;
            }
            if (container.IsmTierNull())
            {
                return -1;
            }
            return container.mTier;
        }

        /// <summary>
        /// Get container tier name
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container tier name</returns>
        public static string GetContainerTierName(CContainer container)
        {
            if (container == null)
            {
                return "";
            }
            if (container.IsmTierNameNull())
            {
                return "";
            }
            return container.mTierName;
        }

        /// <summary>
        /// Get container tier name based on tier
        /// </summary>
        /// <param name="tier">Container tier</param>
        /// <returns>Container tier name</returns>
        public static string GetContainerTierName(int tier)
        {
            return tier.ToString();
        }

        /// <summary>
        /// Set container tier name
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="tierName">Container tier name (New tier name)</param>
        public static void SetContainerTierName(CContainer container, string tierName)
        {
            if (container == null)
            {
                return;
            }
            container.mTierName = tierName;
        }

        /// <summary>
        /// Set container tier name based on tier
        /// </summary>
        /// <param name="container">Container Data</param>
        public static void SetContainerTierName(CContainer container)
        {
            if (container == null)
            {
                return;
            }
            string tierName = GetContainerTierName(GetContainerTier(container));
            SetContainerTierName(container, tierName);
        }

        /// <summary>
        /// Get container sort value
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Sort value</returns>
        private static int GetContainerSortValue(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            // A missing sort value is filled in on first read.
            if (container.IsmSortValueNull())
            {
                SetContainerSortValue(container);
            }
            return container.mSortValue;
        }

        /// <summary>
        /// Set container sort value
        /// </summary>
        /// <param name="container">Container Data</param>
        private static void SetContainerSortValue(CContainer container)
        {
            if (container == null)
            {
                return;
            }
            int stack = GetContainerStack(container);
            int tier = GetContainerTier(container);
            // Sort key is stack * 100 + tier, so stack 3, tier 4 gives 304. Ordering by this value
            // groups containers by stack and then by tier. It only stays unique while tiers stay
            // below 100.
            int sortValue = stack * 100 + tier;
            if (container.IsmSortValueNull() || container.mSortValue != sortValue)
            {
                container.mSortValue = sortValue;
            }
        }

        /// <summary>
        /// Get container aft container relevant or not
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container aft container relevant or not</returns>
        public static bool GetContainerRelevantAft(CContainer container)
        {
            if (container == null)
            {
                return false;
            }
            if (container.IsmAftContainerRelevantNull())
            {
                return false;
            }
            return container.mAftContainerRelevant;
        }

        /// <summary>
        /// Get container fwd container relevant or not
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container fwd container relevant or not</returns>
        public static bool GetContainerRelevantFwd(CContainer container)
        {
            if (container == null)
            {
                return false;
            }
            if (container.IsmFwdContainerRelevantNull())
            {
                return false;
            }
            return container.mFwdContainerRelevant;
        }

        /// <summary>
        /// Get container Fx
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Fx</returns>
        public static double GetContainerFxAft(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmFxAftNull())
            {
                return 0;
            }
            return container.mFxAft;
        }

        /// <summary>
        /// Get container Fx
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Fx</returns>
        public static double GetContainerFxFwd(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmFxFwdNull())
            {
                return 0;
            }
            return container.mFxFwd;
        }

        /// <summary>
        /// Get container Fx
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Fx</returns>
        public static double GetContainerFx(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            double weight = 0;
            // Unlike the weight and CG sums, 40ft forces add both ends regardless of relevance.
            // Only 20ft containers filter by relevance.
            if (GetContainerLengthType(container) == (int)MELVENIXContainerLengthEnum.ft40)
            {
                weight += GetContainerFxAft(container);
                weight += GetContainerFxFwd(container);
            }
            else
            {
                if (GetContainerRelevantAft(container))
                {
                    weight += GetContainerFxAft(container);
                }
                if (GetContainerRelevantFwd(container))
                {
                    weight += GetContainerFxFwd(container);
                }
            }
            return weight;
        }

        /// <summary>
        /// Set container Fx
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="fx">Container Fx</param>
        public static void SetContainerFxAft(CContainer container, double fx)
        {
            if (container == null)
            {
                return;
            }
            container.mFxAft = fx;
        }

        /// <summary>
        /// Set container Fx
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="fx">Container Fx</param>
        public static void SetContainerFxFwd(CContainer container, double fx)
        {
            if (container == null)
            {
                return;
            }
            container.mFxFwd = fx;
        }

        /// <summary>
        /// Get container Fy
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Fy</returns>
        public static double GetContainerFyAft(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmFyAftNull())
            {
                return 0;
            }
            return container.mFyAft;
        }

        /// <summary>
        /// Get container Fy
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Fy</returns>
        public static double GetContainerFyFwd(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmFyFwdNull())
            {
                return 0;
            }
            return container.mFyFwd;
        }

        /// <summary>
        /// Get container Fy
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Fy</returns>
        public static double GetContainerFy(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            double weight = 0;
            if (GetContainerLengthType(container) == (int)MELVENIXContainerLengthEnum.ft40)
            {
                weight += GetContainerFyAft(container);
                weight += GetContainerFyFwd(container);
            }
            else
            {
                if (GetContainerRelevantAft(container))
                {
                    weight += GetContainerFyAft(container);
                }
                if (GetContainerRelevantFwd(container))
                {
                    weight += GetContainerFyFwd(container);
                }
            }
            return weight;
        }

        /// <summary>
        /// Set container Fy
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="fy">Container Fy</param>
        public static void SetContainerFyAft(CContainer container, double fy)
        {
            if (container == null)
            {
                return;
            }
            container.mFyAft = fy;
        }

        /// <summary>
        /// Set container Fy
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="fy">Container Fy</param>
        public static void SetContainerFyFwd(CContainer container, double fy)
        {
            if (container == null)
            {
                return;
            }
            container.mFyFwd = fy;
        }

        /// <summary>
        /// Get container Fz
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Fz</returns>
        public static double GetContainerFzAft(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmFzAftNull())
            {
                return 0;
            }
            return container.mFzAft;
        }

        /// <summary>
        /// Get container Fz
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Fz</returns>
        public static double GetContainerFzFwd(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmFzFwdNull())
            {
                return 0;
            }
            return container.mFzFwd;
        }

        /// <summary>
        /// Get container Fz
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Fz</returns>
        public static double GetContainerFz(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            double weight = 0;
            if (GetContainerLengthType(container) == (int)MELVENIXContainerLengthEnum.ft40)
            {
                weight += GetContainerFzAft(container);
                weight += GetContainerFzFwd(container);
            }
            else
            {
                if (GetContainerRelevantAft(container))
                {
                    weight += GetContainerFzAft(container);
                }
                if (GetContainerRelevantFwd(container))
                {
                    weight += GetContainerFzFwd(container);
                }
            }
            return weight;
        }

        /// <summary>
        /// Set container Fz
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="fz">Container Fz</param>
        public static void SetContainerFzAft(CContainer container, double fz)
        {
            if (container == null)
            {
                return;
            }
            container.mFzAft = fz;
        }

        /// <summary>
        /// Set container Fz
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="fz">Container Fz</param>
        public static void SetContainerFzFwd(CContainer container, double fz)
        {
            if (container == null)
            {
                return;
            }
            container.mFzFwd = fz;
        }

        /// <summary>
        /// Get container Fzl
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Fzl</returns>
        public static double GetContainerFzlAft(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmFzlAftNull())
            {
                return 0;
            }
            return container.mFzlAft;
        }

        /// <summary>
        /// Get container Fzl
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Fzl</returns>
        public static double GetContainerFzlFwd(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmFzlFwdNull())
            {
                return 0;
            }
            return container.mFzlFwd;
        }

        /// <summary>
        /// Get container Fzt
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Fzt</returns>
        public static double GetContainerFztAft(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmFztAftNull())
            {
                return 0;
            }
            return container.mFztAft;
        }

        /// <summary>
        /// Get container Fzt
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <returns>Container Fzt</returns>
        public static double GetContainerFztFwd(CContainer container)
        {
            if (container == null)
            {
                return 0;
            }
            if (container.IsmFztFwdNull())
            {
                return 0;
            }
            return container.mFztFwd;
        }

        /// <summary>
        /// Get the points representing the bottom rectangle of the container
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="xAft">X Position for aft end of holds</param>
        /// <param name="xMid">X Position for mid end of holds</param>
        /// <param name="xFwd">X Position for fwd end of holds</param>
        /// <param name="pointsAft">Points at xAft</param>
        /// <param name="pointsMid">Points at xMid</param>
        /// <param name="pointsFwd">Points at xFwd</param>
        public static void GetContainerBottomPoints(CContainer container, double xAft, double xMid, double xFwd, List<Vector> pointsAft, List<Vector> pointsMid, List<Vector> pointsFwd)
        {
            if (container == null)
            {
                return;
            }
            if (pointsAft == null)
            {
                return;
            }
            if (pointsMid == null)
            {
                return;
            }
            if (pointsFwd == null)
            {
                return;
            }
            pointsAft.Add(new Vector(xAft, GetContainerMinY(container), GetContainerMinZ(container)));
            pointsAft.Add(new Vector(xAft, GetContainerMaxY(container), GetContainerMinZ(container)));
            // Only 20ft containers add points at the mid position.
            if (GetContainerLengthType(container) == (int)MELVENIXContainerLengthEnum.ft20)
            {
                pointsMid.Add(new Vector(xMid, GetContainerMinY(container), GetContainerMinZ(container)));
                pointsMid.Add(new Vector(xMid, GetContainerMaxY(container), GetContainerMinZ(container)));
            }
            pointsFwd.Add(new Vector(xFwd, GetContainerMinY(container), GetContainerMinZ(container)));
            pointsFwd.Add(new Vector(xFwd, GetContainerMaxY(container), GetContainerMinZ(container)));
        }

        /// <summary>
        /// Get container end points for channel coordinates
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="xAft">X position for aft end of holds</param>
        /// <param name="xMid">X position for mid end of holds</param>
        /// <param name="points">End points at xAft - end points at xMid for a 20ft container whose aft part is not relevant</param>
        public static void GetContainerEndPointsAft(CContainer container, double xAft, double xMid, List<Vector> points)
        {
            if (container == null)
            {
                return;
            }
            if (points == null)
            {
                return;
            }
            double x = xAft;
            // A 20ft container whose aft half is not relevant has its aft face at the mid
            // position.
            if (GetContainerLengthType(container) == (int)MELVENIXContainerLengthEnum.ft20 && !GetContainerRelevantAft(container))
            {
                x = xMid;
            }
            points.Add(new Vector(x, GetContainerMinY(container), GetContainerMinZ(container)));
            points.Add(new Vector(x, GetContainerMaxY(container), GetContainerMinZ(container)));
            points.Add(new Vector(x, GetContainerMinY(container), GetContainerMaxZ(container)));
            points.Add(new Vector(x, GetContainerMaxY(container), GetContainerMaxZ(container)));
        }

        /// <summary>
        /// Get container end points for channel coordinates
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="xMid">X position for mid end of holds</param>
        /// <param name="xFwd">X position for fwd end of holds</param>
        /// <param name="points">End points at xFwd - end points at xMid for a 20ft container whose fwd part is not relevant</param>
        public static void GetContainerEndPointsFwd(CContainer container, double xMid, double xFwd, List<Vector> points)
        {
            if (container == null)
            {
                return;
            }
            if (points == null)
            {
                return;
            }
            double x = xFwd;
            // A 20ft container whose fwd half is not relevant has its fwd face at the mid
            // position.
            if (GetContainerLengthType(container) == (int)MELVENIXContainerLengthEnum.ft20 && !GetContainerRelevantFwd(container))
            {
                x = xMid;
            }
            points.Add(new Vector(x, GetContainerMinY(container), GetContainerMinZ(container)));
            points.Add(new Vector(x, GetContainerMaxY(container), GetContainerMinZ(container)));
            points.Add(new Vector(x, GetContainerMinY(container), GetContainerMaxZ(container)));
            points.Add(new Vector(x, GetContainerMaxY(container), GetContainerMaxZ(container)));
        }

        /// <summary>
        /// Get container side points for channel coordinates - Sb
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="xAft">X position for aft end of holds</param>
        /// <param name="xMid">X position for mid end of holds (returned for a 20ft container only)</param>
        /// <param name="xFwd">X position for fwd end of holds</param>
        /// <param name="pointsAft">Points at xAft</param>
        /// <param name="pointsMid">Points at xMid (returned for a 20ft container only)</param>
        /// <param name="pointsFwd">Points at xFwd</param>
        public static void GetContainerSidePointsSb(CContainer container, double xAft, double xMid, double xFwd, List<Vector> pointsAft, List<Vector> pointsMid, List<Vector> pointsFwd)
        {
            if (container == null)
            {
                return;
            }
            if (pointsAft == null)
            {
                return;
            }
            if (pointsMid == null)
            {
                return;
            }
            if (pointsFwd == null)
            {
                return;
            }
            // "Sb" points use the min Y side and "Po" points use the max Y side. 20ft containers
            // always add mid points, and add end points only for relevant halves.
            if (GetContainerLengthType(container) == (int)MELVENIXContainerLengthEnum.ft40)
            {
                pointsAft.Add(new Vector(xAft, GetContainerMinY(container), GetContainerMinZ(container)));
                pointsAft.Add(new Vector(xAft, GetContainerMinY(container), GetContainerMaxZ(container)));
                pointsFwd.Add(new Vector(xFwd, GetContainerMinY(container), GetContainerMinZ(container)));
                pointsFwd.Add(new Vector(xFwd, GetContainerMinY(container), GetContainerMaxZ(container)));
            }
            else
            {
                if (GetContainerRelevantAft(container))
                {
                    pointsAft.Add(new Vector(xAft, GetContainerMinY(container), GetContainerMinZ(container)));
                    pointsAft.Add(new Vector(xAft, GetContainerMinY(container), GetContainerMaxZ(container)));
                }
                pointsMid.Add(new Vector(xMid, GetContainerMinY(container), GetContainerMinZ(container)));
                pointsMid.Add(new Vector(xMid, GetContainerMinY(container), GetContainerMaxZ(container)));
                if (GetContainerRelevantFwd(container))
                {
                    pointsFwd.Add(new Vector(xFwd, GetContainerMinY(container), GetContainerMinZ(container)));
                    pointsFwd.Add(new Vector(xFwd, GetContainerMinY(container), GetContainerMaxZ(container)));
                }
            }
        }

        /// <summary>
        /// Get container side points for channel coordinates - Po
        /// </summary>
        /// <param name="container">Container Data</param>
        /// <param name="xAft">X position for aft end of holds</param>
        /// <param name="xMid">X position for mid end of holds (returned for a 20ft container only)</param>
        /// <param name="xFwd">X position for fwd end of holds</param>
        /// <param name="pointsAft">Points at xAft</param>
        /// <param name="pointsMid">Points at xMid (returned for a 20ft container only)</param>
        /// <param name="pointsFwd">Points at xFwd</param>
        public static void GetContainerSidePointsPo(CContainer container, double xAft, double xMid, double xFwd, List<Vector> pointsAft, List<Vector> pointsMid, List<Vector> pointsFwd)
        {
            if (container == null)
            {
                return;
            }
            if (pointsAft == null)
            {
                return;
            }
            if (pointsMid == null)
            {
                return;
            }
            if (pointsFwd == null)
            {
                return;
            }
            if (GetContainerLengthType(container) == (int)MELVENIXContainerLengthEnum.ft40)
            {
                pointsAft.Add(new Vector(xAft, GetContainerMaxY(container), GetContainerMinZ(container)));
                pointsAft.Add(new Vector(xAft, GetContainerMaxY(container), GetContainerMaxZ(container)));
                pointsFwd.Add(new Vector(xFwd, GetContainerMaxY(container), GetContainerMinZ(container)));
                pointsFwd.Add(new Vector(xFwd, GetContainerMaxY(container), GetContainerMaxZ(container)));
            }
            else
            {
                if (GetContainerRelevantAft(container))
                {
                    pointsAft.Add(new Vector(xAft, GetContainerMaxY(container), GetContainerMinZ(container)));
                    pointsAft.Add(new Vector(xAft, GetContainerMaxY(container), GetContainerMaxZ(container)));
                }
                pointsMid.Add(new Vector(xMid, GetContainerMaxY(container), GetContainerMinZ(container)));
                pointsMid.Add(new Vector(xMid, GetContainerMaxY(container), GetContainerMaxZ(container)));
                if (GetContainerRelevantFwd(container))
                {
                    pointsFwd.Add(new Vector(xFwd, GetContainerMaxY(container), GetContainerMinZ(container)));
                    pointsFwd.Add(new Vector(xFwd, GetContainerMaxY(container), GetContainerMaxZ(container)));
                }
            }
        }

        /// <summary>
        /// Get container arrangement displaying string
        /// </summary>
        /// <param name="containerArr">Container Arrangement</param>
        /// <returns>Display String</returns>
        public static string GetContainerArrangementDisplayString(CContainerArr containerArr)
        {
            // Validation
            if (containerArr == null)
            {
                return "<none>";
            }
            List<CContainer> containers = new List<CContainer>();
            GetContainersInContainerArr(containerArr, containers);
            if (containers.Count <= 0)
            {
                return "<none>";
            }

            // Count 20ft and 40ft containers
            int noOfContainersAft = 0;
            int noOfContainersFwd = 0;
            foreach (CContainer container in containers)
            {
                if (container != null)
                {
                    // Each relevant 20ft half counts as one 20' unit. 40ft containers count once
                    // when the aft end is relevant, whatever the fwd flag.
                    if (GetContainerLengthType(container) == (int)MELVENIXContainerLengthEnum.ft20)
                    {
                        if (GetContainerRelevantAft(container))
                        {
                            noOfContainersAft++;
                        }
                        if (GetContainerRelevantFwd(container))
                        {
                            noOfContainersAft++;
                        }
                    }
                    else
                    {
                        if (GetContainerRelevantAft(container))
                        {
                            noOfContainersFwd++;
                        }
                    }
                }
            }

            // Get display string
            string displayStr = "<none>";
            if (noOfContainersAft > 0 && noOfContainersFwd > 0)
            {
                displayStr = noOfContainersAft.ToString() + "x20' " + noOfContainersFwd.ToString() + "x40'";
            }
            else if (noOfContainersAft > 0)
            {
                displayStr = noOfContainersAft.ToString() + "x20'";
            }
            else if (noOfContainersFwd > 0)
            {
                displayStr = noOfContainersFwd.ToString() + "x40'";
            }

            return displayStr;
        }

        /// <summary>
        /// Get container arrangement displaying string
        /// </summary>
        /// <param name="csisDsCompAndLoads">Components and Loads data</param>
        /// <param name="compLoad">Component load</param>
        /// <returns>Display String</returns>
        public static string GetContainerArrangementDisplayString(CompAndLoadsDS csisDsCompAndLoads, CCompLoad compLoad)
        {
            if (csisDsCompAndLoads == null)
            {
                return "<none>";
            }
            if (compLoad == null)
            {
                return "<none>";
            }

            CContainerArr containerArr = null;
            string cOid = FEMCommands_LoadConditions.GetCSISCompartmentLoadContainerArrId(compLoad);
            // The scan continues after a match, so with duplicate ids the last live row wins.
            foreach (CContainerArr arr in csisDsCompAndLoads.CContainerArrTable)
            {
                if (arr == null)
                {
                    continue;
                }
                if (arr.RowState == System.Data.DataRowState.Deleted || arr.RowState == System.Data.DataRowState.Detached)
                {
                    continue;
                }
                if (arr.IsC_OIDNull())
                {
                    continue;
                }
                if (arr.C_OID == cOid)
                {
                    containerArr = arr;
                }
            }
            return GetContainerArrangementDisplayString(containerArr);
        }

        /// <summary>
        /// Get container arrangement displaying string
        /// </summary>
        /// <param name="csisDsCompAndLoads">Components and Loads data</param>
        /// <param name="hatchCoverLoad">Hatch cover load</param>
        /// <returns>Display String</returns>
        public static string GetContainerArrangementDisplayString(CompAndLoadsDS csisDsCompAndLoads, CHatchCoverLoad hatchCoverLoad)
        {
            if (csisDsCompAndLoads == null)
            {
                return "<none>";
            }
            if (hatchCoverLoad == null)
            {
                return "<none>";
            }

            CContainerArr containerArr = null;
            string cOid = FEMCommands_LoadConditions.GetCSISHatchCoverLoadContainerArrId(hatchCoverLoad);
            foreach (CContainerArr arr in csisDsCompAndLoads.CContainerArrTable)
            {
                if (arr == null)
                {
                    continue;
                }
                if (arr.RowState == System.Data.DataRowState.Deleted || arr.RowState == System.Data.DataRowState.Detached)
                {
                    continue;
                }
                if (arr.IsC_OIDNull())
                {
                    continue;
                }
                if (arr.C_OID == cOid)
                {
                    containerArr = arr;
                }
            }
            return GetContainerArrangementDisplayString(containerArr);
        }

        /// <summary>
        /// Get the aft x-position for the container bay
        /// </summary>
        /// <param name="containerBay">Container Bay</param>
        /// <returns>Container arrangement aft x position</returns>
        public static double GetContainerArrangementAftX(CContainerBay containerBay)
        {
            if (containerBay == null)
            {
                return 0;
            }
            double xAft = FEMCommands_Compartments.GetCSISContainerBayXAft(containerBay);
            double xFwd = FEMCommands_Compartments.GetCSISContainerBayXFwd(containerBay);
            double containerArrangementXAft;
            if (FEMCommands_Compartments.GetCSISContainerBay40ft(containerBay))
            {
                // A 40ft slot is 12.192 m long and centred in the bay, so it starts 6.096 m aft of
                // mid. A 20ft slot starts 3.048 m aft of mid.
                containerArrangementXAft = (xAft + xFwd) / 2 - (double)6.096;
            }
            else
            {
                containerArrangementXAft = (xAft + xFwd) / 2 - (double)3.048;
            }
            return containerArrangementXAft;
        }

        /// <summary>
        /// Get the aft x-position for the hatch cover
        /// </summary>
        /// <param name="hatchCoverArr">Hatch Cover Arrangement</param>
        /// <returns>Container arrangement aft x position</returns>
        public static double GetContainerArrangementAftX(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return 0;
            }
            double xAft = FEMCommands_HatchCovers.GetHatchCoverArrangementXAft(hatchCoverArr);
            double xFwd = FEMCommands_HatchCovers.GetHatchCoverArrangementXFwd(hatchCoverArr);
            double containerArrangementXAft;
            if (FEMCommands_HatchCovers.GetHatchCoverArrangement40ft(hatchCoverArr))
            {
                containerArrangementXAft = (xAft + xFwd) / 2 - (double)6.096;
            }
            else
            {
                containerArrangementXAft = (xAft + xFwd) / 2 - (double)3.048;
            }
            return containerArrangementXAft;
        }
        /// <summary>
        /// Recalculate the sort value for all containers in a container arrangement
        /// </summary>
        /// <param name="containerArr">Container Arrangement</param>
        public static void RecalculateSortValue(CContainerArr containerArr)
        {
            if (containerArr == null)
            {
                return;
            }
            List<CContainer> containers = new List<CContainer>();
            GetContainersInContainerArr(containerArr, containers);
            foreach (CContainer container in containers)
            {
                SetContainerSortValue(container);
            }
        }
        #endregion

        #region Additional Container Functions
        /// <summary>
        /// Get the container arrangement (CContainerArr object) based on the given container arr id
        /// </summary>
        /// <param name="containerArrId">Container Arrangement Id</param>
        /// <returns>Container arrangement</returns>
        public CContainerArr GetContainerArrangement(
            string containerArrId)
        {
            if (_csisCompAndLoadsDS == null)
            {
                return null;
            }
            CContainerArr ret = null;
            // The last live row with a matching id is returned, or null if none matches.
            foreach (CContainerArr obj in _csisCompAndLoadsDS.CContainerArrTable)
            {
                if (obj == null)
                {
                    continue;
                }
                if (obj.RowState == System.Data.DataRowState.Deleted || obj.RowState == System.Data.DataRowState.Detached)
                {
                    continue;
                }
                if (obj.IsC_OIDNull())
                {
                    continue;
                }
                if (obj.C_OID == containerArrId)
                {
                    ret = obj;
                }
            }
            return ret;
        }

        /// <summary>
        /// Deletes the container arrangement based on the given id
        /// </summary>
        /// <param name="cOid">Container Arrangement Id</param>
        public void DeleteContainerArr(
            string cOid)
        {
            if (_csisCompAndLoadsDS == null)
            {
                return;
            }
            if (_csisCompAndLoadsDS.CContainerArrTable == null)
            {
                return;
            }
            CContainerArr ret = null;
            foreach (CContainerArr obj in _csisCompAndLoadsDS.CContainerArrTable)
            {
                if (obj == null)
                {
                    continue;
                }
                if (obj.RowState == System.Data.DataRowState.Deleted || obj.RowState == System.Data.DataRowState.Detached)
                {
                    continue;
                }
                if (obj.IsC_OIDNull())
                {
                    continue;
                }
                if (obj.C_OID == cOid)
                {
                    ret = obj;
                }
            }
            // Only the last live row with a matching id is deleted.
            if (ret != null)
            {
                ret.Delete();
            }
        }

        /// <summary>
        /// Get total weight for a list of containers
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <returns>Total weight for all containers in the list in tonnes</returns>
        public static double GetContainersWeight(List<CContainer> containers)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                weight += GetContainerWeight(container);
            }
            return weight;
        }

        /// <summary>
        /// Get total CGx (data in meters) for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <param name="arrangementAftX">X-Value in meters for the start of arrangement</param>        
        /// <returns>Total Cgx (data in meters) for all containers in a list</returns>
        public static double GetContainersCGx(List<CContainer> containers, double arrangementAftX)
        {
            if (containers == null || containers.Count <= 0)
            {
                return arrangementAftX;
            }
            double weight = 0;
            double moment = 0;
            foreach (CContainer container in containers)
            {
                weight += GetContainerWeight(container);
                moment += GetContainerWeight(container) * GetContainerCGx(container, arrangementAftX);
            }
            double cgx = arrangementAftX;
            if (weight > 0)
            {
                cgx = moment / weight;
            }
            return cgx;
        }

        /// <summary>
        /// Get total CGy (data in meters) for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <returns>Total Cgy (data in meters) for all containers in a list</returns>
        public static double GetContainersCGy(List<CContainer> containers)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            double moment = 0;
            foreach (CContainer container in containers)
            {
                weight += GetContainerWeight(container);
                moment += GetContainerWeight(container) * GetContainerCGy(container);
            }
            double cgy = 0;
            if (weight > 0)
            {
                cgy = moment / weight;
            }
            return cgy;
        }

        /// <summary>
        /// Get total CGz (data in meters) for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <returns>Total Cgz (data in meters) for all containers in a list</returns>
        public static double GetContainersCGz(List<CContainer> containers)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            double moment = 0;
            foreach (CContainer container in containers)
            {
                weight += GetContainerWeight(container);
                moment += GetContainerWeight(container) * GetContainerCGz(container);
            }
            double cgz = 0;
            if (weight > 0)
            {
                cgz = moment / weight;
            }
            return cgz;
        }

        /// <summary>
        /// Get total Fx for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <returns>Total Fx (in MN) for all containers in a list</returns>
        public static double GetContainersFx(List<CContainer> containers)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                weight += GetContainerFx(container);
            }
            return weight;
        }

        /// <summary>
        /// Get total Fx aft for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <returns>Total Fx aft (in MN) for all containers in a list</returns>
        public static double GetContainersFxAft(List<CContainer> containers)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                weight += GetContainerFxAft(container);
            }
            return weight;
        }

        /// <summary>
        /// Get total Fx fwd for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <returns>Total Fx fwd (in MN) for all containers in a list</returns>
        public static double GetContainersFxFwd(List<CContainer> containers)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                weight += GetContainerFxFwd(container);
            }
            return weight;
        }

        /// <summary>
        /// Get total Fy for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <returns>Total Fy (in MN) for all containers in a list</returns>
        public static double GetContainersFy(List<CContainer> containers)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                weight += GetContainerFy(container);
            }
            return weight;
        }

        /// <summary>
        /// Get total Fy aft for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <param name="containerLenghtType">Given container length type</param>
        /// <returns>Total Fy aft (in MN) for all containers in a list</returns>
        public static double GetContainersFyAft(List<CContainer> containers, MELVENIXContainerLengthEnum containerLenghtType)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                if (GetContainerLengthType(container) == (int)containerLenghtType)
                {
                    weight += GetContainerFyAft(container);
                }
            }
            return weight;
        }

        /// <summary>
        /// Get total Fy fwd for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <param name="containerLenghtType">Given container length type</param>
        /// <returns>Total Fy fwd (in MN) for all containers in a list</returns>
        public static double GetContainersFyFwd(List<CContainer> containers, MELVENIXContainerLengthEnum containerLenghtType)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                if (GetContainerLengthType(container) == (int)containerLenghtType)
                {
                    weight += GetContainerFyFwd(container);
                }
            }
            return weight;
        }

        /// <summary>
        /// Get total Fz for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <returns>Total Fz (in MN) for all containers in a list</returns>
        public static double GetContainersFz(List<CContainer> containers)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                weight += GetContainerFz(container);
            }
            return weight;
        }

        /// <summary>
        /// Get total Fz aft for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <returns>Total Fz aft (in MN) for all containers in a list</returns>
        public static double GetContainersFzAft(List<CContainer> containers)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                weight += GetContainerFzAft(container);
            }
            return weight;
        }

        /// <summary>
        /// Get total Fz fwd for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <returns>Total Fz fwd (in MN) for all containers in a list</returns>
        public static double GetContainersFzFwd(List<CContainer> containers)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                weight += GetContainerFzFwd(container);
            }
            return weight;
        }

        /// <summary>
        /// Get total Fz fwd for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <param name="containerLenghtType">Given container length type</param>
        /// <returns>Total Fz fwd (in MN) for all containers in a list</returns>
        public static double GetContainersFzFwd(List<CContainer> containers, MELVENIXContainerLengthEnum containerLenghtType)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                if (GetContainerLengthType(container) == (int)containerLenghtType)
                {
                    weight += GetContainerFzFwd(container);
                }
            }
            return weight;
        }

        /// <summary>
        /// Get total Fz aft for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <param name="containerLenghtType">Given container length type</param>
        /// <returns>Total Fz aft (in MN) for all containers in a list</returns>
        public static double GetContainersFzAft(List<CContainer> containers, MELVENIXContainerLengthEnum containerLenghtType)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                if (GetContainerLengthType(container) == (int)containerLenghtType)
                {
                    weight += GetContainerFzAft(container);
                }
            }
            return weight;
        }

        /// <summary>
        /// Get total Fzl aft for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <returns>Total Fzl aft (in MN) for all containers in a list</returns>
        public static double GetContainersFzlAft(List<CContainer> containers)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                weight += GetContainerFzlAft(container);
            }
            return weight;
        }

        /// <summary>
        /// Get total Fzl fwd for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <returns>Total Fzl fwd (in MN) for all containers in a list</returns>
        public static double GetContainersFzlFwd(List<CContainer> containers)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                weight += GetContainerFzlFwd(container);
            }
            return weight;
        }

        /// <summary>
        /// Get total Fzl aft for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <param name="containerLenghtType">Given container length type</param>
        /// <returns>Total Fzl aft (in MN) for all containers in a list</returns>
        public static double GetContainersFzlAft(List<CContainer> containers, MELVENIXContainerLengthEnum containerLenghtType)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                if (GetContainerLengthType(container) == (int)containerLenghtType)
                {
                    weight += GetContainerFzlAft(container);
                }
            }
            return weight;
        }

        /// <summary>
        /// Get total Fzl fwd for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <param name="containerLenghtType">Given container length type</param>
        /// <returns>Total Fzl fwd (in MN) for all containers in a list</returns>
        public static double GetContainersFzlFwd(List<CContainer> containers, MELVENIXContainerLengthEnum containerLenghtType)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                if (GetContainerLengthType(container) == (int)containerLenghtType)
                {
                    weight += GetContainerFzlFwd(container);
                }
            }
            return weight;
        }

        /// <summary>
        /// Get total Fzt for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <returns>Total Fzt (in MN) for all containers in a list</returns>
        public static double GetContainersFztAft(List<CContainer> containers)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                weight += GetContainerFztAft(container);
            }
            return weight;
        }

        /// <summary>
        /// Get total Fzt for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <returns>Total Fzt (in MN) for all containers in a list</returns>
        public static double GetContainersFztFwd(List<CContainer> containers)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                weight += GetContainerFztFwd(container);
            }
            return weight;
        }

        /// <summary>
        /// Get total Fzt for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <param name="containerLenghtType">Given container length type</param>
        /// <returns>Total Fzt (in MN) for all containers in a list</returns>
        public static double GetContainersFztAft(List<CContainer> containers, MELVENIXContainerLengthEnum containerLenghtType)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                if (GetContainerLengthType(container) == (int)containerLenghtType)
                {
                    weight += GetContainerFztAft(container);
                }
            }
            return weight;
        }

        /// <summary>
        /// Get total Fzt for all containers in a list
        /// </summary>
        /// <param name="containers">Given list of containers</param>
        /// <param name="containerLenghtType">Given container length type</param>
        /// <returns>Total Fzt (in MN) for all containers in a list</returns>
        public static double GetContainersFztFwd(List<CContainer> containers, MELVENIXContainerLengthEnum containerLenghtType)
        {
            if (containers == null || containers.Count <= 0)
            {
                return 0;
            }
            double weight = 0;
            foreach (CContainer container in containers)
            {
                if (GetContainerLengthType(container) == (int)containerLenghtType)
                {
                    weight += GetContainerFztFwd(container);
                }
            }
            return weight;
        }

        /// <summary>
        /// Get the container bay (CContainerBay object) based on the given container bay id
        /// </summary>
        /// <param name="containerBayId">Container Bay Id</param>
        /// <returns>Container bay</returns>
        public CContainerBay GetContainerBay(
            string containerBayId)
        {
            if (_csisCompAndLoadsDS == null)
            {
                return null;
            }
            CContainerBay ret = null;
            foreach (CContainerBay obj in _csisCompAndLoadsDS.CContainerBayTable)
            {
                if (obj == null)
                {
                    continue;
                }
                if (obj.RowState == System.Data.DataRowState.Deleted || obj.RowState == System.Data.DataRowState.Detached)
                {
                    continue;
                }
                if (obj.IsC_OIDNull())
                {
                    continue;
                }
                if (obj.C_OID == containerBayId)
                {
                    ret = obj;
                }
            }
            return ret;
        }

        /// <summary>
        /// Sort containers based on the sort value
        /// </summary>
        /// <param name="containers">Containers</param>
        public static void SortContainers(List<CContainer> containers)
        {
            if (containers == null)
            {
                return;
            }

            // Sort containers based on sort value
            for (int i = 0; i < containers.Count - 1; i++)
            {
                for (int j = i + 1; j < containers.Count; j++)
                {
                    CContainer container1 = containers[i];
                    CContainer container2 = containers[j];
                    if (GetContainerSortValue(container2) < GetContainerSortValue(container1))
                    {
                        containers[i] = container2;
                        containers[j] = container1;
                    }
                }
            }
        }

        /// <summary>
        /// Get containers inside a given MinY, Y and MaxY range
        /// NOTE: This method is specifically required for the Midship Point calculation needs
        /// For which it is required to see only those containers which are at the midship point
        /// There may be other containers as well, which are included in the containerArr
        /// </summary>        
        /// <param name="containers">Containers</param>
        /// <param name="miny">Min area Y</param>
        /// <param name="maxy">Max area Y</param>
        /// <param name="containersInside">Containers inside the given range</param>
        public static void GetContainersInsideYRange(List<CContainer> containers, double miny, double maxy, List<CContainer> containersInside)
        {
            if (containers == null)
            {
                return;
            }
            if (containersInside == null)
            {
                return;
            }

            foreach (CContainer container in containers)
            {
                double cMinY = GetContainerMinY(container);
                double cMaxY = GetContainerMaxY(container);
                double cWidth = cMaxY - cMinY;
                // A container counts as inside when more than half of its breadth overlaps the
                // range. Example: 2.4384 m wide needs over 1.2192 m of overlap.
                if (GetOverlapLength(miny, maxy, cMinY, cMaxY) > 0.5 * cWidth)
                {
                    containersInside.Add(container);
                }
            }
        }

        /// <summary>
        /// Get containers inside a given MinY, Y and MaxY range
        /// NOTE: This method is specifically required for the Midship Point calculation needs
        /// For which it is required to see only those containers which are at the midship point
        /// There may be other containers as well, which are included in the containerArr
        /// </summary>        
        /// <param name="containerArr">Given container arrangement</param>
        /// <param name="miny">Min area Y</param>
        /// <param name="maxy">Max area Y</param>
        /// <param name="containersInside">Containers inside the given range</param>
        public static void GetContainersInsideYRange(CContainerArr containerArr, double miny, double maxy, List<CContainer> containersInside)
        {
            if (containerArr == null)
            {
                return;
            }
            if (containersInside == null)
            {
                return;
            }
            List<CContainer> containers = new List<CContainer>();
            GetContainersInContainerArr(containerArr, containers);
            GetContainersInsideYRange(containers, miny, maxy, containersInside);
        }
        #endregion
    }
}
