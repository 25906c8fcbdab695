/*
 * Drives the in-game menus around the HUD: pausing, the shop and glyph screens, the death, revive
 * and win flows, and the floating prompts over the Abdu. Start subscribes to the Abdu's health, to
 * WaveManager and to every point of interest and offering shrine, so those objects call back into
 * the handlers here. LateUpdate turns back and pause presses into transitions, while the static
 * GameStates flags and Time.timeScale record the active mode. Closing a menu hands off to a
 * coroutine that waits for the canvas animation to end before restoring prompts and flags.
 */
using UnityEngine;
using System.Collections;

public class InGameUIManager : UIManager
{
	private static InGameUIManager _instance = null;
	
	public static InGameUIManager instance
	{
		get
		{
			return _instance;
		}
	}
	
	public UICanvas mainPauseCanvas;
	public UICanvas deathCanvas;
	public UICanvas reviveCanvas;
	public UICanvas winCanvas;
	public UICanvas shopCanvas;
	public UICanvas glyphCanvas;
	
	private Abdu _abdu;

	public Abdu abdu
	{
		get
		{
			return _abdu;
		}
	}
	
	private WaveManager waveManager;
	
	private GlyphManager glyphManager;
	
	public Camera uiCamera;
	
	public Transform nextWaveMessage;
	public Transform talkToMermosMessage;
	public Transform returnTheArtifactMessage;
	public Transform shopMessage;
	public Transform collectSoulsObjective;
	
	private Transform _activeMessage;
	
	private bool _isMessageCoRunning;
	private bool _isShopOpen;
	
	private PointOfInterest[] pois;
	private OfferingShrine[] offeringShrines;
	
	public Digits reviveCostNumber;
	
	private UIDescription _activeShopDescription;

	public UIDescription activeShopDescription
	{
		set
		{
			_activeShopDescription = value;
		}
	}
	
	public EventorSchedule reviveCutScene;
	public EventorSchedule deathCutScene;
	public EventorSchedule winCutScene;
	public AudioClip interactionSound;
	private AudioSource sfx;
	
	private GameEconomyManager gameEconomyManager;
	
	private LoggerManager loggerManager;
	
	protected override void Awake()
	{
		base.Awake();
		
		_instance = this;
		
		// Added at runtime; every interaction sound in this class plays through it with
		// PlayOneShot.
		sfx = transform.gameObject.AddComponent<AudioSource>();
	}
	
	protected override void Start()
	{
		base.Start();
		
		// The pause flag and time scale are reset here because a scene can be reloaded while
		// paused, and both values persist across scene loads.
		GameStates.isGamePaused = false;
		
		Time.timeScale = 1.0f;
		
		_abdu = FindObjectOfType<Abdu>();
		
		_abdu.myAgent.health.onHealthZero += Death;
		
		waveManager = FindObjectOfType<WaveManager>();
		
		glyphManager = FindObjectOfType<GlyphManager>();
		
		gameEconomyManager = FindObjectOfType<GameEconomyManager>();
		
		WaveManager.instance.onGameWon += GameWon;

		loggerManager = FindObjectOfType<LoggerManager>();
		
		#region Message Logic
		pois = FindObjectsOfType<PointOfInterest>();
		offeringShrines = FindObjectsOfType<OfferingShrine>();
		
		for(int i = 0; i < pois.Length; i++)
		{
			pois[i].onRadiusEnter += ShowMessage;
			pois[i].onRadiusExit += HideMessage;
			pois[i].onInteract += Interact;
		}
		
		for(int i = 0; i < offeringShrines.Length; i++)
		{
			offeringShrines[i].onRadiusEnter += ShowMessage;
			offeringShrines[i].onRadiusExit += HideMessage;
			offeringShrines[i].onInteract += Interact;
		}
		#endregion
		if(waveManager)
		{
			waveManager.onNewWave += HideNextWaveMessage;
		}
	}
	
