/*
 * Five dialog view models for adding surface-related objects, each holding only a Name that raises
 * OnPropertyChanged when it changes. They differ only in the Title set in the constructor. All of
 * them set Width 400, Height 220, and MinWidth and MinHeight 200, and pass false to the
 * DialogViewModel base constructor.
 */
using GALDALOR.Nauticus.Commons.PresentationCore;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class SurfaceConceptViewModel : DialogViewModel
    {
        private string name;

        /// <summary>
        /// The constructor sets only dialog properties; Name starts as null until a binding or
        /// caller sets it.
        /// </summary>
        public SurfaceConceptViewModel()
            : base(false)
        {
            Title = "Add Surface";
            Width = 400;
            Height = 220;
            MinWidth = 200;
            MinHeight = 200;
        }

        public string Name
        {
            get { return this.name; }
            set
            {
                // Strings are compared by content: setting the same text again, or null when the
                // name is already null, changes nothing and raises no event. The four classes
                // below repeat this setter.
                if (this.name == value)
                {
                    return;
                }
                this.name = value;
                OnPropertyChanged("Name");
            }
        }
    }

    /// <summary>
    /// Same shape as SurfaceConceptViewModel. A change to the shared sizes or Name handling has to
    /// be repeated in each of these classes.
    /// </summary>
    public class SurfaceFacetConceptViewModel : DialogViewModel
    {
        private string name;

        public SurfaceFacetConceptViewModel()
            : base(false)
        {
            Title = "Add Facet Surface";
            Width = 400;
            Height = 220;
            MinWidth = 200;
            MinHeight = 200;
        }

        public string Name
        {
            get { return this.name; }
            set
            {
                if (this.name == value)
                {
                    return;
                }
                this.name = value;
                OnPropertyChanged("Name");
            }
        }
    }

    /// <summary>
    /// Identical to the other classes here apart from the "Add Surface Limit" caption.
    /// </summary>
    public class SurfaceLimitConceptViewModel : DialogViewModel
    {
        private string name;

        public SurfaceLimitConceptViewModel()
            : base(false)
        {
            Title = "Add Surface Limit";
            Width = 400;
            Height = 220;
            MinWidth = 200;
            MinHeight = 200;
        }

        public string Name
        {
            get { return this.name; }
            set
            {
                if (this.name == value)
                {
                    return;
                }
                this.name = value;
                OnPropertyChanged("Name");
            }
        }
    }
    
    /// <summary>
    /// Identical to the other classes here apart from the "Add Nurbs Surface" caption.
    /// </summary>
    public class SurfaceNurbsConceptViewModel : DialogViewModel
    {
        private string name;

        public SurfaceNurbsConceptViewModel()
            : base(false)
        {
            Title = "Add Nurbs Surface";
            Width = 400;
            Height = 220;
            MinWidth = 200;
            MinHeight = 200;
        }

        public string Name
        {
            get { return this.name; }
            set
            {
                if (this.name == value)
                {
                    return;
                }
                this.name = value;
                OnPropertyChanged("Name");
            }
        }
    }

    /// <summary>
    /// Carries the literal caption "Add ..." rather than a specific object kind; otherwise it is
    /// identical to the classes above.
    /// </summary>
    public class SurfaceObjectConceptViewModel : DialogViewModel
    {
        private string name;

        public SurfaceObjectConceptViewModel()
            : base(false)
        {
            Title = "Add ...";
            Width = 400;
            Height = 220;
            MinWidth = 200;
            MinHeight = 200;
        }

        public string Name
        {
            get { return this.name; }
            set
            {
                if (this.name == value)
                {
                    return;
                }
                this.name = value;
                OnPropertyChanged("Name");
            }
        }
    }
}
