using com.ootii.Messages;

/// <summary>
/// Adds and removes a set of message listeners in one call.
/// </summary>
public static class MessageDispatcherUtility
{
    public class Listener
    {
        public readonly string MessageType;
        public readonly MessageHandler Handler;

        public Listener( string messageType, MessageHandler handler )
        {
            MessageType = messageType;
            Handler = handler;
        }
    }

    public static Listener[] CreateAndAddListeners( params Listener[] listeners )
    {
        foreach( Listener listener in listeners )
        {
            MessageDispatcher.AddListener( listener.MessageType, listener.Handler );
        }
        return listeners;
    }

    /// <summary>
    /// Immediate removal takes effect at once; otherwise the dispatcher removes them at its next update.
    /// </summary>
    public static void RemoveListeners( Listener[] listeners, bool immediate = false )
    {
        foreach( Listener listener in listeners )
        {
            MessageDispatcher.RemoveListener( listener.MessageType, listener.Handler, immediate );
        }
    }
}
