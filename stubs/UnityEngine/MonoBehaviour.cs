// Stands in for the Unity engine (UnityEngine): MonoBehaviour with coroutines and repeated invokes, and the yield instructions.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineHost.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = EngineHost.FindMethod(GetType(), methodName, value == null ? 0 : 1) ?? EngineHost.FindMethod(GetType(), methodName, 1);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			object[] arguments = method.GetParameters().Length == 0 ? new object[0] : new object[] { value };
			return EngineHost.StartCoroutine(this, (IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null), methodName);
		}

		// Only coroutines started by name can be stopped by name.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine coroutine in EngineHost.coroutines)
			{
				if (coroutine.m_Owner == this && coroutine.m_MethodName == methodName)
				{
					coroutine.m_Done = true;
				}
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
			{
				routine.m_Done = true;
			}
		}

		public void StopAllCoroutines()
		{
			EngineHost.StopCoroutines(this);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, methodName = methodName, time = Time.time + time, repeatRate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			EngineHost.invokes.RemoveAll(invocation => invocation.owner == this && invocation.methodName == methodName);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal object m_Waiting;
		internal int m_Frame;
		internal float m_ResumeTime;
		internal bool m_Done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;

		public bool isDone { get { return m_IsDone; } }
		/// <summary>
		/// Unity reports fractional progress while the operation runs; here it is only 0 until done
		/// and 1 after.
		/// </summary>
		public float progress { get { return m_IsDone ? 1f : 0f; } }
	}
}
