/*
 * Keeps one process-wide map from channel name to a list of subscribers, and delivers a payload to
 * each subscriber of a channel. When a handler is bound to an Entity, Subscribe records that
 * entity's ID as the handler's owner. ClearOwner can then remove all of one entity's handlers
 * across every channel, and Clear drops every channel at once. Nothing here locks the map.
 */
using System;
using System.Collections.Generic;

namespace MercuryEngine
{
    public static class MessageBus
    {
        public static void Subscribe(string channel, Action<object> handler)
        {
            // A null or empty channel, or a null handler, is ignored without an error.
            if (string.IsNullOrEmpty(channel) || handler == null)
                return;

            if (!s_Channels.TryGetValue(channel, out List<Sub> subs))
                s_Channels[channel] = subs = new List<Sub>();

            // Static lambdas and handlers whose target is not an Entity get owner 0. Duplicates
            // are not checked, so subscribing the same handler twice makes it run twice per
            // publish.
            ulong owner = (handler.Target as Entity)?.ID ?? 0;
            subs.Add(new Sub { Owner = owner, Handler = handler });
        }

        public static void Unsubscribe(string channel, Action<object> handler)
        {
            if (handler == null || string.IsNullOrEmpty(channel)) return;
            // RemoveAll drops every matching entry, including duplicates. The emptied list stays
            // in the map, and Publish returns early when a list has no subscribers.
            if (s_Channels.TryGetValue(channel, out List<Sub> subs))
                subs.RemoveAll(s => s.Handler == handler);
        }

        public static void Publish(string channel, object payload = null)
        {
            if (string.IsNullOrEmpty(channel) ||
                !s_Channels.TryGetValue(channel, out List<Sub> subs) ||
                subs.Count == 0)
                return;

            // Snapshot: a handler may subscribe or unsubscribe while we dispatch.
            Sub[] snapshot = subs.ToArray();
            foreach (Sub sub in snapshot)
            {
                // A handler that throws is logged, and the loop goes on to the next subscriber.
                try
                {
                    sub.Handler(payload);
                }
                catch (Exception ex)
                {
                    Debug.Log($"[MessageBus] handler on '{channel}' threw: {ex.Message}");
                }
            }
        }

        internal static void ClearOwner(ulong ownerId)
        {
            // An ownerId of 0 matches every handler whose target was not an Entity.
            foreach (var channel in s_Channels)
                channel.Value.RemoveAll(s => s.Owner == ownerId);
        }

        internal static void Clear() => s_Channels.Clear();

        private struct Sub
        {
            public ulong Owner;
            public Action<object> Handler;
        }

        private static readonly Dictionary<string, List<Sub>> s_Channels = new Dictionary<string, List<Sub>>();
    }
}
