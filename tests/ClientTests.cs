/*
 * xUnit tests that run SocketClient and AsyncClient against a real loopback TCP listener opened
 * through Peer. Each test accepts the server-side socket where it checks bytes, then stops its
 * listener. SocketClient is driven only by static calls with no handle passed between them, while
 * each AsyncClient test makes its own instance.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

static class Peer
{
    public static TcpListener Listen(out int port)
    {
        // Port 0 lets the OS pick a free port, which is read back from LocalEndpoint after Start.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
        return listener;
    }
}

public class SocketClientTests
{
    [Fact]
    public void StartClientConnectsOrThrows()
    {
        TcpListener listener = Peer.Listen(out int port);
        SocketClient.StartClient("127.0.0.1", port.ToString());
        Assert.NotNull(listener.AcceptSocket());
        listener.Stop();
        // Once the listener stops, nothing accepts on that port, so connecting again must raise
        // SocketException; a non-numeric port must raise FormatException.
        Assert.Throws<SocketException>(() => SocketClient.StartClient("127.0.0.1", port.ToString()));
        Assert.Throws<FormatException>(() => SocketClient.StartClient("127.0.0.1", "port"));
    }

    [Fact]
    public void SendMsgAndReceiveMsg()
    {
        TcpListener listener = Peer.Listen(out int port);
        SocketClient.StartClient("127.0.0.1", port.ToString());
        Socket peer = listener.AcceptSocket();
        SocketClient.SendMsg(new byte[] { 1, 2, 3 });
        byte[] got = new byte[8];
        Assert.Equal(3, peer.Receive(got));
        peer.Send(new byte[] { 4, 5 });
        Assert.Equal(new byte[] { 4, 5 }, SocketClient.ReceiveMsg());
        listener.Stop();
    }

    [Fact]
    public void StopClientClosesAndReceiveMsgGivesNull()
    {
        TcpListener listener = Peer.Listen(out int port);
        SocketClient.StartClient("127.0.0.1", port.ToString());
        Socket peer = listener.AcceptSocket();
        SocketClient.StopClient();
        // A Receive of 0 means the client closed the connection; afterwards ReceiveMsg is expected
        // to return null.
        Assert.Equal(0, peer.Receive(new byte[8]));
        Assert.Null(SocketClient.ReceiveMsg());
        listener.Stop();
    }
}

public class AsyncClientTests
{
    [Fact]
    public void InitializeConnects()
    {
        TcpListener listener = Peer.Listen(out int port);
        AsyncClient client = new AsyncClient();
        client.Initialize("127.0.0.1", port);
        Assert.True(client.IsConnected());
        listener.Stop();
    }

    [Fact]
    public void BeginSendSendsText()
    {
        TcpListener listener = Peer.Listen(out int port);
        AsyncClient client = new AsyncClient();
        client.Initialize("127.0.0.1", port);
        Socket peer = listener.AcceptSocket();
        // "héllo" is five characters but six UTF-8 bytes, so it fits the 8-byte buffer.
        client.BeginSend("héllo");
        byte[] got = new byte[8];
        int count = peer.Receive(got);
        Assert.Equal("héllo", Encoding.UTF8.GetString(got, 0, count));
        listener.Stop();
    }

    [Fact]
    public void BeginReadFillsBuffer()
    {
        TcpListener listener = Peer.Listen(out int port);
        AsyncClient client = new AsyncClient();
        client.Initialize("127.0.0.1", port);
        Socket peer = listener.AcceptSocket();
        byte[] buffer = new byte[2];
        client.BeginRead(ref buffer);
        peer.Send(new byte[] { 7, 9 });
        // BeginRead fills the caller's array in the background, so the test polls up to 5000 ms
        // for the last byte.
        Assert.True(SpinWait.SpinUntil(() => buffer[1] == 9, 5000));
        Assert.Equal(7, buffer[0]);
        listener.Stop();
    }

    [Fact]
    public void StopCloses()
    {
        // Stop on a client that was never initialized must not throw.
        new AsyncClient().Stop();
        TcpListener listener = Peer.Listen(out int port);
        AsyncClient client = new AsyncClient();
        client.Initialize("127.0.0.1", port);
        client.Stop();
        Assert.False(client.IsConnected());
        listener.Stop();
    }
}
