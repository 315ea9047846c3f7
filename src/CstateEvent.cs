/*
 * Keeps a serialized list of events, each naming a scene object by a slash-separated path. In
 * Start, every path is searched for under each GUI held by the CstateManager on the same
 * GameObject, and any object found is stored in the event's eventObj. Callers then read the events
 * by index. Without a CstateManager, no path is resolved.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using prironor.ui;

/*---------------------------------------------------------------------------------------------
	構造体
---------------------------------------------------------------------------------------------*/
[System.Serializable]
public class CstateEventInfo
{
	public string				label;
	/// <summary>
	/// Names run from the GUI root downward, and the first name must match the root object itself.
	/// Example: "menu/list/ok" needs a root named menu with a child list holding ok.
	/// </summary>
	public string				path;
	public GameObject			eventObj;
	public eUIButtonState		trgState;

	public CstateEventInfo()
	{
		label = string.Empty;
		path  = string.Empty;
		eventObj = null;
		trgState = eUIButtonState.NONE;
	}

	public CstateEventInfo(string label, string path, GameObject eventObj, eUIButtonState trgState)
	{
		this.label 		= label;
		this.path 		= path;
		this.eventObj 	= eventObj;
		this.trgState 	= trgState;
	}
}

/*---------------------------------------------------------------------------------------------
	クラス定義
---------------------------------------------------------------------------------------------*/
public class CstateEvent : MonoBehaviour
{
	/*=============================================================================================
		構造体
	=============================================================================================*/
	struct sButtonEvent
	{
		public CstateEventInfo	eventInfo;
	};

	/*=============================================================================================
		フィールド
	=============================================================================================*/
	[SerializeField]
	private List<CstateEventInfo>	m_eventList;
	private CstateManager 			m_screenMgr = null;

	/*=============================================================================================
		メソッド
	=============================================================================================*/
	public int GetEventCount()
	{
		return m_eventList.Count;
	}
	/// <summary>
	/// Returns null for a null list or an out-of-range index.
	/// </summary>
	public CstateEventInfo GetEventInfo(int no)
	{
		if(m_eventList == null || no < 0 || no >= m_eventList.Count){
			return null;
		}

		return m_eventList[no];
	}

	/// <summary>
	/// A depth-first match of one name per level. The object trs must carry name[nameNo]. On the
	/// last name, trs itself is the result; otherwise each child is tried with the next name, and
	/// the first hit wins. Example: with ["a", "b"], a root named a with two children named b
	/// yields the first b.
	/// </summary>
	private GameObject SearchObject(Transform trs, string[] name, int nameNo)
	{
		if(trs == null){
			return null;
		}
		if(nameNo >= name.Length){
			return null;
		}

		int			i;
		GameObject	result = null;

		// The comparison is case-sensitive. A mismatch at any level ends that branch at once.
		if(string.Compare(trs.name, name[nameNo]) == 0){
			if(nameNo == name.Length-1){
				result = trs.gameObject;
			}else{
				int childCount = trs.childCount;
				for(i=0; i<childCount; ++i){
					result = SearchObject(trs.GetChild(i), name, nameNo+1);
					if(result != null)break;
				}
			}
		}

		return result;
	}

	/*=============================================================================================
		MonoBehaviour 関数
	=============================================================================================*/
	private void Awake()
	{
		m_screenMgr = GetComponent<CstateManager>();
	}

	/// <summary>
	/// For each event, this looks through every GUI. A later GUI that matches overwrites an earlier
	/// match. The name array is the event path split on '/', one name per depth.
	/// </summary>
	private void Start()
	{
		if(m_screenMgr != null)
		{
			for(int j=0; j<m_eventList.Count; ++j){
				int			i;
				// Running in Start rather than Awake lets CstateManager's Awake first replace its
				// GUI array with the instantiated copies, so the paths resolve inside those
				// copies.
				int			length  = m_screenMgr.GetGuiCount();
				GameObject	gameobj = null;
				string[]	name	= m_eventList[j].path.Split('/');
				for(i=0; i<length; ++i){
					CguiObject	gui	= m_screenMgr.GetGui(i);
					if(gui == null)continue;

					gameobj = SearchObject(gui.transform, name, 0);
					// A GUI that yields no match leaves the earlier match, or the serialized
					// eventObj, untouched.
					if(gameobj != null){
						m_eventList[j].eventObj = gameobj;
					}
				}
			}
		}
	}

	private void Update()
	{
		if(m_screenMgr == null)return;
	}
	/*=============================================================================================
		アクセス関数
	=============================================================================================*/
	public void				SetEventList(List<CstateEventInfo> eventList)	{ m_eventList = eventList; }
	public List<CstateEventInfo>	GetEventList()	{ return m_eventList; }
}
