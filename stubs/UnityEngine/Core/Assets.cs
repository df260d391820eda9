// Stand-in for Unity's Resources, TextAsset, WWW and Ping (Unity engine): Resources read Assets/Resources in the output folder,
// WWW reads files (the Android jar: streaming-assets URL maps to Assets/StreamingAssets) and real http through HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		public TextAsset() : this(string.Empty) { }

		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? string.Empty); }

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_bytes = bytes;
		}

		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }

		public byte[] bytes { get { return m_bytes; } }

		/// <summary>A text asset read from a file, named after it as Unity names an imported asset.</summary>
		public static TextAsset FromFile(string path) { return new TextAsset(Path.GetFileNameWithoutExtension(path), File.ReadAllBytes(path)); }
	}

	public static class Resources
	{
		static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

		static Object LoadFile(string file, Type type)
		{
			// Only text assets are made here: for any other asset type this stub gives null,
			// whereas Unity would load the asset of that type.
			if (typeof(TextAsset).IsAssignableFrom(type) || type == typeof(Object))
				return TextAsset.FromFile(file);
			return null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
				return LoadFile(file, systemTypeInstance);
			return null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			var found = new List<T>();
			string dir = Path.Combine(Root, path);
			if (Directory.Exists(dir))
				foreach (string file in Directory.GetFiles(dir))
					if (LoadFile(file, typeof(T)) is T asset)
						found.Add(asset);
			return found.ToArray();
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };

		/// <summary>
		/// This stub finishes the whole request inside the constructor, so isDone is already true
		/// when it returns; Unity's WWW downloads in the background.
		/// </summary>
		public WWW(string url)
		{
			this.url = url;
			try
			{
				string jar = "jar:file://" + Application.dataPath + "!/assets/";
				if (url.StartsWith(jar, StringComparison.Ordinal))
					bytes = File.ReadAllBytes(Path.Combine(Application.dataPath, "StreamingAssets", url.Substring(jar.Length).TrimStart('/')));
				else if (url.StartsWith("file://", StringComparison.Ordinal))
					bytes = File.ReadAllBytes(url.Substring("file://".Length));
				else
				{
					HttpResponseMessage response = s_client.GetAsync(url).GetAwaiter().GetResult();
					if (response.IsSuccessStatusCode)
						bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					else
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e is TaskCanceledException ? "Request timeout" : e.Message;
			}
			if (bytes == null)
				bytes = new byte[0];
			isDone = true;
		}

		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public override bool keepWaiting { get { return !isDone; } }

		/// <summary>
		/// Dispose does nothing in this stub; Unity's frees the request.
		/// </summary>
		public void Dispose() { }
	}

	/// <summary>A device stand-in: no ICMP leaves this machine, so a ping never completes, as Unity's does for an unreachable address.</summary>
	public sealed class Ping
	{
		public Ping(string address) { ip = address; }

		public string ip { get; private set; }
		public bool isDone { get { return false; } }
		public int time { get { return -1; } }
	}
}
