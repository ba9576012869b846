/*
 * Keeps the constructor transforms level with the top floor. At start it places them from the
 * saved floor count, and each call during play lifts them by one floor height.
 */
using UnityEngine;

public class ConstructorHandler : MonoBehaviour
{
    [SerializeField]
    private SaveLoadData saveLoadData;

    [SerializeField]
    private Transform[] constructors;

    private int highestFloorIndex;

    private void Start()
    {
        UpdateAllConstructorPositionUponStartingGame();
    }

    void UpdateAllConstructorPositionUponStartingGame()
    {
        highestFloorIndex = saveLoadData.playerData.floors.Count - 1;

        for (int i = 0; i < constructors.Length; i++)
        {
            // With three saved floors the top index is 2, so y becomes -3.4 plus two floor
            // offsets, and x is kept.
            constructors[i].position = new Vector2(constructors[i].position.x, -3.4f + ConstVariable._newFloorYOffset * highestFloorIndex);
        }
    }

    public void UpdateAllConstructorPositionDuringGameScene()
    {
        for (int i = 0; i < constructors.Length; i++)
        {
            constructors[i].position = new Vector2(constructors[i].position.x, constructors[i].position.y + ConstVariable._newFloorYOffset);
        }
    }
}
