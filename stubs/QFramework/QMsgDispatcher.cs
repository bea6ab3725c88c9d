// Stands in for QFramework's logic message bus (IMsgReceiver, IMsgSender, VoidDelegate.WithParams,
// QMsgDispatcher): handlers registered by message name, called in registration order on send.
// A handler whose object the engine has destroyed (Equals(null), as Unity objects answer) is dropped,
// since Engine.Reset destroys objects without their OnDestroy unregistering.
using System.Collections.Generic;

namespace QFramework
{
    public interface IMsgReceiver { }

    public interface IMsgSender { }

    public class VoidDelegate
    {
        public delegate void WithParams(params object[] paramList);
    }

    public static class QMsgDispatcher
    {
        static readonly Dictionary<string, List<VoidDelegate.WithParams>> handlers = new Dictionary<string, List<VoidDelegate.WithParams>>();

        // A handler registered twice under one name is kept once; the same method group removes it.
        public static void RegisterLogicMsg(this IMsgReceiver self, string msgName, VoidDelegate.WithParams callback)
        {
            if (!handlers.TryGetValue(msgName, out var list)) handlers[msgName] = list = new List<VoidDelegate.WithParams>();
            if (!list.Contains(callback)) list.Add(callback);
        }

        public static void UnRegisterLogicMsg(this IMsgReceiver self, string msgName, VoidDelegate.WithParams callback)
        {
            if (handlers.TryGetValue(msgName, out var list)) list.Remove(callback);
        }

        // Sends to the handlers registered when the send starts; one removed during the send is skipped.
        public static void SendLogicMsg(this IMsgSender sender, string msgName, params object[] paramList)
        {
            if (!handlers.TryGetValue(msgName, out var list)) return;
            list.RemoveAll(callback => callback.Target != null && callback.Target.Equals(null));
            foreach (var callback in list.ToArray())
                if (list.Contains(callback)) callback(paramList);
        }
    }
}
