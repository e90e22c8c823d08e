/*
 * Handler signature taking a business-object list as sender, plus event arguments.
 */
using System;

namespace GALDALOR.BRIX.BRUM {

	public delegate void DataLoaded<T>(BusinessObjectList<T> sender, EventArgs e) where T : IBusinessObject;
}
