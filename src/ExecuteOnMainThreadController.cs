using System;
using UnityEngine;

public class ExecuteOnMainThreadController : MonoBehaviour
{
    public static ExecuteOnMainThreadController i;

    public static void Init()
    {
        // Only one instance is ever created; later calls are no-ops.
        if (i != null) return;
        i = new GameObject("ExecuteOnMainThread").AddComponent<ExecuteOnMainThreadController>();

        // Survives scene loads so the queue keeps draining after a scene change.
        DontDestroyOnLoad(i.gameObject);

    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Drains every queued action in one frame; an action that throws is logged and the rest
        // of the queue still runs.
        while (GlobalFunction.ExecuteOnMainThread.Count > 0)
        {
            Action action = GlobalFunction.ExecuteOnMainThread.Dequeue();
            // Null entries are skipped rather than invoked.
            if (action!=null)
            try
            {
                    action();

            }
            catch (Exception e)
            { Debug.LogException(e); }
        }

    }
}
