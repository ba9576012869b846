/*
 * On a mouse or touch release after the hire animation has finished, plays the cancel sound,
 * resets the animation and hides this object.
 */
using UnityEngine;

public class TapToDisableGamobject : MonoBehaviour
{
    [SerializeField] HireStaffAnimationController staffAnimationController;
    [SerializeField] SoundManager soundManager;

    private void Update()
    {
        if(Input.GetMouseButtonUp(0))
        {
            if(staffAnimationController.animationIsFinished)
            {
                soundManager.PlayCancelMenuSFX();
                staffAnimationController.ResetAnimationGO();
                gameObject.SetActive(false);
                // Cleared so the next showing waits for its own animation to finish.
                staffAnimationController.animationIsFinished = false;
            }
            
        }
    }
}
