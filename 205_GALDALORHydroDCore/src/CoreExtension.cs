/*
 * Exports this empty ConceptExtension subclass to MEF as an IExtension, adding no members of its
 * own.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using System.ComponentModel.Composition;

namespace GALDALOR.HydroD.Core;

[Export(typeof(IExtension))]
public class CoreExtension : ConceptExtension
{
}
