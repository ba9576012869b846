/*
 * Survives scene loads and, on wake, turns off vsync and antialiasing and targets 60 frames per
 * second.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour
{
    [SerializeField] bool fullScreen;



    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        QualitySettings.vSyncCount = 0;
        QualitySettings.antiAliasing = 0;
        Application.targetFrameRate = 60;
    }
}
