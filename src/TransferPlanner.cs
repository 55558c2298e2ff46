/*
 * Works out, table by table, how to merge an incoming model into a base model, as a plan of
 * update, insert and delete actions. Each call to Difference groups both models' rows in one table
 * by a native id attribute and by a foreign id attribute. It then runs a fixed sequence of passes:
 * updates first, then inserts, then (unless the incoming model is a local selection) deletes. A
 * row already claimed by an earlier action is skipped by later passes, so the order of the passes
 * decides which match wins. The constructor takes its snapshots (the incoming native selection and
 * whether the base is empty) once, so they are fixed before CreatePlan runs.
 */
using Autodesk.SMX.Core.Schema;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Autodesk.SMX.Core
{
    /// <summary>
    /// This class computes the difference between a model and an incoming model.
    /// This class is used in the synch feature of SM+.
    /// </summary>
    public class TransferPlanner
    {
        private Model baseModel;
        private Model incomingModel;
        private HashSet<string> destRangeSelection;
        private string nativeIdName;
        private IObserver observer;
        /// <summary>
        /// Native ids that the incoming model reports as selected; only base rows whose native id
        /// is in this set (or every row, when the contexts are equal) become delete candidates.
        /// </summary>
        private HashSet<string> nativeSelectionInIncoming;
        /// <summary>
        /// When true, every incoming row that no update matches is inserted, whatever its native id
        /// holds.
        /// </summary>
        private bool baseModelEmpty;

        public TransferPlanner(Model model, Model incomingModel, IEnumerable<string> destRangeSelection, string nativeIdName, IObserver observer)
        {
            baseModel = model;
            this.incomingModel = incomingModel;
            // Read eagerly here, so later changes to the incoming model's selection do not affect
            // the plan.
            this.nativeSelectionInIncoming = new HashSet<string>(incomingModel.GetSelection(nativeIdName));

            if (destRangeSelection != null)
                this.destRangeSelection = new HashSet<string>(destRangeSelection);
            else
                this.destRangeSelection = null;

            this.nativeIdName = nativeIdName;
            this.observer = observer;

            // Captured once; if the base model changes after construction, the insert rule still
            // uses the old answer.
            this.baseModelEmpty = model.IsModelEmpty();
        }

        /// <summary>
        /// Builds one plan and diffs the tables into it one after another. Each Difference call
        /// passes its own table to the plan's lookups, so rows are matched only within the same
        /// table.
        /// </summary>
        public TransferPlan CreatePlan()
        {
            string foreignIdName = incomingModel.Data.ForeignIdName;

            TransferPlan transferPlan = new TransferPlan(nativeIdName, foreignIdName, baseModel, incomingModel);

            // create an update plan by comparing rows of the same table (except some relations)
            Difference(ETable.Nodes, transferPlan);
            Difference(ETable.Bars, transferPlan);
            Difference(ETable.Panels, transferPlan);
            Difference(ETable.PointSupports, transferPlan);
            Difference(ETable.LineSupports, transferPlan);
            Difference(ETable.AreaSupports, transferPlan);
            Difference(ETable.Levels, transferPlan);
            Difference(ETable.Loads, transferPlan);
            Difference(ETable.LoadCases, transferPlan);
            Difference(ETable.LoadCombinations, transferPlan);
            Difference(ETable.RigidLinks, transferPlan);

            return transferPlan;
        }

        private void RemoveNon1to1Updates(TransferPlan transferActions)
        {
            HashSet<ETable> tables = new HashSet<ETable>() { ETable.Bars, ETable.Panels };
            transferActions.Actions.RemoveAll(a => tables.Contains(a.AffectedTable) && a.Kind == TransferAction.ActionKind.update && (a.BaseSmxIds.Count != 1 || a.IncomingSmxIds.Count != 1));
        }

        /// <summary>
        /// Appends to the plan this table's actions, in the order of eight passes: native-id
        /// updates, foreign-id updates, native-id inserts, foreign-id inserts, single-row inserts,
        /// then native-id, foreign-id and single-row deletes. Each pass only sees the rows that the
        /// passes before it did not claim.
        /// </summary>
        private void Difference(ETable table, TransferPlan transferActions)
        {
            string foreignIdName = incomingModel.Data.ForeignIdName;

            Func<Element, int> getId = (e) => e.Id;
            Func<Element, String> nativeIdSelector = (e) => e.GetSmxAttribute(this.nativeIdName);
            Func<Element, String> foreignIdSelector = (e) => e.GetSmxAttribute(foreignIdName);

            // Rows lacking the attribute are kept out of the grouped dictionaries and can only be
            // reached by the single-row passes at the end.
            Func<Element, Boolean> nativeIdSelFilter = (e) => nativeIdSelector(e) != null;
            Func<Element, Boolean> foreignIdFilter = (e) => foreignIdSelector(e) != null;

            var tableA = baseModel.GetTable(table);
            var tableB = incomingModel.GetTable(table);

            // create collA
            var collAByNativeId = baseModel.GetTable(table).Where(nativeIdSelFilter).GroupBy(nativeIdSelector).ToDictionary(e => e.Key, e => e.ToList());
            // Base rows are keyed by their whole foreign id string and are never split, unlike
            // incoming native keys below.
            var collAByExternalId = baseModel.GetTable(table).Where(foreignIdFilter).GroupBy(foreignIdSelector).ToDictionary(e => e.Key, e => e.ToList());

            // create collB
            var collBByNativeId = incomingModel.GetTable(table).Where(nativeIdSelFilter).GroupBy(nativeIdSelector).ToDictionary(e => e.Key, e => e.ToList());
            var collBByForeignId = incomingModel.GetTable(table).Where(foreignIdFilter).GroupBy(foreignIdSelector).ToDictionary(e => e.Key, e => e.ToList());

            // When both id attributes have the same name, the two contexts are the same. Then
            // every unclaimed incoming row is inserted and every unclaimed base row is deleted.
            bool equalContexts = foreignIdName == this.nativeIdName;

            // A true Selection flag on the incoming data skips all three delete passes, so base
            // rows outside the incoming set are left alone.
            bool localSelection = incomingModel.Data.Selection;
            

            //Candidati all'update
            foreach (var collBKeyValues in collBByNativeId)
            {
                // An incoming native key may hold several ids joined by the external separators.
                // Example: a key with parts P and Q, where the base has groups P and Q but no
                // group R. P and Q are kept, R is dropped, and the group still counts as an
                // update.
                List<string> collBNativeKeys = collBKeyValues.Key.Split(ExternalParameters.ExternalAttributeListSeparators, StringSplitOptions.RemoveEmptyEntries).Where(collBNativeKey => collAByNativeId.ContainsKey(collBNativeKey)).ToList();

                if (collBNativeKeys.Count > 0)
                {
                    // The action is labelled with the full, unsplit incoming key, even when only
                    // some of its parts matched.
                    string sm3Id = collBKeyValues.Key;
                    List<int> incomingSmxIds = collBKeyValues.Value.Select(getId).ToList();

                    List<int> baseSmxIds = new List<int>();

                    //unify all collaA's lists
                    foreach (string key in collBNativeKeys)
                    {
                        // Rows from every matched base group are merged into one update, so one
                        // incoming group can update several base groups (many-to-many).
                        baseSmxIds.AddRange(collAByNativeId[key].Select(getId));
                    }

                    transferActions.Add(new TransferAction(
                                                TransferAction.ActionKind.update,
                                                table,
                                                TransferAction.GroupByContext.NativeId,
                                                baseSmxIds,
                                                incomingSmxIds,
                                                sm3Id
                                            ));
                }
            }

            foreach (var collBKeyValues in collBByForeignId)
            {
                var collBForeignRows = collBKeyValues.Value;
                // Lazy query: it is re-evaluated by Count() and again by Select below, and both
                // run before this group's action is added.
                var collBNotUpdatedRows = collBForeignRows.Where(e => !transferActions.ContainsActionFromIncomingSmxId(table, e.Id));

                // Rows already updated through a native-id match are excluded, so native matching
                // takes precedence over foreign matching.
                if (collBNotUpdatedRows.Count() > 0)
                {
                    string sm3Id = collBKeyValues.Key;

                    if (collAByExternalId.ContainsKey(sm3Id))
                    {
                        List<Element> collAForeignRows = collAByExternalId[sm3Id];
                        // An update needs unclaimed rows on both sides. If the base group is fully
                        // claimed already, the incoming rows fall through to the insert passes.
                        var collANotUpdatedRows = collAForeignRows.Where(e => !transferActions.ContainsActionToBaseSmxId(table, e.Id));

                        if (collANotUpdatedRows.Count() > 0)
                        {
                            List<int> incomingSmxIds = collBNotUpdatedRows.Select(getId).ToList();
                            List<int> baseSmxIds = collANotUpdatedRows.Select(getId).ToList();

                            transferActions.Add(new TransferAction(
                                                TransferAction.ActionKind.update,
                                                table,
                                                TransferAction.GroupByContext.ForeignId,
                                                baseSmxIds,
                                                incomingSmxIds,
                                                sm3Id
                                            ));
                        }
                    }
                }
            }

            // Candidati all'insert
            foreach (var collBKeyValues in collBByNativeId)
            {
                var collBNativeRows = collBKeyValues.Value;
                // Grouped rows always have a non-null native id, so here a row qualifies only when
                // its native id is "-1", the contexts are equal or the base model is empty.
                // Otherwise an unmatched row is neither updated nor inserted.
                var collBNotUpdatedRows = collBNativeRows.Where(e => !transferActions.ContainsActionFromIncomingSmxId(table, e.Id) && ((nativeIdSelector(e) == null || nativeIdSelector(e) == "-1") || equalContexts || this.baseModelEmpty)).ToList();

                if (collBNotUpdatedRows.Count() > 0)
                {
                    string sm3Id = collBKeyValues.Key;
                    List<int> incomingSmxIds = collBNotUpdatedRows.Select(getId).ToList();

                    transferActions.Add(new TransferAction(
                                                TransferAction.ActionKind.insert,
                                                table,
                                                TransferAction.GroupByContext.NativeId,
                                                null,
                                                incomingSmxIds,
                                                sm3Id
                                            ));
                }
            }

            foreach (var collBKeyValues in collBByForeignId)
            {
                var collBForeignRows = collBKeyValues.Value;
                // Same rule as the native insert pass. Rows inserted there are reported as claimed
                // and are not inserted twice.
                var collBNotUpdatedRows = collBForeignRows.Where(e => !transferActions.ContainsActionFromIncomingSmxId(table, e.Id) && ((nativeIdSelector(e) == null || nativeIdSelector(e) == "-1") || equalContexts || this.baseModelEmpty)).ToList();

                if (collBNotUpdatedRows.Count() > 0)
                {
                    string sm3Id = collBKeyValues.Key;
                    List<int> incomingSmxIds = collBNotUpdatedRows.Select(getId).ToList();

                    transferActions.Add(new TransferAction(
                                                TransferAction.ActionKind.insert,
                                                table,
                                                TransferAction.GroupByContext.ForeignId,
                                                null,
                                                incomingSmxIds,
                                                sm3Id
                                            ));
                }
            }

            // Catches incoming rows that had neither attribute or were left over by every grouped
            // pass. The query is lazy, so each element is checked against the plan as it stood
            // after earlier additions.
            foreach (var element in tableB.Where(e => !transferActions.ContainsActionFromIncomingSmxId(table, e.Id)))
            { 
                // A row without a native id passes the null check, so any leftover row with no
                // native id is inserted.
                bool isToBeChanged = ((nativeIdSelector(element) == null || nativeIdSelector(element) == "-1") || equalContexts || this.baseModelEmpty);

                if (isToBeChanged)
                {
                    // Labelled by foreign id, which may be null for a row that carries neither
                    // attribute.
                    string sm3Id = foreignIdSelector(element);
                    List<int> incomingSmxIds = new List<int>(new int[] { element.Id });

                    transferActions.Add(new TransferAction(
                                                TransferAction.ActionKind.insert,
                                                table,
                                                TransferAction.GroupByContext.None,
                                                null,
                                                incomingSmxIds,
                                                sm3Id
                                            ));
                }
            }

            // Deletes see only base rows that no update claimed, because each delete pass checks
            // ContainsActionToBaseSmxId first.
            if (!localSelection)
            {
                //Candidati al delete per sm3Id != null
                foreach (var collAValues in collAByNativeId)
                {
                    var collANativeRows = collAValues.Value;
                    // A base row is deleted by native id only if the incoming selection includes
                    // that id. This keeps base rows outside the incoming scope.
                    var collANotDeletedRows = collANativeRows.Where(e => !transferActions.ContainsActionToBaseSmxId(table, e.Id) && this.nativeSelectionInIncoming.Contains(nativeIdSelector(e))).ToList();

                    if (collANotDeletedRows.Count() > 0)
                    {
                        string sm3Id = collAValues.Key;
                        List<int> baseSmxids = collANotDeletedRows.Select(getId).ToList();

                        transferActions.Add(new TransferAction(
                                                    TransferAction.ActionKind.delete,
                                                    table,
                                                    TransferAction.GroupByContext.NativeId,
                                                    baseSmxids,
                                                    null,
                                                    sm3Id
                                                ));
                    }
                }

                // Candidati al delete per sm3Id = null
                foreach (var collAValues in collAByExternalId)
                {
                    var collAForeignRows = collAValues.Value;
                    // Unlike the native-id pass, this one does not consult the incoming selection:
                    // every unclaimed base row carrying a foreign id is deleted.
                    var collANotDeletedRows = collAForeignRows.Where(e => !transferActions.ContainsActionToBaseSmxId(table, e.Id)).ToList();

                    if (collANotDeletedRows.Count() > 0)
                    {
                        string sm3Id = collAValues.Key;
                        List<int> baseSmxids = collANotDeletedRows.Select(getId).ToList();

                        transferActions.Add(new TransferAction(
                                                    TransferAction.ActionKind.delete,
                                                    table,
                                                    TransferAction.GroupByContext.ForeignId,
                                                    baseSmxids,
                                                    null,
                                                    sm3Id
                                                ));
                    }
                }

                // Candidati al delete per il record
                foreach (var element in tableA.Where(e => !transferActions.ContainsActionToBaseSmxId(table, e.Id)))
                {
                    // With equal contexts, every base row still unclaimed at this point is
                    // deleted; otherwise only those whose native id is in the incoming selection.
                    bool isToBeDeleted = (this.nativeSelectionInIncoming.Contains(nativeIdSelector(element)) || equalContexts);

                    if (isToBeDeleted)
                    {
                        // The action is labelled with the native id, while the single-row insert
                        // pass above uses the foreign id.
                        string sm3Id = nativeIdSelector(element);
                        List<int> baseSmxids = new List<int>(new[] { element.Id });

                        transferActions.Add(new TransferAction(
                                                    TransferAction.ActionKind.delete,
                                                    table,
                                                    TransferAction.GroupByContext.None,
                                                    baseSmxids,
                                                    null,
                                                    sm3Id
                                                ));
                    }
                }
            }
        }
    }
}
