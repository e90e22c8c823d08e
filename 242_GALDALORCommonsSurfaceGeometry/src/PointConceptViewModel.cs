/*
 * Backs a small Add Point dialog that holds a name and X, Y, Z coordinates. Each setter stores and
 * notifies only on an actual change. The name is compared by string equality, and the coordinates
 * change only when they move by at least 0.0001. Nothing here validates the values or builds a
 * model object from them.
 */
using System;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class PointConceptViewModel : DialogViewModel
    {
        /// <summary>
        /// Coordinates differing by less than this count as equal. With y at 3.0, setting 3.00009
        /// leaves y unchanged and raises no event, while 3.001 is stored.
        /// </summary>
        private const double Epsilon = 0.0001;
        private double x;
        private double y;
        private double z;
        private string name;

        /// <summary>
        /// Fixes the dialog title and window size; the coordinates start at zero and the name at
        /// null.
        /// </summary>
        public PointConceptViewModel()
            : base(false)
        {
            this.Title = "Add Point";
            this.Width = 300;
            this.Height = 220;
            this.MinWidth = 200;
            this.MinHeight = 200;
        }

        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                if (this.name == value)
                {
                    return;
                }

                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        public double X
        {
            get
            {
                return this.x;
            }

            set
            {
                if (Math.Abs(this.x - value) < Epsilon)
                {
                    return;
                }

                this.x = value;
                this.OnPropertyChanged("X");
            }
        }

        public double Y
        {
            get
            {
                return this.y;
            }

            set
            {
                if (Math.Abs(this.y - value) < Epsilon)
                {
                    return;
                }

                this.y = value;
                this.OnPropertyChanged("Y");
            }
        }

        public double Z
        {
            get
            {
                return this.z;
            }

            set
            {
                if (Math.Abs(this.z - value) < Epsilon)
                {
                    return;
                }

                this.z = value;
                this.OnPropertyChanged("Z");
            }
        }
    }
}