	protected override void LateUpdate ()
	{
		// Set while a pop-up waits for a fire press; all menu and pause input is ignored until the
		// pop-up is dismissed.
		if(_disableControls)
		{
			return;
		}
			
		// Back handling runs only while some overlay owns the screen and no cutscene is playing;
		// death and win screens ignore back, and a press made during a canvas animation is
		// dropped.
		if(GameStates.isGamePaused || _isShopOpen || GameStates.isAbduDead || GameStates.isAbduWon)
		{
			if(!GameStates.isCutScene)
			{
				base.LateUpdate();
				
				if(!GameStates.isAbduDead && !GameStates.isAbduWon)
				{
					if(Input.GetKeyDown(uiControls.back.joystick) || Input.GetKeyDown(uiControls.back.keyBoard))
					{
						if(GameStates.isUICanvasAnimationPlaying)
						{
							return;
						}
						
						if(activeUICanvas == mainPauseCanvas)
						{
							ResumeGame();
						}
						else if( activeUICanvas == shopCanvas)
						{
							CloseShop();
						}
						else if(activeUICanvas == glyphCanvas)
						{
							CloseGlyph();
						}
						else
						{
							// Any other canvas steps back to the one shown before it.
							activeUICanvas.Hide();
							previousCanvas.Show();
						}
					}
				}
			}
		}

		
		if (Input.GetKeyDown(uiControls.pause.joystick) || Input.GetKeyDown(uiControls.pause.keyBoard))
		{
			if(!_abdu.isInShop && !GameStates.isAbduDead && !GameStates.isCutScene && !GameStates.isAbduWon)
			{
				if(GameStates.isUICanvasAnimationPlaying || _isShopOpen)
				{
					return;
				}
				
				sfx.PlayOneShot(interactionSound);
				
				// Time scale doubles as the paused flag: at 1 the key pauses, at 0 it resumes, and
				// at any other value the key is ignored.
				if(Time.timeScale == 1.0f)
				{
					PauseGame();
				}
				else if(Time.timeScale == 0.0f)
				{
					ResumeGame();
				}
			}
		}
	}
	
	public void ResumeGame()
	{
		if(activeUICanvas)
		{
			activeUICanvas.Hide ();
		}
		
		// Time stays frozen until the hide animation finishes; the coroutine still advances at
		// timeScale 0 because yield return null does not depend on scaled time.
		StartCoroutine(waitForUIAnimationAfterResume());
	}

	void PauseGame()
	{
		Time.timeScale = 0.0f;
		
		GameStates.isGamePaused = true;
		
		if(initialActiveCanvas)
		{
			initialActiveCanvas.Hide();
		}
		
		if(mainPauseCanvas)
		{
			mainPauseCanvas.Show ();
		}
		
		// The prompts live outside the canvases, so each is deactivated by hand here and
		// reactivated in waitForUIAnimationAfterResume.
		nextWaveMessage.gameObject.SetActive(false);
		
		talkToMermosMessage.gameObject.SetActive(false);
		returnTheArtifactMessage.gameObject.SetActive(false);
		collectSoulsObjective.gameObject.SetActive(false);
		
		if(_activeMessage)
		{
			_activeMessage.gameObject.SetActive(false);
		}
	}
	
	void OpenShop()
	{
		// isInShop blocks the pause key in LateUpdate for as long as the shop screen is up.
		_abdu.isInShop = true;
		
		HideHUD();
		
		returnTheArtifactMessage.gameObject.SetActive(false);
		
		sfx.PlayOneShot(interactionSound);
		
		if(shopCanvas)
		{
			shopCanvas.Show ();
		}

		nextWaveMessage.gameObject.SetActive(false);
		
		if(_activeMessage)
		{
			_activeMessage.gameObject.SetActive(false);
		}
	}
	
	void CloseShop()
	{
		if(activeUICanvas)
		{
			activeUICanvas.Hide();
		}

		sfx.PlayOneShot(interactionSound);
		
		ShowHUD();
		
		// _isShopOpen and isInShop stay true until the closing animation ends, so LateUpdate keeps
		// treating the game as in a menu and the pause key stays blocked.
		StartCoroutine(WaitForShopToClose());
	}
	
	IEnumerator WaitForShopToClose()
	{
		while(GameStates.isUICanvasAnimationPlaying)
		{
			yield return null;
		}
		
		_abdu.isInShop = false;
		
		// Requires a description to have been set through activeShopDescriptionSet while the shop
		// was open.
		_activeShopDescription.Hide();
		
		returnTheArtifactMessage.gameObject.SetActive(true);
		
		// Each prompt has two switches: its GameObject is toggled to hide it behind menus, while
		// its renderer records whether the prompt is currently wanted. The next-wave prompt
		// returns only when neither story prompt is wanted.
		if(!talkToMermosMessage.renderer.enabled && !returnTheArtifactMessage.renderer.enabled)
		{
			nextWaveMessage.gameObject.SetActive(true);
		}
		
		if(_activeMessage)
		{
			_activeMessage.gameObject.SetActive(true);
		}
		
		_isShopOpen = false;
	}
	
