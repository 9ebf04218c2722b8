// Stand-in for the CDN the client patches from (UpdatePatchManager.UpdateURL_AKAMAI / UpdateURL_ALIYUN): a
// loopback HTTP server that the client reaches as its HTTP proxy (http_proxy, or HttpClient.DefaultProxy
// in-process), so the client's own CDN addresses come here. It serves files by the URL asked for (less its
// query), 404 otherwise, as a CDN without the file fails. What it holds at start is what a fresh device
// downloads (Publish); Put, Clear and DelayMs change what it holds and how fast it answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class CdnServer
{
	public const int DefaultPort = 8080;
	/// <summary>The patch's version of every file it lists (newer than the zips' c_fZipFileVersion).</summary>
	public const string PatchVersion = "0.60001";

	public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
	public readonly Dictionary<string, int> DelayMs = new Dictionary<string, int>();
	public bool Verbose = true;
	public int Port { get; private set; }
	public string Address { get { return "http://127.0.0.1:" + Port; } }
	TcpListener m_Listener;

	/// <summary>Listens on 127.0.0.1 (port 0: any free one) with what a fresh device downloads.</summary>
	public CdnServer Start(int port = 0)
	{
		m_Listener = new TcpListener(IPAddress.Loopback, port);
		m_Listener.Start();
		Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
		Publish();
		TcpListener listener = m_Listener;
		Task.Run(async () =>
		{
			try { while (true) { TcpClient c = await listener.AcceptTcpClientAsync(); _ = Task.Run(() => Answer(c)); } }
			catch (ObjectDisposedException) { }
			catch (SocketException) { }
		});
		return this;
	}
	public void Stop() { m_Listener?.Stop(); }

	async Task Answer(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			var reader = new StreamReader(stream, Encoding.ASCII);
			string url = ((await reader.ReadLineAsync() ?? "").Split(' ').ElementAtOrDefault(1) ?? "").Split('?')[0];
			while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
			byte[] body; int delay;
			lock (Files) { Files.TryGetValue(url, out body); DelayMs.TryGetValue(url, out delay); }
			if (delay > 0) await Task.Delay(delay);
			if (Verbose) Console.WriteLine("[CDN] " + url + (body != null ? " " + body.Length + " bytes" : " 404"));
			byte[] head = Encoding.ASCII.GetBytes((body != null ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + (body?.Length ?? 0) + "\r\nConnection: close\r\n\r\n");
			await stream.WriteAsync(head);
			if (body != null) await stream.WriteAsync(body);
		}
	}

	public void Put(string url, byte[] body) { lock (Files) Files[url] = body; }
	public void Put(string url, string text) { Put(url, Encoding.UTF8.GetBytes(text)); }
	/// <summary>Empties the CDN (every request fails) and drops its delays.</summary>
	public void Clear() { lock (Files) { Files.Clear(); DelayMs.Clear(); } }

	/// <summary>What a fresh device downloads, at both CDNs: the speed-check file, the app info naming this
	/// app's version, a blank OBB, the 17 zips (empty: the patch brings every file), the patch list, and each
	/// file it lists: every table of Resources/DB (a zip of its xml, with the client's own asset cipher) and a
	/// blank bundle of each sound and picture the program loads by name from the data folder (Bundles).</summary>
	public void Publish()
	{
		if (m_Published == null) m_Published = Build();
		lock (Files) foreach (KeyValuePair<string, byte[]> f in m_Published) Files[f.Key] = f.Value;
	}
	Dictionary<string, byte[]> m_Published;

	static Dictionary<string, byte[]> Build()
	{
		string db = Path.Combine(UnityEngine.Resources.Folder, "DB");
		var list = new StringBuilder("<PatchFiles>");
		var files = new Dictionary<string, byte[]>();
		foreach (string file in Directory.GetFiles(db, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
		{
			string table = Path.GetFileNameWithoutExtension(file);
			list.Append("<PatchFile Version=\"" + PatchVersion + "\" Path=\"DB\" FileName=\"" + table + "\" />");
			files["DB/" + table] = Cipher.Instance.EncrpytAsset(Zip(Path.GetFileName(file), File.ReadAllBytes(file)));
		}
		foreach (KeyValuePair<string, string> bundle in Bundles.Names(db))
		{
			string folder = bundle.Value == ".prefab" ? "Art" : "Sound";
			list.Append("<PatchFile Version=\"" + PatchVersion + "\" Path=\"" + folder + "\" FileName=\"" + bundle.Key + "\" />");
			files[folder + "/" + bundle.Key] = Zip(bundle.Key + bundle.Value, new byte[0]);
		}
		var cdn = new Dictionary<string, byte[]>();
		foreach (string root in new[] { UpdatePatchManager.UpdateURL_AKAMAI, UpdatePatchManager.UpdateURL_ALIYUN })
		{
			string live = root + UpdatePatchManager.DeviceURL + UpdatePatchManager.ServicePath;
			cdn[root + UpdatePatchManager.SpeechCheckPath] = new byte[64];
			cdn[live + "/AppInfo.xml"] = Encoding.UTF8.GetBytes("<AppInfoFiles><AppInfoFile AppVersion=\"" + C2SHub2Plugin.C2SHub.BUNDLE_VERSION + "\" ObbVersion=\"1\" ServerStop=\"0\" SpecServer=\"-1\" SpecServerOnly=\"0\" MaintenanceEndTime=\"\" /></AppInfoFiles>");
			cdn[live + string.Format("/main.{0}.{1}.obb", Util.GetAppVersionCode(), C2SHub2Plugin.C2SHub.APP_ID)] = new byte[32];
			for (int n = 1; n <= UpdatePatchManager.c_ZipFileCount; n++)
				cdn[root + UpdatePatchManager.DeviceURL + "/" + string.Format(UpdatePatchManager.strZipFileName, n)] = Zip(null, null);
			cdn[live + "/UpdatePatchXml.xml"] = Encoding.UTF8.GetBytes(list + "</PatchFiles>");
			foreach (KeyValuePair<string, byte[]> f in files)
				cdn[live + "/ver" + PatchVersion + "/" + f.Key + ".scab"] = f.Value;
		}
		return cdn;
	}

	/// <summary>A zip of one entry (none without a name).</summary>
	static byte[] Zip(string entry, byte[] bytes)
	{
		var zip = new MemoryStream();
		using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
			if (entry != null)
				using (Stream s = archive.CreateEntry(entry).Open()) s.Write(bytes);
		return zip.ToArray();
	}
}
