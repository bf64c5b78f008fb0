// Stand-in for the message dispatcher package (com.ootii.Messages): listeners by message type,
// immediate sends, and delayed sends delivered by the frames once their delay has passed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.ootii.Messages
{
    public delegate void MessageHandler(IMessage rMessage);

    public interface IMessage
    {
        string Type { get; set; }
        object Sender { get; set; }
        object Data { get; set; }
        float Delay { get; set; }
        bool IsHandled { get; set; }
    }

    public class Message : IMessage
    {
        public string Type { get; set; }
        public object Sender { get; set; }
        public object Data { get; set; }
        public float Delay { get; set; }
        public bool IsHandled { get; set; }
    }

    public static class EnumMessageDelay
    {
        public const float IMMEDIATE = 0f;
    }

    public static class MessageDispatcher
    {
        static readonly Dictionary<string, List<MessageHandler>> s_handlers = new Dictionary<string, List<MessageHandler>>();
        static readonly List<KeyValuePair<float, IMessage>> s_delayed = new List<KeyValuePair<float, IMessage>>();
        static readonly List<KeyValuePair<string, MessageHandler>> s_pendingRemovals = new List<KeyValuePair<string, MessageHandler>>();

        static MessageDispatcher()
        {
            EngineLoop.PackageUpdate += Update;
            EngineLoop.PackageReset += () => { s_handlers.Clear(); s_delayed.Clear(); s_pendingRemovals.Clear(); };
        }

        public static void AddListener(string rMessageType, MessageHandler rHandler) { AddListener(rMessageType, rHandler, false); }
        /// <summary>
        /// rImmediate is ignored and the handler is added at once. In the package, false defers the
        /// addition to the next update, as a removal is deferred here.
        /// </summary>
        public static void AddListener(string rMessageType, MessageHandler rHandler, bool rImmediate)
        {
            if (!s_handlers.TryGetValue(rMessageType, out var list)) s_handlers[rMessageType] = list = new List<MessageHandler>();
            list.Add(rHandler);
        }

        /// <summary>Removes now when immediate, else at the next update, as the package does.</summary>
        public static void RemoveListener(string rMessageType, MessageHandler rHandler) { RemoveListener(rMessageType, rHandler, false); }
        public static void RemoveListener(string rMessageType, MessageHandler rHandler, bool rImmediate)
        {
            if (rImmediate) Remove(rMessageType, rHandler);
            else s_pendingRemovals.Add(new KeyValuePair<string, MessageHandler>(rMessageType, rHandler));
        }

        static void Remove(string type, MessageHandler handler)
        {
            if (s_handlers.TryGetValue(type, out var list)) list.Remove(handler);
        }

        public static void SendMessage(string rType) { SendMessage(null, rType, null, 0f); }
        public static void SendMessage(string rType, float rDelay) { SendMessage(null, rType, null, rDelay); }
        public static void SendMessage(object rSender, string rType, object rData, float rDelay = 0f)
        {
            SendMessage(new Message { Sender = rSender, Type = rType, Data = rData, Delay = rDelay });
        }
        public static void SendMessage(IMessage rMessage)
        {
            // Any delay of zero or less is dispatched at once. The package holds a message sent
            // with its next-update delay, a negative value, until the next update, and this stub's
            // EnumMessageDelay has no such constant.
            if (rMessage.Delay > 0f) s_delayed.Add(new KeyValuePair<float, IMessage>(Time.time + rMessage.Delay, rMessage));
            else Dispatch(rMessage);
        }

        static void Dispatch(IMessage message)
        {
            if (!s_handlers.TryGetValue(message.Type, out var list)) return;
            foreach (MessageHandler handler in list.ToArray())
                if (list.Contains(handler)) handler(message);
        }

        static void Update()
        {
            foreach (var removal in s_pendingRemovals.ToList()) Remove(removal.Key, removal.Value);
            s_pendingRemovals.Clear();
            foreach (var due in s_delayed.Where(d => d.Key <= Time.time + 1e-4f).ToList())
            {
                s_delayed.Remove(due);
                Dispatch(due.Value);
            }
        }
    }
}
