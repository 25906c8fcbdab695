/*
 * Holds one chamber's state: whether Abdu is inside, how many of its trigger colliders he touches,
 * its spawn points and whether it is accessible. ChamberCollider children fill the spawn points in
 * their Awake and update the counters on trigger enter and exit. Start loads accessibility from
 * PlayerPrefs under the chamber's name; SaveChamberData writes it back as 1 or 0 under the same
 * key. Access and AccessDenied change only the runtime flag until SaveChamberData runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChamberZone : MonoBehaviour {
	public bool isAbduIn = false;
	/// <summary>
	/// Lets isAbduIn stay true while Abdu still overlaps any one of the chamber's colliders.
	/// </summary>
	public int abduInColliders = 0;
	public ChamberNames chamberName;
	public bool isAccessible = true;


	private List<SpawnPoint> _mySpawnPoints = new List<SpawnPoint>();

	public List<SpawnPoint> mySpawnPoints{
		get { return _mySpawnPoints;}
	}



	void Start(){
		if(chamberName == ChamberNames.Throne){
			// Throne counts as accessible when no value is saved; the other four chambers count as
			// locked.
			if(PlayerPrefs.GetInt("Throne", 1) == 1){			
				isAccessible = true;
			}else{
				isAccessible = false;				
			}
		}else if(chamberName == ChamberNames.Armory){
			if(PlayerPrefs.GetInt("Armory", 0) == 1){			
				isAccessible = true;
			}else{
				isAccessible = false;				
			}
		}else if(chamberName == ChamberNames.Treasury){
			if(PlayerPrefs.GetInt("Treasury", 0) == 1){			
				isAccessible = true;				
			}else{
				isAccessible = false;				
			}
		}else if(chamberName == ChamberNames.BookOfTheDead){
			if(PlayerPrefs.GetInt("BookOfTheDead", 0) == 1){			
				isAccessible = true;				
			}else{
				isAccessible = false;				
			}
		}else if(chamberName == ChamberNames.Heart){
			if(PlayerPrefs.GetInt("Heart", 0) == 1){			
				isAccessible = true;				
			}else{
				isAccessible = false;				
			}
		}
	}

	/// <summary>
	/// Appends rather than replaces, so each collider adds its share; a spawn point inside two
	/// colliders ends up listed twice.
	/// </summary>
	public void AddSpawnPoints(List<SpawnPoint> spawnPoints){
		for(int i = 0 ; i < spawnPoints.Count ; i++){
			_mySpawnPoints.Add(spawnPoints[i]);
		}
	}

	public void Access(){
		isAccessible = true;
	}

	public void AccessDenied(){
		isAccessible = false;
	}

	/// <summary>
	/// Any chamberName other than these five is neither saved here nor loaded in Start.
	/// </summary>
	public void SaveChamberData(){
		if(chamberName == ChamberNames.Throne){
			if(isAccessible){			
				PlayerPrefs.SetInt("Throne", 1);
			}else{
				PlayerPrefs.SetInt("Throne", 0);				
			}
		}else if(chamberName == ChamberNames.Armory){
			if(isAccessible){			
				PlayerPrefs.SetInt("Armory", 1);
			}else{
				PlayerPrefs.SetInt("Armory", 0);				
			}
		}else if(chamberName == ChamberNames.Treasury){
			if(isAccessible){			
				PlayerPrefs.SetInt("Treasury", 1);				
			}else{
				PlayerPrefs.SetInt("Treasury", 0);				
			}
		}else if(chamberName == ChamberNames.BookOfTheDead){
			if(isAccessible){			
				PlayerPrefs.SetInt("BookOfTheDead", 1);				
			}else{
				PlayerPrefs.SetInt("BookOfTheDead", 0);				
			}
		}else if(chamberName == ChamberNames.Heart){
			if(isAccessible){			
				PlayerPrefs.SetInt("Heart", 1);				
			}else{
				PlayerPrefs.SetInt("Heart", 0);				
			}
		}
	}
}
