using UnityEngine;

public class BackgroundSceneHandler : MonoBehaviour
{
    [SerializeField] GameObject gameBG;
    [SerializeField] Sprite dayBGSprite;
    [SerializeField] Sprite nightBGSprite;

    // Start is called before the first frame update
    void Start()
    {
        // With int arguments the upper bound is excluded, so this is 0 or 1: day or night with
        // equal odds.
        int RandomBackgroundID = Random.Range(0, 2);
        
        if (RandomBackgroundID == 0)
        {
            gameBG.GetComponent<SpriteRenderer>().sprite = dayBGSprite;
        }
        else if (RandomBackgroundID == 1)
        {
            gameBG.GetComponent<SpriteRenderer>().sprite = nightBGSprite;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