	IEnumerator WaitForGlyphShopToClose()
	{
		while(GameStates.isUICanvasAnimationPlaying)
		{
			yield return null;
		}
		
		_abdu.isInShop = false;
		
		if(_activeShopDescription)
		{
			_activeShopDescription.Hide();
		}
		
		returnTheArtifactMessage.gameObject.SetActive(true);
		
		if(!talkToMermosMessage.renderer.enabled && !returnTheArtifactMessage.renderer.enabled)
		{
			nextWaveMessage.gameObject.SetActive(true);
		}
		
		if(_activeMessage)
		{
			_activeMessage.gameObject.SetActive(true);
		}
		
		_isShopOpen = false;
	}
	
	public void OpenGlyph()
	{
		_abdu.isInShop = true;
		
		if(activeUICanvas)
		{
			activeUICanvas.Hide();
		}
		
		HideHUD();
		
		if(glyphCanvas)
		{
			glyphCanvas.Show ();
		}
		
		sfx.PlayOneShot(interactionSound);	
		
		nextWaveMessage.gameObject.SetActive(false);
		returnTheArtifactMessage.gameObject.SetActive(false);
		
		if(_activeMessage)
		{
			_activeMessage.gameObject.SetActive(false);
		}
	}
	
	private void CloseGlyph()
	{
		if(activeUICanvas)
		{
			activeUICanvas.Hide();
		}
		
		ShowHUD();
		
		sfx.PlayOneShot(interactionSound);	
		
		StartCoroutine(WaitForGlyphShopToClose());
	}
	
	IEnumerator waitForUIAnimationAfterResume()
	{
		while(GameStates.isUICanvasAnimationPlaying)
		{
			yield return null;
		}
		
		Time.timeScale = 1.0f;
		
		GameStates.isGamePaused = false;
		
		if(initialActiveCanvas)
		{
			initialActiveCanvas.Show();
		}

		talkToMermosMessage.gameObject.SetActive(true);
		returnTheArtifactMessage.gameObject.SetActive(true);
		
		if(!talkToMermosMessage.renderer.enabled && !returnTheArtifactMessage.renderer.enabled && GameStates.isBetweenWaves)
		{
			nextWaveMessage.gameObject.SetActive(true);
		}
		
		// On the final wave the collect-souls objective returns until HideObjectiveToCollectSouls
		// has cleared _displayCollectSoulsMessage.
		if(WaveManager.currentWaveNumber == WaveManager.instance.enemyWaves.Length && _displayCollectSoulsMessage)
		{
			collectSoulsObjective.gameObject.SetActive(true);
		}
		
		if(_activeMessage)
		{
			_activeMessage.gameObject.SetActive(true);
		}
	}
	
	void Death()
	{
		GameStates.isAbduDead = true;
		
		// Assumes a canvas is active. The cutscene flag set below blocks menu input;
		// ShowDeathCanvas, ShowReviveCanvas and ShowWinCanvas are the methods here that clear it.
		activeUICanvas.Hide();
		
		HideHUD();
		
		// Dying on the final wave always leads to the revive cutscene, with no cost check.
		if(WaveManager.currentWaveNumber == WaveManager.instance.enemyWaves.Length)
		{
			GameStates.isCutScene = true;
			
			reviveCutScene.Run();
		}
		else
		{
			// The cost is ceil(reviveCost * revives * reviveCostFactor), for example 10 * 2 * 1.5
			// = 30. If abdu and LevelManager.abdu are the same object, currentSouls cancels and
			// the test becomes soulsAtBegginingOfWave < 30: starting the wave with 25 souls gives
			// the death cutscene, and starting with 40 gives a revive.
			if(abdu.currentSouls < Mathf.CeilToInt(gameEconomyManager.reviveCost * GameManager.revives * GameEconomyManager.reviveCostFactor) + (LevelManager.abdu.currentSouls - GameManager.soulsAtBegginingOfWave))
			{
				GameStates.isCutScene = true;
				
				deathCutScene.Run();
			}
			else
			{
				// Reviving discards the souls gathered during this wave by restoring the
				// wave-start count.
				LevelManager.abdu.currentSouls = GameManager.soulsAtBegginingOfWave;
				
				GameStates.isCutScene = true;
				
				reviveCutScene.Run();
			}
		}
	}
	
