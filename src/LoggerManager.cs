/*
 * Collects per-wave playtest statistics for LevelManager.abdu and writes them to a JSON file when
 * SaveData is called. Initialize waits one frame, subscribes the private handlers to events on
 * abdu, its health, WaveManager, GameManager, SoulSpawner and GlyphManager, and clears the shared
 * data when GameManager.revives is 0. NewWave appends one slot per wave to most lists, and the
 * counting handlers then index the slot at currentWaveNumber - 1, so NewWave must run for a wave
 * before its counters change. A revive sets a static flag that makes the next NewWave reuse the
 * current wave's slots instead of appending new ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;

public class LoggerManager : MonoBehaviour {

    /// <summary>
    /// Set once GlyphBought has started the pending glyph string; it picks a comma for later glyphs
    /// and tells CheckIfGlyphBought there is something to store. Being an instance field, it starts
    /// false on each new LoggerManager.
    /// </summary>
    private bool _isGlyphBought = false;
    /// <summary>
    /// True once the upgrade entry being built holds an item, so the next item gets a leading
    /// comma; CheckIfUpgraded resets it at its end.
    /// </summary>
    private bool _isUpgraded = false;

    /// <summary>
    /// Static, so the data outlives any one LoggerManager instance; in most lists index i holds
    /// wave i + 1.
    /// </summary>
    static private List<int> _soulsCollectedPerWave = new List<int>();
    static private List<int> _soulsDroppedPerWave = new List<int>();
	static private List<int> _shardsDroppedPerWave = new List<int>();
	static private List<int> _healthLostPerWave = new List<int>();
    static private List<int> _potionsUsed = new List<int>();
    static private List<float> _timePerWave = new List<float>();
    static private List<int> _revives = new List<int>();
    static private List<int> _potionsBought = new List<int>();
	static private List<string> _upgradesBought = new List<string>();
    static private List<int> _meleeAttack = new List<int>();
    static private List<int> _meleeAttackCharge = new List<int>();
    static private List<int> _rangeAttack = new List<int>();
    static private List<int> _rangeAttackCharge = new List<int>();
    static private List<int> _shardsCollectedPerWave = new List<int>();
    static private List<float> _timeStrafeOn = new List<float>();
	static private List<string> _glyphsBought = new List<string>();

	/// <summary>
	/// Time.time when the current wave started, and the seconds to subtract from its elapsed time
	/// after a revive.
	/// </summary>
	static private float _timeStartForWave = 0;
	static private float _timeWastedBetweenWaves = 0;
	static private float _timeStrafing = 0;
	/// <summary>
	/// Health seen at the last hit, potion or wave start; HealthLost measures each loss from it.
	/// </summary>
	static private int _currentHealth = 0;
	/// <summary>
	/// Highest tier already logged for each stat; CheckIfUpgraded logs a stat only when abdu's tier
	/// rises above it.
	/// </summary>
	static private int _strengthTier;
	static private int _agilityTier;
	static private int _dexterityTier;
	static private int _vitalityTier;
	/// <summary>
	/// Set by Revived and cleared by the next NewWave; while set, WaveEnd and GameWon record
	/// nothing and the two Check methods edit the existing entry of the wave.
	/// </summary>
	static private bool _hasRevived = false;
    static private int _potionsAtEndOfWave;

    string _folderName = "Playtest Data";
    /// <summary>
    /// Game counter used in the file name and id; Initialize reloads it from PlayerPrefs and
    /// SaveData advances and stores it.
    /// </summary>
    static int numberOfGamesPlayed = 1;

	/// <summary>
	/// Glyphs bought since the last CheckIfGlyphBought, built as a JSON string array without its
	/// closing bracket, for example ["STR02","MIS01".
	/// </summary>
	string _glyphBoughtString = string.Empty;

	// Use this for initialization
	void Start () {
        Initiate();
	}

    void Initiate()
    {
        StartCoroutine(Initialize());
    }

    /// <summary>
    /// Wave 0 means no wave slot exists yet, so the event is ignored; most handlers below use the
    /// same check.
    /// </summary>
    private void SoulCollected()
    {
        if (WaveManager.currentWaveNumber == 0)
            return;
        _soulsCollectedPerWave[WaveManager.currentWaveNumber - 1]++;
    }

    /// <summary>
    /// Adds the n souls reported by SoulSpawner's drop event to the current wave.
    /// </summary>
    private void SoulsDropped(int n)
    {
        if (WaveManager.currentWaveNumber == 0)
            return;
        _soulsDroppedPerWave[WaveManager.currentWaveNumber - 1] += n;
    }

	private void ShardsDropped()
	{
		if (WaveManager.currentWaveNumber == 0)
			return;
		_shardsDroppedPerWave[WaveManager.currentWaveNumber - 1]++;
	}

	private void ShardCollected(){
		if (WaveManager.currentWaveNumber == 0)
			return;
		_shardsCollectedPerWave [WaveManager.currentWaveNumber - 1]++;
	}

    /// <summary>
    /// On a normal wave this appends a zeroed slot to each per-wave counter and starts the wave
    /// clock; after a revive it keeps the existing slots and only refreshes the purchase entries
    /// and the clock.
    /// </summary>
    private void NewWave()
    {
        if (!_hasRevived)
        {
            _soulsCollectedPerWave.Add(0);
            _soulsDroppedPerWave.Add(0);
            _shardsCollectedPerWave.Add(0);
			_shardsDroppedPerWave.Add (0);
            _healthLostPerWave.Add(0);
            _potionsUsed.Add(0);
            _revives.Add(0);
            _meleeAttack.Add(0);
            _meleeAttackCharge.Add(0);
            _rangeAttack.Add(0);
            _rangeAttackCharge.Add(0);
            _timeStrafeOn.Add(0f);
            _timeStartForWave = Time.time;
            _timeWastedBetweenWaves = 0;
            // Wave 1 has no break before it, so its purchase entries are filled with None
            // directly; later waves log what was bought before them, while WaveEnd has already
            // appended their potion slot.
            if (WaveManager.currentWaveNumber == 1)
            {
				_upgradesBought.Add ("[\"None\"]");
				_glyphsBought.Add ("[\"None\"]");
                _potionsBought.Add(0);
            }
			else
			{
				CheckIfUpgraded ();
				CheckIfGlyphBought ();
			}


        }
        else
        {
			CheckIfUpgraded ();
			CheckIfGlyphBought ();
            // Revived took the revive time off this field. Adding the restart time now adds the
            // seconds spent outside the wave, which are later removed from the wave's elapsed time.
            _timeWastedBetweenWaves += Time.time;
            _hasRevived = false;
        }
        // If abdu is already strafing, a new timed interval starts here.
        if (LevelManager.abdu.state == AbduStates.Strafing)
            StrafeOn();

		 _currentHealth = LevelManager.abdu.myAgent.health.currentHealth;
	}


    /// <summary>
    /// Stores the wave's elapsed seconds, closes any open strafe interval and appends the potion
    /// slot for the coming break.
    /// </summary>
    void WaveEnd()
    {
        if (WaveManager.currentWaveNumber == 0)
            return;

		if (!_hasRevived) {
			_potionsAtEndOfWave = LevelManager.abdu.currentPotions;
			// Elapsed time is cut to whole seconds: start 10, revive at 40 and restart at 55 give
			// 15 seconds to remove, so an end at 70 stores 45.
			_timePerWave.Add ((int)(Time.time - _timeStartForWave - _timeWastedBetweenWaves));
			if (LevelManager.abdu.state == AbduStates.Strafing) {
				_timeStrafeOn [WaveManager.currentWaveNumber - 1] += Time.time - _timeStrafing;
			}
			// PotionBought counts into index currentWaveNumber, which is this slot, so purchases
			// in the break after wave n, while currentWaveNumber is still n, are reported with
			// wave n + 1.
			_potionsBought.Add (0);

		}

    }


    /// <summary>
    /// Same as WaveEnd for the final wave, but appends no potion slot.
    /// </summary>
    void GameWon()
    {
        if (WaveManager.currentWaveNumber == 0)
            return;

		if (!_hasRevived) {
			_potionsAtEndOfWave = LevelManager.abdu.currentPotions;
			_timePerWave.Add ((int)(Time.time - _timeStartForWave - _timeWastedBetweenWaves));

			if (LevelManager.abdu.state == AbduStates.Strafing) {
				_timeStrafeOn [WaveManager.currentWaveNumber - 1] += Time.time - _timeStrafing;
			}
		}
    }


    /// <summary>
    /// Adds the drop since the stored health to the current wave, then stores the new health.
    /// </summary>
    void HealthLost(AttackTypes a)
    {
        if (WaveManager.currentWaveNumber == 0)
            return;

        _healthLostPerWave[WaveManager.currentWaveNumber - 1] += (_currentHealth - LevelManager.abdu.myAgent.health.currentHealth);

        _currentHealth = LevelManager.abdu.myAgent.health.currentHealth;
    }

    /// <summary>
    /// Counts a potion drunk in the current wave, or in the break after it when drunk between
    /// waves.
    /// </summary>
    void PotionsUsed()
    {

        if (WaveManager.currentWaveNumber == 0)
            return;

        _potionsUsed[WaveManager.currentWaveNumber - 1]++;

       // Refreshing the stored health keeps healing out of the loss count: stored 50, healed to 80
       // and hit to 70 logs 10 rather than -20.
       _currentHealth = LevelManager.abdu.myAgent.health.currentHealth;

        if (GameStates.isBetweenWaves)
            _potionsAtEndOfWave--;
    }

    /// <summary>
    /// Books the health lost up to the death, counts the revive and marks the wave as a retry.
    /// </summary>
    void Revived()
    {
        if (WaveManager.currentWaveNumber == 0)
            return;
        _hasRevived = true;
         _healthLostPerWave[WaveManager.currentWaveNumber - 1] += _currentHealth - LevelManager.abdu.myAgent.health.currentHealth;
        _revives[WaveManager.currentWaveNumber - 1]++;
        // Soul and shard counts restart for the retried wave, while attack, potion and health
        // counts keep adding up.
        _soulsCollectedPerWave[WaveManager.currentWaveNumber - 1] = 0;
        _soulsDroppedPerWave[WaveManager.currentWaveNumber - 1] = 0;
        _shardsCollectedPerWave[WaveManager.currentWaveNumber - 1] = 0;
        _shardsDroppedPerWave[WaveManager.currentWaveNumber - 1] = 0;
        _timeWastedBetweenWaves -= Time.time;
        if (LevelManager.abdu.state == AbduStates.Strafing)
            StrafeOff();
    }

    /// <summary>
    /// Builds the current wave's upgrades entry as a JSON string array of the stat tiers that rose
    /// since the last check, in the order STR, DEX, AGI, VIT; tiers rising to 2 in strength and 3
    /// in agility give ["T2STR","T3AGI"].
    /// </summary>
    void CheckIfUpgraded()
    {
        if (WaveManager.currentWaveNumber == 0)
            return;

        // Appending relies on the list holding one entry per earlier wave, so the new one sits at
        // currentWaveNumber - 1.
        if (!_hasRevived)
            _upgradesBought.Add("[\"");
		else {
			// On a retry the entry already exists: a None entry restarts empty, while a filled one
			// loses its closing bracket so more items can follow.
			if (_upgradesBought [WaveManager.currentWaveNumber - 1] == "[\"None\"]")
				_upgradesBought [WaveManager.currentWaveNumber - 1] = "[\"";
			else {
				_upgradesBought [WaveManager.currentWaveNumber - 1] = _upgradesBought [WaveManager.currentWaveNumber - 1].Substring (0, _upgradesBought [WaveManager.currentWaveNumber - 1].Length - 1);
				// The reopened entry already holds items, so a new one follows a comma.
				_isUpgraded = true;
			}
		}

        // Only the new level is logged, so a jump from tier 1 to tier 3 writes T3STR alone.
        if (LevelManager.abdu.strengthTierLevel > _strengthTier)
        {
            if (!_isUpgraded)
				_upgradesBought[WaveManager.currentWaveNumber - 1] += "T" + LevelManager.abdu.strengthTierLevel.ToString() + "STR\"";
            else
				_upgradesBought[WaveManager.currentWaveNumber - 1] += ",\"T" + LevelManager.abdu.strengthTierLevel.ToString() + "STR\"";
			_strengthTier = LevelManager.abdu.strengthTierLevel;
			_isUpgraded = true;
        }
        if (LevelManager.abdu.dexterityTierLevel > _dexterityTier)
        {
			if (!_isUpgraded)
				_upgradesBought[WaveManager.currentWaveNumber - 1] += "T" + LevelManager.abdu.dexterityTierLevel.ToString() + "DEX\"";
			else
				_upgradesBought[WaveManager.currentWaveNumber - 1] += ",\"T" + LevelManager.abdu.dexterityTierLevel.ToString() + "DEX\"";
			_dexterityTier = LevelManager.abdu.dexterityTierLevel;
			_isUpgraded = true;
        }
        if (LevelManager.abdu.agilityTierLevel > _agilityTier)
        {
           if (!_isUpgraded)
				_upgradesBought[WaveManager.currentWaveNumber - 1] += "T" + LevelManager.abdu.agilityTierLevel.ToString() + "AGI\"";
			else
				_upgradesBought[WaveManager.currentWaveNumber - 1] += ",\"T" + LevelManager.abdu.agilityTierLevel.ToString() + "AGI\"";
			_agilityTier = LevelManager.abdu.agilityTierLevel;
			_isUpgraded = true;
        }
        if (LevelManager.abdu.vitalityTierLevel > _vitalityTier)
        {
            if (!_isUpgraded)
				_upgradesBought[WaveManager.currentWaveNumber - 1] += "T" + LevelManager.abdu.vitalityTierLevel.ToString() + "VIT\"";
			else
				_upgradesBought[WaveManager.currentWaveNumber - 1] += ",\"T" + LevelManager.abdu.vitalityTierLevel.ToString() + "VIT\"";
			_vitalityTier = LevelManager.abdu.vitalityTierLevel;
			_isUpgraded = true;
        }
		// With no item added the bare opening becomes ["None"]; otherwise the trailing quote is
		// swapped for a quote and bracket, closing the array.
		if (_upgradesBought [WaveManager.currentWaveNumber - 1] == "[\"")
			_upgradesBought [WaveManager.currentWaveNumber - 1] += "None\"]";
		else {
			_upgradesBought [WaveManager.currentWaveNumber - 1] = _upgradesBought [WaveManager.currentWaveNumber - 1].Substring (0, _upgradesBought [WaveManager.currentWaveNumber - 1].Length - 1);
			_upgradesBought [WaveManager.currentWaveNumber - 1] += "\"]";
		}
		_isUpgraded = false;
    }

	/// <summary>
	/// Appends one glyph code to the pending string; CheckIfGlyphBought moves it into the wave
	/// entry at the next wave start.
	/// </summary>
	void GlyphBought(Vector2 glyphCo){

		if (!_isGlyphBought)
			_glyphBoughtString += "[\"";
		else
			_glyphBoughtString += ",\"";

		_isGlyphBought = true;

		// Only the first glyph of the revived break reopens the stored entry.
		if (_hasRevived && _glyphBoughtString == "[\"" && _glyphsBought[WaveManager.currentWaveNumber] != "[\"None\"]")
		{
			_glyphsBought[WaveManager.currentWaveNumber] = _glyphsBought [WaveManager.currentWaveNumber].Substring (0, _glyphsBought [WaveManager.currentWaveNumber].Length - 1);
			_glyphBoughtString = ",\"";
		}

		// x picks the category (1 STR, 2 VIT, 3 MIS) and y the number 01 to 03, so (1, 2) adds
		// STR02 and a closing quote; other values add no text for that coordinate.
		if (glyphCo.x == 1) {
			_glyphBoughtString += "STR";
			if (glyphCo.y == 1)
				_glyphBoughtString += "01\"";
			if (glyphCo.y == 2)
				_glyphBoughtString += "02\"";
			if (glyphCo.y == 3)
				_glyphBoughtString += "03\"";
		}
		else if (glyphCo.x == 2) {
			_glyphBoughtString += "VIT";
			if (glyphCo.y == 1)
				_glyphBoughtString += "01\"";
			if (glyphCo.y == 2)
				_glyphBoughtString += "02\"";
			if (glyphCo.y == 3)
				_glyphBoughtString += "03\"";
		}
		else if (glyphCo.x == 3) {
			_glyphBoughtString += "MIS";
			if (glyphCo.y == 1)
				_glyphBoughtString += "01\"";
			if (glyphCo.y == 2)
				_glyphBoughtString += "02\"";
			if (glyphCo.y == 3)
				_glyphBoughtString += "03\"";
		}
	}

	/// <summary>
	/// Moves the pending glyph string into the current wave's entry at wave start, or writes None
	/// when nothing was bought.
	/// </summary>
	void CheckIfGlyphBought(){
		if (WaveManager.currentWaveNumber == 0)
			return;

		// Normal waves append an empty entry at currentWaveNumber - 1 for the result below.
		if (!_hasRevived)
			_glyphsBought.Add(string.Empty);
		else {
			if (_glyphsBought [WaveManager.currentWaveNumber - 1] == "[\"None\"]")
				_glyphsBought [WaveManager.currentWaveNumber - 1] = string.Empty;
			else {
                // A retry with a filled entry and no new glyph keeps the entry as it is.
                if(!_isGlyphBought)
                return;
			}
		}

		
		// An empty entry plus ["STR02" and the closing bracket gives ["STR02"].
		if (_isGlyphBought) {
			_glyphBoughtString += "]";
			_glyphsBought[WaveManager.currentWaveNumber - 1] += _glyphBoughtString;
			_isGlyphBought = false;
			_glyphBoughtString = string.Empty;
		}
        else
		{
			_glyphsBought [WaveManager.currentWaveNumber - 1] = "[\"None\"]";
			_isGlyphBought = false;
			_glyphBoughtString = string.Empty;
		}

	}



    void PotionBought()
    {
        if (WaveManager.currentWaveNumber == 0)
            return;

        _potionsBought[WaveManager.currentWaveNumber]++;
    }



    /// <summary>
    /// Attack counts include only attacks made during a wave; the three handlers below follow the
    /// same rules.
    /// </summary>
    void MeleeAttack()
    {
        if (WaveManager.currentWaveNumber == 0)
            return;

        if (GameStates.isBetweenWaves)
            return;

        _meleeAttack[WaveManager.currentWaveNumber - 1]++;
    }


    void MeleeChargeAttack()
    {
        if (WaveManager.currentWaveNumber == 0)
            return;

        if (GameStates.isBetweenWaves)
            return;

        _meleeAttackCharge[WaveManager.currentWaveNumber - 1]++;
    }

    void RangeAttack()
    {
        if (WaveManager.currentWaveNumber == 0)
            return;

        if (GameStates.isBetweenWaves)
            return;

        _rangeAttack[WaveManager.currentWaveNumber - 1]++;
    }

    void RangeChargeAttack()
    {
        if (WaveManager.currentWaveNumber == 0)
            return;

        if (GameStates.isBetweenWaves)
            return;

        _rangeAttackCharge[WaveManager.currentWaveNumber - 1]++;
    }

    /// <summary>
    /// Starts timing a strafe; StrafeOff, WaveEnd, GameWon and Revived add the time since then to
    /// the current wave.
    /// </summary>
    void StrafeOn()
    {
        if (WaveManager.currentWaveNumber == 0)
            return;

        if (GameStates.isBetweenWaves)
            return;

        _timeStrafing = Time.time;

    }

    /// <summary>
    /// Between waves it adds nothing, so a strafe released in a break is not counted.
    /// </summary>
    void StrafeOff()
    {
        if (WaveManager.currentWaveNumber == 0)
            return;

        if (GameStates.isBetweenWaves)
            return;
        _timeStrafeOn[WaveManager.currentWaveNumber - 1] += Time.time - _timeStrafing;
    }

    /// <summary>
    /// Writes the recorded waves as one JSON object of arrays under Application.dataPath in the
    /// Playtest Data folder, then advances the stored game count. Each key in names becomes an
    /// array with one value per written wave.
    /// </summary>
    public void SaveData()
    {
        // A game saved mid-wave leaves out the unfinished wave unless abdu has won: at wave 4
        // mid-wave, waves 1 to 3 are written; when won or between waves, waves 1 to 4.
        int removeAmt = 0;
        if (!GameStates.isBetweenWaves)
            removeAmt = 1;
        if (GameStates.isAbduWon)
            removeAmt = 0;

        // Strafe seconds are rounded up to whole numbers before writing.
        for (int i = 0; i < _timeStrafeOn.Count; i++)
        {
            _timeStrafeOn[i] = Mathf.CeilToInt(_timeStrafeOn[i]);
        }

        if (!Directory.Exists(Application.dataPath + "/" + _folderName + "/"))
            Directory.CreateDirectory(Application.dataPath + "/" + _folderName + "/");
        // Month and day are padded to two digits, so 3 becomes 03.
        string month = System.DateTime.Now.Month.ToString();
        string day = System.DateTime.Now.Day.ToString();
        if (month.Length == 1)
            month = "0" + System.DateTime.Now.Month.ToString();
        if (day.Length == 1)
            day = "0" + System.DateTime.Now.Day.ToString();

        // The file name joins the padded date, the stored identifier and the game number with
        // dashes, ending in .JSON.
        FileStream fileStream = File.OpenWrite(Application.dataPath + "/" + _folderName + "/" + System.DateTime.Now.Year.ToString() + "-" + month + "-" + day + "-" + PlayerPrefs.GetString("Identifier", string.Empty) + "-Game-" + numberOfGamesPlayed.ToString() + ".JSON");
        TextWriter writer = new StreamWriter(fileStream);
        writer.WriteLine("{");
        writer.WriteLine("\t\"id\":\"" + PlayerPrefs.GetString("Identifier", string.Empty) + "#" + numberOfGamesPlayed.ToString() + "\",");

        string[] names = new string[] { "waveNo", "soulsDrop", "soulsCol", "shardsDrop", "shardsCol", "healthLost", "potionsUsed", "revives", "upgrades", "potionsBought", "glyphBought", "melee", "meleeCh", "range", "rangeCh", "strafeTime", "elapsedTime" };
        for (int j = 0; j < names.Length; j++)
        {
            string tempStr = "\t\"" + names[j] + "\":[";

            // Each array is written from index 0 up to the wave count less removeAmt, so each list
            // must hold at least that many entries.
            for (int i = 0; i < WaveManager.currentWaveNumber - removeAmt; i++)
            {
                if (names[j] == "waveNo")
                {
                    tempStr += (i + 1).ToString();
                    if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
                        tempStr += ",";

                }
                else if (names[j] == "soulsDrop")
                {
                    tempStr += _soulsDroppedPerWave[i].ToString();
                    if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
                        tempStr += ",";

                }
                else if (names[j] == "soulsCol")
                {
                    tempStr += _soulsCollectedPerWave[i].ToString();
                    if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
                        tempStr += ",";

                }
                else if (names[j] == "shardsDrop")
                {
                    tempStr += _shardsDroppedPerWave[i].ToString();
                    if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
                        tempStr += ",";

                }
                else if (names[j] == "shardsCol")
                {
                    tempStr += _shardsCollectedPerWave[i].ToString();
                    if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
                        tempStr += ",";

                }
                else if (names[j] == "healthLost")
                {
                    tempStr += _healthLostPerWave[i].ToString();
                    if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
                        tempStr += ",";

                }
                else if (names[j] == "potionsUsed")
                {
                    tempStr += _potionsUsed[i].ToString();
                    if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
                        tempStr += ",";

                }
                else if (names[j] == "revives")
                {
                    tempStr += _revives[i].ToString();
                    if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
                        tempStr += ",";

                }
                else if (names[j] == "upgrades")
                {
                    // Upgrade and glyph entries are already JSON arrays, so these keys hold arrays
                    // of arrays.
                    tempStr += _upgradesBought[i].ToString();
                    if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
                        tempStr += ",";

                }
                else if (names[j] == "potionsBought")
                {
                    tempStr += _potionsBought[i].ToString();
                    if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
                        tempStr += ",";

                }
				else if (names[j] == "glyphBought")
				{
					tempStr += _glyphsBought[i].ToString();
					if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
						tempStr += ",";

				}
                else if (names[j] == "melee")
                {
                    tempStr += _meleeAttack[i].ToString();
                    if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
                        tempStr += ",";

                }
                else if (names[j] == "meleeCh")
                {
                    tempStr += _meleeAttackCharge[i].ToString();
                    if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
                        tempStr += ",";

                }
                else if (names[j] == "range")
                {
                    tempStr += _rangeAttack[i].ToString();
                    if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
                        tempStr += ",";

                }
                else if (names[j] == "rangeCh")
                {
                    tempStr += _rangeAttackCharge[i].ToString();
                    if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
                        tempStr += ",";

                }
                else if (names[j] == "strafeTime")
                {
                    tempStr += _timeStrafeOn[i].ToString();
                    if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
                        tempStr += ",";

                }
                else if (names[j] == "elapsedTime")
                {
                    tempStr += _timePerWave[i].ToString();
                    if (i + 1 != WaveManager.currentWaveNumber - removeAmt)
                        tempStr += ",";

                }

            }

            if (j + 1 != names.Length)
                tempStr += "],";
            else
                tempStr += "]";

            writer.WriteLine(tempStr);
        }

        writer.WriteLine("}");
        writer.Flush();
        writer.Close();
        // Advancing and saving the count gives the next game a new file name and id.
        numberOfGamesPlayed++;
        PlayerPrefs.SetInt("GamesPlayed", numberOfGamesPlayed);
    }

    /// <summary>
    /// Waits to the end of the first frame, then subscribes the handlers only if the level, wave
    /// and game managers exist; otherwise this instance records nothing.
    /// </summary>
    IEnumerator Initialize()
    {
        yield return new WaitForEndOfFrame();
        if (LevelManager.instance && WaveManager.instance && GameManager.instance)
        {
            LevelManager.abdu.onSoulsCollected += SoulCollected;
            LevelManager.abdu.myAgent.health.onHit += HealthLost;
            LevelManager.abdu.onPotionsUsed += PotionsUsed;
            LevelManager.abdu.onPotionsBought += PotionBought;
            LevelManager.abdu.onChargeMeleeAttack += MeleeChargeAttack;
            LevelManager.abdu.onBasicMeleeAttack += MeleeAttack;
            LevelManager.abdu.onBasicRangeAttack += RangeAttack;
            LevelManager.abdu.onChargeRangeAttack += RangeChargeAttack;
            LevelManager.abdu.onStrafe += StrafeOn;
            LevelManager.abdu.onStrafeOff += StrafeOff;
            LevelManager.abdu.onShardCollected += ShardCollected;
            WaveManager.instance.onGameWon += GameWon;
            WaveManager.instance.onNewWave += NewWave;
            WaveManager.instance.onWaveEnd += WaveEnd;
			WaveManager.instance.onShardDrop += ShardsDropped;
            GameManager.instance.onRevive += Revived;
			SoulSpawner.instance.onSoulDrop += SoulsDropped;
			GlyphManager.instance.onGlyphBought += GlyphBought;

            // A revive count of 0 is taken as a fresh game, so all shared data and logged tiers
            // are reset; after a revive the earlier waves are kept.
            if (GameManager.revives == 0)
            {
                _soulsCollectedPerWave.Clear();
                _soulsDroppedPerWave.Clear();
                _shardsCollectedPerWave.Clear();
				_shardsDroppedPerWave.Clear ();
                _healthLostPerWave.Clear();
                _potionsUsed.Clear();
                _timePerWave.Clear();
                _revives.Clear();
                _meleeAttack.Clear();
                _meleeAttackCharge.Clear();
                _rangeAttack.Clear();
                _rangeAttackCharge.Clear();
                _timeStrafeOn.Clear();
				_glyphsBought.Clear ();
				_upgradesBought.Clear ();
				_potionsBought.Clear ();
                _hasRevived = false;
			    _agilityTier = 0;
		        _strengthTier = 0;
		        _vitalityTier = 0;
			    _dexterityTier = 0;
                numberOfGamesPlayed = PlayerPrefs.GetInt("GamesPlayed", 1);

                if (numberOfGamesPlayed == 1)
                {
                    // On the first game a random identifier is made from Path.GetRandomFileName
                    // with its dot removed and kept in PlayerPrefs for later file names.
                    String identifier = System.IO.Path.GetRandomFileName();
                    identifier = identifier.Replace(".", String.Empty);
                    PlayerPrefs.SetString("Identifier", identifier);
                }
            }

        }
    }

    }
