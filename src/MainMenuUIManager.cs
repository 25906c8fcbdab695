/*
 * Runs the main menu. Back steps to the previous canvas unless the first canvas is showing.
 * PlayMenuEvent runs an event schedule, waits 8 seconds, then calls LoadGame, which resets
 * GameManager progress and PlayerPrefs upgrades before loading scene index 2.
 */
using UnityEngine;
using System.Collections;

public class MainMenuUIManager : UIManager
{
	public EventorSchedule playMenu;
	
	protected override void Start()
	{
		base.Start();
		
		// The flag is static and can survive a scene change while still set, which would stall the
		// in-game close coroutines that wait on it.
		GameStates.isUICanvasAnimationPlaying = false;
	}
	
	protected override void LateUpdate()
	{
		base.LateUpdate();
		
		if(Input.GetKeyDown(uiControls.back.joystick) || Input.GetKeyDown(uiControls.back.keyBoard))
		{
			if(activeUICanvas != initialActiveCanvas)
			{
				activeUICanvas.Hide();
				previousCanvas.Show();
			}
		}
	}

	public void PlayMenuEvent()
	{
		StartCoroutine(PlayMenu());
	}
	
	IEnumerator PlayMenu()
	{
		playMenu.Run();
		
		yield return new WaitForSeconds(8.0f);
		LoadGame();
	}
	
	public void LoadGame()
	{
		GameManager.cutSceneNumber = 0;
		GameManager.waveNumber = 0;
		GameManager.soulsAtBegginingOfWave = 0;
		GameManager.potions = 0;
		GameManager.shardsAtBegginingOfWave = 0;
		GameManager.revives = 0;
		GameManager.shardDifficultyRatingAtBegginingOfWave = 0;
		// The starting difficulty is 27, unlike 30 in the in-game restart.
		GameManager.difficultyRatingAtBegginingOfWave = 27f;
		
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
		
		Application.LoadLevel(2);
	}
	
	public void QuitGame()
	{
		Application.Quit();
	}
}
