/*
 * Sets up the win screen. It restores normal time scale and shows the controller or the keyboard
 * canvases, depending on whether any joystick names are reported. It then polls input each frame
 * after a one-second wait. Back runs the fadeOut schedule once and ends polling, and fire opens a
 * web page. LoadMainMenu loads the scene at build index 1.
 */
using UnityEngine;
using System.Collections;

public class WinSceneManager : MonoBehaviour {
    public GameObject[] controllerCanvases;
    public GameObject[] keyboardCanvases;

	public EventorSchedule fadeOut;
	public UIControls uiControls;
	
	private bool _cancelCo = false;
	
	void Awake() {
		Time.timeScale = 1f;
		
		StartCoroutine(WaitForInput());

        if (Input.GetJoystickNames().Length == 0)
        {
            for (int i = 0; i < controllerCanvases.Length; i++) controllerCanvases[i].gameObject.SetActive(false);
            for (int i = 0; i < keyboardCanvases.Length; i++) keyboardCanvases[i].gameObject.SetActive(true);
        }
        else
        {
            for (int i = 0; i < controllerCanvases.Length; i++) controllerCanvases[i].gameObject.SetActive(true);
            for (int i = 0; i < keyboardCanvases.Length; i++) keyboardCanvases[i].gameObject.SetActive(false);
        }
	}
	
	private IEnumerator WaitForInput() {
		// Input is ignored for the first second of the scene.
		yield return new WaitForSeconds(1f);
        while (!_cancelCo)
        {
            if (Input.GetKeyDown(uiControls.back.joystick) || Input.GetKeyDown(uiControls.back.keyBoard))
            {
				// The flag is set first, so the loop exits after this frame and fadeOut runs only
				// once.
				_cancelCo = true;
				fadeOut.Run();
			}else if(Input.GetKeyDown(uiControls.fire.joystick) || Input.GetKeyDown(uiControls.fire.keyBoard)) {
                Application.OpenURL("http://game.example/");
			}
			
			yield return null;
		}
	}
	
	public void LoadMainMenu() {
		Application.LoadLevel(1);
	}
}
