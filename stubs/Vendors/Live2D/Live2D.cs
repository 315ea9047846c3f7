// Stand-in for the Live2D SDK 2.x (namespace live2d): keeps the parameters set on a model, draws nothing; motions play for their length.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace live2d
{
	// The colour only tints the drawing, and nothing is drawn.
	public class DrawParam
	{
		public void setBaseColor(float alpha, float red, float green, float blue)
		{
		}
	}

	public class Live2DModelUnity
	{
		// No moc data is read: every model has this canvas size.
		const float CanvasSize = 1024.0f;

		readonly Dictionary<string, float> _params = new Dictionary<string, float>();
		readonly DrawParam _drawParam = new DrawParam();

		public static Live2DModelUnity loadModel(byte[] buf)
		{
			return new Live2DModelUnity();
		}

		public void setParamFloat(string paramID, float value)
		{
			_params[paramID] = value;
		}

		public float getParamFloat(string paramID)
		{
			float v;
			return _params.TryGetValue(paramID, out v) ? v : 0.0f;
		}

		// Opacity, textures and matrix only shape the drawing, and nothing is drawn.
		public void setPartsOpacity(string partsID, float opacity)
		{
		}

		public void setTexture(int no, Texture2D texture)
		{
		}

		public void setMatrix(Matrix4x4 matrix)
		{
		}

		public float getCanvasWidth()
		{
			return CanvasSize;
		}

		public float getCanvasHeight()
		{
			return CanvasSize;
		}

		public DrawParam getDrawParam()
		{
			return _drawParam;
		}

		public int getRenderMode()
		{
			return 0;
		}

		// No drawables: every id is absent.
		public int getDrawDataIndex(string drawDataID)
		{
			return -1;
		}

		public float[] getTransformedPoints(int drawDataIndex)
		{
			return null;
		}

		public void update()
		{
		}

		public void draw()
		{
		}
	}

	public class AMotion
	{
		int _fadeInMsec;

		public void setFadeIn(int fadeInMsec)
		{
			_fadeInMsec = fadeInMsec;
		}

		// Nothing reads a fade-out back.
		public void setFadeOut(int fadeOutMsec)
		{
		}

		public int getFadeIn()
		{
			return _fadeInMsec;
		}
	}

	public class Live2DMotion : AMotion
	{
		float _fps = 30.0f;
		int _frames;
		bool _loop;

		// Seconds the motion lasts: its frame count at its fps, or 1 s when the data has no frames.
		internal float length {
			get { return _frames > 0 ? _frames / _fps : 1.0f; }
		}

		// Reads only "$fps=" and the value count of the "PARAM=v,v,..." lines of the .mtn text.
		public static Live2DMotion loadMotion(byte[] buf)
		{
			Live2DMotion m = new Live2DMotion();
			foreach (string raw in Encoding.UTF8.GetString(buf ?? new byte[0]).Split('\n')) {
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (line.Length == 0 || line[0] == '#' || eq < 0)
					continue;
				string value = line.Substring(eq + 1);
				if (line.StartsWith("$fps")) {
					float fps;
					if (float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fps) && fps > 0.0f)
						m._fps = fps;
				} else if (line[0] != '$') {
					m._frames = Mathf.Max(m._frames, value.Split(',').Length);
				}
			}
			return m;
		}

		public float getFPS()
		{
			return _fps;
		}

		public void setLoop(bool loop)
		{
			_loop = loop;
		}

		public bool isLoop()
		{
			return _loop;
		}
	}

	// Plays one motion at a time on game time; it is finished once its length has passed (a loop never finishes).
	public class MotionQueueManager
	{
		Live2DMotion _motion;
		float _start;

		public int startMotion(AMotion motion, bool autoDelete)
		{
			_motion = motion as Live2DMotion;
			_start = Time.time;
			return 0;
		}

		public bool isFinished()
		{
			if (_motion == null)
				return true;
			if (!_motion.isLoop() && Time.time - _start >= _motion.length)
				_motion = null;
			return _motion == null;
		}

		public bool updateParam(Live2DModelUnity model)
		{
			return !isFinished();
		}
	}
}

namespace live2d.framework
{
	// Physics would move hair and the like through the model's parameters: the stand-in leaves them as set.
	public class L2DPhysics
	{
		public static L2DPhysics load(byte[] buf)
		{
			return new L2DPhysics();
		}

		public void updateParam(Live2DModelUnity model)
		{
		}
	}
}

namespace Live2D.Cubism.Rendering
{
	// Imported by the game, nothing of it used.
	internal class CubismRenderingNamespace
	{
	}
}

namespace Live2D.Cubism.Rendering.Masking
{
	// Imported by the game, nothing of it used.
	internal class CubismMaskingNamespace
	{
	}
}
