/*
 * Only logs a warning at start when the game manager singleton is missing.
 */
using UnityEngine;

public class TestButtonScript : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		if (LudoGameManager.instance == null)
		{
			Debug.Log("Game manager object not set, test button script won't function.");
		}
	}
}
