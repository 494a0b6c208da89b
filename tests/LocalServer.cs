/*
 * Serves HTTP on a free loopback port and points the game's web requests at it through
 * PROGRAM_WWW_REDIRECT. The constructor picks the port and starts the listener and a background
 * thread. That thread hands each request to the handler and then closes the response. Dispose
 * clears the variable and closes the listener, which ends the thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// A server on this machine that answers the game's fixed addresses through the WWW redirect setting.
/// The handler gets the request and fills the response; it runs until disposed.
/// </summary>
public sealed class LocalServer : IDisposable
{
    readonly HttpListener m_listener = new HttpListener();
    readonly Action<HttpListenerRequest, HttpListenerResponse> m_handler;

    public LocalServer(Action<HttpListenerRequest, HttpListenerResponse> handler)
    {
        m_handler = handler;
        // Port 0 lets the system pick a free port, which the probe reads and releases for the
        // HttpListener.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        url = "http://127.0.0.1:" + port + "/";
        m_listener.Prefixes.Add(url);
        m_listener.Start();
        // Background, so a thread still waiting for requests does not keep the process alive.
        new Thread(Serve) { IsBackground = true }.Start();
        Environment.SetEnvironmentVariable("PROGRAM_WWW_REDIRECT", url.TrimEnd('/'));
    }

    public string url { get; }

    /// <summary>
    /// Writes a text body.
    /// </summary>
    public static void Send(HttpListenerResponse response, string body, int status = 200)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        response.StatusCode = status;
        // The stream is not closed here; Serve closes the response after the handler returns.
        response.OutputStream.Write(bytes, 0, bytes.Length);
    }

    void Serve()
    {
        while (m_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                // Closing the listener makes GetContext throw, which ends the loop.
                context = m_listener.GetContext();
            }
            catch (HttpListenerException)
            {
                return;
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            try
            {
                m_handler(context.Request, context.Response);
            }
            finally
            {
                // Closed even when the handler throws, so every request still gets an answer.
                context.Response.Close();
            }
        }
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("PROGRAM_WWW_REDIRECT", null);
        m_listener.Close();
    }
}
