/*
 * Hides the cursor on wake; LoadMainMenu loads scene index 1.
 */
using UnityEngine;

public class SplashSceneManager : MonoBehaviour 
{
	void Awake()
	{
		Screen.showCursor = false;
	}
	public void LoadMainMenu()
    {
        Application.LoadLevel(1);
    }

}
