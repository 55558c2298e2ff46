/*
 * Message for an export problem, such as unsupported load types, with the affected table
 * defaulting to AreaSupports.
 */
namespace Autodesk.SMX.Core
{
    public class ExportMessage : Message
    {
        public enum ExportMessageType
        {
            Undefined,
            SomeLoadTypesNotSupported
        }

        public ExportMessage.ExportMessageType ExportMessageContent;
        public ETable Table = ETable.AreaSupports;
    }

}