	private void GameWon()
	{
		activeUICanvas.Hide();
		
		StartCoroutine(GameEnd());
	}
	
	IEnumerator GameEnd()
	{
		GameStates.isAbduWon = true;

		// Controls are taken away at once; the win cutscene starts after 3 seconds of scaled time.
		LevelManager.abdu.DisableControls();
		LevelManager.abdu.animationController.Play(AnimationNames.Idle);
		LevelManager.abdu.soulAttractionDistance = 100f;
		
		yield return new WaitForSeconds(3f);
		
		GameStates.isCutScene = true;
		
		winCutScene.Run();
	}
	
	public void ShowNextWaveMessage()
	{
		nextWaveMessage.gameObject.SetActive(true);
	}
	
	public void ShowTalkToMermosMessage()
	{
		talkToMermosMessage.renderer.enabled = true;
	}
	
	public void ShowReturnTheArtifactMessage()
	{
		returnTheArtifactMessage.renderer.enabled = true;
	}
	
	public void HideTalkToMermosMessage()
	{
		talkToMermosMessage.renderer.enabled = false;
	}
	
	public void HideReturnTheArtifactMessage()
	{
		returnTheArtifactMessage.renderer.enabled = false;
	}
	
	public void HideNextWaveMessage()
	{
		nextWaveMessage.gameObject.SetActive(false);
		
		// When the final wave begins, the collect-souls objective shows for 6 seconds; after that
		// it is hidden and kept from coming back on resume.
		if(WaveManager.currentWaveNumber == WaveManager.instance.enemyWaves.Length)
		{
			collectSoulsObjective.gameObject.SetActive(true);
			StartCoroutine(HideObjectiveToCollectSouls(6f));
		}
		
		HideMessage();
	}
		
	public void LoadWinScene()
	{
		if(loggerManager)
		{
			loggerManager.SaveData();		
		}
		
		Application.LoadLevel(4);
	}

	private bool _displayCollectSoulsMessage = true;

	IEnumerator HideObjectiveToCollectSouls(float t)
	{
		yield return new WaitForSeconds(t);
		
		_displayCollectSoulsMessage = false;
		collectSoulsObjective.gameObject.SetActive(false);
	}
	
	public void ShowMessage(POI poi)
	{
		// Every point of interest and shrine uses the same shop prompt, and the POI argument is
		// not read.
		_activeMessage = shopMessage;
		
		shopMessage.gameObject.SetActive(true);
		
		_isMessageCoRunning = true;
		StartCoroutine(FollowAbdu());
	}
	
	public void HideMessage()
	{
		if(_activeMessage)
		{
			_activeMessage.gameObject.SetActive(false);
			_activeMessage = null;
			_isMessageCoRunning = false;
		}
	}
	
	void Interact(POI poi)
	{
		LevelManager.abdu.animationController.Play(AnimationNames.Idle);
		LevelManager.abdu.state = AbduStates.Idle;

		// Any other POI value only makes the Abdu idle, without opening a screen.
		if(poi == POI.Shop)
		{
			_isShopOpen = true;
			OpenShop();
		}
		else if(poi == POI.Glyphs)
		{
			_isShopOpen = true;
			OpenGlyph();
		}
	}
	
	public void HideHUD()
	{
		initialActiveCanvas.Hide ();
	}
	
	public void ShowHUD()
	{
		initialActiveCanvas.Show ();
	}
	
	private float yOffset = 0.110f;
	
	IEnumerator FollowAbdu()
	{
		Camera mainCam = Camera.main;
		
		while(_isMessageCoRunning)
		{
			// Projects the Abdu into main-camera viewport space, raises it by yOffset (0.11 of the
			// screen height) and maps it back through the UI camera, so the prompt hovers above
			// the Abdu.
			Vector3 abduViewPortPos = mainCam.WorldToViewportPoint(_abdu.transform.position);
			abduViewPortPos.y += yOffset;
			
			_activeMessage.transform.position = uiCamera.ViewportToWorldPoint(abduViewPortPos);
			
			yield return null;
		}
	}
	
