using TMPro;
using UnityEngine;

/// <summary>
/// This class marks the build as a mobile distribution
/// and shows the version text
/// </summary>

public class SystemDistributionController : MonoBehaviour
{
    public static bool isMobile;

    [SerializeField] string versionControl;
    [SerializeField] TextMeshProUGUI versionControlText;

    [SerializeField] GameObject mainTitleCanvas;

    [SerializeField] GameObject background; 

    [SerializeField] Sprite standardBG;
    [SerializeField] Sprite iphoneXBG;

    /// <summary>
    /// Runs in Awake so the save loaders reading isMobile later in OnEnable or Start see it set; on
    /// the same frame, script order still matters.
    /// </summary>
    void Awake()
    {
        isMobile = true;
    }

    void Start() 
    {
        versionControlText.text = versionControl;
    }
}
