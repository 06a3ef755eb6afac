// Replacement for the third-party tweening script iTween, written from its one caller (the intro
// camera flight in InGameMenuHandler): MoveTo along a path with a look target and a completion
// message, ValueTo with an update callback, linear only. Each tween runs as a component on its target.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }
	public enum LoopType { none }

	/// <summary>The running tweens.</summary>
	public static List<iTween> tweens = new List<iTween>();

	private Hashtable args;
	private Vector3[] path;
	private float elapsed;

	/// <summary>Name and value pairs; the names are compared without regard to case.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>Moves the target from where it is through the "path" transforms in "time" seconds, looking at "looktarget", then sends "oncomplete".</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args);
		Transform[] nodes = (Transform[])args["path"];
		tween.path = new Vector3[nodes.Length + 1];
		tween.path[0] = target.transform.position;
		for (int i = 0; i < nodes.Length; i++)
		{
			tween.path[i + 1] = nodes[i].position;
		}
	}

	/// <summary>Sends "onupdate" to "onupdatetarget" every frame with the value going from "from" to "to" in "time" seconds.</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args);
	}

	private static iTween Launch(GameObject target, Hashtable args)
	{
		iTween tween = (iTween)target.AddComponent(typeof(iTween));
		tween.args = args;
		tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		float time = Convert.ToSingle(args["time"]);
		elapsed += Time.deltaTime;
		float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;

		if (path != null)
		{
			transform.position = PointOnPath(t);
			if (args.ContainsKey("looktarget"))
			{
				object look = args["looktarget"];
				transform.LookAt(look is Transform ? ((Transform)look).position : (Vector3)look);
			}
		}
		else
		{
			float from = Convert.ToSingle(args["from"]), to = Convert.ToSingle(args["to"]);
			GameObject receiver = (GameObject)args["onupdatetarget"];
			receiver.SendMessage((string)args["onupdate"], from + (to - from) * t);
		}

		if (t >= 1)
		{
			tweens.Remove(this);
			Destroy(this);
			if (args.ContainsKey("oncomplete"))
			{
				gameObject.SendMessage((string)args["oncomplete"], null);
			}
		}
	}

	/// <summary>The point at fraction t of the path's whole length, so the speed is even.</summary>
	private Vector3 PointOnPath(float t)
	{
		float total = 0;
		for (int i = 1; i < path.Length; i++)
		{
			total += Vector3.Distance(path[i - 1], path[i]);
		}
		float left = t * total;
		for (int i = 1; i < path.Length; i++)
		{
			float length = Vector3.Distance(path[i - 1], path[i]);
			if (left <= length && length > 0)
			{
				return Vector3.Lerp(path[i - 1], path[i], left / length);
			}
			left -= length;
		}
		return path[path.Length - 1];
	}
}
