using System;
using JallaTra.Core.Networking;
using WebSocketSharp;

namespace JallaTra.Core.Data
{
    /// <summary>Live game updates over a web socket: one socket for a league's channel ("nfl"); each message is an SAOGame in JSON.</summary>
    public class SocketManager
    {
        public const string SocketAddress = "wss://live.sportsapp.example/socket/";

        public WebSocket ws { get; }

        public SocketManager(string channel)
        {
            ws = new WebSocket(SocketUrl(SocketAddress + Uri.EscapeDataString(channel ?? "")));
        }

        /// <summary>The socket's address after ServerAddress.Map, with an http(s) base turned into ws(s).</summary>
        public static string SocketUrl(string address)
        {
            var mapped = ServerAddress.Map(address);
            if (mapped.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                return "wss://" + mapped.Substring("https://".Length);
            }
            if (mapped.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                return "ws://" + mapped.Substring("http://".Length);
            }
            return mapped;
        }

        public void Connect()
        {
            ws.ConnectAsync();
        }

        public void Close()
        {
            if (ws.ReadyState == WebSocketState.Open || ws.ReadyState == WebSocketState.Connecting)
            {
                ws.CloseAsync();
            }
        }
    }
}
