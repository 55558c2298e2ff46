/*
 * Defines the base message type and a semicolon-separated text form for it. SerializeToText writes
 * the runtime type name and MessageType first, then fields specific to ProgressMessage,
 * ExportMessage or TransferActionMessage, and finally Data if it is set. ParseFromText reads that
 * layout back by position and picks the subclass by comparing the first field to each type's full
 * name. Any other subclass is written with only its type name and MessageType, so it parses back
 * as a plain Message.
 */
using Autodesk.SMX.Core.Schema;
using System;
using System.Linq;

namespace Autodesk.SMX.Core
{
    /// <summary>
    /// Base class for encapsulated messages from <see cref="Autodesk.SMX.Core.SMXLink"/> to client code.
    /// Clients can subscribe to <see cref="Autodesk.SMX.Core.SMXLink.SendMessage"/> event, which emits instances of this class.
    /// </summary>
    public class Message
    {
        public enum MessageType
        {
            Undefined,
            Info,
            Warning,
            Error
        }

        /// <summary>
        /// The message type (e.g. warning, error, info, ...).
        /// </summary>
        public Message.MessageType Type { get; set; }

        /// <summary>
        /// Message used for specifying the exported message.
        /// </summary>
        public string Data { get; set; }

        public Message()
        {
            Type = Message.MessageType.Undefined;
            Data = null;
        }

        /// <summary>
        /// Fields are written in a fixed order that ParseFromText reads by position, so a new field
        /// must go at the same index in both methods. Example: a ProcessElement progress for a
        /// panel named S1, with no Data, gives
        /// Autodesk.SMX.Core.ProgressMessage;Info;ProcessElement;0;S1;Panel;Undefined.
        /// </summary>
        public static string SerializeToText(Message msg)
        {
            string txt = "";
            if (msg is ProgressMessage)
            {
                ProgressMessage pgmsg = msg as ProgressMessage;
                txt = msg.GetType().ToString() + ";" + msg.Type.ToString() + ";" + pgmsg.Action.ToString() + ";" + pgmsg.Count.ToString() + ";";

                // A null name is written as an empty field, which parses back as an empty string
                // rather than null.
                if (pgmsg.ElementName != null)
                    txt += pgmsg.ElementName;
                
                txt += ";";

                // Only the short type name is written, and ParseFromText maps it back only for the
                // schema types it lists.
                if (pgmsg.ElementType != null)
                    txt += pgmsg.ElementType.Name;

                txt = txt + ";" + pgmsg.Origin.ToString(); 
            
            }
            else if (msg is ExportMessage)
            {
                ExportMessage exMsg = msg as ExportMessage;
                // Four fields; Data, when set, becomes a fifth, and ParseFromText checks for it by
                // field count.
                txt = exMsg.GetType().ToString() + ";" + exMsg.Type.ToString() + ";" + exMsg.ExportMessageContent.ToString() + ";" + exMsg.Table.ToString();
            }
            else if (msg is TransferActionMessage)
            {
                TransferActionMessage tMsg = msg as TransferActionMessage;
                // The action is stored as its ToString text, from which TransferAction.Parse later
                // recovers only kind and table; the exception keeps only its message, and the
                // trailing separator leaves an empty sixth field when there is none.
                txt = tMsg.GetType().ToString() + ";" + tMsg.Type.ToString() + ";" + tMsg.Action.ToString() + ";" + tMsg.BaseNativeIds + ";" + tMsg.IncomingNativeIds + ";";
                if (tMsg.Exception != null)
                    txt += tMsg.Exception.Message;
            }
            else
            {
                txt = msg.GetType().ToString() + ";" + msg.Type.ToString();
            }
            // Data always comes last, so each parser checks the field count to decide whether it
            // is present.
            if (msg.Data != null)
                txt = txt + ";" + msg.Data;

            return txt;
        }

