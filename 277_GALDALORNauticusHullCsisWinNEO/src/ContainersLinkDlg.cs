/*
 * Connects a hatch-cover or container-on-deck load to a container arrangement and opens
 * ContainersDlg to edit it. ShowLinkDialog picks the current load from the FEM control according
 * to the on-deck flag, resolves its hatch cover arrangement and container arrangement, and creates
 * and links a new arrangement when none is referenced. getValue turns the remembered arrangement
 * into display text. Assigning a hatch-cover load row through DataRow copies the remembered
 * arrangement into the arrangement referenced by that row.
 */
using System;
using System.Data;
using GALDALOR.Nauticus.Hull.CsisCompWinControlsNEO;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    internal class ContainersLinkDlg : LinkDlg
    {
        private readonly EditCompartmentController _ctrl;
        private readonly FEMLoadCondAndCompLoadsCtrl _femCtrl;
        /// <summary>
        /// Arrangement chosen in the last ShowLinkDialog call; getValue and
        /// CopyContainerArrangement work from it.
        /// </summary>
        private CompAndLoadsDS.CContainerArr _containerArr;
        /// <summary>
        /// Every value is accepted; no format check is made.
        /// </summary>
        public override bool CheckFormat(string var)
        {
            return true;
        }

        private string _linkLabelText;
        /// <summary>
        /// Chooses which current load ShowLinkDialog reads from the FEM control.
        /// </summary>
        private bool _isForContainersOnDeck;
        private DataRow _dataRow;

        public ContainersLinkDlg(EditCompartmentController ctrl, FEMLoadCondAndCompLoadsCtrl femCtrl, bool isForContainersOnDeck)
        {
            _ctrl = ctrl;
            _femCtrl = femCtrl;
            _isForContainersOnDeck = isForContainersOnDeck;
        }
        /// <summary>
        /// The copy starts with no chosen arrangement or data row; only the constructor arguments
        /// carry over.
        /// </summary>
        public override LinkDlg copy()
        {
            return new ContainersLinkDlg(_ctrl, _femCtrl, _isForContainersOnDeck);
        }

        public override System.Windows.Forms.DialogResult ShowLinkDialog()
        {
            CompAndLoadsDS.CHatchCoverArr hatchCoverArr = null;
            CompAndLoadsDS.CHatchCoverLoad currLoad;
            if (_isForContainersOnDeck)
            {
                currLoad = _femCtrl.GetCurrentContOnDeckLoad();
            }
            else
            {
                currLoad = _femCtrl.GetCurrentHatchCoverLoad();
            }

            if (currLoad != null)
            {
                hatchCoverArr = _femCtrl.MelvenixRv5CommandLoad.GetCSISHatchCoverLoadHatchCoverArr(currLoad);
                // Without a hatch cover arrangement the container arrangement is not looked up,
                // and the dialog opens with a null hatch cover row, so it stays OnHatch.
                if (hatchCoverArr != null)
                {
                    _containerArr = _femCtrl.MelvenixRv5CommandLoad.GetCSISHatchCoverLoadContainerArr(currLoad);
                    if (_containerArr == null)
                    {
                        //create containerarr
                        _containerArr = GALDALOR.Nauticus.Hull.CsisModel.csisCompAndLoadsDSF.CreateContainerArrangement(
                            _ctrl.Ship.CompAndLoads.DataSet, Guid.NewGuid());
                        // Links the new arrangement to the load through its object id so later
                        // lookups find it.
                        currLoad.rContainerArr = _containerArr.C_OID;
                    }
                }
            }

            var dlg = new ContainersDlg();
            dlg.InitialiseOnHatch(_ctrl, _containerArr, hatchCoverArr);
            return dlg.ShowDialog();
        }

        public override void setValue(string var)
        {
            _linkLabelText = var;
        }

        public override string getValue()
        {
            return FEMCommands_Containers.GetContainerArrangementDisplayString(_containerArr);
        }

        private void CopyContainerArrangement(CompAndLoadsDS.CHatchCoverLoad hatchCoverLoad)
        {
            if (hatchCoverLoad == null || _containerArr == null)
            {
                return;
            }
            //Copy referred container arrangement to chosen container arrangement:
            string currLoadHatchCoverArrId = hatchCoverLoad.rHatchCoverArr;
            CompAndLoadsDS dset = _ctrl.Ship.CompAndLoads.DataSet;
            CompAndLoadsDS.CHatchCoverArr currHatchCoverArr = null;
            // Scans every row and keeps the last live match, skipping detached and deleted rows
            // and rows without an id.
            foreach (CompAndLoadsDS.CHatchCoverArr hatchCover in dset.CHatchCoverArrTable)
            {
                if (hatchCover != null && hatchCover.RowState != DataRowState.Detached && hatchCover.RowState != DataRowState.Deleted
                    && !hatchCover.IsC_OIDNull() && hatchCover.C_OID == currLoadHatchCoverArrId)
                {
                    currHatchCoverArr = hatchCover;
                }
            }

            // Nothing is copied when the load's hatch cover arrangement is not found in the table.
            if (currHatchCoverArr != null)
            {
                CompAndLoadsDS.CContainerArr refContainerArr =
                 csisCompAndLoadsDSF.GetContainerArrByCOID(dset, 
                     GALDALOR.Nauticus.Hull.CsisModel.csisCompAndLoadsDSF.GetCSISHatchCoverLoadContainerArrId(hatchCoverLoad));
                if (refContainerArr == null)
                {
                    //Create a container arr and refer to it. Then copy objects to it:
                    refContainerArr = csisCompAndLoadsDSF.CreateContainerArrangement(
                        dset, Guid.NewGuid());
                    // A load without an arrangement gets a new one with a fresh Guid, so the copy
                    // below has a target.
                    hatchCoverLoad.rContainerArr = refContainerArr.C_OID;
                }
                else if (_containerArr.CContainerArr_Id == refContainerArr.CContainerArr_Id)
                {
                    return;
                }
                GALDALOR.Nauticus.Hull.CsisModel.csisCompAndLoadsDSF.CopyBetweenContainerArrangements(dset,
                    _containerArr, refContainerArr);
            }
        }

        public override DataRow DataRow
        {
            get => _dataRow;
            set
            {
                // Stored before the type check, so the getter returns any assigned row, including
                // null and rows of other types.
                _dataRow = value;
                if (value == null)
                {
                    return;
                }
                CompAndLoadsDS.CHatchCoverLoad hcLoad = value as CompAndLoadsDS.CHatchCoverLoad;
                // Only hatch-cover load rows start the copy; any other row is just stored.
                if (hcLoad != null)
                {
                    CopyContainerArrangement(hcLoad);
                }
            }
        }
    }
}
