// The namespace ISifReader imports. The card types its callers use (SifCard, SifWriter) stand in
// GALDALOR.Sesam.Commons.IO, where every caller looks for them; nothing called so far lives here.
namespace GALDALOR.Sesam.Commons.IO.SIF
{
}
