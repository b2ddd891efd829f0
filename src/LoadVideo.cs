/*
 * Passes game events to the Android activity through JNI and, after a rewarded video, spawns an
 * extra Tarakan into the level. ShowVideo stores the index, stops music and asks the activity to
 * play a video. ShowVideoCallBack, run afterwards, resumes music and instantiates a random prefab.
 * It then places the prefab in the first empty slot of positionGroup and re-sorts the level's list
 * by X. The other methods forward banner and stage events to the activity by method name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadVideo : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; a later instance overwrites it.
	/// </summary>
	public static LoadVideo instance;
	/// <summary>
	/// Each prefab must carry Tarakan and Rigidbody components, since the callback fetches both
	/// without checks.
	/// </summary>
	public List<GameObject> ldeo_tarakans;
	/// <summary>
	/// Its direct children are placement slots; a slot is free when it has no children.
	/// </summary>
	public GameObject positionGroup;

	/// <summary>
	/// Kept between ShowVideo and ShowVideoCallBack so both apply the same cap rule.
	/// </summary>
	private int videoIndex;
	GameObject go;

	private void Awake()
	{
		instance = this;
	}

	public void ShowVideo(int index)
	{
		videoIndex = index;
		SoundManager.GetInstance().StopMusic();

		// Index 3 is requested even when the level is full or absent.
		if (videoIndex == 3)
		{
			// Each call looks up the current activity afresh and invokes a Java method of the
			// given name on it.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("LoadVideo", index);
		}
		else
		{
			// Other indexes need a level with fewer than five Tarakans; with 5 already, nothing is
			// requested and music stays stopped.
			if (Level.instance == null) return;
			if (Level.instance.tarakans.Count >= 5)
			{
				return;
			}

			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("LoadVideo", index);
		}
	}

	public void ShowVideoCallBack()
	{
		SoundManager.GetInstance().ContinueMusic();

		// Rechecks the cap, since the count is read again at callback time.
		if (Level.instance.tarakans.Count >= 5 && videoIndex != 3)
		{
			return;
		}
		Level.instance.isShowVideo = true;
		go = Instantiate(ldeo_tarakans[Random.Range(0, ldeo_tarakans.Count)], Vector3.zero, Quaternion.identity) as GameObject;
		Level.instance.tarakans.Add(go.GetComponent<Tarakan>());

		go.GetComponent<Tarakan>().Init();

		// Keeps physics from moving the new Tarakan while it sits in its slot.
		go.GetComponent<Rigidbody>().isKinematic = true;
		Debug.Log(Level.instance.tarakans.Count);
		// If no slot is free, the new object stays unparented at the origin.
		foreach (Transform item in positionGroup.transform)
		{
			if (item.childCount == 0)
			{
				go.transform.SetParent(item);
				break;
			}
		}



		// Re-centres every Tarakan in every slot, lifting the one with that prefab name 12 units
		// up, whether cloned or placed in the scene.
		foreach (Transform slot in positionGroup.transform)
		{
			foreach (Transform tarak in slot)
			{
				if (tarak.name == "Tarakan5_Riuccio(Clone)" || tarak.name == "Tarakan5_Riuccio")
				{

					tarak.transform.localPosition = new Vector3(0, 12, 0);
				}
				else
				{
					tarak.transform.localPosition = Vector3.zero;
				}

			}
		}

		// Sorting after reparenting makes list order follow the slots' left-to-right positions.
		Level.instance.tarakans.Sort(new ComparePersonByAge());

	}



	/// <summary>
	/// Reloads the current scene by name, discarding all runtime state.
	/// </summary>
	public void Reset()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}


	public void ShowFullVideo()
	{
		SoundManager.GetInstance().StopMusic();
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("LoadFullVideo");
	}

	public void ShowBanner(int index)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("LoadBanner", index);
	}

	public void HideBanner(int index)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("HideBanner", index);
	}

	public void PlayerLevel()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("PlayerLevel");
	}

	public void StageFail(string level)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("StageFail", level);
	}

	public void StageWin(string level)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("StageWin", level);
	}

	public void StageRefresh(string level)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("StageRefresh", level);
	}

	public void StageJump(string level)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("StageJump", level);
	}

	public void StageRepeat(string level)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("StageRepeat", level);
	}



}
