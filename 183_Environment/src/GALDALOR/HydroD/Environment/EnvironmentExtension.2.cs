using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ModelCore;
using GALDALOR.HydroD.Environment.ModelLib;
using GALDALOR.Sesam.Commons.ModelCore.View;
using GALDALOR.HydroD.Environment.View.Usage;
using GALDALOR.HydroD.Environment.View;
using GALDALOR.HydroD.Environment.View.Entity;
using System.ComponentModel.Composition;

namespace GALDALOR.HydroD.Environment
{
    /// <summary>
    /// Load Hydrod extension 
    /// </summary>
    [Export(typeof(IExtension))]
    public class EnvironmentExtension : ConceptExtension
    {
    }
}
