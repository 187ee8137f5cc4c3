// Stand-in for Unity's WWW and WWWForm (headless engine replacement): local files are read; nothing is sent over the network.
using System;
using System.IO;

namespace UnityEngine
{
	// Every request is finished when it is made, so a coroutine yielding one resumes on the next frame.
	public class WWW : IDisposable
	{
		readonly byte[] data;

		// A file:// URL (any case) reads the file; any other URL gets no data.
		public WWW(string url)
		{
			data = new byte[0];
			const string scheme = "file://";
			if (url == null || !url.StartsWith(scheme, StringComparison.OrdinalIgnoreCase)) return;
			string path = url.Substring(scheme.Length);
			try
			{
				if (File.Exists(path)) data = File.ReadAllBytes(path);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
			}
		}

		// An upload: nothing is sent and there is no reply.
		public WWW(string url, WWWForm form)
		{
			data = new byte[0];
		}

		public bool isDone
		{
			get { return true; }
		}

		public void Dispose()
		{
		}

		// A new texture on each read, as in Unity: the file's PNG, or a blank 2x2 texture when it is not one.
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(data);
				return tex;
			}
		}
	}

	public class WWWForm
	{
		public void AddField(string fieldName, string value)
		{
		}
	}
}
