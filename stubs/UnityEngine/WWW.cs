// Stand-in for Unity's WWW: an HTTP GET (or file read) on a background task; `yield return www` waits until it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient Client = new HttpClient();
		readonly CancellationTokenSource _cancel = new CancellationTokenSource();
		volatile bool _done;
		byte[] _bytes;
		string _error;

		public WWW(string url)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try
				{
					var uri = new Uri(url, UriKind.RelativeOrAbsolute);
					if (!uri.IsAbsoluteUri || uri.IsFile) _bytes = File.ReadAllBytes(uri.IsAbsoluteUri ? uri.LocalPath : url);
					else
					{
						using var resp = await Client.GetAsync(uri, _cancel.Token);
						_bytes = await resp.Content.ReadAsByteArrayAsync(_cancel.Token);
						if (!resp.IsSuccessStatusCode) _error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
					}
				}
				catch (Exception e) { _error = e.Message; }
				_done = true;
			});
		}

		public string url { get; }
		public bool isDone => _done;
		/// <summary>
		/// Only 0 or 1 here; Unity's WWW reports the fraction already downloaded.
		/// </summary>
		public float progress => _done ? 1f : 0f;
		/// <summary>null on success, otherwise what went wrong.</summary>
		public string error => _done ? _error : null;
		public byte[] bytes => _done ? _bytes ?? new byte[0] : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public override bool keepWaiting => !_done;
		public void Dispose() => _cancel.Cancel();
	}
}
