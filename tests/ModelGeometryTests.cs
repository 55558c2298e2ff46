/*
 * Geometry tests on a wrapped model: EnsureNode reuses nodes within Eps, AddBar creates or reuses
 * end nodes, and box queries distinguish contained from intersecting elements. A second test fills
 * an OctanTree with elements far from its first element and checks queries after the root has
 * grown.
 */
using System.Linq;
using System.Windows.Media.Media3D;
using Autodesk.SMX.Core;
using Autodesk.SMX.Core.Schema;
using Xunit;

public class ModelGeometryTests
{
    static Box3D Box(double x0, double y0, double z0, double x1, double y1, double z1)
        => new Box3D(new Point3D(x0, y0, z0), new Point3D(x1, y1, z1));

    [Fact]
    public void EditingAndSpatialLookUpsOfAWrappedModel()
    {
        var smx = new Model(new SMXModel()).Data;

        var first = smx.EnsureNode(new Point3D(0, 0, 0));
        // Half of Eps off on x is within tolerance, so the first node is returned.
        var same = smx.EnsureNode(new Point3D(Geometry.Eps / 2, 0, 0));
        var second = smx.EnsureNode(new Point3D(10, 0, 0));
        Assert.Same(first, same);
        Assert.Equal(new[] { 1, 2 }, new[] { first.Id, second.Id });
        Assert.Equal(2, smx.Nodes.Count);

        var bar = smx.AddBar(new Point3D(0, 0, 0), new Point3D(10, 0, 0));
        var far = smx.AddBar(new Point3D(0, 50, 0), new Point3D(0, 60, 0));
        // The first bar reuses nodes 1 and 2, and the far bar adds two more, giving four.
        Assert.Equal(4, smx.Nodes.Count);
        Assert.Equal(new[] { first.Id, second.Id }, new[] { bar.StartNode, bar.EndNode });

        var nodesInside = smx.GetElementsInBox<Node>(Box(-1, -1, -1, 11, 1, 1)).ToList();
        Assert.Equal(new[] { first, second }.OrderBy(n => n.Id), nodesInside.OrderBy(n => n.Id));
        // The box spans x 1 to 9 and does not contain the bar's 0 to 10 extent, so nothing counts
        // as inside even though the bar crosses it.
        Assert.Empty(smx.GetElementsInBox<Bar>(Box(1, -1, -1, 9, 1, 1)));
        Assert.Equal(new[] { bar }, smx.GetElementsIntersectBox<Bar>(Box(4, -1, -1, 6, 1, 1)));
        Assert.Equal(new[] { far }, smx.GetElementsIntersectBox<Bar>(Box(-1, 55, -1, 1, 70, 1)));

        // A node is found half of Eps off on z, but not 0.01 off.
        Assert.Same(second, smx.GetExistingNode(new Point3D(10, 0, Geometry.Eps / 2)));
        Assert.Null(smx.GetExistingNode(new Point3D(10, 0, 0.01)));

        // The panel refers to nodes 98 and 99, which do not exist, and the expected bounds come
        // from the bar nodes alone.
        smx.Panels.Add(new Panel { Faces = { new Contour { Nodes = { 98, 99 } } } });
        var bounds = smx.GetBoundingBox();
        Assert.Equal(new[] { 0.0, 0, 0, 10, 60, 0 }, new[] { bounds.MinPoint.X, bounds.MinPoint.Y, bounds.MinPoint.Z, bounds.MaxPoint.X, bounds.MaxPoint.Y, bounds.MaxPoint.Z });

        // After clearing the collections, both queries return nothing and the box is empty, so the
        // spatial look-up follows the collections.
        smx.Bars.Clear();
        smx.Nodes.Clear();
        Assert.Empty(smx.GetElementsIntersectBox<Bar>(Box(-1, -1, -1, 11, 70, 1)));
        Assert.Empty(smx.GetElementsInBox<Node>(Box(-1, -1, -1, 11, 70, 1)));
        Assert.True(smx.GetBoundingBox().IsEmpty);
    }

    [Fact]
    public void OctanTreeFindsElementsAfterTheRootIsExtended()
    {
        // Leaves narrower than 2 can no longer divide.
        var tree = new OctanTree { MinimumWidth = 1.0 };
        var early = new OctanElement(Box(0.1, 0.1, 0.1, 0.2, 0.2, 0.2), "early");
        tree.AddElement(early);
        var elements = new[]
        {
            early,
            new OctanElement(Box(30, 30, 30, 30, 30, 30), "far"),
            new OctanElement(Box(-40, 5, 5, -39, 6, 6), "farther"),
            new OctanElement(Box(-1, -1, -1, 1, 1, 1), "across the border"),
            new OctanElement(Box(7, -100, 2, 7, -100, 2), "farthest"),
        };
        foreach (var element in elements.Skip(1))
            tree.AddElement(element);
        // Elements up to 100 away from the first one need a root at least 128 wide.
        Assert.True(tree.Root.Box.GetDX() >= 128);

        string[] Inside(Box3D box) => tree.GetElementsInside(box).Select(e => (string)e.Element).OrderBy(s => s).ToArray();
        string[] Meeting(Box3D box) => tree.GetElementsIntersect(box).Select(e => (string)e.Element).OrderBy(s => s).ToArray();

        // The element spanning −1 to 1 crosses the centre planes at 0 but lies inside −2 to 2 as a
        // whole.
        Assert.Equal(new[] { "across the border", "early" }, Inside(Box(-2, -2, -2, 2, 2, 2)));
        // That same element starts at −1, below the query's 0, so it is not inside, though the
        // next line shows it meets the box.
        Assert.Equal(new[] { "early" }, Inside(Box(0, 0, 0, 2, 2, 2)));
        Assert.Equal(new[] { "across the border", "early" }, Meeting(Box(0, 0, 0, 2, 2, 2)));
        // A tiny box near −0.45 meets only the element spanning −1 to 1.
        Assert.Equal(new[] { "across the border" }, Meeting(Box(-0.5, -0.5, -0.5, -0.4, -0.4, -0.4)));
        Assert.Equal(new[] { "far", "farthest" }, Inside(Box(5, -200, 0, 31, 31, 31)));
        // The query reaches x −30 from −39.5, so it meets the element spanning −40 to −39 at y and
        // z 5.5.
        Assert.Equal(new[] { "farther" }, Meeting(Box(-39.5, 5.5, 5.5, -30, 5.5, 5.5)));
        Assert.Equal(elements.Select(e => (string)e.Element).OrderBy(s => s), Inside(Box(-1000, -1000, -1000, 1000, 1000, 1000)));

        // elements[3] is the one spanning −1 to 1; after its removal only early remains near the
        // origin.
        tree.RemoveElement(elements[3]);
        Assert.Equal(new[] { "early" }, Meeting(Box(-2, -2, -2, 2, 2, 2)));
        tree.RemoveElement(early);
        Assert.Empty(Meeting(Box(-2, -2, -2, 2, 2, 2)));
    }
}
