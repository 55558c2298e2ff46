/*
 * Node of an octree over boxed elements: a leaf keeps elements in its own list, and an inner node
 * has eight children covering its octants. AddElement keeps an element at a leaf unless the leaf
 * is wide enough to divide and the element fits wholly inside one octant. In that case the leaf
 * divides and the element goes down to every child it meets, so one element can sit in several
 * nodes. Queries walk only nodes that meet the query box and gather results into a HashSet, which
 * removes these repeats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;

namespace Autodesk.SMX.Core
{
	public class OctanNode
	{
		public Box3D Box { get; private set; }
		public List<OctanNode> Children { get; private set; }
		public List<OctanElement> Elements { get; private set; }

		public OctanNode(Box3D box)
		{
			Box = box;
			Children = new List<OctanNode>();
			Elements = new List<OctanElement>();
		}

		/// <summary>
		/// Each child receives every element that meets its octant, so an element lying across a
		/// centre plane is copied into several children. The parent list is cleared afterwards
		/// because only leaves hold elements once divided.
		/// </summary>
		public void Devide(double minimumWidth)
		{
			if(Children.Count > 0 || !CanDevide(minimumWidth))
			{
				return;
			}
			foreach(var octant in GetOctants())
			{
				var child = new OctanNode(octant);
				child.Elements.AddRange(Elements.Where(e => octant.Intersects(e.Box, OctanTree.Epsilon)));
				Children.Add(child);
			}
			Elements.Clear();
		}

		public void AddElement(OctanElement octanElement, double minimumWidth)
		{
			if(Children.Count == 0)
			{
				// For example, a leaf 4 wide with minimum width 1 can divide because 4/2 = 2 ≥ 1 −
				// Epsilon. An element straddling the centre fits no octant, so it stays here.
				if(!CanDevide(minimumWidth) || !GetOctants().Any(o => o.Contains(octanElement.Box, OctanTree.Epsilon)))
				{
					Elements.Add(octanElement);
					return;
				}
				Devide(minimumWidth);
			}
			// Runs after a division and also for inner nodes; the element descends into each child
			// whose box meets it within Epsilon.
			foreach(var child in Children.Where(c => c.Box.Intersects(octanElement.Box, OctanTree.Epsilon)))
			{
				child.AddElement(octanElement, minimumWidth);
			}
		}

		/// <summary>
		/// Removes from this list and from every child the element's box reaches, matching the
		/// paths AddElement used.
		/// </summary>
		public void RemoveElement(OctanElement octanElement)
		{
			Elements.Remove(octanElement);
			foreach(var child in Children.Where(c => c.Box.Intersects(octanElement.Box, OctanTree.Epsilon)))
			{
				child.RemoveElement(octanElement);
			}
		}

		public void GetElementsContains(Box3D box, HashSet<OctanElement> set)
		{
			CollectElements(box, set, e => box.Contains(e.Box, 0.0));
		}

		public void GetElementsIntersect(Box3D box, HashSet<OctanElement> set)
		{
			CollectElements(box, set, e => box.Intersects(e.Box, 0.0));
		}

		/// <summary>
		/// Grafts a node into the tree. The first child whose box matches the given box within
		/// Epsilon in both directions is replaced. Otherwise the search descends into the first
		/// child that contains it. A node contained by no child is ignored.
		/// </summary>
		public void SetOctanNode(OctanNode octanNode)
		{
			for(int i = 0; i < Children.Count; i++)
			{
				if(!Children[i].Box.Contains(octanNode.Box, OctanTree.Epsilon))
				{
					continue;
				}
				if(octanNode.Box.Contains(Children[i].Box, OctanTree.Epsilon))
				{
					Children[i] = octanNode;
				}
				else
				{
					Children[i].SetOctanNode(octanNode);
				}
				return;
			}
		}

		/// <summary>
		/// Prunes any subtree whose box misses the query within Epsilon; the caller's filter then
		/// tests each element with eps 0.
		/// </summary>
		void CollectElements(Box3D box, HashSet<OctanElement> set, Func<OctanElement, bool> filter)
		{
			if(!Box.Intersects(box, OctanTree.Epsilon))
			{
				return;
			}
			set.UnionWith(Elements.Where(filter));
			foreach(var child in Children)
			{
				child.CollectElements(box, set, filter);
			}
		}

		bool CanDevide(double minimumWidth)
		{
			// With minimum width 1, a box 2 wide can divide into children 1 wide, while a box 1.9
			// wide cannot.
			return Box.GetDX() / 2.0 >= minimumWidth - OctanTree.Epsilon;
		}

		/// <summary>
		/// The x index changes slowest and z fastest, so the first octant is at the minimum corner
		/// and the last at the maximum corner.
		/// </summary>
		IEnumerable<Box3D> GetOctants()
		{
			var center = Box.GetCenter();
			var xs = new[] { Box.MinPoint.X, center.X, Box.MaxPoint.X };
			var ys = new[] { Box.MinPoint.Y, center.Y, Box.MaxPoint.Y };
			var zs = new[] { Box.MinPoint.Z, center.Z, Box.MaxPoint.Z };
			for(int i = 0; i < 2; i++)
			{
				for(int j = 0; j < 2; j++)
				{
					for(int k = 0; k < 2; k++)
					{
						yield return new Box3D(new Point3D(xs[i], ys[j], zs[k]), new Point3D(xs[i + 1], ys[j + 1], zs[k + 1]));
					}
				}
			}
		}
	}
}
