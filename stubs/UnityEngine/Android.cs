// Stands in for the Unity engine (UnityEngine): the bridge to the phone's Java side. Each call is recorded; it answers what the host set for that method, else the default of the asked type (a Java object asked for is a blank one).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public record JavaCall(string ClassName, string Method, object[] Args);

	public class AndroidJavaObject
	{
		// Every call made to the Java side, in order; a host reads and clears it.
		public static readonly List<JavaCall> Calls = new List<JavaCall>();

		readonly string m_ClassName;

		public AndroidJavaObject(string className)
		{
			m_ClassName = className;
		}

		object Answer(string methodName, object[] args)
		{
			Calls.Add(new JavaCall(m_ClassName, methodName, args));
			Func<object[], object> answer;
			return EngineHost.javaAnswers.TryGetValue(methodName, out answer) ? answer(args) : null;
		}

		// The Java side's answer where the host set none: a Java object stands for the one the call gives.
		static T Blank<T>(string name)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			Answer(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			object answer = Answer(methodName, args);
			return answer == null ? Blank<ReturnType>(methodName) : (ReturnType)answer;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Answer(methodName, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			object answer = Answer(methodName, args);
			return answer == null ? Blank<ReturnType>(methodName) : (ReturnType)answer;
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			object answer = Answer(fieldName, new object[0]);
			return answer == null ? Blank<FieldType>(fieldName) : (FieldType)answer;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
