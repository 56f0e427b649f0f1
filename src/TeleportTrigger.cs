/*
 * Shows the to-cave or from-cave teleport object while the player is inside this trigger and hides
 * it on exit, with toCave choosing which one.
 */
using UnityEngine;

public class TeleportTrigger : MonoBehaviour {
    public bool  toCave= true;

	void OnTriggerEnter(Collider col){
		if (col.CompareTag("Player")){
            if (toCave) GameController.Instance.TeleportToCave.SetActive(true);
            else GameController.Instance.TeleportFromCave.SetActive(true);
        }
	}

	void OnTriggerExit(Collider col){
		if (col.CompareTag("Player")){
            if (toCave) GameController.Instance.TeleportToCave.SetActive(false);
            else GameController.Instance.TeleportFromCave.SetActive(false);
        }

    }

}
