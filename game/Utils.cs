using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.Linq;
using System;

public static class Utils
{
    private static System.Random rng = new System.Random();
    public static string ntpServer = "time.windows.com";
    public static int ntpPort = 123;

    /// <summary>
    /// An empty list throws, because Next(0) returns 0 and index 0 is out of range.
    /// </summary>
    public static T RandomElement<T>(this IList<T> list)
    {
        return list[rng.Next(list.Count)];
    }

    public static T RandomElementExcluding<T>(this IList<T> list, T element)
    {
        // If the element is absent or the list has fewer than two items, any element may come
        // back. A one-item list can return the excluded element.
        if (list.IndexOf(element) < 0 || list.Count < 2)
        {
            return list.RandomElement();
        }

        // Only the first occurrence is excluded. For [a, b, a] excluding a, the indices are {1,
        // 2}, so a can still be returned.
        var range = Enumerable.Range(0, list.Count).Where(a => a != list.IndexOf(element)).ToArray();
        return list[range[rng.Next(range.Length)]];
    }

    public static T RandomElement<T>(this T[] array)
    {
        return array[rng.Next(array.Length)];
    }

    public static DateTime GetNetworkTime()
    {
        //default Windows time server
        // NTP message size - 16 bytes of the digest (RFC 2030)
        var ntpData = new byte[48];

        //Setting the Leap Indicator, Version Number and Mode values
        ntpData[0] = 0x1B; //LI = 0 (no warning), VN = 3 (IPv4 only), Mode = 3 (Client Mode)
        // Only the first resolved address is tried. DNS errors, socket errors and the 3 s receive
        // timeout all reach the caller as exceptions.
        var addresses = Dns.GetHostEntry(ntpServer).AddressList;

        //The UDP port number assigned to NTP is 123
        var ipEndPoint = new IPEndPoint(addresses[0], ntpPort);
        //NTP uses UDP

        using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
        {
            socket.Connect(ipEndPoint);

            //Stops code hang if NTP is blocked
            socket.ReceiveTimeout = 3000;

            socket.Send(ntpData);
            socket.Receive(ntpData);
            socket.Close();
        }

        //Offset to get to the "Transmit Timestamp" field (time at which the reply 
        //departed the server for the client, in 64-bit timestamp format."
        const byte serverReplyTime = 40;

        //Get the seconds part
        ulong intPart = BitConverter.ToUInt32(ntpData, serverReplyTime);

        //Get the seconds fraction
        ulong fractPart = BitConverter.ToUInt32(ntpData, serverReplyTime + 4);

        //Convert From big-endian to little-endian
        intPart = SwapEndianness(intPart);
        fractPart = SwapEndianness(fractPart);

        // The fraction is counted in 1/2^32 s. With intPart = 2 and fractPart = 0x80000000, the
        // result is 2000 + 500 = 2500 ms.
        var milliseconds = intPart * 1000 + fractPart * 1000 / 0x100000000L;

        //**UTC** time
        var networkDateTime = (new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddMilliseconds(milliseconds);

        // The result is in the device's local time zone, not UTC.
        return networkDateTime.ToLocalTime();
    }

    /// <summary>
    /// Reverses the byte order of the low 32 bits and ignores any higher bits. For example,
    /// 0x11223344 becomes 0x44332211.
    /// </summary>
    private static uint SwapEndianness(ulong x)
    {
        return (uint)(((x & 0x000000ff) << 24) +
                       ((x & 0x0000ff00) << 8) +
                       ((x & 0x00ff0000) >> 8) +
                       ((x & 0xff000000) >> 24));
    }
}
