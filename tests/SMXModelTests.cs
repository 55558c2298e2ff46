/*
 * Tests of SMXModel editing and queries. They cover id numbering, where bars and panels share a
 * counter and load cases and combinations share another. They cover in-place updates, reuse of
 * equal levels and support types, duplicate rigid links, and removal from tables and their by-id
 * look-ups. They also cover combination ordering, rigid-link grouping, cloning, copying of
 * external data, attribute maps and tessellated node lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Media3D;
using System.Xml;
using Autodesk.SMX.Core;
using Autodesk.SMX.Core.Schema;
using Xunit;
using Dof = Autodesk.SMX.Core.Schema.BoundaryConditionsDegreesOfFreedom;

public class SMXModelTests
{
    static Point3D P(double x, double y, double z) => new Point3D(x, y, z);

    static SMXModel NewModel() => new Model(new SMXModel()).Data;

    static Contour Contour(params int[] nodes) => new Contour { Nodes = new ObservableCollection<int>(nodes) };

    [Fact]
    public void BarsAndPanelsAreUpdatedInPlaceAndPanelsAddedInThreeWays()
    {
        var smx = NewModel();
        // Creates node 1 at (0,0,0), node 2 at (1,0,0) and bar 1.
        var bar = smx.AddBar(P(0, 0, 0), P(1, 0, 0));

        // The same instance and id are kept. The start reuses node 1, and the new end at (2,0,0)
        // becomes node 3.
        Assert.Same(bar, smx.UpdateBar(bar.Id, P(0, 0, 0), P(2, 0, 0)));
        Assert.Equal(new[] { 1, 1, 3 }, new[] { bar.Id, bar.StartNode, bar.EndNode });
        Assert.Same(bar, smx.BarsById[1]);
        // The bar now reaches x 2, so the box at 1.5 to 1.6 meets it, which shows the spatial
        // look-up was refreshed.
        Assert.Equal(new[] { bar }, smx.GetElementsIntersectBox<Bar>(new Box3D(P(1.5, -1, -1), P(1.6, 1, 1))));
        // An unknown id 7 creates a bar with that id. Its second end at (0,1,0) becomes node 4.
        Assert.Equal(7, smx.UpdateBar(7, P(0, 0, 0), P(0, 1, 0)).Id);

        // Bars and panels share one counter, so after bar 7 the panel gets 8.
        var byIds = smx.AddPanel(new[] { 1, 2, 3 });
        Assert.Equal(8, byIds.Id);
        Assert.Equal(new[] { 1, 2, 3 }, byIds.Faces.Single().Nodes);
        // The hole contour is kept apart from the face; this panel gets id 9.
        var withHole = smx.AddPanel(new[] { Contour(1, 3, 4) }, new[] { Contour(2, 3, 4) });
        Assert.Equal(new[] { 2, 3, 4 }, withHole.Holes.Single().Nodes);
        // (0,0,0) is node 1, (2,0,Eps/2) falls within Eps of node 3, and (2,2,0) becomes node 5,
        // so only one node is added. This panel gets id 10.
        var fromPoints = smx.AddPanel(new Contour3D(new[] { P(0, 0, 0), P(2, 0, Geometry.Eps / 2), P(2, 2, 0) }));
        Assert.Equal(new[] { 1, 3, 5 }, fromPoints.Faces.Single().Nodes);
        Assert.Equal(5, smx.Nodes.Count);

        // Faces and holes are replaced on the same object, and the id stays 8.
        Assert.Same(byIds, smx.UpdatePanel(byIds.Id, new[] { Contour(1, 3, 5) }, new[] { Contour(2, 4, 5) }));
        Assert.Equal(new[] { 8, 1, 3, 5, 2, 4, 5 }, new[] { byIds.Id }.Concat(byIds.Faces.Single().Nodes).Concat(byIds.Holes.Single().Nodes));
        // As with bars, an unknown panel id 12 creates a panel with that id.
        Assert.Equal(12, smx.UpdatePanel(12, new[] { Contour(1, 2, 3) }, new Contour[0]).Id);
        Assert.Equal(new[] { 1, 7 }, smx.Bars.Select(b => b.Id).OrderBy(i => i));
        // The counter skipped 11 only because 12 was given explicitly.
        Assert.Equal(new[] { 8, 9, 10, 12 }, smx.Panels.Select(p => p.Id).OrderBy(i => i));
    }

    [Fact]
    public void EachTableKeepsItsOwnIdsButBarsAndPanelsShareOne()
    {
        // Adds in the order bar, panel, bar, so the shared counter gives 1, 2 and 3.
        var smx = NewModel();
        smx.Bars.Add(new Bar());
        smx.Panels.Add(new Panel());
        smx.Bars.Add(new Bar());
        smx.Nodes.Add(new Node());
        smx.Levels.Add(new Level());
        smx.Sections.Add(new Section());
        smx.LoadCases.Add(new LoadCase());
        smx.LoadCombinations.Add(new LoadCombination());

        Assert.Equal(new[] { 1, 3 }, smx.Bars.Select(b => b.Id));
        // Nodes, levels and sections each start at 1. The load combination gets 2 after load case
        // 1, so those two tables share numbering.
        Assert.Equal(new[] { 2, 1, 1, 1, 1, 2 }, new[] { smx.Panels[0].Id, smx.Nodes[0].Id, smx.Levels[0].Id, smx.Sections[0].Id, smx.LoadCases[0].Id, smx.LoadCombinations[0].Id });
    }

    [Fact]
    public void RigidLinksAreNotDuplicatedEitherWayRound()
    {
        var smx = NewModel();
        // Adds nodes 1 and 2 and a link between them.
        var link = smx.AddRigidLink(P(0, 0, 0), P(0, 0, 1), true);

        Assert.NotNull(link);
        // With the duplicate check on, the reversed link is refused and null is returned.
        Assert.Null(smx.AddRigidLink(P(0, 0, 1), P(0, 0, 0), true));
        Assert.Null(smx.AddRigidLink(new RigidLink { StartNode = link.EndNode, EndNode = link.StartNode }, true));
        // The look-up ignores direction.
        Assert.Same(link, smx.GetExistingRigidLink(link.EndNode, link.StartNode));
        // With the check off, the reversed link is added as id 2.
        Assert.NotNull(smx.AddRigidLink(P(0, 0, 1), P(0, 0, 0), false));
        Assert.Equal(new[] { 1, 2 }, smx.RigidLinks.Select(r => r.Id));
        // No link joins node 1 and 9, so the look-up gives null.
        Assert.Null(smx.GetExistingRigidLink(link.StartNode, 9));
    }

    [Fact]
    public void LevelsAndSupportTypesAreReusedWhenEqual()
    {
        var smx = NewModel();
        var level = smx.EnsureLevel(3.0);
        // Half of Eps above 3.0 is the same level, while 3.1 makes a new one.
        Assert.Same(level, smx.EnsureLevel(3.0 + Geometry.Eps / 2));
        Assert.NotSame(level, smx.EnsureLevel(3.1));

        var spring = smx.EnsurePointSupportType(Dof.Spring, Dof.Fixed, Dof.Fixed, Dof.Fixed, Dof.Fixed, Dof.Spring, 1000, 5, 0, 0, 0, 20);
        // The first modulus differs by a relative 1e-9, which is within tolerance. The value 5
        // changed to 77 belongs to a Fixed degree and is ignored, so the same type is returned.
        Assert.Same(spring, smx.EnsurePointSupportType(Dof.Spring, Dof.Fixed, Dof.Fixed, Dof.Fixed, Dof.Fixed, Dof.Spring, 1000 * (1 + 1e-9), 77, 0, 0, 0, 20));
        // The last degree is a Spring, so 20 changed to 21 makes a new type.
        Assert.NotSame(spring, smx.EnsurePointSupportType(Dof.Spring, Dof.Fixed, Dof.Fixed, Dof.Fixed, Dof.Fixed, Dof.Spring, 1000, 5, 0, 0, 0, 21));
        // Changing the first degree from Spring to Fixed makes a new type.
        Assert.NotSame(spring, smx.EnsurePointSupportType(Dof.Fixed, Dof.Fixed, Dof.Fixed, Dof.Fixed, Dof.Fixed, Dof.Spring, 1000, 5, 0, 0, 0, 20));
        Assert.Equal(new[] { 1, 2, 3 }, smx.PointSupportTypes.Select(t => t.Id));

        var line = smx.EnsureLineSupportType(Dof.Fixed, Dof.Fixed, Dof.Spring, Dof.Spring, 1, 2, 300, 40);
        // The changed values 1 and 2 belong to Fixed degrees, so they are ignored.
        Assert.Same(line, smx.EnsureLineSupportType(Dof.Fixed, Dof.Fixed, Dof.Spring, Dof.Spring, 9, 9, 300, 40));
        Assert.NotSame(line, smx.EnsureLineSupportType(Dof.Fixed, Dof.Fixed, Dof.Spring, Dof.Spring, 1, 2, 300, 41));

        var area = smx.EnsureAreaSupportType(Dof.Spring, Dof.Fixed, Dof.Fixed, 50, 1, 1);
        // The last two values belong to Fixed degrees and are ignored; the spring value 50 changed
        // to 60 gives a second type, hence a count of 2.
        Assert.Same(area, smx.EnsureAreaSupportType(Dof.Spring, Dof.Fixed, Dof.Fixed, 50, 2, 2));
        Assert.NotSame(area, smx.EnsureAreaSupportType(Dof.Spring, Dof.Fixed, Dof.Fixed, 60, 1, 1));
        Assert.Equal(2, smx.AreaSupportTypes.Count);
    }

    [Fact]
    public void SupportsAreAddedAndFoundByNode()
    {
        var smx = NewModel();
        var node = smx.EnsureNode(P(0, 0, 0));
        var other = smx.EnsureNode(P(1, 0, 0));
        var type = smx.EnsurePointSupportType(Dof.Fixed, Dof.Fixed, Dof.Fixed, Dof.Fixed, Dof.Fixed, Dof.Fixed, 0, 0, 0, 0, 0, 0);

        // The first point support gets id 1 and the BoundaryCondition origin.
        var point = smx.AddPointSupport(type.Id, node.Id);
        Assert.Equal(new object[] { 1, node.Id, type.Id, BoundaryConditionOrigin.BoundaryCondition }, new object[] { point.Id, point.Node, point.PointSupportTypeId, point.Origin });
        Assert.Same(point, smx.GetPointSupportOfNode(node));
        // A node without a support gives null.
        Assert.Null(smx.GetPointSupportOfNode(other));

        // Type 4 need not exist; the support keeps the given node ids in order.
        var line = smx.AddLineSupport(4, new[] { node.Id, other.Id });
        Assert.Equal(new[] { 1, 4, 1, 2 }, new[] { line.Id, line.LineSupportTypeId }.Concat(line.Nodes));
        // The contour names node 3, which this model lacks, and the support is still added with id
        // 1.
        var area = smx.AddAreaSupport(5, Contour(1, 2, 3));
        Assert.Equal(new[] { 1, 5, 1, 2, 3 }, new[] { area.Id, area.AreaSupportTypeId }.Concat(area.Contour.Nodes));
        Assert.Same(area, smx.AreaSupportsById[1]);
    }

    /// <summary>
    /// Adds two fresh elements and removes the second by id, reading the id after Add so it is the
    /// assigned one. It then checks that both the collection and the by-id dictionary keep only the
    /// first.
    /// </summary>
    static void AssertRemoves<T>(ObservableCollection<T> collection, Func<SMXModel, Dictionary<int, T>> byId, SMXModel smx, Action<IEnumerable<int>> remove) where T : Element, new()
    {
        var kept = new T();
        var removed = new T();
        collection.Add(kept);
        collection.Add(removed);

        remove(new[] { removed.Id });

        Assert.Equal(new[] { kept }, collection);
        Assert.Equal(new[] { kept.Id }, byId(smx).Keys);
    }

    [Fact]
    public void EachRemoveMethodTakesElementsOutOfTheTableAndItsLookUp()
    {
        var smx = NewModel();
        AssertRemoves(smx.Nodes, m => m.NodesById, smx, smx.RemoveNodes);
        AssertRemoves(smx.Bars, m => m.BarsById, smx, smx.RemoveBars);
        AssertRemoves(smx.Panels, m => m.PanelsById, smx, smx.RemovePanels);
        AssertRemoves(smx.Sections, m => m.SectionsById, smx, smx.RemoveSections);
        AssertRemoves(smx.Materials, m => m.MaterialsById, smx, smx.RemoveMaterials);
        AssertRemoves(smx.PanelSections, m => m.PanelSectionsById, smx, smx.RemovePanelSections);
        AssertRemoves(smx.Levels, m => m.LevelsById, smx, smx.RemoveLevels);
        AssertRemoves(smx.Loads, m => m.LoadsById, smx, smx.RemoveLoads);
        AssertRemoves(smx.PointSupports, m => m.PointSupportsById, smx, smx.RemovePointSupports);
        AssertRemoves(smx.LineSupports, m => m.LineSupportsById, smx, smx.RemoveLineSupports);
        AssertRemoves(smx.AreaSupports, m => m.AreaSupportsById, smx, smx.RemoveAreaSupports);
        AssertRemoves(smx.RigidLinks, m => m.RigidLinksById, smx, smx.RemoveRigidLinks);
        AssertRemoves(smx.PointSupportTypes, m => m.PointSupportTypesById, smx, smx.RemovePointSupportTypes);
        AssertRemoves(smx.LineSupportTypes, m => m.LineSupportTypesById, smx, smx.RemoveLineSupportTypes);
        AssertRemoves(smx.AreaSupportTypes, m => m.AreaSupportTypesById, smx, smx.RemoveAreaSupportTypes);

        var bar = smx.AddBar(P(0, 0, 0), P(1, 0, 0));
        smx.RemoveBars(new[] { bar.Id });
        // After RemoveBars, the bar is no longer found by the spatial query either.
        Assert.Empty(smx.GetElementsIntersectBox<Bar>(new Box3D(P(-1, -1, -1), P(2, 1, 1))));
    }

    /// <summary>
    /// Each part becomes a component with coefficient 1 whose LoadCaseId names a load case or
    /// another combination.
    /// </summary>
    static LoadCombination Combination(params int[] parts)
    {
        var combination = new LoadCombination();
        foreach (var part in parts)
            combination.Components.Add(new LoadCombinationComponent { LoadCaseId = part, Coefficient = 1 });
        return combination;
    }

    [Fact]
    public void CombinationsComeAfterTheCombinationsTheyAreMadeOf()
    {
        var smx = NewModel();
        smx.LoadCases.Add(new LoadCase());                   // 1
        // Combination 2 uses combination 3 and load case 1.
        smx.LoadCombinations.Add(Combination(3, 1));         // 2
        // Combination 3 uses combination 4.
        smx.LoadCombinations.Add(Combination(4));            // 3
        // Combination 4 uses only load case 1.
        smx.LoadCombinations.Add(Combination(1));            // 4

        // 4 has no combination parts, 3 needs 4, and 2 needs 3, so the order is 4, 3, 2.
        Assert.Equal(new[] { 4, 3, 2 }, smx.GetLoadCombinationsInTopologicalOrder().Select(c => c.Id));

        // Pointing 4 at 2 closes the cycle 2 → 3 → 4 → 2, and the whole result becomes empty
        // rather than partial.
        smx.LoadCombinationsById[4].Components.Add(new LoadCombinationComponent { LoadCaseId = 2 });
        Assert.Empty(smx.GetLoadCombinationsInTopologicalOrder());
    }

    [Fact]
    public void ChainsOfRigidLinksMergeIntoOneSet()
    {
        // Ignoring direction, links 1-2, 3-2 and 4-3 join nodes 1 to 4, and links 5-6 and 7-5 join
        // nodes 5 to 7.
        var links = new[] { (1, 2), (5, 6), (3, 2), (7, 5), (4, 3) }.Select(l => new RigidLink { StartNode = l.Item1, EndNode = l.Item2 });

        // Sorting the nodes and the sets makes the check independent of the order the method
        // returns them in.
        var components = RigidLink.FindRigidLinkedComponents(links).Select(s => s.OrderBy(n => n).ToArray()).OrderBy(s => s[0]).ToList();

        Assert.Equal(new[] { new[] { 1, 2, 3, 4 }, new[] { 5, 6, 7 } }, components);
    }

    [Fact]
    public void ACloneIsDeepAndExternalDataIsCopiedByName()
    {
        var panel = new Panel { Id = 4, Name = "slab", Faces = { Contour(1, 2, 3) } }.With("BaseAppId", "9");
        panel.Faces[0].Curves.Add(new CurveArc { StartNode = 1, EndNode = 2, Arc3rdNode = 7, Tessellation = { 1, 7, 2 } });
        // Changes to the clone's face nodes, curve tessellation and attribute value must leave the
        // original untouched. The clone must keep the id, the name and the CurveArc subtype with
        // its third node.
        var clone = (Panel)panel.Clone();
        clone.Faces[0].Nodes.Add(8);
        clone.Faces[0].Curves[0].Tessellation.Add(9);
        clone.AnyAttr[0].Value = "10";
        Assert.Equal(new[] { 1, 2, 3 }, panel.Faces[0].Nodes);
        Assert.Equal(new[] { 1, 7, 2 }, panel.Faces[0].Curves[0].Tessellation);
        Assert.Equal(new object[] { 4, "slab", 7, "9" }, new object[] { clone.Id, clone.Name, ((CurveArc)clone.Faces[0].Curves[0]).Arc3rdNode, panel.GetSmxAttribute("BaseAppId") });

        var combination = Combination(1, 2);
        var combinationClone = (LoadCombination)combination.Clone();
        // The components list and each component are copied, so edits to the clone do not reach
        // the original.
        combinationClone.Components[0].Coefficient = 5;
        combinationClone.Components.RemoveAt(1);
        Assert.Equal(new[] { 1.0, 1.0 }, combination.Components.Select(c => c.Coefficient));

        var document = new XmlDocument();
        var source = new Node().With("BaseAppId", "1").With("OtherAppId", "F1");
        source.ExternalParams.Any.Add(document.CreateElement("Mass"));
        var target = new Node().With("BaseAppId", "old").With("Kept", "yes");
        target.ExternalParams.Any.Add(document.CreateElement("Mass"));
        target.ExternalParams.Any.Add(document.CreateElement("Color"));
        // Without clearing, the target attribute Kept stays first, BaseAppId takes the source
        // value, and OtherAppId is appended. For elements, Color stays and Mass is replaced by a
        // copy placed after it.
        target.CopyExternalDataFrom(source, false);
        Assert.Equal(new[] { "Kept=yes", "BaseAppId=1", "OtherAppId=F1" }, target.AnyAttr.Select(a => a.Name + "=" + a.Value));
        Assert.Equal(new[] { "Color", "Mass" }, target.ExternalParams.Any.Select(e => e.Name));
        Assert.NotSame(source.ExternalParams.Any[0], target.ExternalParams.Any[1]);

        // With clearing, the target keeps only what the source has: one attribute and no elements.
        target.CopyExternalDataFrom(new Node().With("OtherAppId", "F2"), true);
        Assert.Equal(new[] { "OtherAppId=F2" }, target.AnyAttr.Select(a => a.Name + "=" + a.Value));
        Assert.Empty(target.ExternalParams.Any);
    }

    [Fact]
    public void AttributeMapsGatherListAttributesOfBarsPanelsAndNodes()
    {
        var smx = NewModel();
        // Bar 1 lists two hosts and group 7.
        smx.Bars.Add(new Bar().With("Host", "10 11").With("Group", "7"));  // 1
        // Panel 2 separates its hosts with a comma.
        smx.Panels.Add(new Panel().With("Host", "12,13"));                 // 2
        smx.Bars.Add(new Bar());                                           // 3
        // The node has its own id 1, separate from bar 1.
        smx.Nodes.Add(new Node().With("Host", "14").With("Group", "8 9")); // node 1

        // Keys are the ids of bars and panels that have Host; bar 3 has no Host and is left out.
        // The node is not among the given types.
        var byId = smx.GetMapSmxId2Attribute("Host", new[] { typeof(Bar), typeof(Panel) });
        Assert.Equal(new[] { 1, 2 }, byId.Keys.OrderBy(k => k));
        Assert.Equal(new[] { 10, 11 }, byId[1].OrderBy(v => v));
        Assert.Equal(new[] { 12, 13 }, byId[2].OrderBy(v => v));

        // Each Group value maps to the Host values of the same element. Group 7 gives hosts 10 and
        // 11, and the node's groups 8 and 9 each give host 14; the panel has no Group.
        var map = smx.GetAttributesMap("Group", "Host", new[] { typeof(Bar), typeof(Panel), typeof(Node) });
        Assert.Equal(new[] { 7, 8, 9 }, map.Keys.OrderBy(k => k));
        Assert.Equal(new[] { 10, 11 }, map[7].OrderBy(v => v));
        Assert.Equal(new[] { 14 }, map[9]);
    }

    [Fact]
    public void ContoursAndBarsFollowTheirTessellation()
    {
        var face = Contour(1, 2, 3, 4);
        face.Curves.Add(new Curve { StartNode = 2, EndNode = 3, Tessellation = { 2, 10, 11, 3 } });
        face.Curves.Add(new Curve { StartNode = 4, EndNode = 1 });
        var panel = new Panel { Faces = { face, Contour(5, 6, 7) }, Holes = { Contour(8, 9, 10) } };

        // The curve from 2 to 3 inserts its inner points 10 and 11. The curve from 4 to 1 has no
        // tessellation and adds nothing.
        Assert.Equal(new[] { 1, 2, 10, 11, 3, 4 }, face.GetNodesWithTessellation());
        // Faces are joined in order, and the hole's nodes 8, 9 and 10 are left out.
        Assert.Equal(new[] { 1, 2, 10, 11, 3, 4, 5, 6, 7 }, panel.GetAllFacesNodesWithTessallation());

        // Same start and end with no tessellation is both straight and degenerated.
        var bar = new Bar { StartNode = 1, EndNode = 1 };
        Assert.True(bar.IsStraight);
        Assert.True(bar.IsDegenerated);
        // A tessellation through nodes 5 and 6 makes the bar neither straight nor degenerated, and
        // its node list becomes the tessellation.
        bar.Tessellation = new ObservableCollection<int> { 1, 5, 6, 1 };
        Assert.False(bar.IsStraight);
        Assert.False(bar.IsDegenerated);
        Assert.Equal(new[] { 1, 5, 6, 1 }, bar.GetAllNodesWithTessallation());
        // Clearing the tessellation makes the bar straight again.
        bar.Tessellation = null;
        Assert.True(bar.IsStraight);
    }
}
