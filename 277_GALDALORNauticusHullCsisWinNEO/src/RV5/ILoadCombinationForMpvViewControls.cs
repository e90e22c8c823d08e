/*
 * Defines the contract between a load-combination presenter and the view that holds its input
 * controls. The view exposes its numeric input controls, one text value, several control lists and
 * a target-positions control. A caller can therefore read and write values through these
 * abstractions without depending on the concrete form. The view also exposes the
 * LoadCombinationPresenterForMpvHold it works with. Showing the dialog is a separate step, done
 * through DialogIsConfirmed, which takes the owner window and reports the outcome as a bool.
 */
#region Using Directives

using System.Collections.Generic;
using System.Windows.Forms;

using GALDALOR.Nauticus.Hull.CsisWinNEO.Controls;
using GALDALOR.Nauticus.Hull.CsisWinNEO.RV5;

#endregion
namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
  #region Public Interface - ILoadCombinationForMpvViewControls

  /// <summary>
  /// Single controls have setters, so a caller may replace a whole control. The lists and
  /// TargetPositionsControl are get-only: the reference is fixed, but the contents of a list can
  /// still change. Crane inputs cover one force, one moment, and an X, Y and Z position for each of
  /// two cranes. Block-load inputs give mass and pressure for deck, tween and inner, but height
  /// only for deck and tween. The inner-bottom area is the one value exposed as a plain string
  /// rather than a control. DialogIsConfirmed returns true only when the dialog is confirmed.
  /// </summary>
  public interface ILoadCombinationForMpvViewControls
  {
    #region Properties

    /// <summary>
    /// Gets the presenter.
    /// </summary>
    /// <value>The presenter.</value>
    LoadCombinationPresenterForMpvHold Presenter { get; }

    /// <summary>
    /// Gets or sets the cargo density control.
    /// </summary>
    /// <value>The cargo density control.</value>
    IDecimalControl CargoDensityControl { get; set; }

    /// <summary>
    /// Gets or sets the ballast density control.
    /// </summary>
    /// <value>The ballast density control.</value>
    IDecimalControl BallastDensityControl { get; set; }

    /// <summary>
    /// Gets or sets the crane force control.
    /// </summary>
    /// <value>The crane force control.</value>
    IDecimalControl CraneForceControl { get; set; }

    /// <summary>
    /// Gets or sets the crane moment control.
    /// </summary>
    /// <value>The crane moment control.</value>
    IDecimalControl CraneMomentControl { get; set; }

    /// <summary>
    /// Gets or sets the crane1 X pos control.
    /// </summary>
    /// <value>The crane1 X pos control.</value>
    IDecimalControl Crane1XPosControl { get; set; }

    /// <summary>
    /// Gets or sets the crane1 Y pos control.
    /// </summary>
    /// <value>The crane1 Y pos control.</value>
    IDecimalControl Crane1YPosControl { get; set; }

    /// <summary>
    /// Gets or sets the crane1 Z pos control.
    /// </summary>
    /// <value>The crane1 Z pos control.</value>
    IDecimalControl Crane1ZPosControl { get; set; }

    /// <summary>
    /// Gets or sets the crane2 X pos control.
    /// </summary>
    /// <value>The crane2 X pos control.</value>
    IDecimalControl Crane2XPosControl { get; set; }

    /// <summary>
    /// Gets or sets the crane2 Y pos control.
    /// </summary>
    /// <value>The crane2 Y pos control.</value>
    IDecimalControl Crane2YPosControl { get; set; }

    /// <summary>
    /// Gets or sets the crane2 Z pos control.
    /// </summary>
    /// <value>The crane2 Z pos control.</value>
    IDecimalControl Crane2ZPosControl { get; set; }

    /// <summary>
    /// Gets or sets the block load deck mass control.
    /// </summary>
    /// <value>The block load deck mass control.</value>
    IDecimalControl BlockLoadDeckMassControl { get; set; }

    /// <summary>
    /// Gets or sets the block load tween mass control.
    /// </summary>
    /// <value>The block load tween mass control.</value>
    IDecimalControl BlockLoadTweenMassControl { get; set; }

    /// <summary>
    /// Gets or sets the block load inner mass control.
    /// </summary>
    /// <value>The block load inner mass control.</value>
    IDecimalControl BlockLoadInnerMassControl { get; set; }

    /// <summary>
    /// Gets or sets the block load deck pressure control.
    /// </summary>
    /// <value>The block load deck pressure control.</value>
    IDecimalControl BlockLoadDeckPressureControl { get; set; }

    /// <summary>
    /// Gets or sets the block load tween pressure control.
    /// </summary>
    /// <value>The block load tween pressure control.</value>
    IDecimalControl BlockLoadTweenPressureControl { get; set; }

    /// <summary>
    /// Gets or sets the block load inner pressure control.
    /// </summary>
    /// <value>The block load inner pressure control.</value>
    IDecimalControl BlockLoadInnerPressureControl { get; set; }

    /// <summary>
    /// Gets or sets the block load height deck control.
    /// </summary>
    /// <value>The block load height deck control.</value>
    IDecimalControl BlockLoadHeightDeckControl { get; set; }

    /// <summary>
    /// Gets or sets the block load height tween control.
    /// </summary>
    /// <value>The block load height tween control.</value>
    IDecimalControl BlockLoadHeightTweenControl { get; set; }

    /// <summary>
    /// Gets or sets the block load area inner bottom text.
    /// </summary>
    /// <value>The block load area inner bottom text.</value>
    string BlockLoadAreaInnerBottomText { get; set; }

    /// <summary>
    /// Gets the draught control.
    /// </summary>
    /// <value>The draught control.</value>
    List<IDecimalExpressionControl> DraughtControl { get; }

    /// <summary>
    /// Gets the metacentric height control.
    /// </summary>
    /// <value>The metacentric height control.</value>
    List<IDecimalExpressionControl> MetacentricHeightControl { get; }

    /// <summary>
    /// Gets the roll radius of gyration control.
    /// </summary>
    /// <value>The roll radius of gyration control.</value>
    List<IDecimalExpressionControl> RollRadiusOfGyrationControl { get; }

    /// <summary>
    /// Gets the load case control.
    /// </summary>
    /// <value>The load case control.</value>
    List<ILoadCaseControl> LoadCaseControl { get; }

    /// <summary>
    /// Gets the target positions control.
    /// </summary>
    /// <value>The target positions control.</value>
    ITargetPositionsControl TargetPositionsControl { get; }
    #endregion

    #region Methods

    /// <summary>
    /// Dialogs the is confirmed.
    /// </summary>
    /// <param name="parentWindow">The parent window.</param>
    /// <returns><c>true</c> if [is dialog confirmed] [the specified parent window]; otherwise, <c>false</c>.</returns>
    bool DialogIsConfirmed(IWin32Window parentWindow);

    #endregion

  }

  #endregion
}
