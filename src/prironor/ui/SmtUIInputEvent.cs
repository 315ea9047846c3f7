/*
 * Holds one UI input event as a value: its event type and the GameObject that raised it.
 */
using System;
using UnityEngine;

namespace prironor.ui
{
	[Serializable]
	public struct SmtUIInputEvent
	{
		public eEventType EventType;
		public GameObject Source;				// The gameobject which generated the event
		
		public SmtUIInputEvent(eEventType eventType, GameObject source)
		{
			EventType = eventType;
			Source = source;
		}
	}
}
