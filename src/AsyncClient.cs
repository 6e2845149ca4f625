/*
 * Wraps one TcpClient for asynchronous exchange: Initialize opens the connection and must run
 * first, since every method except Stop uses the shared client without a null check. Reads fill a
 * caller buffer and sends write UTF-8 text, and each is completed in its matching End callback.
 */
using System;
using System.Text;
using System.Net.Sockets;

public class AsyncClient
{
    private TcpClient tcpClient;
    public void Initialize(string ip, int port)
    {
        try
        {
            tcpClient = new TcpClient(ip,port);
        }
        catch (Exception)
        {
            throw;
        }
    }

    public bool IsConnected()
    {
        return tcpClient.Connected;
    }

    public void BeginRead(ref Byte[] buffer)
    {
        tcpClient.GetStream().BeginRead(buffer, 0, buffer.Length, new AsyncCallback(EndRead), buffer);
    }

    public void EndRead(IAsyncResult result)
    {
        // Completion is skipped once the client reports no connection.
        if(tcpClient.Connected)
        {
            tcpClient.GetStream().EndRead(result);
        }
    }

    public void BeginSend(string xml)
    {
        byte[] buffer = Encoding.UTF8.GetBytes(xml);
        tcpClient.GetStream().BeginWrite(buffer, 0, buffer.Length, new AsyncCallback(EndSend), buffer);
    }

    public void EndSend(IAsyncResult result)
    {
        if(tcpClient.Connected)
            tcpClient.GetStream().EndWrite(result);
    }

    public void Stop()
    {
        try
        {
            // Null when Initialize never ran or its connect threw.
            if (tcpClient != null)
            {
                if (tcpClient.Connected)
                {
                    tcpClient.Close();
                }
            }
        }
        catch(Exception)
        {

        }
    }
}
