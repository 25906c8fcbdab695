/*
 * Shows the loading screen, waits for a fire press from either joystick or keyboard, then hides it
 * and loads scene index 3. Meanwhile Start shows only the prompt canvases that match the detected
 * input device.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreenManager : MonoBehaviour 
{
    public UICanvas loadingScreen;
    public UIControls uiControls;
    public GameObject[] controllerCanvases;
    public GameObject[] keyboardCanvases;

    void Start ()
    {
        StartCoroutine(Initialize());

        // An empty joystick name list counts as no controller, so keyboard prompts are shown and
        // controller prompts hidden.
        if (Input.GetJoystickNames().Length == 0)
        {
            for (int i = 0; i < controllerCanvases.Length; i++)
            {
                controllerCanvases[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < keyboardCanvases.Length; i++)
            {
                keyboardCanvases[i].gameObject.SetActive(true);    
            }
        }
        else
        {
            for (int i = 0; i < controllerCanvases.Length; i++)
            {
                controllerCanvases[i].gameObject.SetActive(true);
            }

            for (int i = 0; i < keyboardCanvases.Length; i++)
            {
                keyboardCanvases[i].gameObject.SetActive(false);    
            }
        }
    }

    IEnumerator Initialize()
    {
        loadingScreen.Show();
        // Presses in this first second are not polled, so they cannot dismiss the screen.
        yield return new WaitForSeconds(1);

        while (!Input.GetKeyDown(uiControls.fire.joystick) && !Input.GetKeyDown(uiControls.fire.keyBoard))
        {
            yield return null;
        }

        loadingScreen.Hide();
        
        yield return new WaitForSeconds(1);

        Application.LoadLevel(3);
    }
}
