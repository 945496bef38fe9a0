// Stand-in for an internet time server: small working replacement, an NTP responder on UDP 127.0.0.1, on a free port.
using System;
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public static class TimeServer
{
    static Thread thread;
    static readonly object gate = new object();
    public static int Port;

    public static string Start()
    {
        lock (gate)
        {
            if (thread == null)
            {
                // A real time server answers on NTP's port 123. This one binds loopback at a port
                // the system picks, so clients must use Port.
                var socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
                Port = ((IPEndPoint)socket.Client.LocalEndPoint).Port;
                thread = new Thread(() => Serve(socket)) { IsBackground = true, Name = "TimeServer" };
                thread.Start();
            }
        }
        return "127.0.0.1";
    }

    static void Serve(UdpClient socket)
    {
        var from = new IPEndPoint(IPAddress.Any, 0);
        while (true)
        {
            byte[] request;
            try { request = socket.Receive(ref from); }
            catch (SocketException) { continue; }
            if (request.Length < 48) continue;
            var reply = new byte[48];
            reply[0] = 0x1C; // LI 0, version 3, mode 4 (server)
            reply[1] = 1;
            Array.Copy(request, 40, reply, 24, 8);
            long ticks = (DateTime.UtcNow - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks;
            uint seconds = (uint)(ticks / TimeSpan.TicksPerSecond);
            uint fraction = (uint)((ticks % TimeSpan.TicksPerSecond << 32) / TimeSpan.TicksPerSecond);
            foreach (int at in new[] { 32, 40 })
            {
                BinaryPrimitives.WriteUInt32BigEndian(reply.AsSpan(at), seconds);
                BinaryPrimitives.WriteUInt32BigEndian(reply.AsSpan(at + 4), fraction);
            }
            Engine.Print("[time] answered a time request");
            socket.Send(reply, reply.Length, from);
        }
    }
}
