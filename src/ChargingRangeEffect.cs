/*
 * On start, a coroutine waits out each delay in turn and switches on the three phase objects one
 * after another, so each delay counts from the previous activation, and a final wait of
 * mudDestroyTime follows the third.
 */
using UnityEngine;
using System.Collections;

public class ChargingRangeEffect : MonoBehaviour {
    
    public float phaseOneTime, phaseTwoTime, phaseThreeTime, mudDestroyTime, mudFadeOutTime;
    bool isDone;

    public Transform phaseOne, phaseTwo, PhaseThree, phaseOneMud, phaseTwoMud, phaseThreeMud;
    public Material mudMaterial;

    void Start() {
        StartCoroutine(RunEffect());

    }
    IEnumerator RunEffect() {
       // The delays add up. With times of 1, 0.5 and 2, the phases appear 1 s, 1.5 s and 3.5 s
       // after Start.
       yield return new WaitForSeconds(phaseOneTime);
       phaseOne.gameObject.SetActive(true);
       yield return new WaitForSeconds(phaseTwoTime);
       phaseTwo.gameObject.SetActive(true);
       yield return new WaitForSeconds(phaseThreeTime);
       PhaseThree.gameObject.SetActive(true);
       yield return new WaitForSeconds(mudDestroyTime);
       if (!isDone) {

       }
    }    


}
