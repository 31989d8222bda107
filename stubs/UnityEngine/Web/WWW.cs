// Stand-in for UnityEngine.WWW (Unity engine): a real HTTP request through HttpClient (GET, or POST of the data with the headers); $UNITY_WWW_HOSTS (host=http://127.0.0.1:PORT,...) sends a named host's requests to that base.
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient _client = new HttpClient ();

		private volatile bool _isDone;
		private string _error;
		private byte[] _bytes = new byte[0];

		public WWW (string pUrl) : this (pUrl, null, null) { }

		public WWW (string pUrl, byte[] pPostData, Hashtable pHeaders)
		{
			HttpRequestMessage lRequest = null;
			try {
				Uri lUri = Redirect (new Uri (pUrl));
				lRequest = new HttpRequestMessage (pPostData == null ? HttpMethod.Get : HttpMethod.Post, lUri);
				if (pPostData != null) lRequest.Content = new ByteArrayContent (pPostData);
				if (pHeaders != null) {
					foreach (DictionaryEntry lHeader in pHeaders) {
						string lName = lHeader.Key.ToString (), lValue = Convert.ToString (lHeader.Value);
						if (!lRequest.Headers.TryAddWithoutValidation (lName, lValue) && lRequest.Content != null) lRequest.Content.Headers.TryAddWithoutValidation (lName, lValue);
					}
				}
				Debug.Log ("[WWW] " + lRequest.Method + " " + pUrl + (lUri.ToString () == pUrl ? string.Empty : " -> " + lUri));
			} catch (Exception e) {
				Debug.Log ("[WWW] " + pUrl + ": " + e.Message);
				_error = e.Message;
				_isDone = true;
				return;
			}
			Send (lRequest);
		}

		private async void Send (HttpRequestMessage pRequest)
		{
			try {
				using (HttpResponseMessage lResponse = await _client.SendAsync (pRequest).ConfigureAwait (false)) {
					_bytes = await lResponse.Content.ReadAsByteArrayAsync ().ConfigureAwait (false);
					if (!lResponse.IsSuccessStatusCode) _error = (int)lResponse.StatusCode + " " + lResponse.ReasonPhrase;
				}
			} catch (Exception e) {
				_error = e.Message;
			} finally {
				pRequest.Dispose ();
				_isDone = true;
			}
		}

		// The base named for the URL's host in $UNITY_WWW_HOSTS replaces scheme, host and port.
		private static Uri Redirect (Uri pUri)
		{
			string lHosts = Environment.GetEnvironmentVariable ("UNITY_WWW_HOSTS");
			if (string.IsNullOrEmpty (lHosts)) return pUri;
			foreach (string lEntry in lHosts.Split (',')) {
				int lEq = lEntry.IndexOf ('=');
				if (lEq > 0 && string.Equals (lEntry.Substring (0, lEq).Trim (), pUri.Host, StringComparison.OrdinalIgnoreCase)) {
					Uri lBase = new Uri (lEntry.Substring (lEq + 1).Trim ());
					return new UriBuilder (pUri) { Scheme = lBase.Scheme, Host = lBase.Host, Port = lBase.Port }.Uri;
				}
			}
			return pUri;
		}

		public bool isDone { get { return _isDone; } }

		// Null on success; the failure, or the status of a non-2xx answer.
		public string error { get { return _isDone ? _error : null; } }

		public string text { get { return _isDone ? Encoding.UTF8.GetString (_bytes) : string.Empty; } }

		// A new texture of the downloaded image each time, as Unity's.
		public Texture2D texture {
			get {
				Texture2D lTexture = new Texture2D (2, 2);
				LoadImageIntoTexture (lTexture);
				return lTexture;
			}
		}

		public void LoadImageIntoTexture (Texture2D pTexture)
		{
			if (_isDone) pTexture.LoadImage (_bytes);
		}
	}
}
