/*
 * Each frame, drives the material's _Cutoff from game progress: by wave number before the last
 * wave, and by collected souls during it.
 */
using UnityEngine;

public class MermosRegainingLife : MonoBehaviour {

    float cutoffValue;

    // Update is called once per frame
	void Update () {
        if (WaveManager.currentWaveNumber != WaveManager.instance.enemyWaves.Length)
        {
            // The cutoff falls from 1 at wave 1 toward 0. With 10 waves, wave 5 gives (5-1)/8 =
            // 0.5, which stays 0.5 after the inversion.
            cutoffValue = ((float)WaveManager.currentWaveNumber - 1) / ((float)WaveManager.instance.enemyWaves.Length - 2);
            if (cutoffValue < 0)
            {
                cutoffValue = 0;
            }
            else if (cutoffValue > 1f)
            {
                cutoffValue = 1;
            }
            cutoffValue = 1f - cutoffValue;
        }
        else
        {
            // This uses float division, so 30 of 60 souls gives 0.5. The value is not clamped.
            cutoffValue = ((float)LevelManager.abdu.currentSouls / WaveManager.instance.soulsNeededToWin);
        }
        transform.renderer.material.SetFloat("_Cutoff", cutoffValue);
	}
}
