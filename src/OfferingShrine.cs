/*
 * Runs a shrine in the level. OfferingShrine watches the hero's distance between waves, raises
 * enter, exit and interact events, and shows a radius marker and a spawned flame effect. Objective
 * shrines become shop shrines once the player interacts, or at start when the current wave has
 * reached the threshold for their item. Glyph shrines stay active across sessions through a
 * PlayerPrefs flag written by Activate. Update reads the GameStates flags every frame, so whatever
 * sets those flags decides when the shrine can be used.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Serializable, so the four flags show in the inspector and can be set per shrine. Wait checks
/// each flag against its own wave threshold.
/// </summary>
[System.Serializable]
public class ObjectiveItem
{
    public bool isBookOfTheDead;
    public bool isHeart;
    public bool isTreasury;
    public bool isArmory;
}

public class OfferingShrine : MonoBehaviour {

    public float radius;
    public POI poi;
    bool _isInRadius;
    public EventorSchedule interactionEvent, eventEffect;
    /// <summary>
    /// Holds the one live copy of eventEffect. Unity's null check on it lets Update and LightFire
    /// spawn a new copy after the old one is destroyed.
    /// </summary>
    EventorSchedule spawnedEffect;
    public delegate void OnRadiusEnter(POI poi);
    public event OnRadiusEnter onRadiusEnter;
    public delegate void OnRadiusExit();
    public event OnRadiusExit onRadiusExit;
    public delegate void OnInteract(POI poi);
    public event OnInteract onInteract;

    InGameUIManager inGameUIManager;

    /// <summary>
    /// While this is false, shop and glyph shrines return early in Update and never react to the
    /// hero.
    /// </summary>
    public bool _isActive;

    public ObjectiveItem objectiveItem;

    public GameObject item;

    public Transform spawnEffect;

    public GameObject activeRadius;
	// Use this for initialization
	void Start () {
        inGameUIManager = FindObjectOfType<InGameUIManager>();
        // A glyph shrine comes back active if Activate was called in any earlier session, because
        // Activate stores GlyphsEnabled as 1.
        if (poi == POI.Glyphs)
        {
            if (PlayerPrefs.GetInt("GlyphsEnabled", 0) == 1)
            {
                Activate();
            }
        }
        else if(poi == POI.Objective)
        {
            StartCoroutine(Wait());
        }
	}

    IEnumerator Wait()
    {
        // The check runs two frames after Start, so it reads the wave number as it stands by then
        // rather than at scene load.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // Thresholds are: book 15, armory 10, heart 6, treasury 21. A shrine whose wave has been
        // reached loses its item and becomes an active shop shrine; a heart shrine at wave 8 is
        // one example.
        if (objectiveItem.isBookOfTheDead && WaveManager.currentWaveNumber >= 15)
        {
            Destroy(item.gameObject);
            poi = POI.Shop;
            _isActive = true;
        }
        if (objectiveItem.isArmory && WaveManager.currentWaveNumber >= 10)
        {
            Destroy(item.gameObject);
            poi = POI.Shop;
            _isActive = true;
        }
        if (objectiveItem.isHeart && WaveManager.currentWaveNumber >= 6)
        {
            Destroy(item.gameObject);
            poi = POI.Shop;
            _isActive = true;
        }
        if (objectiveItem.isTreasury && WaveManager.currentWaveNumber >= 21)
        {
            Destroy(item.gameObject);
            poi = POI.Shop;
            _isActive = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Active shop and glyph shrines light their effect between waves, and the null check keeps
        // this to one copy.
        if (poi == POI.Shop || poi == POI.Glyphs)
        {
            if (GameStates.isBetweenWaves && _isActive)
            {
                if (!spawnedEffect)
                {
                    spawnedEffect = Instantiate(eventEffect, spawnEffect.transform.position, eventEffect.transform.rotation) as EventorSchedule;
                    spawnedEffect.transform.parent = transform;
                }
            }
        }
        // Once a wave is running outside a cut scene, the effect and the radius marker are
        // removed, and a hero still inside gets an exit event.
        if (!GameStates.isBetweenWaves && !GameStates.isCutScene)
        {
            if (spawnedEffect)
            {
                Destroy(spawnedEffect.gameObject);
            }
            activeRadius.gameObject.SetActive(false);
            if (_isInRadius)
            {
                _isInRadius = false;
                // The events are invoked without a null check, so a listener must be subscribed
                // before the hero can enter the radius.
                onRadiusExit();
            }
        }
        // Inactive shop and glyph shrines stop here. Inactive objective shrines fall through to
        // the distance check.
        if (!_isActive)
        {
            if (poi == POI.Shop || poi == POI.Glyphs)
            {
                if (spawnedEffect)
                {
                    Destroy(spawnedEffect.gameObject);
                    if (_isInRadius)
                    {
                        _isInRadius = false;
                        onRadiusExit();
                    }
                }
                activeRadius.gameObject.SetActive(false);
                return;
            }
        }
        if (GameStates.isBetweenWaves && !GameStates.isCutScene)
        {
            // The hero comes from InGameUIManager, found once in Start. The test is strict
            // less-than, so the rim counts as outside.
            if (Vector3.Distance(transform.position, inGameUIManager.abdu.transform.position) < radius)
            {
                if (!_isInRadius)
                {
                    onRadiusEnter(poi);
                    activeRadius.gameObject.SetActive(true);
                    _isInRadius = true;
                }
                if (Input.GetKeyDown(inGameUIManager.abdu.abduControls.openShop.joystick) || Input.GetKeyDown(inGameUIManager.abdu.abduControls.openShop.keyBoard))
                {
                    // A press is ignored while the game is paused or while the hero's isInShop is
                    // set.
                    if (!GameStates.isGamePaused && !inGameUIManager.abdu.isInShop)
                    {
                        // An objective shrine runs its interaction event if one is assigned and
                        // puts the hero into idle. It then becomes a shop shrine and drops its
                        // item, so later presses go through onInteract as a shop.
                        if (poi == POI.Objective)
                        {
                            if (interactionEvent)
                            {
                                GameManager.instance.HideHudAndDisableControls();
                                interactionEvent.Run();
                                LevelManager.abdu.animationController.Play(AnimationNames.Idle);
                                LevelManager.abdu.state = AbduStates.Idle;
                            }
                            // The switch happens even with no interactionEvent, so the item is
                            // removed either way.
                            poi = POI.Shop;
                            Destroy(item.gameObject);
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
                activeRadius.gameObject.SetActive(false);
                onRadiusExit();
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        CalculationLab.GizmoDrawRing(transform.position, radius);
    }

    /// <summary>
    /// This spawns the effect whatever the wave state, but the next frame with a running wave and
    /// no cut scene removes it in Update.
    /// </summary>
    public void LightFire()
    {
        if (!spawnedEffect)
        {
            spawnedEffect = Instantiate(eventEffect, spawnEffect.transform.position, eventEffect.transform.rotation) as EventorSchedule;
            spawnedEffect.transform.parent = transform;
        }
    }

    /// <summary>
    /// Only the runtime flag is cleared. The saved GlyphsEnabled value stays, so a glyph shrine is
    /// active again at the next Start.
    /// </summary>
    public void DeActivate()
    {
        _isActive = false;
    }

    public void Activate()
    {
        _isActive = true;
        if (poi == POI.Glyphs)
        {
            PlayerPrefs.SetInt("GlyphsEnabled", 1);
        }
    }
}
