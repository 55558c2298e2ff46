/*
 * File round-trip tests. Each test instance gets a fresh temporary folder, deleted with its
 * contents on Dispose. The tests save and reload a latest-version model, convert a 0.1 file on
 * load, save down to 0.1 and read it back, and expect a file in another XML namespace to be
 * refused.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Autodesk.SMX.Core;
using Autodesk.SMX.Core.Schema;
using Xunit;

public class ModelFileTests : IDisposable
{
    /// <summary>
    /// The "N" GUID format gives 32 hex digits without hyphens, so instances running side by side
    /// never share a folder.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "smx-tests-" + Guid.NewGuid().ToString("N"));

    public ModelFileTests() => Directory.CreateDirectory(folder);

    /// <summary>
    /// Recursive delete, so files written by the test go too.
    /// </summary>
    public void Dispose() => Directory.Delete(folder, true);

    string PathOf(string name) => Path.Combine(folder, name);

    [Fact]
    public void A02ModelSurvivesSaveAndLoad()
    {
        var model = new Model(new SMXModel());
        var smx = model.Data;
        // The model-level id attribute holds a list of two ids separated by a space.
        smx.AnyAttr.Add(TestData.Attribute("BaseAppId", "7 8"));
        smx.ForeignIdName = "OtherAppId";
        // AddBar creates nodes 1 and 2 at its end points.
        var bar = smx.AddBar(new System.Windows.Media.Media3D.Point3D(0, 0, 0), new System.Windows.Media.Media3D.Point3D(5, 0, 0)).With("BaseAppId", "7");
        // Nodes 1 and 2 already exist, and EnsureNode adds node 3 at (5,5,0), giving the panel a
        // triangle.
        var panel = smx.AddPanel(new[] { 1, 2, smx.EnsureNode(new System.Windows.Media.Media3D.Point3D(5, 5, 0)).Id }).With("OtherAppId", "p1");
        panel.ExternalParams.Any.Add(new XmlDocument().CreateElement("Thickness"));
        // Only UX is a spring, with modulus 1500; the other five degrees are fixed with zero
        // values.
        var supportType = smx.EnsurePointSupportType(BoundaryConditionsDegreesOfFreedom.Spring, BoundaryConditionsDegreesOfFreedom.Fixed, BoundaryConditionsDegreesOfFreedom.Fixed,
            BoundaryConditionsDegreesOfFreedom.Fixed, BoundaryConditionsDegreesOfFreedom.Fixed, BoundaryConditionsDegreesOfFreedom.Fixed, 1500, 0, 0, 0, 0, 0);
        smx.AddPointSupport(supportType.Id, 1);
        var loadCase = new LoadCase { Name = "dead" };
        smx.LoadCases.Add(loadCase);
        // The point load refers to node 3 by id.
        smx.Loads.Add(new PointLoad { LoadCaseId = loadCase.Id, Node = 3, Fz = -10 });
        smx.Loads.Add(new AreaLoad { LoadCaseId = loadCase.Id, Contour = new Contour { Nodes = { 1, 2, 3 } }, Fz1 = -2 });
        var combination = new LoadCombination { Name = "ULS1" };
        combination.Components.Add(new LoadCombinationComponent { LoadCaseId = loadCase.Id, Coefficient = 1.35 });
        smx.LoadCombinations.Add(combination);

        model.Save(PathOf("model.smx"), SMXVersion.LatestVersion);
        var loaded = Model.Load(PathOf("model.smx")).Data;

        // Saving at the latest version writes version 0.2.
        Assert.Equal(new SMXVersion(0, 2), SMXVersion.GetSmxVersion(PathOf("model.smx")));
        Assert.Equal("OtherAppId", loaded.ForeignIdName);
        Assert.Equal("7 8", loaded.AnyAttr.Single(a => a.Name == "BaseAppId").Value);
        // Two nodes from the bar plus the one added for the panel make three.
        Assert.Equal(3, loaded.NodesById.Count);
        Assert.Equal(5, loaded.NodesById[2].X);
        Assert.Equal(new[] { 1, 2 }, new[] { loaded.BarsById[bar.Id].StartNode, loaded.BarsById[bar.Id].EndNode });
        Assert.Equal("7", loaded.BarsById[bar.Id].GetSmxAttribute("BaseAppId"));
        var loadedPanel = loaded.PanelsById[panel.Id];
        Assert.Equal(new[] { 1, 2, 3 }, loadedPanel.Faces.Single().Nodes);
        Assert.Equal("p1", loadedPanel.GetSmxAttribute("OtherAppId"));
        Assert.Equal("Thickness", loadedPanel.ExternalParams.Any.Single().Name);
        Assert.Equal(BoundaryConditionsDegreesOfFreedom.Spring, loaded.PointSupportTypesById[supportType.Id].UX);
        Assert.Equal(1500, loaded.PointSupportTypesById[supportType.Id].UXSpring);
        Assert.Equal(1, loaded.PointSupports.Single().Node);
        var pointLoad = Assert.IsType<PointLoad>(loaded.Loads[0]);
        // Node is an int, so it is compared as 3.0 inside a double array.
        Assert.Equal(new[] { 3.0, -10 }, new[] { pointLoad.Node, pointLoad.Fz });
        var areaLoad = Assert.IsType<AreaLoad>(loaded.LoadsById[smx.Loads[1].Id]);
        Assert.Equal(new[] { 1, 2, 3 }, areaLoad.Contour.Nodes);
        Assert.Equal(-2, areaLoad.Fz1);
        Assert.Equal("dead", loaded.LoadCasesById[loadCase.Id].Name);
        var loadedComponent = loaded.LoadCombinationsById[combination.Id].Components.Single();
        Assert.Equal(new[] { loadCase.Id, 1.35 }, new[] { loadedComponent.LoadCaseId, loadedComponent.Coefficient });
        // The whole-model box contains the bar, so the loaded model's spatial look-up must find
        // it.
        Assert.Equal(new[] { bar }.Select(b => b.Id), loaded.GetElementsInBox<Bar>(smx.GetBoundingBox()).Select(b => b.Id));
    }

    [Fact]
    public void A01FileIsConvertedOnLoad()
    {
        // A 0.1 file with its tables out of order and two panels sharing id 4.
        File.WriteAllText(PathOf("old.smx"),
            "<SMX xmlns=\"http://autodesk.smx.0.1.com\">" +
            "<panels><panel id=\"4\" name=\"slab\"/><panel id=\"4\" name=\"wall\"/></panels>" +
            "<bars><bar id=\"1\" startNode=\"1\" endNode=\"2\" sectionId=\"3\"/></bars>" +
            "<nodes><node id=\"1\" x=\"0\" y=\"0\" z=\"0\"/><node id=\"2\" x=\"1.5\" y=\"2\" z=\"3\"/></nodes>" +
            "<sections><section id=\"3\" name=\"IPE200\"/></sections>" +
            "</SMX>");

        var smx = Model.Load(PathOf("old.smx")).Data;

        Assert.Equal(new[] { 1, 2 }, smx.Nodes.Select(n => n.Id));
        Assert.Equal(new[] { 1.5, 2, 3 }, new[] { smx.NodesById[2].X, smx.NodesById[2].Y, smx.NodesById[2].Z });
        var bar = smx.BarsById[1];
        Assert.Equal(new[] { 1, 2, 3 }, new[] { bar.StartNode, bar.EndNode, bar.SectionId });
        Assert.Equal("IPE200", smx.SectionsById[3].Name);
        Assert.Equal(new[] { "slab", "wall" }, smx.Panels.Select(p => p.Name));
        // The test expects the second panel with duplicate id 4 to be given 5, with file order
        // kept.
        Assert.Equal(new[] { 4, 5 }, smx.Panels.Select(p => p.Id));
    }

    [Fact]
    public void AModelSavedAs01IsReadBack()
    {
        var model = new Model(new SMXModel());
        // A vertical bar from z 0 to 3 creates nodes 1 and 2; the panel adds node 3 at (1,0,3).
        model.Data.AddBar(new System.Windows.Media.Media3D.Point3D(0, 0, 0), new System.Windows.Media.Media3D.Point3D(0, 0, 3));
        model.Data.AddPanel(new[] { 1, 2, model.Data.EnsureNode(new System.Windows.Media.Media3D.Point3D(1, 0, 3)).Id });

        model.Save(PathOf("old.smx"), new SMXVersion(0, 1));

        Assert.Equal(new SMXVersion(0, 1), SMXVersion.GetSmxVersion(PathOf("old.smx")));
        var smx = Model.Load(PathOf("old.smx")).Data;
        // The z coordinates 0, 3 and 3 show the three nodes survived the trip through 0.1.
        Assert.Equal(new[] { 0.0, 3, 3 }, smx.Nodes.Select(n => n.Z));
        Assert.Equal(new[] { 1, 2 }, new[] { smx.Bars.Single().StartNode, smx.Bars.Single().EndNode });
        // A version beyond the latest cannot be reached by conversion.
        Assert.Throws<InvalidOperationException>(() => model.Save(PathOf("future.smx"), new SMXVersion(9, 9)));
    }

    [Fact]
    public void AFileOfAnotherNamespaceIsRefused()
    {
        // The root is in an unknown namespace, which the test expects Load to reject with
        // InvalidDataException.
        File.WriteAllText(PathOf("foreign.smx"), "<SMXModel xmlns=\"http://example.com/other\"/>");

        Assert.Throws<InvalidDataException>(() => Model.Load(PathOf("foreign.smx")));
    }
}
