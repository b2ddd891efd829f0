/*
 * Runs the level-selection screen, which shows 16 level buttons per page and turns pages by the
 * next/back buttons or by a horizontal swipe. Start wires the button callbacks, sorts the buttons
 * by id and opens the page holding the last open level. Each page change re-enables the navigation
 * buttons and refreshes the LevelButtons from the loaded profile. A PlayerPrefs flag decides
 * whether the video button or its success marker is shown. Update passes the pointer position to
 * ButtonManager, spins the twister and returns to the main menu on Escape.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class SelectLevel : MonoBehaviour {
	/// <summary>
	/// Minimum horizontal swipe distance, in screen pixels, needed for a touch to turn the page.
	/// </summary>
	private const int X_MIN = 20;
	public AudioClip music;
	public SimpleButton nextBtn;
	public SimpleButton backBtn;
	public SimpleButton mainMenuBtn;
	public SimpleButton videoBtn;
	public GameObject videoSuc;
	public float twisterRotateSpeed = 0.1f;
	public exSprite twister;
	public GameObject loaderPrefab;
	private List<SimpleButton> buttons = new List<SimpleButton>();
	private ButtonManager buttonManager;
	private int page = 0;
	private Profile profile; 
	private int countPages = 0;
	public bool isBanner;
	private Vector3 startPos;
    private ButtonComparator buttonComparator = new ButtonComparator();

		

	/// <summary>
	/// Orders buttons by ascending id. updateNavigateBtns hands out level numbers in list order, so
	/// this order decides which button shows which level.
	/// </summary>
	public class ButtonComparator : IComparer<SimpleButton> {
		int IComparer<SimpleButton>.Compare(SimpleButton a, SimpleButton b) {
			if(a.id > b.id) {
				return 1;
			}
			if(a.id < b.id) {
				return -1;
			}
			return 0;
		}
	}


	// Use this for initialization
	void Start () {

		if(isBanner)
		{
			LoadVideo.instance.ShowBanner(1);
		}


		if(PlayerPrefs.GetInt ("getTarakan")==1)
		{
			videoBtn.gameObject.SetActive(false);
			videoSuc.SetActive(true);
		}
		else
		{
			videoBtn.gameObject.SetActive(true);
			videoSuc.SetActive(false);
		}

	   Debug.Log(PlayerPrefs.GetInt ("getTarakan"));

		buttons = Utils.fillButtons();
		nextBtn.onMouseClick = nextClick;
		backBtn.onMouseClick = backClick;
		mainMenuBtn.onMouseClick = mainMenuClick;

		videoBtn.onMouseClick = RewardVideo;


		buttonManager = new ButtonManager(buttons);

        buttons.Sort(buttonComparator);
		
		profile = Profile.LoadProfile();
        // Zero-based index of the last open level. With 40 levels and lastOpenLevel 41 this gives
        // 40, which is pulled back to 39, so the page is 39/16 = 2 and not one past the end.
        int lastLevel = profile.lastOpenLevel - 1;
        if (lastLevel == GamePrefs.instance.countLevels) {
            lastLevel--;
        }
		page = lastLevel / 16;
		// Index of the last page, 16 levels per page. With 40 levels, 39/16 gives 2, so pages 0..2.
		countPages = (GamePrefs.instance.countLevels - 1) / 16;
		updateNavigateBtns();

		SoundManager.GetInstance().PlayMusic(music);
		
	}

	public void RewardVideo()
	{
		Debug.Log ("RewardVideo");

		LoadVideo.instance.ShowVideo (3);
	}

	/// <summary>
	/// Hides the video button, shows the success marker and stores the flag that Start checks on
	/// later visits.
	/// </summary>
	public void RewardVideoCallBack()
	{
		videoBtn.gameObject.SetActive(false);
		videoSuc.SetActive(true);

		PlayerPrefs.SetInt ("getTarakan", 1);
	}

	// Update is called once per frame
	void Update () {

		Vector2 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		buttonManager.buttonsRectProcess(worldPoint);

		if(Input.GetKeyDown (KeyCode.Escape)) {
			mainMenuClick();
		}
		// twisterRotateSpeed is taken as radians per second and converted to degrees for Rotate.
		float angle = twisterRotateSpeed * Time.deltaTime * Mathf.Rad2Deg;
		twister.transform.Rotate(Vector3.forward, angle, Space.Self);
		
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began) {
				startPos = touch.position;
			} else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				// Only the first touch is tracked. A negative delta (swipe left) goes back and a
				// positive one goes forward. The page bounds are checked here because a swipe does
				// not pass through the disabled buttons.
				float delta_x = touch.position.x - startPos.x;
				if (Mathf.Abs (delta_x) > X_MIN) {
					if (delta_x < 0) {
						if (page > 0) {
							backClick ();
						}
					} else {
						if (page != countPages) {
							nextClick ();
						}
					}
				}
			}
		}
	}

	void nextClick() {
		page++;
		updateNavigateBtns();
	}

	void backClick() {
		page--;
		updateNavigateBtns();
	}
	
	void mainMenuClick() {
		LoadVideo.instance.HideBanner(1);
		Loader.LoadScene(loaderPrefab, "MainMenu");
		System.GC.Collect();
	}
	
	private void updateNavigateBtns() {
		backBtn.setDisabled(page == 0);
		nextBtn.setDisabled(page == countPages);
		
		// Number of the first level on the page, so page 2 starts at 2*16+1 = 33. Level buttons
		// past countLevels are hidden, which leaves the last page partly filled. Buttons that are
		// not LevelButtons are skipped without using up a number.
		int levelNum = page * 16 + 1;
		foreach(SimpleButton b in  buttons) {
			if(b is LevelButton) {
				LevelButton lb = (LevelButton)b;

				if(levelNum > GamePrefs.instance.countLevels) {
					lb.gameObject.SetActive(false);
				} else {
					lb.gameObject.SetActive(true);
					lb.selectLevel = this;
					lb.updateButton(levelNum, profile.openLevel, profile.getPlace(levelNum));
					levelNum++;
				}
			}
		}
	}
}
