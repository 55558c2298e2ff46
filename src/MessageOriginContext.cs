/*
 * Origin context carried by progress messages; Undefined is its only value here.
 */
namespace Autodesk.SMX.Core
{
    public enum MessageOriginContext
    {
        Undefined
    }
}
