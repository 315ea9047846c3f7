// Stand-in for the engine's Component, Behaviour and MonoBehaviour: lifecycle messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectRef;

		public GameObject gameObject { get { return gameObjectRef; } }
		public Transform transform { get { return gameObjectRef?.transform; } }

		public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }

		internal virtual void Activated() { }
		internal virtual void Deactivated() { }
		internal virtual void Destroyed() { destroyed = true; }

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (this is Transform) { Debug.LogError("Destroying Transform component is not permitted."); return; }
			if (gameObjectRef.activeInHierarchy) Deactivated();
			Destroyed();
			gameObjectRef.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Checks only that the object is active in the hierarchy, as Behaviour here has no enabled
		/// flag; Unity also requires the behaviour itself to be enabled.
		/// </summary>
		public bool isActiveAndEnabled { get { return gameObjectRef != null && gameObjectRef.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
		[NonSerialized] internal bool onEnabled;
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObjectRef.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine();
			co.stack.Push(routine);
			coroutines.Add(co);
			co.Advance();
			return co;
		}

		internal void StopAllCoroutinesInternal()
		{
			foreach (Coroutine c in coroutines) c.done = true;
			coroutines.Clear();
		}

		// Awake the first time the object is active, then OnEnable.
		internal override void Activated()
		{
			if (!awoken) {
				awoken = true;
				EngineLoop.behaviours.Add(this);
				EngineLoop.Call(this, "Awake");
				if (destroyed || !gameObjectRef.activeInHierarchy) return;
			}
			if (!onEnabled) {
				onEnabled = true;
				EngineLoop.Call(this, "OnEnable");
			}
		}

		internal override void Deactivated()
		{
			if (onEnabled) {
				onEnabled = false;
				EngineLoop.Call(this, "OnDisable");
			}
			// Deactivating the object stops its coroutines.
			if (!gameObjectRef.activeInHierarchy) StopAllCoroutinesInternal();
		}

		internal override void Destroyed()
		{
			StopAllCoroutinesInternal();
			if (awoken) EngineLoop.Call(this, "OnDestroy");
			destroyed = true;
			EngineLoop.behaviours.Remove(this);
		}
	}
}
