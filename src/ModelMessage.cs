/*
 * Message for a model-level issue; its content starts as Undefined, and the one named issue is
 * several supported nodes joined by a rigid link.
 */
namespace Autodesk.SMX.Core
{
    public class ModelMessage : Message
    {
        public enum ModelMessageType
        {
            Undefined,
            MoreThanOneSupportedNodeConnectedWithRigidLink
        }

        public ModelMessage.ModelMessageType ModelMessageContent { get; set; }

        public ModelMessage()
        {
            ModelMessageContent = ModelMessage.ModelMessageType.Undefined;
        }
    }

}
