/*
 * Models the actions of a transfer, each an insert, update or delete on a table, together with the
 * messages and exception that report them. TransferActionMessage either takes native ids from a
 * TransferPlan for a given action or builds a single-element action itself, and its equality
 * ignores grouping and the id lists. Message serialization stores the ToString text of a
 * TransferAction, and Parse reads back only its kind and table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.SMX.Core
{
    public class TransferAction
    {
        public enum ActionKind { insert, update, delete };
        public enum GroupByContext { NativeId, ForeignId, None}

        public ActionKind Kind { get; set; }
        public ETable AffectedTable { get; set; }
        public GroupByContext GroupBy { get; set; }
        
        public List<int> BaseSmxIds { get; set; }
        public List<int> IncomingSmxIds { get; set; }

        public string IdInContext { get; set; }

        public TransferAction(ActionKind kind, ETable table, GroupByContext groupBy, List<int> baseSmxIds, List<int> incomingSmxIds, string idInContext)
        {
            this.Kind = kind;
            this.AffectedTable = table;
            this.GroupBy = groupBy;
            this.BaseSmxIds = baseSmxIds;
            this.IncomingSmxIds = incomingSmxIds;
            this.IdInContext = idInContext;
        }

        /// <summary>
        /// Null id lists print as nothing after their label; ids are comma-joined, for example
        /// BaseSmxIds: 4,7.
        /// </summary>
        public override string ToString()
        {
            return Kind + " " + AffectedTable.ToString() + ", grouped by: " + GroupBy 
                + ", Id: " + IdInContext + ", BaseSmxIds: " + (BaseSmxIds==null ? null : String.Join<int>(",", BaseSmxIds)) 
                + ", IncomingSmxIds: " + (IncomingSmxIds == null ? null : String.Join<int>(",", IncomingSmxIds));
        }

        /// <summary>
        /// Reads the start of ToString output by splitting on spaces and commas, so the first two
        /// tokens are kind and table and no other field is recovered. Example: insert AreaSupports,
        /// grouped by: ForeignId gives kind insert and table AreaSupports, but grouping stays None.
        /// </summary>
        public static TransferAction Parse(string s)
        {
            var parts = s.Split(new Char[] { ' ', ',' });
            
            // These defaults apply when there are fewer than two tokens, or when a token does not
            // exactly match an enum name.
            TransferAction.ActionKind kind = TransferAction.ActionKind.delete;
            ETable affectedTable = ETable.AreaSupports;
            TransferAction.GroupByContext groupBy = TransferAction.GroupByContext.None;
            
            if (parts.Count() > 1)
            {
                if (Enum.TryParse<ActionKind>(parts[0], out var parsedKind)) kind = parsedKind;
                if (Enum.TryParse<ETable>(parts[1], out var parsedTable)) affectedTable = parsedTable;
            }
            List<int> baseSmxIds = new List<int>();
            List<int> incomingSmxIds = new List<int>();
            string idInContext = "";

            return new TransferAction(kind, affectedTable, groupBy, baseSmxIds, incomingSmxIds, idInContext);
        }
    }

    public class TransferActionMessage : TransferMessage
    {
        public string BaseNativeIds { get; set; }
        public string IncomingNativeIds { get; set; }
        public TransferAction Action { get; set; }
        /// <summary>
        /// Exception thrown during the action described by this message. Use the Exception.Message 
        /// and Exception.InnerException properties to extract information about the problem.
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// Base ids from the plan are space-joined, with null becoming an empty string; incoming
        /// ids are kept as the plan returns them.
        /// </summary>
        public TransferActionMessage(TransferPlan plan, TransferAction action, Exception ex, MessageType messageType)
        {
            Type = messageType;
            var baseIds = plan.getBaseEntitiesNativeIds(action);
            BaseNativeIds = baseIds == null ? "" : String.Join(" ", baseIds);
            IncomingNativeIds = plan.getIncomingEntitiesNativeIds(action);
            Action = action; 
            Exception = ex;
        }

        /// <summary>
        /// Describes one incoming element without a plan: grouping is ForeignId, there are no base
        /// ids, and a null context id becomes an empty string.
        /// </summary>
        public TransferActionMessage(TransferAction.ActionKind actionKind, ETable table, int incomingSmxElementId, string incomingContextId, MessageType messageType)
        {
            Type = messageType;
            BaseNativeIds = "";
            IncomingNativeIds = incomingContextId == null ? "" : incomingContextId;
            Action = new TransferAction(actionKind, table, TransferAction.GroupByContext.ForeignId, null, new List<int> { incomingSmxElementId }, null);
            Exception = null;
        }

        public TransferActionMessage(TransferPlan plan, TransferAction action, MessageType messageType) 
            : this(plan, action, null, messageType) {}

        public TransferActionMessage(TransferPlan plan, TransferAction action, Exception ex) 
            : this(plan, action, ex, Message.MessageType.Error) { }

        /// <summary>
        /// ParseFromText builds through this constructor and then overwrites Type.
        /// </summary>
        public TransferActionMessage()
        {
            Type = Message.MessageType.Error;
        }

        /// <summary>
        /// Hashes only the two id strings, which Equals also requires to match, so equal messages
        /// hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return (this.BaseNativeIds + this.IncomingNativeIds).GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is TransferActionMessage)
            {
                var a = (TransferActionMessage) obj;
                // Exceptions are compared by message only when both are present; if either is
                // missing, they do not count against equality.
                return (this.BaseNativeIds == a.BaseNativeIds
                    && this.IncomingNativeIds == a.IncomingNativeIds
                    && this.Action.AffectedTable == a.Action.AffectedTable
                    && this.Action.Kind == a.Action.Kind
                    && (this.Exception == null || a.Exception == null || this.Exception.Message == a.Exception.Message)
                    );
            }
            return false;
        }
    }

    public class TransferException : Exception
    {
        public TransferAction Action { get; set; }
        public string ActionDescription { get; set; }
        /// <summary>
        /// The message is prefixed with Exception while, so a description of saving panels gives
        /// Exception while saving panels, and ex becomes the inner exception.
        /// </summary>
        public TransferException(TransferAction action, string actionDescription, Exception ex)
            : base("Exception while " + actionDescription, ex) 
        {
            this.Action = action;
            this.ActionDescription = actionDescription;
        }
    }

    public class TransferMessage : Message
    {
        public TransferMessage()
        {
        }
    }

    /// <summary>
    /// Always reports with the Error type and carries no data of its own.
    /// </summary>
    public class TransferMessageOverflow : TransferMessage
    {
        public TransferMessageOverflow()
        {
                Type = Message.MessageType.Error;
        }
    }
}
