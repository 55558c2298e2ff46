namespace Autodesk.SMX.Core
{
using System.Linq;
using Autodesk.SMX.Core.Schema;

public class TransferPlan
{
     private const int AlmostWholeModelChangingUpdatesFactor = 5;

    private System.Collections.Generic.List<TransferAction> actions;

    private string baseIdName;

    private string incomingIdName;

    private Autodesk.SMX.Core.Model baseModel;

    private Autodesk.SMX.Core.Model incomingModel;

    private System.Collections.Generic.Dictionary<System.Tuple<Autodesk.SMX.Core.ETable, int>, TransferAction> actionsByIncomingSmxIdAndTable =
        new System.Collections.Generic.Dictionary<System.Tuple<Autodesk.SMX.Core.ETable, int>, TransferAction>();

    private System.Collections.Generic.Dictionary<System.Tuple<Autodesk.SMX.Core.ETable, int>, TransferAction> actionsByBaseSmxIdAndTable =
        new System.Collections.Generic.Dictionary<System.Tuple<Autodesk.SMX.Core.ETable, int>, TransferAction>();

    public TransferPlan(string baseIdName, string incomingIdName, Autodesk.SMX.Core.Model baseModel, Autodesk.SMX.Core.Model incomingModel)
    {
        this.actions = new System.Collections.Generic.List<TransferAction>();
        this.baseIdName = baseIdName;
        this.incomingIdName = incomingIdName;
        this.baseModel = baseModel;
        this.incomingModel = incomingModel;
    }

    public System.Collections.Generic.List<TransferAction> Actions => this.actions;

    public Autodesk.SMX.Core.Model BaseModel => this.baseModel;

    public Autodesk.SMX.Core.Model IncomingModel => this.incomingModel;

    internal void Add(TransferAction transferAction)
    {
        this.actions.Add(transferAction);
        if (transferAction.IncomingSmxIds != null)
        {
            transferAction.IncomingSmxIds.ForEach(delegate(int id) {
                this.actionsByIncomingSmxIdAndTable.Add(System.Tuple.Create(transferAction.AffectedTable, id), transferAction);
            });
        }

        if (transferAction.BaseSmxIds != null)
        {
            transferAction.BaseSmxIds.ForEach(delegate(int id) {
                this.actionsByBaseSmxIdAndTable.Add(System.Tuple.Create(transferAction.AffectedTable, id), transferAction);
            });
        }
    }

    internal bool ContainsActionFromIncomingSmxId(Autodesk.SMX.Core.ETable table, int smxId)
    {
        return this.actionsByIncomingSmxIdAndTable.ContainsKey(System.Tuple.Create(table, smxId));
    }

    internal bool ContainsActionToBaseSmxId(Autodesk.SMX.Core.ETable table, int smxId)
    {
        return this.actionsByBaseSmxIdAndTable.ContainsKey(System.Tuple.Create(table, smxId));
    }

    public string CreateDescription()
    {
        System.Text.StringBuilder line = new System.Text.StringBuilder();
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

    public Autodesk.SMX.Core.Schema.Element getIncomingEntity(TransferAction action)
    {
        return this.incomingModel.GetEntity(action.AffectedTable, action.IncomingSmxIds.Single());
    }

    public System.Collections.Generic.IEnumerable<T> getIncomingEntities<T>(TransferAction action)
        where T : Element
    {
        return action.IncomingSmxIds.Select(incomingSmxIds => (T)this.incomingModel.GetEntity(action.AffectedTable, incomingSmxIds)).ToList();
    }

    public Autodesk.SMX.Core.Schema.Element getBaseEntity(TransferAction action)
    {
        return this.baseModel.GetEntity(action.AffectedTable, action.BaseSmxIds.Single());
    }

    public System.Collections.Generic.IEnumerable<T> getBaseEntities<T>(TransferAction action)
        where T : Element
    {
        return action.BaseSmxIds.Select(baseSmxIds => (T)this.baseModel.GetEntity(action.AffectedTable, baseSmxIds)).ToList();
    }

    public string getBaseEntityNativeId(TransferAction action)
    {
        return ExternalParameters.GetSmxAttribute(this.baseModel.GetEntity(action.AffectedTable, action.BaseSmxIds.Single()), this.baseIdName);
    }

    public bool IsAlmostWholeModelChanging()
    {
        if (this.baseModel.IsModelEmpty())
        {
            // you can't "change" an empty model, thus is can't be "almost whole" model that is being changed
            return false;
        }

        var supportedTables   = this.actions.Where(a => a.AffectedTable != Autodesk.SMX.Core.ETable.unknown && a.AffectedTable != Autodesk.SMX.Core.ETable.PointSupports && a.AffectedTable != Autodesk.SMX.Core.ETable.LoadCases && a.AffectedTable != Autodesk.SMX.Core.ETable.Loads).ToList();
        var insertLoadCombos  = this.actions.Where(a => a.AffectedTable == Autodesk.SMX.Core.ETable.LoadCombinations && a.Kind == TransferAction.ActionKind.insert).ToList();

        int tablesToBeChanged = supportedTables.Count - insertLoadCombos.Count;

        return supportedTables.Count(a => a.Kind == TransferAction.ActionKind.update) < tablesToBeChanged / AlmostWholeModelChangingUpdatesFactor;
    }

    public System.Collections.Generic.List<string> getBaseEntitiesNativeIds(TransferAction action)
    {
        return action.BaseSmxIds?.Select(baseSmxIds => ExternalParameters.GetSmxAttribute(this.baseModel.GetEntity(action.AffectedTable, baseSmxIds), this.baseIdName))
                                 .Where(s => s != null).ToList();
    }

    public string getIncomingEntitiesNativeIds(TransferAction action)
    {
        if (action.IncomingSmxIds == null)
        {
            return "";
        }

        return System.String.Join(" ", action.IncomingSmxIds.Select(incomingSmxIds => ExternalParameters.GetSmxAttribute(this.incomingModel.GetEntity(action.AffectedTable, incomingSmxIds), this.incomingIdName))
                                                   .Where(s => s != null));
    }

    public void ChangeUpdatesToInserts()
    {
        foreach (var action in this.actions.Where(a => a.Kind == TransferAction.ActionKind.update).ToList())
        {
            action.Kind = TransferAction.ActionKind.insert;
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

    public void RestrictChangesToBaseNativeIds(System.Collections.Generic.IEnumerable<string> nativeBaseSelection)
    {
        var selectionSet = new System.Collections.Generic.HashSet<string>(nativeBaseSelection);
        this.actions.RemoveAll(a => a.BaseSmxIds == null || a.BaseSmxIds.Count == 0 || !this.getBaseEntitiesNativeIds(a).Any(nativeId => selectionSet.Contains(nativeId)));
    }
}
}
