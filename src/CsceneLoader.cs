/*
 * LoadScene only queues a name. The next Update of a loader instance starts an async load, holds
 * back activation until loading reaches 0.9, then activates the scene. LoadSceneDirect loads at
 * once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class CsceneLoader : MonoBehaviour
{
	static string _scene = null;
	
	public static void LoadScene(string scene)
	{
		if(scene == null) {
			return;
		}
		
		_scene = scene;
	}
	
    public static void LoadSceneDirect(string scene)
    {
        if(scene == null) {
            return;
        }

        SceneManager.LoadScene(scene);
    }

    IEnumerator StartLoad()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(_scene);
        async.allowSceneActivation = false;
        // While activation is held back, Unity stops reporting progress at 0.9 once loading has
        // finished.
        while (async.progress < 0.9f) {
            yield return null;
        }
        async.allowSceneActivation = true;
        yield return null;
    }

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
        if(_scene != null) {
            StartCoroutine(StartLoad());
            // Clearing the name makes each request start one coroutine. Two requests before an
            // Update leave only the later one.
            _scene = null;
        }
    }
}
