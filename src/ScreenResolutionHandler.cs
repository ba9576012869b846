using UnityEngine;

/// <summary>
/// Start has no body, so this component has no effect at runtime.
/// </summary>
public class ScreenResolutionHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
