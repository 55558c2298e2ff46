/*
 * Describes progress while a batch of elements of one type is processed: a start message with the
 * total count and origin, one message per element, and an end message. Static factories fill only
 * the fields each stage needs and leave the rest at the constructor defaults, so Count stays 0 and
 * Origin stays Undefined unless a factory sets them.
 */
using System;

namespace Autodesk.SMX.Core
{
    public class ProgressMessage : Message
    {
        public enum ProgressMessageType
        {
            Undefined = 0,
            StartProcessElements = 1,
            ProcessElement = 2,
            EndProcessElements = 3
        };

        public MessageOriginContext Origin { get; set; }

        public ProgressMessage.ProgressMessageType Action { get; set; }
        public int Count { get; set; }
        public string ElementName { get; set; }
        public Type ElementType { get; set; } 
        
        /// <summary>
        /// Runs after the base constructor, so it replaces the base type Undefined with Info, which
        /// every factory-built message keeps.
        /// </summary>
        public ProgressMessage()
        {
            Action = ProgressMessage.ProgressMessageType.Undefined;
            Type = Message.MessageType.Info;
            Data = null;
            Origin = MessageOriginContext.Undefined;
        }

        public static ProgressMessage MessageStartElementsProcess(Type elementType, int count, MessageOriginContext origin)
        {
            return new ProgressMessage { Action = ProgressMessageType.StartProcessElements, ElementType = elementType, Count = count, Origin = origin };
        }
        public static ProgressMessage MessageProcessElement(Type elementType, string name)
        {
            return new ProgressMessage { Action = ProgressMessageType.ProcessElement, ElementType = elementType, ElementName = name };
        }
        /// <summary>
        /// Same as the two-argument overload but also records a count, which otherwise stays 0.
        /// </summary>
        public static ProgressMessage MessageProcessElement(Type elementType, string name, int count)
        {
            return new ProgressMessage { Action = ProgressMessageType.ProcessElement, ElementType = elementType, Count = count, ElementName = name };
        }
        public static ProgressMessage MessageEndElementsProcess(Type elementType)
        {
            return new ProgressMessage { Action = ProgressMessageType.EndProcessElements, ElementType = elementType };
        }

    }

}
