// Stand-in for the receipt verification server that InAppHandler.verifyReceiptForAndroid posts to: a small
// HTTP server on 127.0.0.1 that answers {"status_code":"001"} when "hash" is the MD5 of the unescaped
// "signed_data", and {"status_code":"002"} otherwise.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

public class ReceiptServer
{
	HttpListener listener = new HttpListener ();
	public string url;

	/// <summary>Starts listening on a free port of this machine; url is the address to post to.</summary>
	public ReceiptServer ()
	{
		TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
		probe.Start ();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop ();
		url = "http://127.0.0.1:" + port + "/inapp/verify/";
		listener.Prefixes.Add (url);
		listener.Start ();
		listener.BeginGetContext (answer, null);
	}

	public void Stop () { listener.Close (); }

	void answer (IAsyncResult result)
	{
		HttpListenerContext context;
		try {
			context = listener.EndGetContext (result);
			listener.BeginGetContext (answer, null);
		} catch (Exception) {
			return;
		}
		string status = "002";
		try {
			string body = new StreamReader (context.Request.InputStream).ReadToEnd ();
			using (JsonDocument doc = JsonDocument.Parse (body)) {
				string signedData = Uri.UnescapeDataString (doc.RootElement.GetProperty ("signed_data").GetString ());
				string hash = Convert.ToHexString (MD5.HashData (Encoding.ASCII.GetBytes (signedData)));
				if (hash.Equals (doc.RootElement.GetProperty ("hash").GetString (), StringComparison.OrdinalIgnoreCase))
					status = "001";
			}
		} catch (Exception) {
		}
		byte[] reply = Encoding.UTF8.GetBytes ("{\"status_code\":\"" + status + "\"}");
		context.Response.ContentType = "application/json";
		context.Response.OutputStream.Write (reply, 0, reply.Length);
		context.Response.Close ();
	}
}
