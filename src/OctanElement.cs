/*
 * Pairs a bounding box with the arbitrary object it stands for, as stored in and returned by the
 * octree nodes.
 */
namespace Autodesk.SMX.Core
{
	public class OctanElement
	{
		public Box3D Box { get; private set; }
		public object Element { get; private set; }

		public OctanElement(Box3D box, object element)
		{
			Box = box;
			Element = element;
		}
	}
}
