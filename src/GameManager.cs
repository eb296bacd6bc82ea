/*
 * Scene-level manager that on Awake initialises every LayersOfExecution object in the scene, looks
 * up the UI camera on demand and caps the frame rate at 60.
 */
using UnityEngine;

public class GameManager : Manager<GameManager>
    {
    private Camera _GUICamera;

    void Awake()
    {
        LayersOfExecution[] loes = FindObjectsOfType<LayersOfExecution>();

        for (int i = 0; i < loes.Length; i++)
        {
            loes[i].Init();
        }
    }
    /// <summary>
    /// Finds the first camera tagged "UICamera" and caches it. If none exists, it returns null and
    /// searches again on the next access.
    /// </summary>
    public Camera GUICamera
    {
        get
        {
            if (_GUICamera == null)
            {
                foreach (Camera cam in Camera.allCameras)
                {
                    if (cam.tag == "UICamera")
                    {
                        _GUICamera = cam;
                        break;
                    }
                }
            }
            return _GUICamera;
        }
    }

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 60;
    }

}
