/*
 * 3D view extension contract: returns its view model, opens a disposable defer scope, requests
 * redraws, and handles published-model changes, restored view settings and custom hit-test
 * selection.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using OBBEBEX.One.Graphics;
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels;

public interface IView3DExtension
{
    SelectionAndViewViewModel3D GetViewModel();

    IDisposable BeginDeferScope();

    void RequestRedraw();

    void OnPublishModelsChanged(bool resetAllVisibilities);

    void OnRestoreViewSpecificSettings(IViewSettings viewSettings);

    void OnCustomHitTestSelection(IEnumerable<object> hitObjects, SelectionModifier modifier);
}
