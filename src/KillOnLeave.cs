/*
 * Ends the run when the player's collider leaves this trigger: plays the out-of-screen sound, sets
 * death type 2, calls the player's onDead and starts the controller's death coroutine.
 */
using UnityEngine;

public class KillOnLeave : MonoBehaviour {

    public FallingDownController controller;
    public PlayerFalling player;

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            AudioController.instance.playSound(AudioController.SoundType.ST_OUTOFSCREEN_PLAYER,false,false);
            controller.setDeadType(2);
            player.onDead();
            // The coroutine runs on this component, so disabling this object stops it.
            StartCoroutine(controller.playerDied());
        }
    }
}
