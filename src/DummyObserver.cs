/*
 * Implements IObserver as a no-op: messages are discarded, work always continues, and every
 * confirmation request is answered yes.
 */
namespace Autodesk.SMX.Core
{
    public class DummyObserver : IObserver
    {
        public void Message(Message message)
        {
            // dump any message
        }

        public bool ShouldContinue()
        {
            return true;
        }

        public bool Confirm(ObserverConfirmationDesc observerConfirmationDesc)
        {
            return true;
        }
    }

}
