/*
 * Edits the shaft-line DataModel held by the injected IDataModelManager and records each edit with
 * the UndoRedoService as an action object. Most insert methods follow one pattern. They build the
 * new element and insert it with AddShaftAfterPosition at 0.001 past the selected element's
 * Position. They then record an action that carries the selected element's end, Position + Length.
 * Adding a bearing, and moving a bearing or propeller, go through AdjustNewElementPos, which asks
 * the user to confirm a position in a modal dialog. The model is fetched through GetModel on each
 * use and is not cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.NMCP.ShaftAlignment.Win.Controller.UndoRedo;

namespace GALDALOR.NMCP.ShaftAlignment.Win.Controller
{
    public class SaController
    {
        private readonly IDataModelManager _dataModelManager;
        private readonly UndoRedoService _undoRedoService;

        public SaController(IDataModelManager idmm, UndoRedoService undoRedoService)
        {
            _dataModelManager = idmm;
            _undoRedoService = undoRedoService;
        }

        /// <summary>
        /// Reads Data on every call, so a replaced DataModel instance is picked up by the next
        /// operation.
        /// </summary>
        private DataModel GetModel()
        {
            return _dataModelManager.Data;
        }

        /// <summary>
        /// Inserts a plain Shaft after the given element. When no element is given and the model is
        /// empty, it creates a default Shaft(1, 0.5, 0) at 0. With a null argument and a non-empty
        /// model it does nothing.
        /// </summary>
        public void AddShaft(Shaft shaft)
        {
            Shaft shaftToAdd = null;
            double posToAdd = 0;
            if (shaft != null)
            {
                // For a flange, the template is not the flange itself but the nearest element of
                // exact type Shaft, found by stepping backward one element at a time.
                if (shaft is Flange)
                {
                    double pos = shaft.Position.Amount;
                    // Probing 0.001 below this element's start picks the element before it, if
                    // there is one.
                    var afterShaft = GetModel().FindShaftAtPosition(pos - 0.001);
                    if (afterShaft != null)
                    {
                        // This is an exact type test, so any element whose type is not exactly
                        // Shaft keeps the walk going. Each step moves pos to the start of the
                        // element just found. Example: shaft, flange, flange (selected) takes two
                        // steps to reach the shaft, which is then cloned.
                        while (afterShaft.GetType() != typeof(Shaft))
                        {
                            pos = afterShaft.Position.Amount;
                            afterShaft = GetModel().FindShaftAtPosition(pos - 0.001);
                            if (afterShaft == null)
                            {
                                // The walk reached the start of the line without finding a plain
                                // shaft, so a default Shaft is used instead.
                                shaftToAdd = new Shaft {Description = "Shaft"};
                                break;
                            }
                        }
                        if (shaftToAdd == null)
                        {
                            // Clone keeps the found shaft's dimensions; only the description is
                            // reset.
                            shaftToAdd = afterShaft.Clone() as Shaft;
                            if (shaftToAdd != null)
                            {
                                shaftToAdd.Description = "Shaft";
                            }
                        }
                    }
                    else
                    {
                        shaftToAdd = new Shaft {Description = "Shaft"};
                    }
                }
                else
                {
                    // Here the selection itself is the template. The cast yields null if Clone
                    // returns something that is not a Shaft, and then nothing is added.
                    shaftToAdd = shaft.Clone() as Shaft;
                    if (shaftToAdd != null)
                    {
                        shaftToAdd.Description = "Shaft";
                    }
                    
                }
                // The insertion point is always 0.001 past the selected element's start, never the
                // position reached by the flange walk.
                posToAdd = shaft.Position.Amount + 0.001;
            }
            else if (GetModel().Elements.Count == 0)
            {
                shaftToAdd = new Shaft(1, 0.5, 0);
                posToAdd = 0;
            }

            if (shaftToAdd != null)
            {
                // The action records the selected element's end, e.g. Position 2 and Length 3 give
                // 5. For the first default shaft it records 0.
                double xNewPos = shaft == null ? 0.0 : shaft.Position.Amount + shaft.Length.Amount;
                GetModel().AddShaftAfterPosition(shaftToAdd, posToAdd);
                _undoRedoService.AddUndoRedoAction(new NewShaftAction(GetModel(), shaftToAdd, xNewPos));
            }
        }

        public void SpliteShaft(Shaft shaft)
        {
            GetModel().SplitShaft(shaft);
            _undoRedoService.AddUndoRedoAction(new SplitShaftAction(GetModel(), shaft));
        }

        /// <summary>
        /// Only records a script assignment and raises a geometry change; this method does not
        /// assign the property itself. The flag is set before FireGeometryChange so it is already
        /// in place when that event runs.
        /// </summary>
        public void ChangeProperty(IScriptableObject obj, string propertyName, object newValue, string prefix, bool needUpdatePropertyGrid = false)
        {
            _undoRedoService.AddUndoRedoAction(new ChangePropertyAction(obj, propertyName, newValue, prefix));
            GetModel().NotNeedUpdatePropertyGrid = needUpdatePropertyGrid;
            GetModel().FireGeometryChange();
        }

        /// <summary>
        /// Same as the single-object overload, but recorded as one loop script over all the
        /// objects.
        /// </summary>
        public void ChangeProperty(IList<IScriptableObject> objs, string propertyName, object newValue, string prefix, bool needUpdatePropertyGrid = false)
        {
            _undoRedoService.AddUndoRedoAction(new MultipleChangePropertyAction(objs, propertyName, newValue, prefix));
            GetModel().NotNeedUpdatePropertyGrid = needUpdatePropertyGrid;
            GetModel().FireGeometryChange();
        }

        /// <summary>
        /// Dimensions are copied only when the selection is itself a Flange; otherwise the new
        /// Flange keeps its defaults.
        /// </summary>
        public void AddFlange(Shaft shaft)
        {
            if (shaft == null)
                return;

            var flangeToAdd = new Flange();
            if (shaft is Flange)
            {
                flangeToAdd.Description = shaft.Description;
                flangeToAdd.Length = shaft.Length;
                flangeToAdd.DiameterOuterAft = shaft.DiameterOuterAft;
                flangeToAdd.DiameterOuterFwd = shaft.DiameterOuterFwd;
                flangeToAdd.DiameterInner = shaft.DiameterInner;
            }
            var pos = shaft.Position.Amount + 0.001;
            GetModel().AddShaftAfterPosition(flangeToAdd, pos);
            var xNewPos = shaft.Position.Amount + shaft.Length.Amount;
            _undoRedoService.AddUndoRedoAction(new NewFlangeAction(GetModel(), flangeToAdd, xNewPos));
        }

        /// <summary>
        /// Inserts two flanges after the selection and records both as a single undo action.
        /// </summary>
        public void AddAPairOfFlanges(Shaft selectedShaft)
        {
            if (selectedShaft == null)
                return;

            var flangeToAdd = new Flange();
            if (selectedShaft is Flange)
            {
                flangeToAdd.Description = selectedShaft.Description;
                flangeToAdd.Length = selectedShaft.Length;
                flangeToAdd.DiameterOuterAft = selectedShaft.DiameterOuterAft;
                flangeToAdd.DiameterOuterFwd = selectedShaft.DiameterOuterFwd;
                flangeToAdd.DiameterInner = selectedShaft.DiameterInner;
            }
            var pos = selectedShaft.Position.Amount + 0.001;
            // The first flange is inserted with the extra false argument; the second insert below
            // passes no such argument.
            GetModel().AddShaftAfterPosition(flangeToAdd, pos, false);
            var xNewPos = selectedShaft.Position.Amount + selectedShaft.Length.Amount;

            // The second flange copies the first flange's properties, which in turn came from the
            // selection or from defaults.
            var flange = new Flange
                            {   Description = flangeToAdd.Description,
                                Length = flangeToAdd.Length,
                                DiameterOuterAft = flangeToAdd.DiameterOuterAft,
                                DiameterOuterFwd = flangeToAdd.DiameterOuterFwd,
                                DiameterInner = flangeToAdd.DiameterInner
                            };
            // This reads the first flange's Position after it was inserted, so it depends on
            // AddShaftAfterPosition having placed it. The second flange goes just past the first
            // flange's start.
            var pos2 = flangeToAdd.Position.Amount + 0.001;
            GetModel().AddShaftAfterPosition(flange, pos2);
            var xNewPos2 = flangeToAdd.Position.Amount + flangeToAdd.Length.Amount;
            _undoRedoService.AddUndoRedoAction(new NewAPairOfFlangesAction(GetModel(), flangeToAdd, xNewPos,
                                                                           flange, xNewPos2));
        }

        public void AddJoint(Shaft shaft)
        {
            if (shaft == null)
                return;

            // Both outer diameters come from the shaft's forward outer diameter, so the new joint
            // starts with equal diameters at both ends.
            var jointToAdd = new Joint
                                 {
                                     DiameterOuterFwd = shaft.DiameterOuterFwd, 
                                     DiameterOuterAft = new Length(shaft.DiameterOuterFwd.Amount)
                                 };
            var pos = shaft.Position.Amount + 0.001;
            GetModel().AddShaftAfterPosition(jointToAdd, pos);
            var xNewPos = shaft.Position.Amount + shaft.Length.Amount;
            _undoRedoService.AddUndoRedoAction(new NewJointAction(GetModel(), jointToAdd, xNewPos));

        }

        public void AddShrinkFit(Shaft shaft)
        {
            if (shaft == null)
                return;
            var item = new ShrinkFit();
            var pos = shaft.Position.Amount + 0.001;
            GetModel().AddShaftAfterPosition(item, pos);
            var xNewPos = shaft.Position.Amount + shaft.Length.Amount;
            _undoRedoService.AddUndoRedoAction(new NewShrinkFitAction(GetModel(), item, xNewPos));
        }

        public void AddSpacerring(Shaft shaft)
        {
            if (shaft == null)
                return;

            // Exact type check: a spacer ring is added only after an element whose type is exactly
            // Flange.
            if (shaft.GetType() != typeof(Flange))
                return;

            var item = new Spacerring
                           {
                               DiameterOuterAft = shaft.DiameterOuterAft,
                               DiameterOuterFwd = shaft.DiameterOuterFwd
                           };
            var pos = shaft.Position.Amount + 0.001;
            GetModel().AddShaftAfterPosition(item, pos);
            var xNewPos = shaft.Position.Amount + shaft.Length.Amount;
            _undoRedoService.AddUndoRedoAction(new NewSpacerringAction(GetModel(), item, xNewPos));
        }

        /// <summary>
        /// Returns null with a message unless the selection is exactly a Shaft. Returns null
        /// without a message when the shaft's forward end lies under a bearing.
        /// </summary>
        public Propeller AddPropeller(Shaft shaft)
        {
            if (shaft == null || shaft.GetType() != typeof(Shaft))
            {
                MessageBox.Show("The propeller can be created only on a shaft");
                return null;
            }
            if (GetModel().IsUnderBearing(shaft.PositionFwd.Amount))
            {
                return null;
            }
            return AddPropellerToShaft(shaft);
        }

        /// <summary>
        /// If any element already carries a propeller, the model's Propeller is reused and passed
        /// to AddPropeller with this shaft. Otherwise a new propeller is created at the shaft's
        /// forward end.
        /// </summary>
        public Propeller AddPropellerToShaft(Shaft shaft)
        {
            var item = HasPropeller()
                           ? GetModel().Propeller
                           : new Propeller(shaft.PositionFwd.Amount, 4.5, 1.21, 4, 8000,
                                           PropellerSkew.Skewed);
            // The in-air mass is set to 14000 only on a new propeller, so a reused one keeps
            // the mass it had.
            if (!HasPropeller())
                item.MassInAir.Amount = 14000;
            GetModel().AddPropeller(item, shaft);
            _undoRedoService.AddUndoRedoAction(new NewPropellerAction(GetModel(), item, shaft));
            return item;
        }

        /// <summary>
        /// Scans every element without stopping early. Returns true if any element has a non-null
        /// Propeller, and false for an empty model.
        /// </summary>
        public bool HasPropeller()
        {
            var ret = false;
            foreach (var shaft in GetModel().Elements)
            {
                if (shaft.Propeller != null)
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// A dragXPos of zero skips the occupied-position check. The dialog then decides the final
        /// position, and for an add it always starts at the shaft's forward end.
        /// </summary>
        public Bearing AddBearing(Shaft shaft, double dragXPos)
        {
            if (shaft == null)
                return null;
            
            //if there is a bearing under the mouse, do not create new bearing
            if (dragXPos != 0 && IsBearingUnderneath(dragXPos))
            {
                MessageBox.Show("Cannot create bearing since there is an existing bearing on that position.", "Create Bearing", MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return null;
            }

            double pos = dragXPos;
            if (AdjustNewElementPos(ElementType.Bearing, shaft, pos, ref pos, true) == DialogResult.OK)
            {
                var bearing = new Bearing(GetModel(), "Bearing", pos, 0.001);
                GetModel().AddBearing(bearing);
                _undoRedoService.AddUndoRedoAction(new NewBearingAction(GetModel(), bearing));
                // The bearing is added and recorded before the geometry change fires, so listeners
                // already find it in the model.
                GetModel().FireGeometryChange();
                return bearing;
            }
            return null;
        }

        /// <summary>
        /// Positions within 1e-08 of each other count as the same point.
        /// </summary>
        private bool IsBearingUnderneath(double position)
        {
            return GetModel().Bearings.Any(b => Math.Abs(b.Position.Amount - position) < 1e-08);
        }

        /// <summary>
        /// Shows DlgParamInput pre-filled with a suggested position and returns its result. Only on
        /// OK is xPos replaced by the dialog's NewValue; on cancel the caller keeps its own value.
        /// </summary>
        private DialogResult AdjustNewElementPos(ElementType elemType, Shaft shaft, double oldPos, ref double xPos, bool isAdd)
        {
            double displayOldPos = oldPos;
            double displayXPos = xPos;

            double absDistStart = xPos - shaft.Position.Amount;
            double absDistEnd = shaft.PositionFwd.Amount - xPos;

            // Suggests the nearer end of the shaft unless a bearing already sits there, and ties
            // go to the forward end. Example: for a shaft from 2 to 5 and xPos 2.5, the distances
            // are 0.5 and 2.5, so 2 is suggested. If a bearing is at 2, the else branch also fails
            // and 2.5 stays.
            if (absDistStart < absDistEnd && !IsBearingUnderneath(shaft.Position.Amount))
            {
                displayXPos = shaft.Position.Amount;
            }
            else if (absDistEnd <= absDistStart && !IsBearingUnderneath(shaft.PositionFwd.Amount))
            {
                displayXPos = shaft.PositionFwd.Amount;
            }

            // For an add, both shown values are forced to the forward end, overriding the
            // suggestion above.
            if (isAdd)
            {
                displayOldPos = displayXPos = shaft.PositionFwd.Amount;
            }

            // Metre values are converted to the "Length (large)" display unit, together with that
            // unit's decimals and scientific setting.
            var dlgPos = new DlgParamInput(elemType, GetModel(),
                                           UnitSettingMgr.GetDisplayAmount((Quantity) (displayOldPos*Length.Meter),
                                                                           "Length (large)"),
                                           UnitSettingMgr.GetDisplayAmount((Quantity) (displayXPos*Length.Meter),
                                                                           "Length (large)"),
                                           "Length (large)",
                                           UnitSettingMgr.GetUnitHeaderName("Length (large)"),
                                           UnitSettingMgr.FindUnitSetting("Length (large)").Decimals,
                                           UnitSettingMgr.FindUnitSetting("Length (large)").Scientific, isAdd);

            var ret = dlgPos.ShowDialog();
            if (ret == DialogResult.OK)
            {
                displayXPos = dlgPos.NewValue;
                xPos = displayXPos;
            }
            return ret;
        }

        /// <summary>
        /// Called after the bearing has already been moved. The shaft is looked up at the new
        /// position, and PositionPrevious is shown as the old value. Cancelling writes
        /// PositionPrevious back.
        /// </summary>
        public void ChangeBearingPosition(Bearing bearing)
        {
            var newPos = bearing.Position.Amount;
            var oldShaft = GetModel().FindShaftAtPosition(newPos);
            if (AdjustNewElementPos(ElementType.Bearing, oldShaft, bearing.PositionPrevious, ref newPos, false) == DialogResult.OK)
            {
                GetModel().ChangeBearingPosition(bearing, newPos);
            }
            else
            {
                bearing.Position.Amount = bearing.PositionPrevious;
            }
        }

        /// <summary>
        /// Same flow as ChangeBearingPosition, applied to the propeller.
        /// </summary>
        public void ChangePropellerPosition(Propeller p)
        {
            var newPos = p.Position.Amount;
            var oldShaft = GetModel().FindShaftAtPosition(newPos);
            if (AdjustNewElementPos(ElementType.Propeller, oldShaft, p.PositionPrevious, ref newPos, false) ==
                DialogResult.OK)
            {
                GetModel().ChangePropellerPosition(p, newPos);
            }
            else
            {
                p.Position.Amount = p.PositionPrevious;
            }
        }
    }
}
