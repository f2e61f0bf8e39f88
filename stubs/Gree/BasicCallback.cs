// Stand-in for the OpenFeint/GREE social plugin: the callback the native dialogs answer.
namespace Gree.Unity
{
    public class BasicCallback
    {
        public virtual void OnSucceed()
        {
        }

        public virtual void OnError()
        {
        }

        public virtual void OnCancel()
        {
        }
    }
}
