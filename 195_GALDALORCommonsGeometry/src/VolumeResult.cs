namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    using OBBEBEX.One.Geometry;

    /// <summary>
    /// Volume and centre of volume; results are combined with the centres weighted by volume.
    /// </summary>
    public class VolumeResult
    {
        public double Volume { get; set; }

        public Point3D CenterOfVolume { get; set; }

        /// <summary>
        /// Adds another result; the centre of volume becomes the volume-weighted mean.
        /// </summary>
        public virtual void Add(VolumeResult other)
        {
            this.CenterOfVolume = this.CombineCenter(other, other.Volume);
            this.Volume += other.Volume;
        }

        /// <summary>
        /// Removes another result; its centre counts with a negative weight.
        /// </summary>
        public virtual void Subtract(VolumeResult other)
        {
            this.CenterOfVolume = this.CombineCenter(other, -other.Volume);
            this.Volume -= other.Volume;
        }

        /// <summary>
        /// Weighted mean of two points: (p1 * w1 + p2 * w2) / (w1 + w2).
        /// </summary>
        public static Point3D LinearInterpolate(Point3D p1, Point3D p2, double w1, double w2)
        {
            double w = w1 + w2;
            return new Point3D((p1.x * w1 + p2.x * w2) / w, (p1.y * w1 + p2.y * w2) / w, (p1.z * w1 + p2.z * w2) / w);
        }

        private Point3D CombineCenter(VolumeResult other, double otherWeight)
        {
            if (other.Volume.Equals(0))
            {
                // With no volume on either side, a defined centre of the other is taken over.
                return this.Volume.Equals(0) && !Point3D.IsUndefined(other.CenterOfVolume) ? other.CenterOfVolume : this.CenterOfVolume;
            }

            return this.Volume.Equals(0) ? other.CenterOfVolume : LinearInterpolate(this.CenterOfVolume, other.CenterOfVolume, this.Volume, otherWeight);
        }
    }
}