	public void RestartGame()
	{
		// Resets the run's static progress and PlayerPrefs upgrades to fresh-game values,
		// including each glyph's unlock and equip keys, then reloads the current scene; the
		// difficulty starts at 30 here.
		GameManager.cutSceneNumber = 0;
		GameManager.waveNumber = 0;
		GameManager.soulsAtBegginingOfWave = 0;
		GameManager.potions = 0;
		GameManager.shardsAtBegginingOfWave = 0;
		GameManager.revives = 0;
		GameManager.shardDifficultyRatingAtBegginingOfWave = 0;
		GameManager.difficultyRatingAtBegginingOfWave = 30f;
		
		PlayerPrefs.SetInt("Throne", 1);
		PlayerPrefs.SetInt("Armory", 0);
		PlayerPrefs.SetInt("Treasury", 0);
		PlayerPrefs.SetInt("BookOfTheDead", 0);
		PlayerPrefs.SetInt("Heart", 0);
		
		PlayerPrefs.SetInt("StrengthTier", 0);
		PlayerPrefs.SetInt("AgilityTier", 0);
		PlayerPrefs.SetInt("DexterityTier", 0);
		PlayerPrefs.SetInt("VitalityTier", 0);
		PlayerPrefs.SetInt("Strength", 0);
		PlayerPrefs.SetInt("Agility", 0);
		PlayerPrefs.SetInt("Dexterity", 0);
		PlayerPrefs.SetInt("Vitality", 0);
		
		PlayerPrefs.SetInt("GlyphsEnabled", 0);
		
		for(int i = 0; i < GlyphManager.instance.glyphSlots.rows.Length; i++)
		{
			for(int j = 0; j < GlyphManager.instance.glyphSlots.rows[i].columns.Length; j++)
			{
				// The keys are built from each glyph's glyphCount, so every slot gets its own
				// unlocked and equipped entry.
				PlayerPrefs.SetInt("GlyphUnlocked" + GlyphManager.instance.glyphSlots.rows[i].columns[j].glyph.glyphCount, 0);
				PlayerPrefs.SetInt("GlyphEquip" + GlyphManager.instance.glyphSlots.rows[i].columns[j].glyph.glyphCount, 0);
			}
		}
		
		if(loggerManager)
		{
			loggerManager.SaveData();
		}
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void QuitToMainMenu()
	{
		if(loggerManager)
		{
			loggerManager.SaveData();
		}
		Application.LoadLevel(4);
	}
	
	public void activeShopDescriptionSet(UIDescription description)
	{
		activeShopDescription = description;
	}
	
	public void ToggleGlyph()
	{
		Vector2 v = new Vector2(activeUICanvas.currentElement.rowIndex, activeUICanvas.currentElement.columnIndex);
		
		glyphManager.Toggle(v);
	}
	
	public void ShowDeathCanvas()
	{
		GameStates.isCutScene = false;
		
		deathCanvas.Show();
	}
	
	public void ShowReviveCanvas()
	{
		GameStates.isCutScene = false;
		
		reviveCanvas.Show();
		
		// On the final wave the revive canvas shows the Abdu's current souls as the cost;
		// otherwise it shows the computed cost, for example 30 for the values traced in Death.
		if(WaveManager.currentWaveNumber == WaveManager.instance.enemyWaves.Length)
		{
			reviveCostNumber.ConvertNumberToTexture(LevelManager.abdu.currentSouls);
		}
		else
		{
			reviveCostNumber.ConvertNumberToTexture(Mathf.CeilToInt(gameEconomyManager.reviveCost * GameManager.revives * GameEconomyManager.reviveCostFactor));
		}
	}
	
	public void ShowWinCanvas()
	{
		GameStates.isCutScene = false;
		
		winCanvas.Show();
	}
	
	public void PopUp(PopUp p)
	{
		_disableControls = true;
		p.gameObject.SetActive(true);
		StartCoroutine(WaitForButtonPress(p));
	}
	
	private bool _disableControls;
	
	IEnumerator WaitForButtonPress(PopUp p)
	{
		// The three skipped frames make sure a fire press from the frame that opened the pop-up is
		// no longer a key-down when polling starts.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		while (!Input.GetKeyDown(uiControls.fire.joystick) && !Input.GetKeyDown(uiControls.fire.keyBoard))
		{
			yield return null;
		}
		
		p.gameObject.SetActive(false);
		
		// One more frame passes before controls return, so the press that dismissed the pop-up
		// cannot also act in LateUpdate.
		yield return new WaitForEndOfFrame();
		
		_disableControls = false;
	}
}
