/*
 * Sends the text of one input field through GKCrypto.Encode and then Decode, timing each step, and
 * writes the original, the decoded text and both timings into a second field; Start calls
 * GKCrypto.Initialize first.
 */
using System.Diagnostics;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GkObject : MonoBehaviour
{
	public void Start()
	{
		GKCrypto.Initialize();
	}

	public void GkExecute()
	{
		// Empty input stops here with a message, so neither GKCrypto call runs.
		if (string.IsNullOrEmpty(this.origin_text.text))
		{
			this.log_field.text = "origin text enmpy";
			return;
		}
		string text = string.Empty;
		text += "original : ";
		text += this.origin_text.text;
		text += "\n";
		Stopwatch stopwatch = new Stopwatch();
		stopwatch.Start();
		byte[] array = GKCrypto.Encode(Encoding.UTF8.GetBytes(this.origin_text.text));
		stopwatch.Stop();
		text += "encode time : ";
		// Milliseconds is only the 0–999 part of the elapsed time, so 1.25 s shows as 250.
		text += stopwatch.Elapsed.Milliseconds.ToString();
		text += "ms\n";
		// Reset clears the encode timing so the second reading covers Decode alone.
		stopwatch.Reset();
		stopwatch.Start();
		array = GKCrypto.Decode(array);
		stopwatch.Stop();
		text += "decode : ";
		text += Encoding.UTF8.GetString(array);
		text += "\n";
		text += "decode time : ";
		text += stopwatch.Elapsed.Milliseconds.ToString();
		text += "ms\n";
		this.log_field.text = text;
	}

	[SerializeField]
	private InputField origin_text;

	[SerializeField]
	private InputField log_field;
}
