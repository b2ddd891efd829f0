/*
 * Waits two seconds after start, then loads the next scene in build order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PermsRequest : MonoBehaviour
{
	private void Start()
	{
		Invoke("ChangeScene", 2f);
	}

	private void ChangeScene()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
	}
}
