/*
 * Material base card that stores only the material number Matno. Each of its four array conversion
 * methods throws NotImplementedException, so a derived material card must override every
 * conversion that is called on it.
 */
using System;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Base class for materials, aka RMMATnn  where 01 to 20 inlusive.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Id = {Matno}")]
    public class SifMaterial : Card, ISifMaterial
    {
        /// <inheritdoc />
        public SifMaterial(string name) : base(name) { }
        
        /// <inheritdoc />
        public int Matno { get; protected set; }
        
        /// <inheritdoc />
        public override void Initialize(double[] dataArray)
        {
            // Reached only when a derived class does not override this method; the message text
            // names the method that was hit.
            throw new NotImplementedException("Material.Initialize()");
        }
        
        /// <inheritdoc />
        public override void InitializeSif(double[] dataArray)
        {
            throw new NotImplementedException("Material.InitializeSif()");
        }

        /// <inheritdoc />
        public override double[] GetLfData()
        {
            throw new NotImplementedException("Material.GetLfData()");
        }
    
        /// <inheritdoc />
        public override double[] GetSifDataArray()
        {
            throw new NotImplementedException("Material.GetSifDataArray()");
        }
    }
}
