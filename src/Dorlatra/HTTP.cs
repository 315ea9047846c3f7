using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace Dorlatra
{
	/// <summary>
	/// HTTP helper of the account requests (DorlatraAuth). Post sends the parameters as one JSON
	/// object, passed through the encoder (LorvariaWebManager gives GKCryptoCytatro.Encode), as an
	/// application/octet-stream POST body. The answer's body goes through the decoder and is read as
	/// UTF-8 text. The callback runs in the player loop: onSuccess for a 2xx status, onError for any
	/// other status or for no answer at all (responseCode 0, empty text).
	/// </summary>
	public class HTTP
	{
		public delegate byte[] ParamEncode(byte[] data);
		public delegate byte[] ParamDecode(byte[] data);

		/// <summary>
		/// One request, sent as soon as it is made; a coroutine can yield on it until the answer is in.
		/// </summary>
		public class Request : CustomYieldInstruction
		{
			public long		responseCode;
			public string	text	= string.Empty;

			internal byte[]	body	= new byte[0];
			private Task	_task;

			internal Request(string url, byte[] data)
			{
				_task = Task.Run(() => Send(url, data));
			}

			public override bool keepWaiting
			{
				get { return !_task.IsCompleted; }
			}

			private async Task Send(string url, byte[] data)
			{
				try {
					ByteArrayContent content = new ByteArrayContent(data);
					content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
					using (HttpResponseMessage res = await _client.PostAsync(url, content)) {
						responseCode = (long)res.StatusCode;
						body = await res.Content.ReadAsByteArrayAsync();
					}
				} catch (Exception e) {
					Debug.Log("HTTP.Post " + url + ": " + e.Message);
					responseCode = 0;
				}
			}
		}

		// Runs the coroutines that wait for the answers.
		private class Runner : MonoBehaviour
		{
		}

		private static readonly HttpClient	_client = new HttpClient();
		private static ParamEncode	_encoder;
		private static ParamDecode	_decoder;
		private static Runner		_runner;

		public static void SetEncoder(ParamEncode encoder)
		{
			_encoder = encoder;
		}

		public static void SetDecoder(ParamDecode decoder)
		{
			_decoder = decoder;
		}

		public static void Post(string url, Dictionary<string, object> param, Action<Request> onSuccess, Action<Request> onError)
		{
			byte[] data = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(param));
			if (_encoder != null) {
				data = _encoder(data);
			}

			Request request = new Request(url, data);

			if (_runner == null) {
				GameObject obj = new GameObject("HTTP");
				GameObject.DontDestroyOnLoad(obj);
				_runner = obj.AddComponent<Runner>();
			}
			_runner.StartCoroutine(Wait(request, onSuccess, onError));
		}

		private static IEnumerator Wait(Request request, Action<Request> onSuccess, Action<Request> onError)
		{
			yield return request;

			byte[] body = request.body;
			if (body.Length > 0 && _decoder != null) {
				try {
					body = _decoder(body);
				} catch (Exception e) {
					// A body that does not decode is passed on as it came.
					Debug.Log("HTTP decode: " + e.Message);
				}
			}
			request.text = Encoding.UTF8.GetString(body);

			if (request.responseCode >= 200 && request.responseCode < 300) {
				onSuccess(request);
			} else {
				onError(request);
			}
		}
	}
}
