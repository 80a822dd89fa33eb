// Stand-in for NGUI's EventDelegate: a target + method name (or a plain callback) called by reflection with its parameters.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	/// <summary>
	/// One argument of the call: a plain value, an object passed as it is, or a field or property
	/// of an object read at call time (obj + field).
	/// </summary>
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;
		public Type expectedType = typeof(void);

		object mValue;
		bool mHasValue;

		public Parameter() { }

		/// <summary>What the call gets for this parameter right now.</summary>
		public object value
		{
			get
			{
				if (mHasValue) return mValue;
				if (obj == null) return null;
				if (string.IsNullOrEmpty(this.field)) return obj;
				return ReadMember(obj, this.field);
			}
			set { mValue = value; mHasValue = true; }
		}
	}

	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	MonoBehaviour mTarget;
	string mMethodName;
	Parameter[] mParameters;
	Callback mCallback;
	MethodInfo mMethod;

	/// <summary>Removed from its list after it runs once (list Execute only).</summary>
	public bool oneShot;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target
	{
		get { return mTarget; }
		set { Set(value, mMethodName); }
	}

	public string methodName
	{
		get { return mMethodName; }
		set { Set(mTarget, value); }
	}

	/// <summary>One entry per parameter of the target method, made when the method is set.</summary>
	public Parameter[] parameters
	{
		get { return mParameters ?? (mParameters = new Parameter[0]); }
	}

	public void Set(Callback call)
	{
		mCallback = call;
		mTarget = null;
		mMethodName = null;
		mMethod = null;
		mParameters = new Parameter[0];
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		mCallback = null;
		mTarget = target;
		mMethodName = methodName;
		mMethod = null;
		ParameterInfo[] info = null;
		if (target != null && !string.IsNullOrEmpty(methodName))
		{
			mMethod = FindMethod(target.GetType(), methodName);
			if (mMethod != null) info = mMethod.GetParameters();
		}
		int count = info == null ? 0 : info.Length;
		mParameters = new Parameter[count];
		for (int i = 0; i < count; i++) mParameters[i] = new Parameter { expectedType = info[i].ParameterType };
	}

	/// <summary>Calls the callback or the target's method. False when there is nothing to call.</summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		if (mMethod == null || !mMethod.DeclaringType.IsAssignableFrom(mTarget.GetType()))
			mMethod = FindMethod(mTarget.GetType(), mMethodName);
		if (mMethod == null)
		{
			Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			return false;
		}
		ParameterInfo[] info = mMethod.GetParameters();
		object[] args = new object[info.Length];
		for (int i = 0; i < info.Length; i++)
		{
			object v = i < parameters.Length && parameters[i] != null ? parameters[i].value : null;
			args[i] = Convert(v, info[i].ParameterType);
		}
		try
		{
			mMethod.Invoke(mTarget, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
		}
		return true;
	}

	// ---------------------------------------------------------------- lists

	/// <summary>
	/// Runs every delegate of the list in order. A delegate that throws is logged and the rest
	/// still run; one-shot delegates are removed after they run.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				try { del.Execute(); }
				catch (Exception e) { Debug.LogException(e); }
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate del in list) if (del != null && del.mCallback != null && del.mCallback.Equals(callback)) return del;
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	// ---------------------------------------------------------------- reflection

	static MethodInfo FindMethod(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			MethodInfo best = null;
			foreach (MethodInfo m in t.GetMethods(Members | BindingFlags.DeclaredOnly))
			{
				if (m.Name != name) continue;
				// With overloads, the one with the fewest parameters wins (as NGUI's editor lists them).
				if (best == null || m.GetParameters().Length < best.GetParameters().Length) best = m;
			}
			if (best != null) return best;
		}
		return null;
	}

	/// <summary>
	/// Reads a field or property by name, at any access level. On a GameObject that lacks it, its
	/// components are tried in order.
	/// </summary>
	static object ReadMember(object obj, string name)
	{
		object result;
		if (TryRead(obj, name, out result)) return result;
		GameObject go = obj as GameObject;
		if (go != null)
		{
			foreach (Component c in go.GetComponents<Component>())
				if (c != null && TryRead(c, name, out result)) return result;
		}
		Debug.LogError("EventDelegate: '" + name + "' is not a field or property of " + obj.GetType());
		return null;
	}

	static bool TryRead(object obj, string name, out object result)
	{
		for (Type t = obj.GetType(); t != null; t = t.BaseType)
		{
			PropertyInfo p = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
			if (p != null && p.GetIndexParameters().Length == 0 && p.CanRead)
			{
				result = p.GetValue(obj, null);
				return true;
			}
			FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				result = f.GetValue(obj);
				return true;
			}
		}
		result = null;
		return false;
	}

	/// <summary>Fits a value to the parameter type: GameObject and Component stand for each other.</summary>
	static object Convert(object v, Type type)
	{
		if (type.IsByRef) type = type.GetElementType();
		if (v is UnityEngine.Object && !(bool)(UnityEngine.Object)v) v = null;
		if (v == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
		if (type.IsInstanceOfType(v)) return v;
		if (v is Component && type == typeof(GameObject)) return ((Component)v).gameObject;
		if (v is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)v).GetComponent(type);
		if (v is Component && typeof(Component).IsAssignableFrom(type)) return ((Component)v).GetComponent(type);
		if (type == typeof(string)) return v.ToString();
		try
		{
			if (type.IsEnum) return v is string ? Enum.Parse(type, (string)v) : Enum.ToObject(type, v);
			return System.Convert.ChangeType(v, type, System.Globalization.CultureInfo.InvariantCulture);
		}
		catch (Exception)
		{
			Debug.LogError("EventDelegate: cannot pass " + v.GetType() + " as " + type);
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
	}
}
