using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingBar : MonoBehaviour {

    public GameObject sprite;

    public float min = 1;
    public float max = 500;

	// Use this for initialization
	void Start () {
        StartCoroutine(StartLoadLevel());
    }

    /// <summary>
    /// Loads ChooseStage, replacing all open scenes. Progress is logged every frame until the load
    /// is done.
    /// </summary>
    IEnumerator StartLoadLevel()
    {
        // The Application loads the Scene in the background as the current Scene runs.
        // This is particularly good for creating loading screens.
        AsyncOperation async = SceneManager.LoadSceneAsync("ChooseStage",LoadSceneMode.Single);

        // Wait until the asynchronous scene fully loads
        while (!async.isDone)
        {
            Debug.Log(async.progress);
            // Waits one frame between checks.
            yield return null;
        }

        Debug.Log("Loading complete");

    }
}
