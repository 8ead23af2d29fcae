// Stand-in for iTween: each tween is an iTween component added to the object it moves, run over
// its time in Update from the arguments of the Hash (time or speed, delay, easetype, looptype,
// islocal, ...). At the end it sets the end value and sends oncomplete to oncompletetarget (or the
// object) with oncompleteparams; onstart and onupdate are sent the same way (a value tween's
// onupdate gets the value). A new tween of a kind stops the object's older one of that kind.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeOutCubic,
		easeOutQuart,
		easeInOutQuart,
		easeOutExpo,
		easeInOutExpo,
		easeInSine,
		easeInOutSine,
		easeOutCirc,
		easeOutBounce,
		easeInBack,
		easeInOutBack,
		linear,
		spring,
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong,
	}

	static GameObject cameraFade;

	string type;
	string method;
	Hashtable args;
	bool isLocal;
	float time;
	float delay;
	EaseType easeType = EaseType.easeOutExpo;
	LoopType loopType = LoopType.none;
	Vector3 start;
	Vector3 end;
	bool started = false;
	bool paused = false;
	bool reverse = false;
	float runningTime = 0f;

	public static Hashtable Hash(params object[] args)
	{
		// Keys are taken in any letter case ("isLocal" as "islocal").
		Hashtable hashTable = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hashTable[args[i]] = args[i + 1];
		}
		return hashTable;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move", "to");
	}

	/// <summary>
	/// Puts the object at the given position at once and moves it back to where it was.
	/// </summary>
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		bool local = args.Contains("islocal") && (bool)args["islocal"];
		Vector3 from = Goal(args, "position", local ? t.localPosition : t.position, local);
		Hashtable toArgs = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		toArgs.Remove("x");
		toArgs.Remove("y");
		toArgs.Remove("z");
		toArgs["position"] = local ? t.localPosition : t.position;
		if (local) t.localPosition = from; else t.position = from;
		Launch(target, toArgs, "move", "to");
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, args, "move", "by");
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "scale", "to");
	}

	/// <summary>
	/// Gives the object the given scale at once and scales it back to what it was.
	/// </summary>
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		Vector3 from = Goal(args, "scale", t.localScale, true);
		Hashtable toArgs = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		toArgs.Remove("x");
		toArgs.Remove("y");
		toArgs.Remove("z");
		toArgs["scale"] = t.localScale;
		t.localScale = from;
		Launch(target, toArgs, "scale", "to");
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotate", "to");
	}

	/// <summary>
	/// Turns by the given amounts of whole turns.
	/// </summary>
	public static void RotateBy(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotate", "by");
	}

	/// <summary>
	/// Turns by the given degrees.
	/// </summary>
	public static void RotateAdd(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotate", "add");
	}

	/// <summary>
	/// Swings the scale out by the given amount and back, dying away, to where it was.
	/// </summary>
	public static void PunchScale(GameObject target, Hashtable args)
	{
		Launch(target, args, "punchscale", "by");
	}

	/// <summary>
	/// Shakes the rotation by up to the given degrees, dying away, back to where it was.
	/// </summary>
	public static void ShakeRotation(GameObject target, Hashtable args)
	{
		Launch(target, args, "shakerotation", "by");
	}

	/// <summary>
	/// Runs a number from "from" to "to", sending each value to onupdate.
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "value", "to");
	}

	/// <summary>
	/// Makes the full-screen fade (a clear black GUITexture) that CameraFadeTo and CameraFadeFrom
	/// work on.
	/// </summary>
	public static GameObject CameraFadeAdd()
	{
		if (cameraFade == null)
		{
			cameraFade = new GameObject("iTween Camera Fade");
			cameraFade.AddComponent<GUITexture>().color = new Color(0f, 0f, 0f, 0f);
		}
		return cameraFade;
	}

	/// <summary>
	/// Fades the fade's alpha to "amount".
	/// </summary>
	public static void CameraFadeTo(Hashtable args)
	{
		if (cameraFade != null) Launch(cameraFade, args, "camerafade", "to");
	}

	/// <summary>
	/// Sets the fade's alpha to "amount" at once and fades it back to what it was.
	/// </summary>
	public static void CameraFadeFrom(Hashtable args)
	{
		if (cameraFade == null) return;
		GUITexture texture = cameraFade.GetComponent<GUITexture>();
		Hashtable toArgs = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		toArgs["amount"] = texture.color.a;
		Color c = texture.color;
		c.a = ToFloat(args["amount"]);
		texture.color = c;
		Launch(cameraFade, toArgs, "camerafade", "to");
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Dispose();
		}
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.paused = true;
		}
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.paused = false;
		}
	}

	static void Launch(GameObject target, Hashtable args, string type, string method)
	{
		if (type != "value")
		{
			foreach (iTween tween in target.GetComponents<iTween>())
			{
				if (tween.type == type) tween.Dispose();
			}
		}

		iTween comp = target.AddComponent<iTween>();
		comp.type = type;
		comp.method = method;
		comp.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		comp.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		comp.delay = args.Contains("delay") ? ToFloat(args["delay"]) : 0f;
		if (args.Contains("easetype"))
		{
			object ease = args["easetype"];
			comp.easeType = ease is EaseType ? (EaseType)ease : (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
		}
		if (args.Contains("looptype")) comp.loopType = (LoopType)args["looptype"];
	}

	/// <summary>
	/// The value given under key (a Vector3 or a Transform's position), with "x", "y" and "z"
	/// taking the place of its parts; what is not given stays as in current.
	/// </summary>
	static Vector3 Goal(Hashtable args, string key, Vector3 current, bool local)
	{
		Vector3 v = current;
		if (args.Contains(key))
		{
			object given = args[key];
			if (given is Transform)
			{
				Transform t = (Transform)given;
				v = key == "scale" ? t.localScale : (local ? t.localPosition : t.position);
			}
			else
			{
				v = (Vector3)given;
			}
		}
		if (args.Contains("x")) v.x = ToFloat(args["x"]);
		if (args.Contains("y")) v.y = ToFloat(args["y"]);
		if (args.Contains("z")) v.z = ToFloat(args["z"]);
		return v;
	}

	/// <summary>
	/// The amounts given in "amount" or "x", "y", "z" (those not given are 0).
	/// </summary>
	static Vector3 Amount(Hashtable args)
	{
		if (args.Contains("amount")) return (Vector3)args["amount"];
		return Goal(args, "amount", Vector3.zero, true);
	}

	static float ToFloat(object value)
	{
		return Convert.ToSingle(value);
	}

	Vector3 Current()
	{
		Transform t = transform;
		switch (type)
		{
		case "move":
			return isLocal ? t.localPosition : t.position;
		case "scale":
		case "punchscale":
			return t.localScale;
		case "rotate":
			return isLocal ? t.localEulerAngles : t.eulerAngles;
		case "shakerotation":
			return t.localEulerAngles;
		case "camerafade":
			return new Vector3(GetComponent<GUITexture>().color.a, 0f, 0f);
		default:
			return new Vector3(ToFloat(args["from"]), 0f, 0f);
		}
	}

	void TweenStart()
	{
		started = true;
		start = Current();
		switch (type)
		{
		case "move":
			end = method == "by" ? start + Amount(args) : Goal(args, "position", start, isLocal);
			break;
		case "scale":
			end = Goal(args, "scale", start, true);
			break;
		case "rotate":
			if (method == "to") end = Goal(args, "rotation", start, isLocal);
			else end = start + Amount(args) * (method == "by" ? 360f : 1f);
			break;
		case "punchscale":
		case "shakerotation":
			end = start;
			break;
		case "camerafade":
			end = new Vector3(ToFloat(args["amount"]), 0f, 0f);
			break;
		default:
			end = new Vector3(ToFloat(args["to"]), 0f, 0f);
			break;
		}

		if (args.Contains("time"))
		{
			time = ToFloat(args["time"]);
		}
		else if (args.Contains("speed"))
		{
			float distance = (type == "punchscale" || type == "shakerotation") ? Amount(args).magnitude : (end - start).magnitude;
			time = distance / ToFloat(args["speed"]);
		}
		else
		{
			time = 1f;
		}

		CallBack("onstart", null);
	}

	void Update()
	{
		// An iTween of a placeholder (scene art that is not here) has no tween to run.
		if (paused || args == null) return;

		if (!started)
		{
			delay -= Time.deltaTime;
			if (delay > 0f) return;
			TweenStart();
		}

		runningTime += Time.deltaTime;
		if (runningTime < time)
		{
			Apply(runningTime / time);
			return;
		}

		// The end of one run: the exact end value, then the callbacks.
		Apply(1f);
		if (loopType == LoopType.none)
		{
			Dispose();
		}
		else
		{
			runningTime = 0f;
			if (loopType == LoopType.pingPong) reverse = !reverse;
		}
		CallBack("oncomplete", null);
	}

	void Apply(float percentage)
	{
		if (reverse) percentage = 1f - percentage;
		Transform t = transform;
		float eased = Ease(percentage);
		Vector3 value = start + (end - start) * eased;

		switch (type)
		{
		case "move":
			if (isLocal) t.localPosition = value; else t.position = value;
			break;
		case "scale":
			t.localScale = value;
			break;
		case "rotate":
			if (isLocal) t.localEulerAngles = value; else t.eulerAngles = value;
			break;
		case "punchscale":
			t.localScale = start + Amount(args) * Punch(percentage);
			break;
		case "shakerotation":
		{
			Vector3 amount = Amount(args) * (1f - percentage);
			t.localEulerAngles = start + new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y), UnityEngine.Random.Range(-amount.z, amount.z));
			break;
		}
		case "camerafade":
		{
			GUITexture texture = GetComponent<GUITexture>();
			Color c = texture.color;
			c.a = value.x;
			texture.color = c;
			break;
		}
		default:
			break;
		}

		if (type == "value") CallBack("onupdate", value.x);
		else CallBack("onupdate", null);
	}

	void CallBack(string callbackType, object value)
	{
		if (!args.Contains(callbackType)) return;
		GameObject target = args.Contains(callbackType + "target") ? (GameObject)args[callbackType + "target"] : gameObject;
		if (value == null && args.Contains(callbackType + "params")) value = args[callbackType + "params"];

		string methodName = (string)args[callbackType];
		if (value == null) target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		if (!enabled) return;
		enabled = false;
		Destroy(this);
	}

	/// <summary>
	/// A swing that dies away: 0 at the start and (near enough) at the end.
	/// </summary>
	static float Punch(float t)
	{
		if (t <= 0f || t >= 1f) return 0f;
		return (float)(Math.Pow(2, -10 * t) * Math.Sin(2 * Math.PI * t / 0.3));
	}

	float Ease(float t)
	{
		const float back = 1.70158f;
		switch (easeType)
		{
		case EaseType.easeInQuad:
			return t * t;
		case EaseType.easeOutQuad:
			return -t * (t - 2f);
		case EaseType.easeInOutQuad:
			return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
		case EaseType.easeOutCubic:
			t -= 1f;
			return t * t * t + 1f;
		case EaseType.easeOutQuart:
			t -= 1f;
			return 1f - t * t * t * t;
		case EaseType.easeInOutQuart:
			if (t < 0.5f) return 8f * t * t * t * t;
			t -= 1f;
			return 1f - 8f * t * t * t * t;
		case EaseType.easeOutExpo:
			return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
		case EaseType.easeInOutExpo:
			if (t <= 0f || t >= 1f) return t;
			return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
		case EaseType.easeInSine:
			return 1f - (float)Math.Cos(t * Math.PI / 2);
		case EaseType.easeInOutSine:
			return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
		case EaseType.easeOutCirc:
			t -= 1f;
			return (float)Math.Sqrt(1f - t * t);
		case EaseType.easeOutBounce:
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		case EaseType.easeInBack:
			return t * t * ((back + 1f) * t - back);
		case EaseType.easeInOutBack:
		{
			float s = back * 1.525f;
			if (t < 0.5f) return 2f * t * t * ((s + 1f) * 2f * t - s);
			t = 2f * t - 2f;
			return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
		}
		case EaseType.spring:
			// Overshoots and settles: 0 at the start, 1 at the end.
			return 1f - (float)(Math.Cos(4.5 * Math.PI * t) * Math.Exp(-6 * t));
		default:
			return t;
		}
	}
}
