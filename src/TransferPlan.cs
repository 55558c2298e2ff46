/*
 * Holds the actions computed for moving data between a base model and an incoming model, with each
 * action naming one table and the SMX ids it touches on either side. Add records an action and
 * indexes its ids by table and side, so the Contains methods can tell whether an entity is already
 * covered. The other methods look those ids up again in the matching model to get entities or
 * native id attributes. They also build text descriptions, judge whether the plan changes most of
 * the model, and rewrite or filter the action list in bulk.
 */
namespace Autodesk.SMX.Core
{
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.SMX.Core.Schema;

public class TransferPlan
{
     /// <summary>
     /// Divisor used by IsAlmostWholeModelChanging: the plan counts as almost whole-model changing
     /// when updates are fewer than one fifth of the counted actions.
     /// </summary>
     private const int AlmostWholeModelChangingUpdatesFactor = 5;

    private List<TransferAction> actions;

    private string baseIdName;

    private string incomingIdName;

    private Model baseModel;

    private Model incomingModel;

    /// <summary>
    /// Filled only by Add, so actions placed into the list any other way are not found by
    /// ContainsActionFromIncomingSmxId.
    /// </summary>
    private Dictionary<Tuple<ETable, int>, TransferAction> actionsByIncomingSmxIdAndTable =
        new Dictionary<Tuple<ETable, int>, TransferAction>();

    private Dictionary<Tuple<ETable, int>, TransferAction> actionsByBaseSmxIdAndTable =
        new Dictionary<Tuple<ETable, int>, TransferAction>();

    public TransferPlan(string baseIdName, string incomingIdName, Model baseModel, Model incomingModel)
    {
        this.actions = new List<TransferAction>();
        this.baseIdName = baseIdName;
        this.incomingIdName = incomingIdName;
        this.baseModel = baseModel;
        this.incomingModel = incomingModel;
    }

    public List<TransferAction> Actions => this.actions;

    public Model BaseModel => this.baseModel;

    public Model IncomingModel => this.incomingModel;

    /// <summary>
    /// Dictionary.Add throws ArgumentException when the same table and id pair is already indexed,
    /// so an id may belong to only one added action per table on each side.
    /// </summary>
    internal void Add(TransferAction transferAction)
    {
        this.actions.Add(transferAction);
        if (transferAction.IncomingSmxIds != null)
        {
            transferAction.IncomingSmxIds.ForEach(delegate(int id) {
                this.actionsByIncomingSmxIdAndTable.Add(Tuple.Create(transferAction.AffectedTable, id), transferAction);
            });
        }

        if (transferAction.BaseSmxIds != null)
        {
            transferAction.BaseSmxIds.ForEach(delegate(int id) {
                this.actionsByBaseSmxIdAndTable.Add(Tuple.Create(transferAction.AffectedTable, id), transferAction);
            });
        }
    }

    internal bool ContainsActionFromIncomingSmxId(ETable table, int smxId)
    {
        return this.actionsByIncomingSmxIdAndTable.ContainsKey(Tuple.Create(table, smxId));
    }

    internal bool ContainsActionToBaseSmxId(ETable table, int smxId)
    {
        return this.actionsByBaseSmxIdAndTable.ContainsKey(Tuple.Create(table, smxId));
    }

    public string CreateDescription()
    {
        StringBuilder line = new StringBuilder();
        // The second orderby sorts the already ordered sequence again, and OrderBy is stable, so
        // lines come out grouped by Kind and, within one Kind, by AffectedTable.
        foreach (var action in from a in this.actions
                               orderby a.AffectedTable
                               orderby a.Kind
                               select a)
        {
            string actionDescription = this.CreateActionDescription(action);
            line.AppendLine(actionDescription);
        }

        return line.ToString();
    }

    public string CreateActionDescription(TransferAction action)
    {
        // Gives, for example, "update Beams SmxId(4 5)<incomingIdName>(a b) ->
        // SmxId(9)<baseIdName>(c)", where each name part shows that side's native id attribute for
        // every listed SMX id. With no ids on either side the line ends after the table name and a
        // trailing space.
        string line = action.Kind + " " + action.AffectedTable + " ";
        string baseInfo = "()";
        if (action.BaseSmxIds != null)
        {
            baseInfo = "SmxId(" + string.Join(" ", action.BaseSmxIds) + ")" + this.baseIdName + "(" + string.Join(" ", from smxId in action.BaseSmxIds
                                                                                                                       select ExternalParameters.GetSmxAttribute(this.baseModel.GetEntity(action.AffectedTable, smxId), this.baseIdName)) + ")";
        }

        string incomingInfo = "()";
        if (action.IncomingSmxIds != null)
        {
            incomingInfo = "SmxId(" + string.Join(" ", action.IncomingSmxIds) + ")" + this.incomingIdName + "(" + string.Join(" ", from smxId in action.IncomingSmxIds
                                                                                                                                   select ExternalParameters.GetSmxAttribute(this.incomingModel.GetEntity(action.AffectedTable, smxId), this.incomingIdName)) + ")";
        }

        if (action.BaseSmxIds != null && action.IncomingSmxIds != null)
        {
            line += incomingInfo + " -> " + baseInfo;
        }
        else if (action.BaseSmxIds != null)
        {
            line += baseInfo;
        }
        else if (action.IncomingSmxIds != null)
        {
            line += incomingInfo;
        }

        return line;
    }

