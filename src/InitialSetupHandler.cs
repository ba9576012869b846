using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitialSetupHandler : MonoBehaviour
{
    [SerializeField]
    private SaveLoadData saveLoadData;
    [SerializeField]
    private TextMeshProUGUI nameText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ConfimrNameButton()
    {
        // The text is stored exactly as shown, and an empty name is accepted.
        saveLoadData.playerData.playerName = nameText.text;

        // The name is saved before the scene changes so the next scene can read it. 2 is a build
        // index.
        saveLoadData.SaveData();

        SceneManager.LoadScene(2);
    }
}
