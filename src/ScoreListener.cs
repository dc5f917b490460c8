/*
 * Runs one timed drift session. Awake finds the car, camera, ads, music and checkpoint objects. A
 * delayed StartGame starts a countdown clock, and each frame the car's drift state is turned into
 * points. Points build up in tmpScore while the car drifts and are banked into score once drifting
 * has stopped for a second, through a cancellable Invoke of CheckIfDrifting. When the clock runs
 * out, GameOver banks what is left, credits money and a per-scene high score in PlayerPrefs, fills
 * the result texts and shows an interstitial half a second later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections;
using UnityEngine.UI;

public class ScoreListener : MonoBehaviour {
	/// <summary>
	/// The mode is Regular unless PlayerPrefs "GAMEMODE" is exactly "Checkpoint". It is decided
	/// once, in Awake.
	/// </summary>
	enum Gamemode {Regular, Checkpoint};
	Gamemode myGameMode;

	public RCC_CarControllerV3 carcontroller;
	CarSpawner carSpawner;
	CheckPoints checkpoints;

	public DynamicTyreSmoke tyreSmoke;
	Ads ads;
	RCC_Camera rccCamera;

	private MusicPlayer musicPlayer;
	public GameObject playerHead;

	public bool gameStarted;
	public float speed;
	public float driftEntrySpeed;
	public float driftAngle;
	public int driftAngleInt;
	public bool driftingNow;
	public bool driftingStarted;
	public bool driftEntryBonusAdded;
	public bool checking;
	public bool hasCar = false;

    [Header ("Shifter")]
	public GameObject shifter;
    public Text currentGearText;

    [Header ("Score Values")]
	public float tmpScore = 0;
	public float score = 0;
    [Header ("UI Texts")]
	public Text currentScore;
	public Text overallScore, finalScore, moneyEarned, bestScore,
        biggestAngle_, highestDriftSpeed_, biggestDrift_, specialEventBonus_,
        highestScore;
    public Slider musicVolumeSlider;

    [Header ("Canvases")]
	public GameObject gameCanvas, gameOverCanvas, pauseCanvas, topCanvas;

	int currentScoreSize;
	Color scoreColor;
	public Color tmpColor;

	public Text timer;
	/// <summary>
	/// Seconds left on the clock. Start lowers it to 60 in checkpoint mode, and AddTime raises it.
	/// </summary>
	public int time = 180;

	public float scoreMultiplier = 4f;

	public int specialEventBonus = 1;
	public int money = 0;

	[Header("Leaderboard")]
	public string leaderboardId;
	public string sceneName;

	public bool adShown = false;

	public GameObject _camera;
	public Vector3 cameraPosition, cameraRotation;

	public GameObject doubleMoneyButton;

	/// <summary>
	/// ads is used right after the lookups, so an Ads object must be in the scene. The car
	/// controller may still be missing here, and Update keeps looking for it each frame.
	/// </summary>
	void Awake(){
		carcontroller = FindObjectOfType (typeof(RCC_CarControllerV3)) as RCC_CarControllerV3;
		checkpoints = FindObjectOfType (typeof(CheckPoints)) as CheckPoints;
		carSpawner = FindObjectOfType (typeof(CarSpawner)) as CarSpawner;
		tyreSmoke = FindObjectOfType (typeof(DynamicTyreSmoke)) as DynamicTyreSmoke;
		ads = FindObjectOfType (typeof(Ads)) as Ads;
		rccCamera = FindObjectOfType (typeof(RCC_Camera)) as RCC_Camera;
		musicPlayer = FindObjectOfType (typeof(MusicPlayer)) as MusicPlayer;
		GameModeDecider ();

		ads.adShown = false;
	}

    public void StartGame(){
        gameStarted = true;
        topCanvas.GetComponent<Animation> ().Play ("InGameTopIn");
		sceneName = (PlayerPrefs.GetInt("SELECTEDSCENE") - 3).ToString ();
    }

	/// <summary>
	/// In the "FPS" view this hides the head object and switches the music to the radio. Any other
	/// view shows the head and switches the music back. The head is looked up by name only while it
	/// is unassigned.
	/// </summary>
	public void CheckPlayerHead (){
		if (this.playerHead == null) {
			playerHead = GameObject.Find ("HeadF");
		}

		if (rccCamera.GetCameraView () == "FPS") {
			if (this.playerHead != null) {
                playerHead.SetActive (false);
			}

			musicPlayer.SwitchToRadio ();
		} else {
			if (this.playerHead != null) {
				playerHead.SetActive (true);
			}

			musicPlayer.SwitchFromRadio ();
		}
	}

	void GameModeDecider(){
		switch  (PlayerPrefs.GetString ("GAMEMODE")) {
			case "Checkpoint":
				myGameMode = Gamemode.Checkpoint;
				break;
			default:
				myGameMode = Gamemode.Regular;
				break;
		}
	}

    void UpdateGear()
    {
        if (hasCar)
        {
            // The gear is shown one-based, so currentGear 0 displays "1". A direction of -1
            // replaces it with "R".
            currentGearText.text = (carcontroller.currentGear + 1).ToString();
            if (carcontroller.direction == -1)
            {
                currentGearText.text = "R";
            }
        }
    }

	/// <summary>
	/// Schedule: camera type 1 at 0.2 s, StartGame at 3 s, the saved camera at 4 s, and a clock
	/// tick every second from 1 s. Ticks before StartGame do nothing because ReduceTime checks
	/// gameStarted.
	/// </summary>
	void Start (){
        ads.FindScoreListener();

        if (myGameMode == Gamemode.Checkpoint) {
            time = 60;
			checkpoints.SpawnCheckpoint ();
		}

        ads.RequestInterstitial();
		ads.CacheInterstitial ();
		ads.CacheRewardedVideo ();

		Invoke ("SetStartCamera", 0.2f);

        Invoke ("StartGame", 3f);
		Invoke ("SwitchCameraAfterStart", 4f);
		InvokeRepeating ("ReduceTime", 1f, 1f);
    }

	public void SetStartCamera (){
		rccCamera.SetCameraType (1);
		CheckPlayerHead ();
	}

	public void SwitchCameraAfterStart(){
		if (PlayerPrefs.HasKey ("CAMERAMODE")) {
			rccCamera.SetCameraType (PlayerPrefs.GetInt("CAMERAMODE"));
		} else {
			// Uses camera type 0 when no camera mode has been saved.
			rccCamera.SetCameraType (0);
		}

		CheckPlayerHead ();
	}

	private void ReduceTime(){
        if (gameStarted)
        {
            // The clock reaches 0 on one tick and GameOver runs on the next. CancelInvoke with no
            // arguments then stops this tick and any queued CheckIfDrifting.
            if (time >= 1)
            {
                time--;

            } else {
                GameOver();
                CancelInvoke();
            }

            UpdateTimer();
        }
	}

	public void SetMusicVolume(){
		// Slider values at or below 0.05 count as mute and are stored as 0.
		if (musicVolumeSlider.value <= 0.05f) {
			musicPlayer.musicVolume = 0f;
			musicPlayer.SetVolume (0f);
			PlayerPrefs.SetFloat ("MUSICVOLUME", 0f);
		} else {
			musicPlayer.musicVolume = musicVolumeSlider.value;
			musicPlayer.SetVolume (musicVolumeSlider.value);
			PlayerPrefs.SetFloat ("MUSICVOLUME", musicVolumeSlider.value);
		}

		PlayerPrefs.Save ();
	}

	public void AddTime(int time){
		this.time = this.time + time;
		UpdateTimer ();
	}
	public void UpdateTimer(){
		// Formats seconds as minutes:seconds, padding one-digit seconds: 125 gives "2:05", 180
		// gives "3:00", 75 gives "1:15".
		if (time % 60 < 10) {
			timer.text = (time / 60).ToString () + ":0" + (time % 60).ToString ();
        } else if (time % 60 == 0) {
			timer.text = (time / 60).ToString () + ":00";
		} else if (time % 60 > 9) {
			timer.text = (time / 60).ToString () + ":" + (time % 60).ToString ();
		}

	}

    public void PauseGame(){
		gameCanvas.SetActive (false);
		pauseCanvas.SetActive (true);
		AudioListener.volume = 0;
		// Zero timeScale also halts Invoke, the clock tick and WaitForSeconds, because they run on
		// scaled time.
		Time.timeScale = 0;
		musicVolumeSlider.value = musicPlayer.musicVolume;
	}

    public void ResumeGame(){
        gameCanvas.SetActive(true);
        pauseCanvas.SetActive(false);
        Time.timeScale = 1;
        AudioListener.volume = 1;
    }

	/// <summary>
	/// Passes the current money field, so each call credits that same amount again.
	/// </summary>
	public void AddMoney(){
		AddMoney (money);
	}

	public void GameOver(){
		// Unfinished drift points are banked first so they count toward money, the result and the
		// high score.
		score += tmpScore;
		tmpScore = 0;
		// Money is the rounded score, so a score of 1234.6 pays 1235.
		money = Mathf.RoundToInt(score);
		AddMoney ();
		finalScore.text = Mathf.RoundToInt (score).ToString();
		biggestDrift_.text = Mathf.RoundToInt (biggestDrift).ToString();
		// biggestAngle keeps the unscaled drift value, so it is multiplied by 90 here, the same
		// scaling Update uses for driftAngleInt.
		biggestAngle_.text = Mathf.RoundToInt (biggestAngle * 90).ToString()+"°";
		highestDriftSpeed_.text = Mathf.RoundToInt(topDriftSpeed).ToString()+" km/h";
		moneyEarned.text = money.ToString ();
		gameCanvas.GetComponent<Canvas> ().enabled = false;
		gameOverCanvas.SetActive (true);
		topCanvas.SetActive (false);

		// Takes control away and holds full brake with no gas.
		carcontroller.canControl = false;

		carcontroller.gasInput = 0f;
		carcontroller.brakeInput = 1f;

		// The high score is kept per scene under sceneName + "_HIGHSCORE". A missing key reads as
		// 0, so any positive first score is saved.
		if (score > PlayerPrefs.GetInt (sceneName + "_HIGHSCORE")) {
			PlayerPrefs.SetInt (sceneName + "_HIGHSCORE", Mathf.RoundToInt(score));
			PlayerPrefs.Save ();
		}
		specialEventBonus_.text = PlayerPrefs.GetInt (sceneName + "_HIGHSCORE").ToString ();
	
		// The double-money button appears only if a rewarded video is ready at game over.
		if (ads.HasRewardedVideo ()) {
			doubleMoneyButton.SetActive (true);
		} else {
			doubleMoneyButton.SetActive (false);
		}

		StartCoroutine (ShowAd ());
	}

	IEnumerator ShowAd() {
		yield return new WaitForSeconds (0.5f);
		FinalAd ();
	}

	public void FinalAd(){
		ads.ShowInterstitials ();
	}

	public void ShowRewardedVideo(){
		ads.ShowRewardedVideo ();
	}

	public void AddMoney (int money) {
		PlayerPrefs.SetInt ("MONEY", PlayerPrefs.GetInt ("MONEY") + money);
		PlayerPrefs.Save ();
	}

	void ShowCurrentScore () {
		// The running drift score stays blank until it exceeds 1 point.
		if (tmpScore > 1) {
			currentScore.text = Mathf.Round (tmpScore).ToString ();
		} else {
			currentScore.text = string.Empty;
		}
	}

	public void UpdateOverall () {
		overallScore.text = Mathf.Round (score).ToString ();
	}
		

	/// <summary>
	/// Runs one second after drifting was last seen. If the car is drifting again, the points stay
	/// pending. Otherwise they are banked, and the flags reset so the next drift can earn a fresh
	/// entry bonus.
	/// </summary>
	void CheckIfDrifting () {
		if (!driftingNow) {
			score += tmpScore;
			tmpScore = 0;
			UpdateOverall ();
			driftingStarted = false;
			driftEntryBonusAdded = false;
		}
		checking = false;
	}


	public float biggestDrift, biggestAngle, topDriftSpeed;
	void DriftEntryBonus () {
		// Once per drift, entering at 60 or faster adds the speed itself, so entering at 80 adds
		// 80 points.
		if (speed >= 60f  && driftEntryBonusAdded == false) {
			tmpScore += speed;
			driftEntryBonusAdded = true;
		}
	}

	void Update (){

        if (!hasCar && carcontroller != null)
        {
            hasCar = true;
        }

        // Holds the clutch at 1 until StartGame sets gameStarted.
        if (!gameStarted && carcontroller != null)
        {
            carcontroller.clutchInput = 1f;
        }

		ShowCurrentScore ();

		// Without a car, this frame only retries the lookup and skips scoring.
		if (this.carcontroller == null) {
            carcontroller = FindObjectOfType(typeof(RCC_CarControllerV3)) as RCC_CarControllerV3;
            UpdateGear();
            return;
		}

		// Makes driftAngle unsigned, makes it easier to check when driftAngle is bigger.
		driftAngle = Mathf.Abs (carcontroller.driftAngle);

		driftAngleInt = (int)(driftAngle * 90);

		driftingNow = carcontroller.driftingNow;
		speed = carcontroller.speed;


		if (driftingNow) {
			// Points grow with speed squared and angle squared. At speed 100, driftAngle 0.5 and
			// multiplier 4: 100*100/50 = 200, times 0.25*5 = 250, times 4 = 1000 points per
			// second.
			tmpScore += speed * speed/50 * (driftAngle*driftAngle*5) * Time.deltaTime * scoreMultiplier;
						
			// Cancelling the pending bank keeps the combo going when a drift resumes within a
			// second.
			CancelInvoke ("CheckIfDrifting");

			if (Mathf.Abs(driftAngle) > biggestAngle) {
				biggestAngle = Mathf.Abs(driftAngle);
			}

			// tmpScore resets only when banked, so biggestDrift is the largest single combo.
			if (tmpScore > biggestDrift) {
				biggestDrift = tmpScore;
			}

			if (speed > topDriftSpeed) {
				topDriftSpeed = speed;
			}

			if (!driftingStarted) {
				driftEntrySpeed = speed;
				driftingStarted = true;
				DriftEntryBonus ();
			}
            
            checking = false;

        } else if (!checking) {
			checking = true;

			Invoke ("CheckIfDrifting", 1);
		}

        UpdateGear();
	}

	public AudioSource[] allSounds;
	public float[] soundVolumes;

	/// <summary>
	/// Restores the timeScale and audio that PauseGame zeroed before loading the menu scene.
	/// </summary>
	public void MainMenu(){
        ads.CacheInterstitial();
        ads.RequestInterstitial();
		tyreSmoke.BrakeDiscEmissionZero ();
        Time.timeScale = 1f;
        AudioListener.volume = 1f;
        SceneManager.LoadScene("LoadScreenToMenu");
	}
}
