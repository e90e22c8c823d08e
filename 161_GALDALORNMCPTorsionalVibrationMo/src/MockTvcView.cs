/*
 * Implements ITvcView with fixed answers: new elements are placed at (0, 0) and the view reports
 * 20 by 20. Selections collect in one list; AddSelectedElement appends to it without checking for
 * duplicates, and GetSelectedElement and SelectedElements both return that same list.
 */
using System.Collections.Generic;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    public class MockTvcView : ITvcView
    {
        private readonly List<Element> _selectedElements = new List<Element>();

        public int GetNewElementPositionX()
        {
            return 0;
        }

        public int GetNewElementPositionY()
        {
            return 0;
        }

        public void AddSelectedElement(Element element)
        {
            _selectedElements.Add(element);
        }

        public IList<Element> GetSelectedElement()
        {
            return SelectedElements;
        }

        public List<Element> SelectedElements => _selectedElements;

        public int GetTvcViewWidth()
        {
            return 20;
        }

        public int GetTvcViewHeight()
        {
            return 20;
        }
    }
}
