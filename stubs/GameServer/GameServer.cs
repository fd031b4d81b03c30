// stand-in for the web game server (rsqNetworkManager's base address and paths): HTTP on 127.0.0.1, each path read as its rsqPacket_send_* and answered with the JSON of its rsqPacket_recv_*
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LitJson;

namespace StandIn
{
    public partial class GameServer : IDisposable
    {
        readonly HttpListener m_listener = new HttpListener();
        readonly Dictionary<string, Func<string, rsqPacket>> m_paths = new Dictionary<string, Func<string, rsqPacket>>();
        readonly object m_lock = new object();

        public int Port { get; private set; }
        /// <summary>The folder of song packs, one folder of asset files per pack (null: none).</summary>
        public string Packs;
        /// <summary>The address to give rsqNetworkManager.baseWebURL.</summary>
        public string BaseURL { get { return "http://127.0.0.1:" + Port; } }

        /// <summary>Starts a server on 127.0.0.1:port (0: a free port).</summary>
        public static GameServer Start(int port = 0)
        {
            GameServer server = new GameServer();
            server.Paths();
            server.Port = port != 0 ? port : FreePort();
            server.m_listener.Prefixes.Add(server.BaseURL + "/");
            server.m_listener.Start();
            Task.Run(server.Listen);
            return server;
        }

        public void Dispose() { m_listener.Close(); }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void On<T>(string path, Func<T, rsqPacket> answer) where T : rsqPacket { m_paths[path] = json => answer(Read<T>(json)); }

        async Task Listen()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await m_listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(context));
            }
        }

        void Serve(HttpListenerContext context)
        {
            using (HttpListenerResponse response = context.Response)
            {
                try
                {
                    Match pack = Regex.Match(context.Request.Url.AbsolutePath, "/ANDROID/([^/]+)\\.unity3d$");
                    if (pack.Success)
                    {
                        ServePack(pack.Groups[1].Value, response);
                        return;
                    }
                    MemoryStream body = new MemoryStream();
                    context.Request.InputStream.CopyTo(body);
                    string json = Data(context.Request.ContentType ?? "", body.ToArray(), out bool encoded);
                    if (json == null || !m_paths.TryGetValue(context.Request.Url.AbsolutePath, out Func<string, rsqPacket> answer))
                    {
                        response.StatusCode = 404;
                        return;
                    }
                    string reply;
                    lock (m_lock) reply = JsonMapper.ToJson(answer(json));
                    byte[] bytes = Encoding.UTF8.GetBytes(encoded ? rsqFunc.EncodeToXorBase64(reply) : reply);
                    response.ContentType = "application/json; charset=utf-8";
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                catch (Exception e)
                {
                    Console.WriteLine("game server: " + e.Message);
                    response.StatusCode = 500;
                }
            }
        }

        // a song pack as the engine stand-in reads one: a zip whose entries are the pack folder's files (404 when the folder lacks it)
        void ServePack(string name, HttpListenerResponse response)
        {
            string folder = Packs == null ? null : Path.Combine(Packs, name);
            if (folder == null || name.Contains("..") || !Directory.Exists(folder))
            {
                response.StatusCode = 404;
                return;
            }
            MemoryStream zip = new MemoryStream();
            using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                foreach (string file in Directory.GetFiles(folder))
                    archive.CreateEntryFromFile(file, Path.GetFileName(file));
            response.ContentType = "application/octet-stream";
            response.OutputStream.Write(zip.GetBuffer(), 0, (int)zip.Length);
        }

        // the packet is the form field "data": UTF-8 bytes in a multipart form, or text (XOR/base64 when encoding_type is sent) in a plain form
        static string Data(string contentType, byte[] body, out bool encoded)
        {
            encoded = false;
            Match boundary = Regex.Match(contentType, "boundary=\"?([^\";]+)\"?");
            if (boundary.Success)
            {
                string text = Encoding.Latin1.GetString(body);
                foreach (string part in text.Split("--" + boundary.Groups[1].Value))
                {
                    int start = part.IndexOf("\r\n\r\n");
                    if (start < 0 || !Regex.IsMatch(part.Substring(0, start), "name=\"?data\"?(;|\r|$)", RegexOptions.Multiline)) continue;
                    string value = part.Substring(start + 4);
                    if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
                    return Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(value));
                }
                return null;
            }
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string pair in Encoding.UTF8.GetString(body).Split('&'))
            {
                string[] kv = pair.Split('=', 2);
                if (kv.Length == 2) fields[WebUtility.UrlDecode(kv[0])] = WebUtility.UrlDecode(kv[1]);
            }
            if (!fields.TryGetValue("data", out string data)) return null;
            encoded = fields.ContainsKey("encoding_type");
            return encoded ? rsqFunc.DecodeFromXorBase64(data) : data;
        }

        // a send packet's public fields from the JSON, without running its constructor (that reads the client's own state)
        static T Read<T>(string json) where T : rsqPacket
        {
            T packet = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            Dictionary<string, object> values = JsonMapper.ToObject<Dictionary<string, object>>(json) ?? new Dictionary<string, object>();
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (values.TryGetValue(f.Name, out object v) && v != null) f.SetValue(packet, Convert.ChangeType(v, f.FieldType, CultureInfo.InvariantCulture));
            return packet;
        }
    }
}
