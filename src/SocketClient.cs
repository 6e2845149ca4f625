/*
 * Holds one static TCP socket shared by every caller: StartClient parses the address and port text
 * and connects, and it must succeed before the other methods use the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;

public class SocketClient
{
    static Socket sender;
    public static void StartClient(string ip, string port)
    {
        try
        {
            IPAddress ipAddress = IPAddress.Parse(ip);
            // Throws on non-numeric port text, and IPEndPoint throws for ports outside 0 to 65535.
            int portNumber = Convert.ToInt32(port);
            IPEndPoint remoteEP = new IPEndPoint(ipAddress, portNumber);
            sender = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                sender.Connect(remoteEP);
            }
            catch (Exception)
            {
                throw;
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    public static void SendMsg(byte[] msg)
    {
        try
        {
            sender.Send(msg);
        }
        catch (Exception)
        {
            throw;
        }
    }

    public static byte[] ReceiveMsg()
    {
        byte[] bytes = new byte[1024];
        try
        {
            // Reads at most 1024 bytes per call, so 300 bytes received yield a 300-byte copy, and
            // any failure yields null.
            int bytesRec = sender.Receive(bytes);

            byte[] array = new byte[bytesRec];
            Buffer.BlockCopy(bytes, 0, array, 0, bytesRec);
            return array;
        }
        catch (Exception)
        {
            return null;
        }
    }

    public static void StopClient()
    {
        try
        {
            // Shutdown ends both directions before Close releases the socket.
            sender.Shutdown(SocketShutdown.Both);
            sender.Close();
        }
        catch (Exception)
        {
            throw;
        }
    }
}
