/*
 * Checks every frame and opens the door when both adjoining chambers are accessible. It plays the
 * same clip backwards to close when either chamber is not.
 */
using UnityEngine;

public class Door : MonoBehaviour {
	public ChamberZone chamberOne;
	public ChamberZone chamberTwo;
	public Animation doorOpenClose;
	public bool isDoorOpen = false; 

	void Update(){
		if (!isDoorOpen) {
			if (chamberOne.isAccessible && chamberTwo.isAccessible) {
				OpenDoor ();
			}
		} else {
			if (!chamberOne.isAccessible || !chamberTwo.isAccessible) {
				CloseDoor ();
			} 
		} 
	} 
	void OpenDoor(){
		isDoorOpen = true;
		doorOpenClose["a_DoorOpenClose"].speed = 1;
		doorOpenClose.Play("a_DoorOpenClose");

	}

	void CloseDoor(){
		isDoorOpen = false;
		doorOpenClose["a_DoorOpenClose"].speed = -1;
		// Reverse playback must begin at the clip's end, or the door would not move from fully
		// open.
		doorOpenClose["a_DoorOpenClose"].time = doorOpenClose["a_DoorOpenClose"].length;
		doorOpenClose.Play("a_DoorOpenClose");

	}

}
