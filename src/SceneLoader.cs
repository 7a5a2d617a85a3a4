/*
 * Shows a loading panel and loads a scene asynchronously, feeding the load progress into a
 * ProgressBar each frame; the static SLoadScene forwards to the registered loader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneLoader : MonoBehaviour
{
    public RectTransform loadMenu;
    public ProgressBar progress;

    // Scene stuff
    private static SceneLoader instance;

    void Awake()
    {
        // A later loader removes only its own component and keeps its GameObject; the static
        // instance is never cleared here.
        if (instance != null)
            Destroy(this);
        else
            instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        loadMenu.gameObject.SetActive(false);
    }
    
    // Update is called once per frame
    void Update ()
    {
    
    }

    public static void SLoadScene(string name)
    {
        if (instance != null)
        {
            instance.LoadScene(name);
        }
    }
    public void LoadScene(string name)
    {
        // The object is activated first because a coroutine cannot start on an inactive
        // GameObject.
        gameObject.SetActive(true);
        StartCoroutine(LoadSceneCoroutine(name));
        progress.SetMin(0);
        progress.SetMax(1f);
    }

    IEnumerator LoadSceneCoroutine(string name)
    {
        loadMenu.gameObject.SetActive(true);
        loadMenu.transform.SetAsLastSibling();

        AsyncOperation ao = Application.LoadLevelAsync(name);
        while (!ao.isDone)
        {
            // AsyncOperation progress moves from 0 toward 1, which matches the 0 to 1 range that
            // LoadScene sets on the bar.
            progress.SetVal(ao.progress);

            yield return null;
        }
    }
}
