/*
 * Spatial index of boxed elements built as a tree of OctanNode cubes. The root is created around
 * the first element and doubled outward until each new element's box fits, then the element is
 * handed to the nodes, with MinimumWidth limiting subdivision. Queries collect into a set so an
 * element reported by several nodes appears once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;


namespace Autodesk.SMX.Core
{
	public class OctanTree
	{
		public static double Epsilon = Geometry.Eps;

		public double MinimumWidth { get; set; }
		public OctanNode Root { get; private set; }

		public OctanTree()
		{
			Root = null;
			MinimumWidth = 1.0;
		}

		public void AddElement(OctanElement octanElement)
		{
			if(Root == null)
			{
				Initialize(octanElement);
			}
			Extend(octanElement.Box);
			Root.AddElement(octanElement, MinimumWidth);
		}

		public void RemoveElement(OctanElement octanElement)
		{
			if(Root != null)
			{
				Root.RemoveElement(octanElement);
			}
		}

		public List<OctanElement> GetElementsInside(Box3D box)
		{
			var set = new HashSet<OctanElement>();
			if(Root != null)
			{
				Root.GetElementsContains(box, set);
			}
			return set.ToList();
		}

		public List<OctanElement> GetElementsIntersect(Box3D box)
		{
			var set = new HashSet<OctanElement>();
			if(Root != null)
			{
				Root.GetElementsIntersect(box, set);
			}
			return set.ToList();
		}

		
		/// <summary>
		/// The first root is a cube of side MinimumWidth centred on the first element's box.
		/// </summary>
		void Initialize(OctanElement octanElement)
		{
			var center = octanElement.Box.GetCenter();
			var margin = MinimumWidth / 2.0;
			var box = new Box3D(new Point3D(center.X - margin, center.Y - margin, center.Z - margin), new Point3D(center.X + margin, center.Y + margin, center.Z + margin));
			Root = new OctanNode(box);
		}

		/// <summary>
		/// Doubles the root about the same centre until the box fits. Example: MinimumWidth 1, root
		/// x in [-0.5, 0.5], new box reaching x = 3: the root becomes [-1, 1], then [-2, 2], then
		/// [-4, 4], which contains it.
		/// </summary>
		void Extend(Box3D box)
		{
			if(!Root.Box.Contains(box, Epsilon))
			{
				var side = Root.Box.GetDX();
				var center = Root.Box.GetCenter();

				var newRoot = new OctanNode(new Box3D(new Point3D(center.X - side, center.Y - side, center.Z - side), new Point3D(center.X + side, center.Y + side, center.Z + side)));
				newRoot.Devide(MinimumWidth);
				// Two levels of division make cells the size of the old root, so existing children
				// can be placed directly by SetOctanNode.
				newRoot.Children.ForEach(o => o.Devide(MinimumWidth));

				if(Root.Children.Count > 0)
				{
					foreach(var child in Root.Children)
					{
						newRoot.SetOctanNode(child);
					}
				}
				else
				{
					foreach(var element in Root.Elements)
					{
						newRoot.AddElement(element, MinimumWidth);
					}
				}

				Root = newRoot;

				Extend(box);
			}
		}
	}
}
