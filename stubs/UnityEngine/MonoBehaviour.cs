// Stands in for Unity's engine API (UnityEngine.MonoBehaviour): coroutines and Invoke, run by the frame loop in Player.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Invoke and StartCoroutine put entries into Player's shared lists, and Player's frame loop
	/// runs them; StartCoroutine runs the routine to its first yield at once.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_Awoken;
		[NonSerialized] internal bool m_Started;
		[NonSerialized] bool m_UseGUILayout = true;

		public bool useGUILayout
		{
			get { return m_UseGUILayout; }
			set { m_UseGUILayout = value; }
		}

		public void Invoke(string methodName, float time)
		{
			Player.s_Invokes.Add(new Player.InvokeEntry(this, methodName, Time.time + time));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Player.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Player.FindMethod(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { null });
			return Player.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in Player.s_Coroutines.ToArray())
			{
				if (co.m_Owner == this && co.m_Routine == routine)
					Player.StopCoroutine(co);
			}
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Player.s_Coroutines.ToArray())
			{
				if (co.m_Owner == this && co.m_MethodName == methodName)
					Player.StopCoroutine(co);
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Player.s_Coroutines.ToArray())
			{
				if (co.m_Owner == this)
					Player.StopCoroutine(co);
			}
		}
	}
}
