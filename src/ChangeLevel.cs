/*
 * Two seconds after start, loads the scene at build index 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class ChangeLevel : MonoBehaviour {

	IEnumerator Start() 
	{
		yield return new WaitForSeconds(2);
		SceneManager.LoadScene(1);
	}
}
