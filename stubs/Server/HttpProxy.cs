// Stand-in for the game's web hosts, reached as an HTTP proxy: the server list, the maker's game list, machine resource packs and pictures.
namespace Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using System.Xml.Linq;

    internal sealed class HttpProxy
    {
        public const string ConfigHost = "config.slots-game.example";
        public const string ConfigPath = "/GameCenterConfig/MelralixSlotOnline.xml";
        public const string PackHost = "packs.slots-game.example";
        public const string GameServiceHost = "gameservice.slots-game.example";
        public const string AppListPath = "/GameService/GetAEAppList";

        private static readonly string[] PictureExtensions = { ".png", ".jpg", ".jpeg", ".gif", ".bmp" };

        private readonly string root;
        private readonly Func<string, bool> isMachine;
        private readonly byte[] blankPng = BlankPng(64, 64);

        /// <param name="root">The repository root (holds RallaVia/Content and RallaVia/Assets/Xml).</param>
        public HttpProxy(string root, Func<string, bool> isMachine)
        {
            this.root = root;
            this.isMachine = isMachine;
        }

        public void Listen(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? "").Split(' ');
                    string host = null, line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                        if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line.Substring(5).Trim();
                    if (request.Length < 3) return;
                    Uri url;
                    Uri.TryCreate(request[1].StartsWith("/") ? "http://" + host + request[1] : request[1], UriKind.Absolute, out url);

                    string type = null;
                    byte[] body = request[0] == "GET" && url != null ? Answer(url, out type) : null;
                    string status = body != null ? "200 OK" : "404 Not Found";
                    if (body == null)
                    {
                        type = "text/plain";
                        body = Encoding.ASCII.GetBytes("not found");
                    }
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                    Console.WriteLine("http " + request[0] + " " + request[1] + " -> " + status);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("http request failed: " + ex.Message);
                }
            }
        }

        /// <summary>The body for a URL, or null for 404.</summary>
        private byte[] Answer(Uri url, out string type)
        {
            string path = url.AbsolutePath;
            type = "text/xml";
            if (url.Host == ConfigHost && path == ConfigPath)
                return Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<ServerConfig><Servers><Server><Host>127.0.0.1</Host></Server></Servers></ServerConfig>");
            type = "application/json";
            if (url.Host == GameServiceHost && path == AppListPath)
                return File.ReadAllBytes(Path.Combine(root, "stubs", "Server", "Data", "apps.json"));
            type = "text/plain";
            string machine = path.Length > 6 ? path.Substring(1, path.Length - 6) : "";
            if (url.Host == PackHost && path.EndsWith(".pack") && isMachine(machine))
                return Pack(machine);
            type = "image/png";
            // Any host's URL that ends in a picture extension gets the same grey 64 by 64 PNG in
            // this stub, whatever picture the path names.
            if (PictureExtensions.Any(e => path.EndsWith(e, StringComparison.OrdinalIgnoreCase)))
                return blankPng;
            return null;
        }

        /// <summary>A machine's resource pack: Base64(AES-128-CBC-PKCS7(zip of &lt;machine&gt;/&lt;file&gt;.xnb)), key = IV = "asixteenbyteskey",
        /// the form the client's MelralixSlotsOnline.Decrypt reads. Each entry is a blank placeholder texture.</summary>
        private byte[] Pack(string machine)
        {
            byte[] blank = File.ReadAllBytes(Path.Combine(root, "RallaVia", "Content", "Textures", "vampire", "background1.xnb"));
            byte[] zip;
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipArchive archive = new ZipArchive(ms, ZipArchiveMode.Create))
                {
                    foreach (string file in PackFiles(machine))
                    {
                        using (Stream entry = archive.CreateEntry(machine + "/" + file + ".xnb").Open()) entry.Write(blank, 0, blank.Length);
                    }
                }
                zip = ms.ToArray();
            }
            using (Aes aes = Aes.Create())
            {
                byte[] key = Encoding.ASCII.GetBytes("asixteenbyteskey");
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform encryptor = aes.CreateEncryptor(key, key))
                    return Encoding.ASCII.GetBytes(Convert.ToBase64String(encryptor.TransformFinalBlock(zip, 0, zip.Length)));
            }
        }

        /// <summary>The textures MobanScreen, PaytableScreen and AwardScreen load for a downloaded machine, as its XML sets it up
        /// (an absent LightType or BackgroundType brings every variant).</summary>
        private IEnumerable<string> PackFiles(string machine)
        {
            XElement xml = XElement.Load(Path.Combine(root, "RallaVia", "Assets", "Xml", machine + ".xml"));
            Func<string, string> setting = name => xml.Descendants(name).Select(e => (string)e.Attribute("n")).LastOrDefault();
            int symbols = int.Parse(setting("YuansuLength") ?? "10", CultureInfo.InvariantCulture);
            string light = setting("LightType"), background = setting("BackgroundType");

            List<string> files = new List<string> { "background1", "background2", "background_freespin", "spin", "spin_on", "max", "max_on",
                "Coin", "Coin_on", "menu", "menu_on", "paytable", "paytable_on", "Line", "Line_on", "line_hua", "line_four", "line_five", "paytable1" };
            for (int i = 0; i < symbols; i++) files.AddRange(new[] { i.ToString(), "m" + i, "s" + i });
            for (int i = 1; i <= 4; i++) files.Add("3_sprite_" + machine + i);
            if (background == null || background == "2") files.Add("background3");
            if (machine != "et") files.AddRange(new[] { "camera", "camera_on" });
            if (setting("IsHaveJackPot") == "true") files.AddRange(new[] { "jackpot", "jackpot_on" });
            if (light == null || light == "1") files.AddRange(new[] { "light_left", "light_right", "light_small_yellow" });
            if (light == null || light == "2") files.AddRange(new[] { "light_big_blue", "light_big_green", "light_big_red", "light_big_yellow", "light_small_yellow" });
            if (light == null || light == "3")
                files.AddRange(new[] { "small_light_an", "small_light_liang", "1_light_shang_an", "1_light_shang_liang", "2_light_shang_an", "2_light_shang_liang" });
            return files.Distinct();
        }

        /// <summary>A plain grey, opaque RGBA PNG.</summary>
        private static byte[] BlankPng(int width, int height)
        {
            byte[] raw = new byte[(width * 4 + 1) * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width * 4; x++) raw[y * (width * 4 + 1) + 1 + x] = (byte)(x % 4 == 3 ? 255 : 192);
            byte[] pixels;
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Optimal)) z.Write(raw, 0, raw.Length);
                pixels = ms.ToArray();
            }
            byte[] header = new byte[13];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, width);
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;  // bit depth
            header[9] = 6;  // colour type RGBA
            using (MemoryStream png = new MemoryStream())
            {
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                Chunk(png, "IHDR", header);
                Chunk(png, "IDAT", pixels);
                Chunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
            Encoding.ASCII.GetBytes(type).CopyTo(chunk, 4);
            data.CopyTo(chunk, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
            }
            System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(data.Length + 8), ~crc);
            png.Write(chunk, 0, chunk.Length);
        }
    }
}
