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
            IPAddress ip_return = IPAddress.Parse(ip);
            int port_return = Convert.ToInt32(port);
            IPEndPoint remoteEP = new IPEndPoint(ip_return, port_return);
            sender = new Socket(ip_return.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                sender.Connect(remoteEP);
                var temp = sender.RemoteEndPoint.ToString();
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
            sender.Shutdown(SocketShutdown.Both);
            sender.Close();
        }
        catch (Exception)
        {
            throw;
        }
    }
}
