// Stands in for the game server: answers the scripts' commands on 127.0.0.1 in the form HttpCommand
// sends and reads them, and serves the asset-bundle root on the same port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class GameServer : IDisposable
	{
		const string AssetBundleRoot = "/assetbundle/";
		const string LoginUrl = "/login";
		// ItemProductCannotFound: no store here can confirm the purchase behind the command.
		const string PaidPurchaseRefused = "-30003";
		// Both coupon kinds (normal and premium) are used only after a store purchase of their product.
		static readonly string[] paidPurchaseUrls = { "/paidRubyUpdate", "/api/coupon/useUserCoupon" };

		readonly string packetKey;
		readonly string assetBundleFolder;
		readonly Dictionary<string, JObject> replies = new Dictionary<string, JObject>();
		readonly List<RecordedRequest> requests = new List<RecordedRequest>();
		readonly HttpListener listener = new HttpListener();

		// Only a test's own call sets it.
		public bool AllowPaidPurchases { get; set; }

		// packetKey is the one NetManager.GetPacketKey gives (empty: plain JSON both ways).
		public GameServer(string packetKey, string assetBundleFolder)
		{
			this.packetKey = packetKey;
			this.assetBundleFolder = assetBundleFolder;
			using (var reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("replies.json")))
			{
				foreach (var reply in JObject.Parse(reader.ReadToEnd()).Properties())
				{
					replies[reply.Name] = (JObject)reply.Value;
				}
			}
		}

		public List<RecordedRequest> Requests
		{
			get
			{
				lock (requests)
				{
					return new List<RecordedRequest>(requests);
				}
			}
		}

		// Listens on a free port of 127.0.0.1; returns the base URL, such as http://127.0.0.1:5000.
		public string Start()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();

			string url = "http://127.0.0.1:" + port;
			listener.Prefixes.Add(url + "/");
			listener.Start();
			Task.Run(Listen);
			return url;
		}

		public void SetReply(string apiUrl, string json)
		{
			lock (replies)
			{
				replies[apiUrl] = JObject.Parse(json);
			}
		}

		public void Dispose()
		{
			listener.Close();
		}

		async Task Listen()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				catch (HttpListenerException)
				{
					return;
				}
				_ = Task.Run(() => Answer(context));
			}
		}

		void Answer(HttpListenerContext context)
		{
			string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
			HttpListenerResponse response = context.Response;
			try
			{
				byte[] body = path.StartsWith(AssetBundleRoot)
					? AssetBundleFolder.Read(assetBundleFolder, path.Substring(AssetBundleRoot.Length))
					: AnswerCommand(path, context.Request);
				if (body == null)
				{
					response.StatusCode = (int)HttpStatusCode.NotFound;
				}
				else
				{
					response.ContentLength64 = body.Length;
					response.OutputStream.Write(body, 0, body.Length);
				}
			}
			catch (Exception)
			{
				// A body that does not decrypt or parse.
				response.StatusCode = (int)HttpStatusCode.BadRequest;
			}
			response.Close();
		}

		byte[] AnswerCommand(string apiUrl, HttpListenerRequest request)
		{
			JObject reply;
			lock (replies)
			{
				if (!replies.TryGetValue(apiUrl, out reply))
				{
					return null;
				}
				reply = (JObject)reply.DeepClone();
			}

			string text;
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				text = reader.ReadToEnd();
			}
			var json = JObject.Parse(string.IsNullOrEmpty(packetKey) ? text : Decrypt(text));
			lock (requests)
			{
				requests.Add(new RecordedRequest { ApiUrl = apiUrl, Json = json });
			}

			if (!AllowPaidPurchases && Array.IndexOf(paidPurchaseUrls, apiUrl) >= 0)
			{
				reply = new JObject { ["result"] = PaidPurchaseRefused };
			}
			if (apiUrl == LoginUrl)
			{
				reply["sessionToken"] = Guid.NewGuid().ToString("N");
				// The clock of this machine, unless the reply set for the test names the server's time.
				reply["serverTime"] = reply["serverTime"] ?? DateTime.Now.ToString("s");
			}

			string answer = reply.ToString(Formatting.None);
			return Encoding.UTF8.GetBytes(string.IsNullOrEmpty(packetKey) ? answer : Encrypt(answer));
		}

		// The packet encoding of DaldaRo.AESWrapper: AES-128 ECB, PKCS7, the key's UTF-8 bytes cut or
		// padded with zeros to 16, the cipher text as lower-case hex.
		Aes CreateAes()
		{
			byte[] key = new byte[16];
			byte[] keyBytes = Encoding.UTF8.GetBytes(packetKey);
			Array.Copy(keyBytes, key, Math.Min(keyBytes.Length, key.Length));
			var aes = Aes.Create();
			aes.Key = key;
			return aes;
		}

		string Encrypt(string plainText)
		{
			using (Aes aes = CreateAes())
			{
				return Convert.ToHexStringLower(aes.EncryptEcb(Encoding.UTF8.GetBytes(plainText), PaddingMode.PKCS7));
			}
		}

		string Decrypt(string hex)
		{
			using (Aes aes = CreateAes())
			{
				return Encoding.UTF8.GetString(aes.DecryptEcb(Convert.FromHexString(hex.Trim()), PaddingMode.PKCS7));
			}
		}
	}

	public class RecordedRequest
	{
		public string ApiUrl;
		public JObject Json;
	}
}
