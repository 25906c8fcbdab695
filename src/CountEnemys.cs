/*
 * Tallies how many enemies of each type WaveManager's waves will spawn, one total per wave. Start
 * walks every wave, then each of its phases, then each group, and hands each group to CountEnemies
 * along with the wave index. The eight public lists are all indexed by that wave number.
 */
using UnityEngine;
using System.Collections.Generic;

public class CountEnemys : MonoBehaviour {
	public List<int> scarrabs;
	public List<int> skeletons;
	public List<int> pharoahHead;
	public List<int> goldenScarrab;
	public List<int> aten;
	public List<int> hathor;
	public List<int> mummy;
	public List<int> onuris;

	void Start(){
		// The zero for wave a is appended before its groups are counted, so CountEnemies can add
		// at index a. That index matches the wave only if each list started empty.
		for(int a = 0 ; a < WaveManager.instance.enemyWaves.Length ; a++){
			scarrabs.Add(0);
			skeletons.Add(0);
			pharoahHead.Add(0);

			goldenScarrab.Add(0);
			aten.Add(0);
			hathor.Add(0);
			mummy.Add(0);
			onuris.Add(0);

			for(int i = 0 ; i < WaveManager.instance.enemyWaves[a].wave.phases.Length ; i++){
				for(int j = 0 ; j < WaveManager.instance.enemyWaves[a].wave.phases[i].groups.Length ; j++){
					CountEnemies(WaveManager.instance.enemyWaves[a].wave.phases[i].groups[j].group, a);
				}
			}
		}
	}

	/// <summary>
	/// Adds each entry's howMany to its type's total for waveNumber; e.g. Scarrab entries of 3 and
	/// 5 anywhere in wave 0 give scarrabs[0] = 8. Types without a branch are not counted.
	/// </summary>
	private void CountEnemies(WaveEnemyGroup g, int waveNumber){
		for(int k = 0 ; k < g.enemies.Length ; k++){
			if(g.enemies[k].enemyType == EnemyType.Scarrab){
				scarrabs[waveNumber] += g.enemies[k].howMany;
			}else if(g.enemies[k].enemyType == EnemyType.RangedSkeleton){
				skeletons[waveNumber] += g.enemies[k].howMany;
			}else if(g.enemies[k].enemyType == EnemyType.PharoahHead){
				pharoahHead[waveNumber] += g.enemies[k].howMany;
			}else if(g.enemies[k].enemyType == EnemyType.Aten){
				aten[waveNumber] += g.enemies[k].howMany;	
			}else if(g.enemies[k].enemyType == EnemyType.GoldenScarrab){
				goldenScarrab[waveNumber] += g.enemies[k].howMany;
			}else if(g.enemies[k].enemyType == EnemyType.Hathor){
				hathor[waveNumber] += g.enemies[k].howMany;	
			}else if(g.enemies[k].enemyType == EnemyType.Mummy){
				mummy[waveNumber] += g.enemies[k].howMany;	
			}else if(g.enemies[k].enemyType == EnemyType.Onuris){
				onuris[waveNumber] += g.enemies[k].howMany;	
			}
		}
	}
}