    public Element getIncomingEntity(TransferAction action)
    {
        // Single throws unless the action has exactly one incoming id; use getIncomingEntities for
        // actions with several.
        return this.incomingModel.GetEntity(action.AffectedTable, action.IncomingSmxIds.Single());
    }

    public IEnumerable<T> getIncomingEntities<T>(TransferAction action)
        where T : Element
    {
        // Every entity is cast to T, so a mismatched T throws InvalidCastException; ToList
        // resolves all entities at once rather than lazily.
        return action.IncomingSmxIds.Select(incomingSmxId => (T)this.incomingModel.GetEntity(action.AffectedTable, incomingSmxId)).ToList();
    }

    public Element getBaseEntity(TransferAction action)
    {
        return this.baseModel.GetEntity(action.AffectedTable, action.BaseSmxIds.Single());
    }

    public IEnumerable<T> getBaseEntities<T>(TransferAction action)
        where T : Element
    {
        return action.BaseSmxIds.Select(baseSmxId => (T)this.baseModel.GetEntity(action.AffectedTable, baseSmxId)).ToList();
    }

    public string getBaseEntityNativeId(TransferAction action)
    {
        // Like getBaseEntity, requires exactly one base id.
        return ExternalParameters.GetSmxAttribute(this.baseModel.GetEntity(action.AffectedTable, action.BaseSmxIds.Single()), this.baseIdName);
    }

    public bool IsAlmostWholeModelChanging()
    {
        if (this.baseModel.IsModelEmpty())
        {
            // you can't "change" an empty model, thus is can't be "almost whole" model that is being changed
            return false;
        }

        // Actions on unknown, PointSupports, LoadCases and Loads are left out of the count, and
        // inserted load combinations are then subtracted from it.
        var supportedTables   = this.actions.Where(a => a.AffectedTable != ETable.unknown && a.AffectedTable != ETable.PointSupports && a.AffectedTable != ETable.LoadCases && a.AffectedTable != ETable.Loads).ToList();
        var insertLoadCombos  = this.actions.Where(a => a.AffectedTable == ETable.LoadCombinations && a.Kind == TransferAction.ActionKind.insert).ToList();

        // Example: 23 counted actions with 3 load-combination inserts give 20, and 20 / 5 = 4, so
        // the result is true with at most 3 updates. Integer division means fewer than 5 gives 0,
        // and the result is then always false.
        int tablesToBeChanged = supportedTables.Count - insertLoadCombos.Count;

        return supportedTables.Count(a => a.Kind == TransferAction.ActionKind.update) < tablesToBeChanged / AlmostWholeModelChangingUpdatesFactor;
    }

    public List<string> getBaseEntitiesNativeIds(TransferAction action)
    {
        // Returns null, not an empty list, when the action has no base ids; ids whose attribute
        // comes back null are dropped.
        return action.BaseSmxIds?.Select(baseSmxId => ExternalParameters.GetSmxAttribute(this.baseModel.GetEntity(action.AffectedTable, baseSmxId), this.baseIdName))
                                 .Where(s => s != null).ToList();
    }

    public string getIncomingEntitiesNativeIds(TransferAction action)
    {
        // An empty string here keeps callers from having to handle null; otherwise the non-null
        // native ids are joined with spaces.
        if (action.IncomingSmxIds == null)
        {
            return "";
        }

        return string.Join(" ", action.IncomingSmxIds.Select(incomingSmxId => ExternalParameters.GetSmxAttribute(this.incomingModel.GetEntity(action.AffectedTable, incomingSmxId), this.incomingIdName))
                                                   .Where(s => s != null));
    }

    public void ChangeUpdatesToInserts()
    {
        // ToList takes a snapshot before the loop changes Kind, so the filter is not evaluated
        // against actions already rewritten.
        foreach (var action in this.actions.Where(a => a.Kind == TransferAction.ActionKind.update).ToList())
        {
            action.Kind = TransferAction.ActionKind.insert;
            // An insert carries no base target, so the base ids are cleared along with the kind
            // change.
            action.BaseSmxIds = null;
        }
    }

    public void ChangeLevelDeletesToUpdates()
    {
        foreach (var action in this.actions.Where(a => a.Kind == TransferAction.ActionKind.delete && a.AffectedTable == ETable.Levels).ToList())
        {
            action.Kind       = TransferAction.ActionKind.update;
            action.BaseSmxIds = null;
        }
    }

    public void RestrictChangesToBaseNativeIds(IEnumerable<string> nativeBaseSelection)
    {
        var selectionSet = new HashSet<string>(nativeBaseSelection);
        // Keeps only actions with at least one base id whose native id is in the selection, so
        // base-less actions such as inserts are always removed.
        this.actions.RemoveAll(a => a.BaseSmxIds == null || a.BaseSmxIds.Count == 0 || !this.getBaseEntitiesNativeIds(a).Any(nativeId => selectionSet.Contains(nativeId)));
    }
}
}
