// Stand-in for the update web service at updates.example that com/garvavia/Service.cs calls: an
// HTTP server on 127.0.0.1 that the program reaches through its proxy setting
// (http_proxy=http://127.0.0.1:PORT). It answers the SOAP call GetUpdateInfo by comparing the
// version asked about with the version of the update package it serves, and serves the package's
// bytes at the Url it gives.
// Usage: mono UpdateService.exe PORT [PACKAGE VERSION]   (no package: no update is available)
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Xml;

static class UpdateService
{
	const string Namespace = "http://updates.example/";
	static string package;
	static Version version;

	static void Main(string[] args)
	{
		if (args.Length > 2)
		{
			package = args[1];
			version = new Version(args[2]);
		}
		TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
		listener.Start();
		Console.WriteLine("Update service on 127.0.0.1:" + args[0]);
		while (true)
		{
			using (TcpClient client = listener.AcceptTcpClient())
			{
				try
				{
					Serve(client.GetStream());
				}
				catch (IOException)
				{
				}
			}
		}
	}

	static string ReadLine(Stream s)
	{
		StringBuilder line = new StringBuilder();
		int c;
		while ((c = s.ReadByte()) != -1 && c != '\n')
			if (c != '\r') line.Append((char)c);
		return line.ToString();
	}

	static void Serve(Stream s)
	{
		string[] request = ReadLine(s).Split(' ');
		if (request.Length < 2) return;
		int length = 0;
		bool expectContinue = false;
		for (string header = ReadLine(s); header != ""; header = ReadLine(s))
		{
			string name = header.Split(':')[0].Trim().ToLower();
			string value = header.Substring(header.IndexOf(':') + 1).Trim();
			if (name == "content-length") length = int.Parse(value);
			if (name == "expect" && value.ToLower() == "100-continue") expectContinue = true;
		}
		if (expectContinue) Write(s, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
		byte[] body = new byte[length];
		for (int read = 0; read < length; )
		{
			int n = s.Read(body, read, length - read);
			if (n <= 0) return;
			read += n;
		}
		// Through a proxy the request names the whole URL.
		string path = request[1].StartsWith("http://") ? new Uri(request[1]).AbsolutePath : request[1];
		if (request[0] == "POST" && path.EndsWith("/Service.asmx"))
			Respond(s, "200 OK", "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(GetUpdateInfo(body)));
		else if (request[0] == "GET" && package != null && path == "/" + Path.GetFileName(package))
			Respond(s, "200 OK", "application/octet-stream", File.ReadAllBytes(package));
		else
			Respond(s, "404 Not Found", "text/plain", Encoding.ASCII.GetBytes("Not found"));
	}

	/// <summary>
	/// The answer to GetUpdateInfo(name, res, maj, min, bld): available when the package's version
	/// is newer than maj.min.bld.
	/// </summary>
	static string GetUpdateInfo(byte[] body)
	{
		XmlDocument soap = new XmlDocument();
		soap.LoadXml(Encoding.UTF8.GetString(body));
		XmlNamespaceManager ns = new XmlNamespaceManager(soap.NameTable);
		ns.AddNamespace("u", Namespace);
		XmlNode call = soap.SelectSingleNode("//u:GetUpdateInfo", ns);
		Version asked = new Version(int.Parse(call.SelectSingleNode("u:maj", ns).InnerText),
			int.Parse(call.SelectSingleNode("u:min", ns).InnerText), int.Parse(call.SelectSingleNode("u:bld", ns).InnerText));
		bool available = version != null && version > asked;
		string url = available ? "http://updates.example/" + Path.GetFileName(package) : "";
		return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
			"<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
			"<GetUpdateInfoResponse xmlns=\"" + Namespace + "\"><GetUpdateInfoResult>" +
			"<Url>" + SecurityElement.Escape(url) + "</Url>" +
			"<IsAvailable>" + (available ? "true" : "false") + "</IsAvailable>" +
			"<newVersion>" + (available ? version.ToString() : "") + "</newVersion>" +
			"</GetUpdateInfoResult></GetUpdateInfoResponse></soap:Body></soap:Envelope>";
	}

	static void Respond(Stream s, string status, string type, byte[] content)
	{
		Write(s, Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " +
			content.Length + "\r\nConnection: close\r\n\r\n"));
		Write(s, content);
	}

	static void Write(Stream s, byte[] data)
	{
		s.Write(data, 0, data.Length);
		s.Flush();
	}
}
