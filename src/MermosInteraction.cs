/*
 * Waits, on request, for the player to come near and press the shop key. WaitForMermosinteration
 * starts a coroutine that shows a prompt on entering the radius, hides it on leaving, and, on an
 * unpaused press, hides it and ends the wait by calling GameManager.instance.TalkedToMermos. Each
 * call starts its own coroutine, and all of them share the same two flags.
 */
using UnityEngine;
using System.Collections;

public class MermosInteraction : MonoBehaviour {

    public float radius;

    bool _isInRadius;
    bool _isInteracted;

    public void WaitForMermosinteration()
    {
        StartCoroutine(WaitForInteration());
    }

    IEnumerator WaitForInteration()
    {
        while (!_isInteracted)
        {
            // The test is strict less-than, so standing exactly at the radius counts as outside.
            if (Vector3.Distance(transform.position, LevelManager.abdu.transform.position) < radius)
            {
                // The flag makes the message show once per entry rather than every frame.
                if (!_isInRadius)
                {
                    _isInRadius = true;
                    InGameUIManager.instance.ShowMessage(POI.Mermos);
                }
                if (Input.GetKeyDown(LevelManager.abdu.abduControls.openShop.joystick) || Input.GetKeyDown(LevelManager.abdu.abduControls.openShop.keyBoard))
                {
                    // A press while the game is paused is ignored, so the prompt stays up and the
                    // wait keeps running.
                    if (!GameStates.isGamePaused)
                    {
                        InGameUIManager.instance.HideMessage();
                        _isInteracted = true;
                    }
                }
            }
            else if (_isInRadius)
            {
                _isInRadius = false;
                InGameUIManager.instance.HideMessage();
            }
            yield return null;
        }
        // Reset so the next call waits for a fresh press and shows the prompt again.
        _isInteracted = false;
        _isInRadius = false;
        GameManager.instance.TalkedToMermos();
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        CalculationLab.GizmoDrawRing(transform.position, radius);
    }
}
