/*
 * Sends each argument after the first two to the host and port those two arguments name, as UTF-8
 * text, and prints what comes back. It does this first through the static SocketClient and then
 * through an AsyncClient, whose connection state it prints before and after Stop.
 */
#:project ../src/Sockets.csproj
using System;
using System.Text;
using System.Threading;

public class Example
{
    public static void Main(string[] args)
    {
        SocketClient.StartClient(args[0], args[1]);
        for (int i = 2; i < args.Length; i++)
        {
            SocketClient.SendMsg(Encoding.UTF8.GetBytes(args[i]));
            Console.WriteLine(Encoding.UTF8.GetString(SocketClient.ReceiveMsg()));
        }
        SocketClient.StopClient();

        AsyncClient client = new AsyncClient();
        client.Initialize(args[0], Convert.ToInt32(args[1]));
        for (int i = 2; i < args.Length; i++)
        {
            byte[] buffer = new byte[1024];
            client.BeginRead(ref buffer);
            client.BeginSend(args[i]);
            int length = Encoding.UTF8.GetByteCount(args[i]);
            // Polls up to 5000 ms for the byte at index length - 1 to turn nonzero; for "hi",
            // length is 2 and it waits on buffer[1].
            SpinWait.SpinUntil(() => buffer[length - 1] != 0, 5000);
            Console.WriteLine(Encoding.UTF8.GetString(buffer).TrimEnd('\0'));
        }
        Console.WriteLine(client.IsConnected());
        client.Stop();
        Console.WriteLine(client.IsConnected());
    }
}
