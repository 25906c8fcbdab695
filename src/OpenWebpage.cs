/*
 * OpenIndie opens a fixed web page address in the default browser.
 */
using UnityEngine;

public class OpenWebpage : MonoBehaviour
{
	void OpenIndie()
	{
		Application.OpenURL("http://www.indiedb.com/games/curse-of-mermos1/news");
	}
}
