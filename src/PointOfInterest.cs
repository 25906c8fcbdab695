/*
 * Tracks whether the hero is within radius of this point between waves and reports it through
 * enter, exit and interact events. An objective point runs its interaction event on the first
 * press and afterwards behaves as a shop point. Unlike OfferingShrine, it has no active flag,
 * marker or effect.
 */
using UnityEngine;

public class PointOfInterest : MonoBehaviour {

    public float radius;
    public POI poi;
    bool _isInRadius;
    public EventorSchedule interactionEvent;

    public delegate void OnRadiusEnter(POI poi);
    public event OnRadiusEnter onRadiusEnter;
    public delegate void OnRadiusExit();
    public event OnRadiusExit onRadiusExit;
    public delegate void OnInteract(POI poi);
    public event OnInteract onInteract;

    InGameUIManager inGameUIManager;

    void Start()
    {
        // Found once here; Update reads the hero through it every frame, so an InGameUIManager
        // must exist in the scene.
        inGameUIManager = FindObjectOfType<InGameUIManager>();
    }

    // Update is called once per frame
	void Update () {
        // During waves nothing here runs but the exit event, which fires once when a wave starts
        // with the hero still inside.
        if (GameStates.isBetweenWaves && !GameStates.isCutScene)
        {
            if (Vector3.Distance(transform.position, inGameUIManager.abdu.transform.position) < radius)
            {
                if (!_isInRadius)
                {
                    // Fires once per entry, since the flag stops repeats. The events are invoked
                    // without a null check, so they need listeners.
                    onRadiusEnter(poi);
                    _isInRadius = true;
                }
            if (Input.GetKeyDown(inGameUIManager.abdu.abduControls.openShop.joystick) || Input.GetKeyDown(inGameUIManager.abdu.abduControls.openShop.keyBoard))
                {
                    // Presses are ignored while the game is paused or while the hero is in a shop.
                    if (!GameStates.isGamePaused && !inGameUIManager.abdu.isInShop)
                    {
                        if (poi == POI.Objective)
                        {
                            if (interactionEvent)
                            {
                                GameManager.instance.HideHudAndDisableControls();
                                interactionEvent.Run();
                                LevelManager.abdu.animationController.Play(AnimationNames.Idle);
                                LevelManager.abdu.state = AbduStates.Idle;
                            }
                            // After the first interaction the point reports as a shop, so the next
                            // press reaches onInteract with POI.Shop.
                            poi = POI.Shop;
                        }
                        else
                        {
                            onInteract(poi);
                        }
                    }
                }
            }
            else if (_isInRadius)
            {
                _isInRadius = false;
                onRadiusExit();
            }
        }
        else if (!GameStates.isCutScene && _isInRadius)
        {
            _isInRadius = false;
            onRadiusExit();
        }
	}

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        CalculationLab.GizmoDrawRing(transform.position, radius);
    }
}
