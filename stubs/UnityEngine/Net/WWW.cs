// Part of the engine stand-in: stands in for UnityEngine.WWW. The request runs synchronously in the
// constructor (System.Net.Http), so the object is done at once and a coroutine yielding it resumes on its
// next step. GET without a form; POST application/x-www-form-urlencoded with a form, multipart/form-data
// once the form has binary data; file:// URLs read the file.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		private static readonly HttpClient FClient = new HttpClient();

		private byte[] FBytes = new byte[0];
		private string FError;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					ReadFile(url);
				}
				else
				{
					Send(url, form);
				}
			}
			catch (Exception e)
			{
				FError = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		private void ReadFile(string url)
		{
			string _path = Uri.UnescapeDataString(url.Substring("file://".Length));
			if (!File.Exists(_path))
			{
				FError = "Couldn't open file " + _path;
				return;
			}
			FBytes = File.ReadAllBytes(_path);
		}

		private void Send(string url, WWWForm form)
		{
			var _request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (form != null && form.Files.Count == 0)
			{
				_request.Content = new FormUrlEncodedContent(form.Fields);
			}
			else if (form != null)
			{
				var _multi = new MultipartFormDataContent();
				foreach (var _field in form.Fields) _multi.Add(new StringContent(_field.Value ?? string.Empty, Encoding.UTF8), _field.Key);
				foreach (var _file in form.Files)
				{
					var _part = new ByteArrayContent(_file.contents);
					_part.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse(_file.mimeType);
					_multi.Add(_part, _file.name, _file.fileName);
				}
				_request.Content = _multi;
			}
			using (var _response = FClient.Send(_request))
			using (var _stream = new MemoryStream())
			{
				_response.Content.ReadAsStream().CopyTo(_stream);
				FBytes = _stream.ToArray();
				if (!_response.IsSuccessStatusCode)
				{
					FError = (int)_response.StatusCode + " " + _response.ReasonPhrase;
				}
			}
		}

		public override bool keepWaiting { get { return !isDone; } }

		public bool isDone { get { return true; } }

		public string error { get { return FError; } }

		public byte[] bytes { get { return FBytes; } }

		public string text { get { return Encoding.UTF8.GetString(FBytes); } }

		// A new texture from the downloaded bytes (a blank 2x2 one when they are not an image).
		public Texture2D texture
		{
			get
			{
				var _tex = new Texture2D(2, 2);
				_tex.LoadImage(FBytes);
				return _tex;
			}
		}
	}
}
