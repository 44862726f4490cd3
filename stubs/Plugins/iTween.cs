// Stand-in for the iTween tween library: a small working replacement with only the calls the game
// makes. Each tween is a component on its target, runs on scaled time and applies what it moved
// since the last frame, so tweens on one object add up. Callbacks arrive by SendMessage.
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInCubic,
		easeOutCubic,
		easeOutCirc,
		easeInBack,
		easeOutBack,
		easeInOutSine
	}

	public enum LoopType
	{
		none,
		pingPong
	}

	enum Property
	{
		position,
		rotation,
		scale,
		shake,
		value
	}

	Hashtable args;
	Property property;
	Vector3 amount;
	Vector3 applied;
	float time;
	float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>
	/// This does nothing in this stub, while iTween's Init sets the object up ahead of its first
	/// tween.
	/// </summary>
	public static void Init(GameObject target)
	{
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Property.position, Vector(args, "position", target.transform.position) - target.transform.position, true);
	}

	public static void MoveAdd(GameObject target, Hashtable args)
	{
		Launch(target, args, Property.position, Vector(args, "amount", Vector3.zero), false);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Vector3 angles = target.transform.rotation.euler;
		Launch(target, args, Property.rotation, Vector(args, "rotation", angles) - angles, true);
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		RotateTo(target, Hash("rotation", rotation, "time", time));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Property.scale, Vector(args, "scale", target.transform.localScale) - target.transform.localScale, true);
	}

	public static void ScaleAdd(GameObject target, Hashtable args)
	{
		Launch(target, args, Property.scale, Vector(args, "amount", Vector3.zero), false);
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, args, Property.shake, Vector(args, "amount", Vector3.zero), false);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Property.value, Vector3.zero, false);
	}

	public static void Stop()
	{
		StopByName(null);
	}

	public static void StopByName(string name)
	{
		foreach (MonoBehaviour behaviour in Engine.behaviours.ToArray())
		{
			iTween tween = behaviour as iTween;
			if (tween != null && (name == null || name.Equals(tween.args["name"])))
			{
				Destroy(tween);
			}
		}
	}

	// A tween to a value takes over from the tweens of the same property on its object.
	static void Launch(GameObject target, Hashtable args, Property property, Vector3 amount, bool replaces)
	{
		foreach (Component component in target.components.ToArray())
		{
			iTween other = component as iTween;
			if (replaces && other != null && other.property == property)
			{
				Destroy(other);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.property = property;
		tween.amount = amount;
		// Only the keys read here take effect. iTween's delay, speed, onstart, oncompletetarget
		// and onupdatetarget are ignored, so callbacks always go to the tweened object itself.
		tween.time = Number(args, "time", 1);
	}

	// The key's vector, or x, y and z one by one over the given values.
	static Vector3 Vector(Hashtable args, string key, Vector3 given)
	{
		if (args.Contains(key))
		{
			return (Vector3)args[key];
		}
		return new Vector3(Number(args, "x", given.x), Number(args, "y", given.y), Number(args, "z", given.z));
	}

	static float Number(Hashtable args, string key, float given)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : given;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float phase = elapsed / time;
		bool done = phase >= 1 && !LoopType.pingPong.Equals(args["looptype"]);
		phase = phase % 2 > 1 ? 2 - phase % 2 : phase % 2;
		float eased = Ease(done ? 1 : phase);
		if (property == Property.value)
		{
			if (args.Contains("onupdate"))
			{
				gameObject.SendMessage((string)args["onupdate"], Value(eased));
			}
		}
		else
		{
			Vector3 now = property != Property.shake ? amount * eased : done ? Vector3.zero :
				new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z)) * (1 - phase);
			Vector3 delta = now - applied;
			applied = now;
			if (property == Property.rotation)
			{
				transform.rotation.euler += delta;
			}
			else if (property == Property.scale)
			{
				transform.localScale += delta;
			}
			else
			{
				transform.position += delta;
			}
		}
		if (done)
		{
			Destroy(this);
			if (args.Contains("oncomplete"))
			{
				gameObject.SendMessage((string)args["oncomplete"]);
			}
		}
	}

	// from and to are int, float or Color; the value has the same type.
	object Value(float eased)
	{
		object from = args["from"];
		object to = args["to"];
		if (from is Color)
		{
			Color a = (Color)from;
			Color b = (Color)to;
			return new Color(a.r + (b.r - a.r) * eased, a.g + (b.g - a.g) * eased, a.b + (b.b - a.b) * eased, a.a + (b.a - a.a) * eased);
		}
		float value = Convert.ToSingle(from) + (Convert.ToSingle(to) - Convert.ToSingle(from)) * eased;
		return from is int ? (object)(int)Math.Round(value) : value;
	}

	float Ease(float t)
	{
		const float back = 1.70158f;
		// With no easetype, the stub eases linearly, while iTween's default is easeOutExpo.
		switch (args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear)
		{
		case EaseType.easeInCubic:
			return t * t * t;
		case EaseType.easeOutCubic:
			return (t - 1) * (t - 1) * (t - 1) + 1;
		case EaseType.easeOutCirc:
			return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
		case EaseType.easeInBack:
			return t * t * ((back + 1) * t - back);
		case EaseType.easeOutBack:
			return (t - 1) * (t - 1) * ((back + 1) * (t - 1) + back) + 1;
		case EaseType.easeInOutSine:
			return (float)(1 - Math.Cos(Math.PI * t)) / 2;
		default:
			return t;
		}
	}
}
