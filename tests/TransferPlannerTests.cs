/*
 * Tests TransferPlanner, which compares a base model with an incoming one and produces a
 * TransferPlan of insert, update and delete actions. Entities are matched either by the base
 * application's native id attribute or by the foreign id attribute the incoming model names. Each
 * action is reduced to one line of kind, table, grouping and SMX ids, and the sorted lines are
 * checked together with the plan's descriptions, entity lookups and reshaping operations.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.SMX.Core;
using Autodesk.SMX.Core.Schema;
using Xunit;

public class TransferPlannerTests
{
    /// <summary>
    /// The incoming model names the second attribute through ForeignIdName.
    /// </summary>
    const string Native = "BaseAppId";
    const string Foreign = "OtherAppId";

    static Model BaseModel()
    {
        var model = new Model(new SMXModel());
        var nodes = model.Data.Nodes;
        nodes.Add(new Node { X = 1 }.With(Native, "1"));   // 1: updated through its native id
        nodes.Add(new Node { X = 2 }.With(Foreign, "F2")); // 2: updated through its foreign id
        nodes.Add(new Node { X = 3 }.With(Foreign, "F4")); // 3: deleted, the incoming model no longer holds F4
        nodes.Add(new Node { X = 4 }.With(Native, "5"));   // 4: deleted, listed by the incoming model but not held
        nodes.Add(new Node { X = 5 }.With(Native, "6"));   // 5: left alone, not listed
        return model;
    }

    static Model IncomingModel(bool selection = false, int newNodes = 0)
    {
        var smx = new SMXModel { ForeignIdName = Foreign, Selection = selection };
        // This root list of native ids "1 5" is the listing the base node comments refer to.
        smx.AnyAttr.Add(TestData.Attribute(Native, "1 5"));
        var model = new Model(smx);
        // This node carries both ids; the expected plan groups its update by NativeId.
        smx.Nodes.Add(new Node().With(Native, "1").With(Foreign, "F1"));
        smx.Nodes.Add(new Node().With(Foreign, "F2"));
        // F3 matches no base node, so it becomes an insert grouped by ForeignId.
        smx.Nodes.Add(new Node().With(Foreign, "F3"));
        // Native id -1 matches no base node, so this becomes an insert grouped by NativeId.
        smx.Nodes.Add(new Node().With(Native, "-1"));
        // Extra foreign-only nodes, all new to the base, raise the number of inserts.
        for (int i = 0; i < newNodes; i++)
            smx.Nodes.Add(new Node().With(Foreign, "N" + i));
        return model;
    }

    static TransferPlan Plan(Model baseModel, Model incomingModel)
        => new TransferPlanner(baseModel, incomingModel, null, Native, new DummyObserver()).CreatePlan();

    /// <summary>
    /// Sorted so action order does not matter; e.g. base node 1 updated from incoming node 1 by
    /// native id reads "update Nodes NativeId 1 &lt;- 1".
    /// </summary>
    static string[] Describe(TransferPlan plan) => plan.Actions
        .Select(a => $"{a.Kind} {a.AffectedTable} {a.GroupBy} {Ids(a.BaseSmxIds)} <- {Ids(a.IncomingSmxIds)}")
        .OrderBy(s => s).ToArray();

    /// <summary>
    /// A missing id list prints as "-", as on the incoming side of a delete.
    /// </summary>
    static string Ids(List<int> ids) => ids == null ? "-" : string.Join(",", ids);

    [Fact]
    public void ThePlanUpdatesInsertsAndDeletesByNativeAndForeignIds()
    {
        Assert.Equal(new[]
        {
            "delete Nodes ForeignId 3 <- -",
            "delete Nodes NativeId 4 <- -",
            "insert Nodes ForeignId - <- 3",
            "insert Nodes NativeId - <- 4",
            "update Nodes ForeignId 2 <- 2",
            "update Nodes NativeId 1 <- 1",
        }, Describe(Plan(BaseModel(), IncomingModel())));
    }

    [Fact]
    public void ASelectionDeletesNothingAndAnEmptyBaseTakesEverything()
    {
        // With Selection set on the incoming model, the plan holds no delete.
        Assert.DoesNotContain(Describe(Plan(BaseModel(), IncomingModel(selection: true))), a => a.StartsWith("delete"));
        // Against an empty base nothing matches, so all four incoming nodes become inserts, still
        // grouped by the id they carry.
        Assert.Equal(new[]
        {
            "insert Nodes ForeignId - <- 2",
            "insert Nodes ForeignId - <- 3",
            "insert Nodes NativeId - <- 1",
            "insert Nodes NativeId - <- 4",
        }, Describe(Plan(new Model(new SMXModel()), IncomingModel())));
    }

    [Fact]
    public void ThePlanDescribesItsActionsAndReachesTheirEntities()
    {
        var baseModel = BaseModel();
        var incomingModel = IncomingModel();
        var plan = Plan(baseModel, incomingModel);
        var update = plan.Actions.Single(a => a.Kind == TransferAction.ActionKind.update && a.GroupBy == TransferAction.GroupByContext.NativeId);
        var delete = plan.Actions.Single(a => a.Kind == TransferAction.ActionKind.delete && a.GroupBy == TransferAction.GroupByContext.NativeId);

        // An update shows the incoming SMX and foreign ids, then the base SMX and native ids; a
        // delete shows only the base side.
        Assert.Equal("update Nodes SmxId(1)OtherAppId(F1) -> SmxId(1)BaseAppId(1)", plan.CreateActionDescription(update));
        Assert.Equal("delete Nodes SmxId(4)BaseAppId(5)", plan.CreateActionDescription(delete));
        var lines = plan.CreateDescription().Split(new[] { System.Environment.NewLine }, System.StringSplitOptions.RemoveEmptyEntries);
        // CreateDescription lists inserts, then updates, then deletes, one line each, in the text
        // CreateActionDescription gives.
        Assert.Equal(new[] { "insert", "insert", "update", "update", "delete", "delete" }, lines.Select(l => l.Split(' ')[0]));
        Assert.Contains(plan.CreateActionDescription(update), lines);

        // The accessors return the very objects held in each model's NodesById.
        Assert.Same(baseModel.Data.NodesById[1], plan.getBaseEntities<Node>(update).Single());
        Assert.Same(baseModel.Data.NodesById[1], plan.getBaseEntity(update));
        Assert.Same(incomingModel.Data.NodesById[1], plan.getIncomingEntities<Node>(update).Single());
        Assert.Same(incomingModel.Data.NodesById[1], plan.getIncomingEntity(update));
        Assert.Equal(new[] { "1" }, plan.getBaseEntitiesNativeIds(update));
        Assert.Equal("1", plan.getBaseEntityNativeId(update));
        // The incoming side gives its foreign id F1 as a single string; a delete has no incoming
        // entity and yields "".
        Assert.Equal("F1", plan.getIncomingEntitiesNativeIds(update));
        Assert.Equal("", plan.getIncomingEntitiesNativeIds(delete));
    }

    [Fact]
    public void ThePlanIsReshapedByItsOperations()
    {
        var restricted = Plan(BaseModel(), IncomingModel());
        // Restricting to base native ids 5 and 6 keeps only the delete of node 4 (native id 5);
        // node 5 (id 6) had no action.
        restricted.RestrictChangesToBaseNativeIds(new[] { "5", "6" });
        Assert.Equal(new[] { "delete Nodes NativeId 4 <- -" }, Describe(restricted));

        var baseModel = BaseModel();
        baseModel.Data.Levels.Add(new Level { Elevation = 3 }.With(Foreign, "L1"));
        var plan = Plan(baseModel, IncomingModel());
        // Updates become inserts keeping their incoming ids, and the delete of the unmatched base
        // level becomes an update whose id lists both print as "-".
        plan.ChangeUpdatesToInserts();
        plan.ChangeLevelDeletesToUpdates();
        Assert.Equal(new[]
        {
            "delete Nodes ForeignId 3 <- -",
            "delete Nodes NativeId 4 <- -",
            "insert Nodes ForeignId - <- 2",
            "insert Nodes ForeignId - <- 3",
            "insert Nodes NativeId - <- 1",
            "insert Nodes NativeId - <- 4",
            "update Levels ForeignId - <- -",
        }, Describe(plan));
    }

    [Fact]
    public void AlmostTheWholeModelChangesWhenFewActionsAreUpdates()
    {
        // An empty base with 24 incoming nodes, all inserts, is not reported; nor is two updates,
        // two deletes and two inserts; two updates with twelve inserts and two deletes is.
        Assert.False(Plan(new Model(new SMXModel()), IncomingModel(newNodes: 20)).IsAlmostWholeModelChanging());
        Assert.False(Plan(BaseModel(), IncomingModel()).IsAlmostWholeModelChanging());
        Assert.True(Plan(BaseModel(), IncomingModel(newNodes: 10)).IsAlmostWholeModelChanging());
    }
}
