/*
 * Holds a template's display name and file name, both fixed at construction, and supplies an icon
 * that IconProvider looks up by a constant name each time Icon is read.
 */
using System.Windows.Media;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class ConceptTemplateItem
    {
        private const string IconName = "Hydct";

        public ConceptTemplateItem(string name, string fileName)
        {
            Name = name;
            FileName = fileName;
        }

        public string Name { get; private set; }

        public ImageSource Icon
        {
            get
            {
                return IconProvider.GetIcon(IconName, this);
            }
        }

        public string FileName { get; private set; }
    }
}