        /// <summary>
        /// Method for parsing the message from string (e.g. for the purpose of use in UI)
        /// </summary>
        /// <param name="text">the input text</param>
        /// <returns>the message which was serialized in the text</returns>
        public static Message ParseFromText(string text)
        {
            // Enum.Parse here is case-sensitive and throws on a name it does not recognise.
            string[] txt = text.Split(new Char[] { ';' });
            // Three or fewer fields means the generic layout of type name, MessageType and
            // optional Data; the type name is not checked, so a ModelMessage or
            // TransferMessageOverflow comes back as a plain Message.
            if (txt.Count() <= 3)
            {
                Message msg = new Message();
                msg.Type = (Message.MessageType) Enum.Parse(typeof(Message.MessageType), txt[1], false);
                if (txt.Count() == 3) 
                    msg.Data = txt[2];
                return msg;
            }     
            else if (txt[0] == typeof(ProgressMessage).ToString())
            {
                ProgressMessage pgmsg = new ProgressMessage();
                pgmsg.Type = (Message.MessageType) Enum.Parse(typeof(Message.MessageType), txt[1], false);
                pgmsg.Action = (ProgressMessage.ProgressMessageType) Enum.Parse(typeof(ProgressMessage.ProgressMessageType), txt[2], false);
                pgmsg.Count = Int32.Parse(txt[3]);
                // An empty name field becomes an empty string here, not null.
                pgmsg.ElementName = txt[4];
                
                // An empty field, or a name not in this list, leaves ElementType null.
                if (txt[5] != "")
                {
                    if (txt[5] == typeof(AreaLoad).Name) pgmsg.ElementType = typeof(AreaLoad);
                    else if (txt[5] == typeof(AreaSupport).Name) pgmsg.ElementType = typeof(AreaSupport);
                    else if (txt[5] == typeof(AreaSupportType).Name) pgmsg.ElementType = typeof(AreaSupportType);
                    else if (txt[5] == typeof(Bar).Name) pgmsg.ElementType = typeof(Bar);
                    else if (txt[5] == typeof(Level).Name) pgmsg.ElementType = typeof(Level);
                    else if (txt[5] == typeof(LineLoad).Name) pgmsg.ElementType = typeof(LineLoad);
                    else if (txt[5] == typeof(LineSupport).Name) pgmsg.ElementType = typeof(LineSupport);
                    else if (txt[5] == typeof(LineSupportType).Name) pgmsg.ElementType = typeof(LineSupportType);
                    else if (txt[5] == typeof(LoadCase).Name) pgmsg.ElementType = typeof(LoadCase);
                    else if (txt[5] == typeof(LoadCombination).Name) pgmsg.ElementType = typeof(LoadCombination);
                    else if (txt[5] == typeof(Node).Name) pgmsg.ElementType = typeof(Node);
                    else if (txt[5] == typeof(Panel).Name) pgmsg.ElementType = typeof(Panel);
                    else if (txt[5] == typeof(PointLoad).Name) pgmsg.ElementType = typeof(PointLoad);
                    else if (txt[5] == typeof(PointSupport).Name) pgmsg.ElementType = typeof(PointSupport);
                    else if (txt[5] == typeof(PointSupportType).Name) pgmsg.ElementType = typeof(PointSupportType);
                    else if (txt[5] == typeof(RigidLink).Name) pgmsg.ElementType = typeof(RigidLink);
                    else if (txt[5] == typeof(Load).Name) pgmsg.ElementType = typeof(Load);
                }
                pgmsg.Origin = (MessageOriginContext) Enum.Parse(typeof(MessageOriginContext), txt[6], false);
                // An eighth field, if there is one, is the Data that SerializeToText appended.
                if (txt.Count() > 7) pgmsg.Data = txt[7];
                return pgmsg;
            }
            else if (txt[0] == typeof(ExportMessage).ToString())
            {
                // Fields are type, MessageType, export kind and table, with Data as an optional
                // fifth.
                return new ExportMessage { Type = (Message.MessageType)Enum.Parse(typeof(Message.MessageType), txt[1], false),
                                           ExportMessageContent = (ExportMessage.ExportMessageType) Enum.Parse(typeof(ExportMessage.ExportMessageType), txt[2], false),
                                           Table = (ETable) Enum.Parse(typeof(ETable), txt[3], false),
                                           Data = txt.Count() > 4 ? txt[4] : null};
            }  
            else if (txt[0] == typeof(TransferActionMessage).ToString())
            {
                TransferActionMessage tmsg = new TransferActionMessage();
                tmsg.Type = (Message.MessageType)Enum.Parse(typeof(Message.MessageType), txt[1], false);
                // Parse restores only kind and table; grouping becomes None and the id lists come
                // back empty.
                tmsg.Action = TransferAction.Parse(txt[2]);
                tmsg.BaseNativeIds = txt[3];
                tmsg.IncomingNativeIds = txt[4];
                // An empty sixth field means no exception was serialized; otherwise only its
                // message text is restored, as a new plain Exception.
                if (txt[5] != "")
                    tmsg.Exception = new Exception(txt[5]);
                if (txt.Count() > 6) 
                    tmsg.Data = txt[6];
                return tmsg;
            }
            // A string with more than three fields whose first field names none of the handled
            // types yields null.
            return null;
        }

    }
    

}
