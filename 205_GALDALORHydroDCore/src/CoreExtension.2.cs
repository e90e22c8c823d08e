/*
 * Makes a ConceptExtension with no behavior of its own findable through MEF composition.
 */
using global::GALDALOR.Sesam.Commons.ApplicationCore;
using global::GALDALOR.Sesam.Commons.ConceptCore;
using global::System;
using global::System.Collections.Generic;
using global::System.ComponentModel.Composition;
using global::System.IO;
using global::System.Linq;

namespace GALDALOR.HydroD.Core
{
    /// <summary>
    /// The contract is IExtension, not the class itself, so imports of IExtension find this class.
    /// </summary>
    [Export(typeof(IExtension))]
    public class CoreExtension : ConceptExtension
    {
    }
}
