/*
 * xUnit tests that write each kind of message to text with SerializeToText, parse it back with
 * ParseFromText, and check that the subclass and its fields survive. They also check the text form
 * of a TransferAction and what Parse recovers from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.SMX.Core;
using Autodesk.SMX.Core.Schema;
using Xunit;

public class MessageTests
{
    /// <summary>
    /// Assert.IsType needs the exact runtime type, so a message parsed as a base or other subclass
    /// fails here.
    /// </summary>
    static T RoundTrip<T>(Message message) where T : Message
        => Assert.IsType<T>(Message.ParseFromText(Message.SerializeToText(message)));

    [Fact]
    public void APlainMessageTravelsWithItsData()
    {
        var message = RoundTrip<Message>(new Message { Type = Message.MessageType.Warning, Data = "check the levels" });
        Assert.Equal(Message.MessageType.Warning, message.Type);
        Assert.Equal("check the levels", message.Data);
        // A message without data comes back with null Data, not an empty string.
        Assert.Null(RoundTrip<Message>(new Message { Type = Message.MessageType.Info }).Data);
    }

    [Fact]
    public void ProgressMessagesTravelWithTheirKindTypeAndCount()
    {
        // The start message records 12 elements and comes back with an empty ElementName and type
        // Info.
        var start = RoundTrip<ProgressMessage>(ProgressMessage.MessageStartElementsProcess(typeof(PointSupportType), 12, MessageOriginContext.Undefined));
        Assert.Equal(new object[] { ProgressMessage.ProgressMessageType.StartProcessElements, 12, "", typeof(PointSupportType), MessageOriginContext.Undefined, Message.MessageType.Info },
            new object[] { start.Action, start.Count, start.ElementName, start.ElementType, start.Origin, start.Type });

        var element = ProgressMessage.MessageProcessElement(typeof(Bar), "B 12", 3);
        // Data set after creation travels along with the progress fields.
        element.Data = "extra";
        var parsedElement = RoundTrip<ProgressMessage>(element);
        Assert.Equal(new object[] { ProgressMessage.ProgressMessageType.ProcessElement, 3, "B 12", typeof(Bar), "extra" },
            new object[] { parsedElement.Action, parsedElement.Count, parsedElement.ElementName, parsedElement.ElementType, parsedElement.Data });
        Assert.Equal(typeof(LoadCombination), RoundTrip<ProgressMessage>(ProgressMessage.MessageProcessElement(typeof(LoadCombination), "ULS")).ElementType);

        var end = RoundTrip<ProgressMessage>(ProgressMessage.MessageEndElementsProcess(typeof(Panel)));
        Assert.Equal(new object[] { ProgressMessage.ProgressMessageType.EndProcessElements, typeof(Panel) }, new object[] { end.Action, end.ElementType });
        // A default ProgressMessage round-trips with a null ElementType.
        Assert.Null(RoundTrip<ProgressMessage>(new ProgressMessage()).ElementType);
    }

    [Fact]
    public void AnExportMessageTravelsWithItsContentTableAndData()
    {
        var message = RoundTrip<ExportMessage>(new ExportMessage
        {
            Type = Message.MessageType.Warning,
            ExportMessageContent = ExportMessage.ExportMessageType.SomeLoadTypesNotSupported,
            Table = ETable.Loads,
            Data = "point loads only"
        });
        Assert.Equal(new object[] { Message.MessageType.Warning, ExportMessage.ExportMessageType.SomeLoadTypesNotSupported, ETable.Loads, "point loads only" },
            new object[] { message.Type, message.ExportMessageContent, message.Table, message.Data });
    }

    [Fact]
    public void ATransferActionMessageTravelsWithItsActionIdsAndException()
    {
        // The base bar and the incoming bar share BaseAppId 201, and the incoming model names
        // OtherAppId as its foreign id, so the plan holds one update on Bars.
        var baseModel = new Model(new SMXModel());
        baseModel.Data.Bars.Add(new Bar().With("BaseAppId", "201"));
        var incomingModel = new Model(new SMXModel { ForeignIdName = "OtherAppId" });
        incomingModel.Data.Bars.Add(new Bar().With("BaseAppId", "201").With("OtherAppId", "B1"));
        var plan = new TransferPlanner(baseModel, incomingModel, null, "BaseAppId", new DummyObserver()).CreatePlan();
        var message = new TransferActionMessage(plan, plan.Actions.Single(), new InvalidOperationException("section is missing")) { Data = "more" };

        var parsed = RoundTrip<TransferActionMessage>(message);

        // Compares whole messages, so it passes only if the parsed message equals the original
        // under its type's equality.
        Assert.Equal(message, parsed);
        // Built with an exception, the message has type Error. The native ids come back as "201"
        // from the base model and "B1" from the incoming one.
        Assert.Equal(new object[] { Message.MessageType.Error, "201", "B1", "section is missing", "more", TransferAction.ActionKind.update, ETable.Bars },
            new object[] { parsed.Type, parsed.BaseNativeIds, parsed.IncomingNativeIds, parsed.Exception.Message, parsed.Data, parsed.Action.Kind, parsed.Action.AffectedTable });
        // Built with a message type instead of an exception, the parsed message has a null
        // Exception.
        Assert.Null(RoundTrip<TransferActionMessage>(new TransferActionMessage(plan, plan.Actions.Single(), Message.MessageType.Info)).Exception);
    }

    [Fact]
    public void ATransferActionIsWrittenAndParsedBack()
    {
        var action = new TransferAction(TransferAction.ActionKind.insert, ETable.LineSupports, TransferAction.GroupByContext.ForeignId, null, new List<int> { 4, 5 }, "L7");

        // Null base ids print as an empty list, and incoming ids are joined by commas.
        Assert.Equal("insert LineSupports, grouped by: ForeignId, Id: L7, BaseSmxIds: , IncomingSmxIds: 4,5", action.ToString());
        var parsed = TransferAction.Parse(action.ToString());
        // The test expects Parse to restore only kind and table. GroupBy comes back None,
        // IdInContext comes back empty, and IncomingSmxIds comes back empty.
        Assert.Equal(new object[] { TransferAction.ActionKind.insert, ETable.LineSupports, TransferAction.GroupByContext.None, "" },
            new object[] { parsed.Kind, parsed.AffectedTable, parsed.GroupBy, parsed.IdInContext });
        Assert.Empty(parsed.IncomingSmxIds);
    }
}
