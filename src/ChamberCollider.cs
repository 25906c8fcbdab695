using UnityEngine;
using System.Collections.Generic;

public class ChamberCollider : MonoBehaviour {
	private ChamberZone chamberZone;
	private SpawnPoint[] allSpawnPoints;
	private List<SpawnPoint> _mySpawnPoints = new List<SpawnPoint>();

	/// <summary>
	/// Runs in Awake so the parent's spawn list is filled before any Start. bounds is an
	/// axis-aligned box, so points inside the box but outside the collider's shape also count. The
	/// parent must have a ChamberZone.
	/// </summary>
	void Awake(){
		chamberZone = transform.parent.GetComponent<ChamberZone>();

		allSpawnPoints = FindObjectsOfType<SpawnPoint>();

		for(int i = 0 ; i < allSpawnPoints.Length ; i++){
			if(collider.bounds.Contains(allSpawnPoints[i].transform.position)){
				_mySpawnPoints.Add(allSpawnPoints[i]);
			}		
		}
		chamberZone.AddSpawnPoints(_mySpawnPoints);
	}


	/// <summary>
	/// Any collider whose object carries Abdu sets the flag; it clears only when Abdu has left every
	/// collider of the chamber.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.gameObject.GetComponent<Abdu>()){
			chamberZone.abduInColliders++;
			chamberZone.isAbduIn = true;
		}
	}

	void OnTriggerExit(Collider other){
		if(other.gameObject.GetComponent<Abdu>()){
			chamberZone.abduInColliders--;
			chamberZone.isAbduIn = chamberZone.abduInColliders > 0;
		}
	}
}
