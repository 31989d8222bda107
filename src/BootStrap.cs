/*
 * Starts the app once: applies settings, builds the UI canvas, initializes Core, then removes
 * itself and loads Home.
 */
using UnityEngine;

public class BootStrap : MonoBehaviour
{
    protected void Awake()
    {
        Application.runInBackground = false;
        Application.targetFrameRate = 60;

        Screen.fullScreen = true;

        // create ui canvas
        BaseUIFactory.AddCanvas();

        // create core
        Core.Instance.Init();

        // Destroy boot strap
        Destroy(gameObject);
        // Destroy takes effect only after the current frame, so the rest of Awake still runs,
        // including the scene load.
        Debug.Log("Destroy the BootStrap.");

        Application.LoadLevel("Home");
    }
}
