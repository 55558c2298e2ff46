/*
 * Callback that receives messages, answers whether work should go on, and confirms requests
 * described by ObserverConfirmationDesc.
 */
namespace Autodesk.SMX.Core
{
    public interface IObserver
    {
        void Message(Message message);

        bool ShouldContinue();

        bool Confirm(ObserverConfirmationDesc observerConfirmationDesc);
    }

    public class ObserverConfirmationDesc
    {
    }
}
