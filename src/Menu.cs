/*
 * Runs the main menu and garage screens of a car game: it switches UI canvases, lets the player
 * browse cars, rims, garage skins, engine and weight stages, paint and suspension, and spends or
 * records progress in PlayerPrefs ("MONEY", per-car keys prefixed with the car index). Browsing
 * changes the shown item at once as a preview. Buying writes a "_PURCHASED"-style key, and the
 * BackFrom* methods put unowned previews back to the last saved choice. Most state lives on the
 * CarSpawnerMenu found in Awake (carIndex, wheelIndex, colors, power, weight), which every other
 * method reads, so Awake must run before any button handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {

	enum PaintTarget{
		Car,
		Rim,
	}

	/// <summary>
	/// Chooses whether the paint sliders, previews and purchases act on the body material or the
	/// rim material. Start sets it to Car, and only SwitchPaintTarget changes it afterwards.
	/// </summary>
	PaintTarget paintTarget;

	public Animation main, garage, back;
	public Color selectedMenuOptionColor;

	public GameObject mainCanvas;
	public GameObject garageCanvas;
	public GameObject carSelectCanvas;
	public GameObject wheelSelectCanvas;
	public GameObject paintCanvas;
	public GameObject suspensionCanvas;
	public GameObject garageSelectCanvas;
	public GameObject engineCanvas;
	public GameObject weightCanvas;
	public GameObject facebookCanvas;
	public GameObject playCanvas;
	public GameObject moreMoneyCanvas;
	public GameObject settingsCanvas;

	public GameObject previousCar, nextCar, nextRim, previousRim, nextGarage, previousGarage;
	CarSpawnerMenu carSpawner;
	CarCameras carCameras;
	public Slider r,g,b, smootnessSlider, metalicSlider, pearlSlider, height, frontCamber, rearCamber, offset;
	/// <summary>
	/// tmpColor holds the color being previewed but not yet saved. secondaryColor is reused by both
	/// Paint* methods to build the grey pearl tint, so its alpha carries over between calls.
	/// </summary>
	public Color tmpColor, secondaryColor;
	/// <summary>
	/// These hold the previewed finish values that SetTmpCar and SetTmpRim take from the sliders
	/// and that BuyPaint writes to PlayerPrefs.
	/// </summary>
	public float tmpSmoothness, tmpMetalic, tmpPearl;
	public Image colorSample;
	public Text purchaseRimText;
	public GameObject garagePrice, purchaseRimButton, purchasePaintButton, purchaseCarButton, purchaseGarageButton, purchaseStageButton, purchaseWeightButton;
	public Text moneyText, carPrice, rimPrice, paintTargetText, carPower, carTorque, stage, stagePrice, weight, weightPrice, weightStage, carPowerStore, carTorqueStore, carWeightStore;
	public Slider musicVolumeSlider;
	public GameObject facebookRewardText;


	/// <summary>
	/// garageIndex selects an entry of garageTextures, which is put on garageMaterial's "_MainTex".
	/// Index 0 needs no purchase, and the saved choice is kept under "GARAGEINDEX".
	/// </summary>
	public Texture[] garageTextures;
	public Material garageMaterial;
	public int garageIndex;

	/// <summary>
	/// Scene numbers start at 3: scene index i uses sceneButtons[i-3], so 3 maps to element 0.
	/// Awake sets this back to 3 whatever the inspector holds.
	/// </summary>
	public int sceneIndex = 3;

    /// <summary>
    /// Holds the data for one level button. isPlayable decides whether SetSceneIndex accepts the
    /// scene and which color PaintLevelSelectButtons gives the button.
    /// </summary>
    [System.Serializable]
    public struct Scene{
        public GameObject button;
        public int highScore;
        public Text highScoreText;
        public bool isPlayable;
    }

	/// <summary>
	/// These are the engine and weight stages currently shown, from 0 (stock) to 3. They can hold
	/// an unbought stage while previewing, and the saved "_STAGEINDEX" and "_WEIGHTINDEX" keys are
	/// the owned values that the BackFrom* methods restore.
	/// </summary>
	public int stageIndex, weightIndex;
	/// <summary>
	/// Holds the weight in KG for the shown weight stage, set by RefreshWeight and rounded when
	/// saved under "&lt;car&gt;_WEIGHT".
	/// </summary>
	public float weightKG;

	public bool isNight;

	public Button carSelectButton, wheelSelectButton, paintSelectButton, suspensionSelectButton, engineSelectButton, weightSelectButton, garageSelectButton;
	public GameObject engineStockButton, engineStage1Button, engineStage2Button, engineStage3Button;
	public GameObject weightStockButton, weightStage1Button, weightStage2Button, weightStage3Button;

	public AudioClip click1, click2, click3, click4, denySound;
	public AudioClip[] repairSounds, paintSounds;
	public AudioSource audioSource;

    
    /// <summary>
    /// Level buttons in scene-index order, beginning at scene 3. AvailableTracks can unlock every
    /// element except the first, so the first one's isPlayable must come from the inspector.
    /// </summary>
    public Scene[] sceneButtons;
    public Color unavaliableSceneColor;

	void Awake(){
		// Both lookups happen here, before Start, because Start and every handler use carSpawner
		// and carCameras without checking for null.
		carSpawner = FindObjectOfType(typeof(CarSpawnerMenu)) as CarSpawnerMenu;
		carCameras = FindObjectOfType(typeof(CarCameras)) as CarCameras;
		sceneIndex = 3;
		// Closes the garage picker and applies the saved garage texture, so the scene shows the
		// owned garage from the first frame.
		BackFromGaragePurchase();
	}

	public void MoreMoney(){
		moreMoneyCanvas.SetActive(true);
		// BackFromGarage closes every garage section and reverts unowned previews, so a failed
		// purchase also throws away what the player was trying to buy.
		BackFromGarage();
	}

	public void BackFromMoreMoney(){
		moreMoneyCanvas.SetActive(false);
		playCanvas.SetActive(false);
		carCameras.cameraIndex = 0;
		BackFromCars();
		BackFromRims();
	}

	public void SetSceneIndex(int i){
		// An unplayable scene leaves sceneIndex unchanged. For example, SetSceneIndex(5) reads
		// sceneButtons[2].
		if (sceneButtons[i-3].isPlayable){
			sceneIndex = i;
		}
	}

	public void ToggleNight(){
		if (!isNight){
			isNight = true;
		}
		else {
			isNight = false;
		}
	}

	public void ShowLeaderboards(){
	}

	public void PlayAudio(AudioClip clip){
		// Each Play* method starts its clip only while nothing is playing, so a later sound is
		// dropped instead of cutting off the current one.
		audioSource = GetComponent<AudioSource>();
		if (!audioSource.isPlaying){
			audioSource.clip = clip;
			audioSource.Play();
		}
	}

	public void PlayRandomRepair(){
		audioSource = GetComponent<AudioSource>();
		if (!audioSource.isPlaying){
			// The int overload of Random.RandomRange excludes the upper bound, so any index from 0
			// to Length-1 can be picked.
			audioSource.clip = repairSounds[Random.RandomRange(0,repairSounds.Length)];
			audioSource.Play();
		}
	}

	public void PlayRandomPaint(){
		audioSource = GetComponent<AudioSource>();
		if (!audioSource.isPlaying){
			audioSource.clip = paintSounds[Random.RandomRange(0,paintSounds.Length)];
			audioSource.Play();
		}
	}

	MusicPlayer musicPlayer;

    public void AvailableTracks(){
        // Unlocks by chaining: a high score of at least 30000 saved under key "i_HIGHSCORE"
        // unlocks element i+1. For example, "0_HIGHSCORE" = 35000 makes sceneButtons[1] playable
        // and hides its high-score text. Locks are never set back here.
        for (int i = 0; i < sceneButtons.Length-1; i++)
        {
            if (PlayerPrefs.GetInt(i.ToString() + "_HIGHSCORE") >= 30000){
                sceneButtons[i+1].isPlayable = true;
                sceneButtons[i + 1].highScoreText.enabled = false;
            }
        }
    }

    public void PaintLevelSelectButtons(){
        for (int i = 0; i < sceneButtons.Length; i++)
        {
            if (sceneButtons[i].isPlayable){
                sceneButtons[i].button.GetComponent<Image>().color = selectedMenuOptionColor;
            }
            else {
                sceneButtons[i].button.GetComponent<Image>().color = unavaliableSceneColor;
            }
        }
		// Runs after the loop so the current scene's button ends white whatever its playable color
		// was.
		sceneButtons[(sceneIndex-3)].button.GetComponent<Image>().color = Color.white;
    }

	void Start () {
		
		musicPlayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
		// MusicPlayer is found here instead of in Awake. SetMusicVolume and ToSettings depend on
		// it, so they only work after Start.
		musicPlayer.StartMusic();
		paintTarget = PaintTarget.Car;
		RefreshMoney();
		garageIndex = PlayerPrefs.GetInt("GARAGEINDEX");
		// The weight stage is read for the car the spawner holds when Start runs, then
		// RefreshWeight shows it and may show the roll cage.
		weightIndex = PlayerPrefs.GetInt(carSpawner.carIndex + "_WEIGHTINDEX");
		RefreshWeight();
        AvailableTracks();
		SetGraphics();
	}

	public void ToMimeTra(){
		Application.OpenURL("https://www.facebook.com/MimeTra/");
	}

	public void ToSolsanoFacebook(){
		Application.OpenURL("https://www.solsano.example/");
	}

	public void ToPriveTia(){
		Application.OpenURL("https://www.facebook.com/PriveTiaUK/");
	}

	public void CheckIfFacebookRewarded(){
	}

	public void RefreshCarPrice(){
		// Car 0 always counts as owned. Any other car shows its price until its "_CARPURCHASED"
		// key exists.
		if (carSpawner.carIndex == 0 || PlayerPrefs.HasKey(carSpawner.carIndex +"_CARPURCHASED")){
			carPrice.text = string.Empty;
		}
		else {
			carPrice.text = "$" + carSpawner.cars[carSpawner.carIndex].price.ToString();
		}
		if (PlayerPrefs.GetInt(carSpawner.carIndex +"_CARPURCHASED") == 1 || carSpawner.carIndex == 0){
			purchaseCarButton.SetActive(false);
		}
		else {
			purchaseCarButton.SetActive(true);
		}
	}

	public void RefreshMoney(){
		moneyText.text = "$" + PlayerPrefs.GetInt("MONEY").ToString();
	}

	public void ToSceneSelect(){
		playCanvas.SetActive(true);
	}

	public void BackFromSceneSelect(){
		playCanvas.SetActive(false);
	}

	public void ToFacebook(){
		settingsCanvas.SetActive(false);
		facebookCanvas.SetActive(true);
	}

	public void ToSettings(){
		facebookCanvas.SetActive(false);
		settingsCanvas.SetActive(true);
		playCanvas.SetActive(false);
		// Sets the slider to the player's current volume. This assignment can fire the slider's
		// change event, which may call SetMusicVolume with the same value.
		musicVolumeSlider.value = musicPlayer.musicVolume;
	}

	public void BackFromSettings(){
		mainCanvas.SetActive(true);
		settingsCanvas.SetActive(false);
	}

	public void BackFromFacebook(){
		facebookCanvas.SetActive(false);
	}

	public void SetMusicVolume(){
		// Values at or below 0.05 snap to full silence. For example, 0.04 stores 0, while 0.06 is
		// kept as is.
		if (musicVolumeSlider.value <= 0.05f){
			musicPlayer.musicVolume = 0.0f;
			musicPlayer.SetVolume(0.0f);
			PlayerPrefs.SetFloat("MUSICVOLUME", 0.0f);
		}
		else {
			musicPlayer.musicVolume = musicVolumeSlider.value;
			musicPlayer.SetVolume(musicVolumeSlider.value);
			PlayerPrefs.SetFloat("MUSICVOLUME", musicVolumeSlider.value);
		}
		PlayerPrefs.Save();
	}

	public void ChangeGraphics(int i){
		// Passing true applies the quality change right away, including its expensive parts.
		// SetGraphics only highlights the saved level and does not apply it.
		QualitySettings.SetQualityLevel(i, true);
		PlayerPrefs.SetInt("GRAPHICS", i);
		PlayerPrefs.Save();
	}

	public GameObject lowButton, mediumButton, highButton;

	public void SetGraphics(){
		int i;
		if (PlayerPrefs.HasKey("GRAPHICS")){
			i = PlayerPrefs.GetInt("GRAPHICS");
		}
		else {
			// With no saved setting the level counts as 0, so "low" is highlighted. Any saved
			// value above 2 highlights "high".
			i = 0;
		}
		lowButton.GetComponent<Text>().color = Color.grey;
		mediumButton.GetComponent<Text>().color = Color.grey;
		highButton.GetComponent<Text>().color = Color.grey;
		switch (i){
		case 0:
			lowButton.GetComponent<Text>().color = Color.white;
			break;
		case 1:
			mediumButton.GetComponent<Text>().color = Color.white;
			break;
		case 2:
			highButton.GetComponent<Text>().color = Color.white;
			break;
		default:
			highButton.GetComponent<Text>().color = Color.white;
			break;
		}
	}

	public void CheckToPayFacebookReward(){
		// The "FACEBOOKREWARDED" key makes this pay once per install. Both social-page buttons
		// call it, but only the first call adds the 10000.
		if (!PlayerPrefs.HasKey("FACEBOOKREWARDED")){
			PlayerPrefs.SetInt("MONEY", PlayerPrefs.GetInt("MONEY") + 10000);
			PlayerPrefs.SetInt("FACEBOOKREWARDED", 1);
			PlayerPrefs.Save();
			RefreshMoney();
			CheckIfFacebookRewarded();
		}
	}

	public void ToObrezaRacing(){
		CheckToPayFacebookReward();
		Application.OpenURL("https://www.facebook.com/ObrezaRacing/");
	}

	public void ToAllaRoGames(){
		CheckToPayFacebookReward();
		Application.OpenURL("https://www.facebook.com/allarogames/");
	}

	/// <summary>
	/// Resets the six garage section labels so the caller can recolor only the chosen one.
	/// garageSelectButton is not among them.
	/// </summary>
	public void WhiteOutEverySelectButton(){
		carSelectButton.GetComponent<Text>().color = Color.white;
		wheelSelectButton.GetComponent<Text>().color = Color.white;
		paintSelectButton.GetComponent<Text>().color = Color.white;
		suspensionSelectButton.GetComponent<Text>().color = Color.white;
		engineSelectButton.GetComponent<Text>().color = Color.white;
		weightSelectButton.GetComponent<Text>().color = Color.white;
	}

	public void WhiteOutEveryEngine(){
		engineStockButton.GetComponent<Text>().color = Color.white;
		engineStage1Button.GetComponent<Text>().color = Color.white;
		engineStage2Button.GetComponent<Text>().color = Color.white;
		engineStage3Button.GetComponent<Text>().color = Color.white;
	}

	public void WhiteOutEveryWeight(){
		weightStockButton.GetComponent<Text>().color = Color.white;
		weightStage1Button.GetComponent<Text>().color = Color.white;
		weightStage2Button.GetComponent<Text>().color = Color.white;
		weightStage3Button.GetComponent<Text>().color = Color.white;
	}

	public void ToCarSelect(){
		carSelectCanvas.SetActive(true);
		wheelSelectCanvas.SetActive(false);
		// Shows the car arrows and refreshes the price before the other sections revert their
		// previews. The BackFrom* calls below restore the saved rim, paint, garage, engine and
		// weight for the current car.
		CheckCarSelectArrows();
		carCameras.cameraIndex = 0;
		BackFromRims();
		BackFromPaint();
		BackFromGaragePurchase();
		BackFromEngine();
		BackFromWeight();
		suspensionCanvas.SetActive(false);
		RefreshCarPower();
		RefreshCarPrice();
		WhiteOutEverySelectButton();
		carSelectButton.GetComponent<Text>().color = selectedMenuOptionColor;
	}

	public void BackFromCarSelect(){
		carSelectCanvas.SetActive(false);
	}

	public void ToRimSelect(){
		carSelectCanvas.SetActive(false);
		wheelSelectCanvas.SetActive(true);
		suspensionCanvas.SetActive(false);
		paintCanvas.SetActive(false);
		CheckRimSelectArrows();
		// Hides the buy button and price for an owned rim or the -1 stock entry. The rim camera
		// (index 1) is then selected.
		CheckRimPurchasedOrOwned();
		carCameras.cameraIndex = 1;
		BackFromCars();
		BackFromPaint();
		BackFromSuspension();
		BackFromGaragePurchase();
		BackFromEngine();
		BackFromWeight();
		carSpawner.PaintRimsWhenChange();
		WhiteOutEverySelectButton();
		wheelSelectButton.GetComponent<Text>().color = selectedMenuOptionColor;
	}

	public void ToPaint(){
		carSelectCanvas.SetActive(false);
		wheelSelectCanvas.SetActive(false);
		suspensionCanvas.SetActive(false);
		BackFromCars();
		BackFromRims();
		BackFromSuspension();
		BackFromGaragePurchase();
		BackFromEngine();
		BackFromWeight();
		paintCanvas.SetActive(true);
		// Runs after BackFromPaint so the sliders read the spawner's saved colors, not a discarded
		// preview. paintTarget is not reset, so the sliders follow whichever target was last
		// chosen.
		SetSlidersToMatchColor(carSpawner.spawnedCarColor);
		purchasePaintButton.SetActive(false);
		WhiteOutEverySelectButton();
		paintSelectButton.GetComponent<Text>().color = selectedMenuOptionColor;
	}

	public void ToSuspension(){
		carSelectCanvas.SetActive(false);
		wheelSelectCanvas.SetActive(false);
		paintCanvas.SetActive(false);
		BackFromCars();
		BackFromPaint();
		BackFromRims();
		BackFromGaragePurchase();
		BackFromEngine();
		BackFromWeight();
		suspensionCanvas.SetActive(true);
		// Runs before the sliders are set, since SetSlidersToMatchSuspension copies the spawner's
		// suspension fields.
		carSpawner.InitializeValues();
		SetSlidersToMatchSuspension();
		WhiteOutEverySelectButton();
		suspensionSelectButton.GetComponent<Text>().color = selectedMenuOptionColor;
	}	

	public void ToGaragePurchase(){
		carSelectCanvas.SetActive(false);
		wheelSelectCanvas.SetActive(false);
		paintCanvas.SetActive(false);
		BackFromCars();
		BackFromPaint();
		BackFromRims();
		BackFromEngine();
		BackFromWeight();
		garageSelectCanvas.SetActive(true);
		CheckGarageSelectArrows();
		CheckGaragePurchaseButton();
		WhiteOutEverySelectButton();
	}	

	public void ToEngine(){
		carSelectCanvas.SetActive(false);
		wheelSelectCanvas.SetActive(false);
		paintCanvas.SetActive(false);
		suspensionCanvas.SetActive(false);
		BackFromCars();
		BackFromPaint();
		BackFromRims();
		BackFromGaragePurchase();
		BackFromWeight();
		engineCanvas.SetActive(true);
		// Starts from the stage saved for this car, so an unbought stage previewed earlier is not
		// shown.
		stageIndex = PlayerPrefs.GetInt(carSpawner.carIndex + "_STAGEINDEX");
		RefreshCarPower();
		WhiteOutEverySelectButton();
		engineSelectButton.GetComponent<Text>().color = selectedMenuOptionColor;
		WhiteOutEveryEngine();
		HighlighEngineStage();
	}

	public void HighlighEngineStage(){
		// This expects WhiteOutEveryEngine to have run first, because it only colors one label.
		// Stage values outside 0–3 leave all labels white.
		switch (stageIndex){
		case 0:
			engineStockButton.GetComponent<Text>().color = selectedMenuOptionColor;
			break;
		case 1:
			engineStage1Button.GetComponent<Text>().color = selectedMenuOptionColor;
			break;
		case 2:
			engineStage2Button.GetComponent<Text>().color = selectedMenuOptionColor;
			break;
		case 3:
			engineStage3Button.GetComponent<Text>().color = selectedMenuOptionColor;
			break;
		default:
			break;
		}
	}

	public void HighlightWeightStage(){
		switch (weightIndex){
		case 0:
			weightStockButton.GetComponent<Text>().color = selectedMenuOptionColor;
			break;
		case 1:
			weightStage1Button.GetComponent<Text>().color = selectedMenuOptionColor;
			break;
		case 2:
			weightStage2Button.GetComponent<Text>().color = selectedMenuOptionColor;
			break;
		case 3:
			weightStage3Button.GetComponent<Text>().color = selectedMenuOptionColor;
			break;
		default:
			break;
		}
	}

	public void ToWeight(){
		carSelectCanvas.SetActive(false);
		wheelSelectCanvas.SetActive(false);
		paintCanvas.SetActive(false);
		suspensionCanvas.SetActive(false);
		BackFromCars();
		BackFromPaint();
		BackFromRims();
		BackFromGaragePurchase();
		BackFromEngine();
		weightCanvas.SetActive(true);
		// Reloads the owned stage for this car, then RefreshWeight both shows the result and saves
		// it again.
		weightIndex = PlayerPrefs.GetInt(carSpawner.carIndex + "_WEIGHTINDEX");
		RefreshWeight();
		WhiteOutEverySelectButton();
		weightSelectButton.GetComponent<Text>().color = selectedMenuOptionColor;
		WhiteOutEveryWeight();
		HighlightWeightStage();
	}

	public void BackFromWeight(){
		weightCanvas.SetActive(false);
		// An unbought previewed stage falls back to the saved one. For example, previewing stage 3
		// without buying it returns to the owned stage 1.
		if (!PlayerPrefs.HasKey(carSpawner.carIndex + "_WEIGHTINDEX_" + weightIndex + "_PURCHASED")){
			weightIndex = PlayerPrefs.GetInt(carSpawner.carIndex + "_WEIGHTINDEX");
		}
		// The roll cage is hidden unless stage 3 is kept. RefreshWeight then shows it again when
		// the kept stage is 3.
		if (weightIndex != 3){
			carSpawner.ShowRollcage(false);
		}
		RefreshWeight();
	}

	public void RefreshWeight(){
		// Each stage scales the spawner's base weight. With a base of 1500 KG, stage 1 gives 1350,
		// stage 2 gives 1275 and stage 3 gives 1200. Only stage 3 shows the roll cage. Any other
		// index changes no text and leaves weightKG as it was.
		switch (weightIndex){
		case 3:
			weight.text = Mathf.RoundToInt(carSpawner.weight*0.8f) + " KG";
			carWeightStore.text = Mathf.RoundToInt(carSpawner.weight*0.8f) + " KG";
			weightKG = carSpawner.weight*0.8f;
			weightStage.text = "Stage 3";
			// price and the stage index are integers here, so price/20 is integer division before
			// the multiply. A 30000 car gives $1500 per stage, so stage 3 shows $4500.
			weightPrice.text = "$" + (carSpawner.cars[carSpawner.carIndex].price/20 * weightIndex).ToString();
			carSpawner.ShowRollcage(true);
			break;
		case 2:
			weight.text = Mathf.RoundToInt(carSpawner.weight*0.85f) + " KG";
			carWeightStore.text = Mathf.RoundToInt(carSpawner.weight*0.85f) + " KG";
			weightKG = carSpawner.weight*0.85f;
			weightStage.text = "Stage 2";
			weightPrice.text = "$" + (carSpawner.cars[carSpawner.carIndex].price/20 * weightIndex).ToString();
			carSpawner.ShowRollcage(false);
			break;
		case 1:
			weight.text = Mathf.RoundToInt(carSpawner.weight*0.9f) + " KG";
			carWeightStore.text = Mathf.RoundToInt(carSpawner.weight*0.9f) + " KG";
			weightKG = carSpawner.weight*0.9f;
			weightStage.text = "Stage 1";
			weightPrice.text = "$" + (carSpawner.cars[carSpawner.carIndex].price/20 * weightIndex).ToString();
			carSpawner.ShowRollcage(false);
			break;
		case 0:
			weight.text = Mathf.RoundToInt(carSpawner.weight) + " KG";
			carWeightStore.text = Mathf.RoundToInt(carSpawner.weight) + " KG";
			weightKG = carSpawner.weight;
			weightStage.text = "Stock";
			weightPrice.text = string.Empty;
			carSpawner.ShowRollcage(false);
			break;
		default:
			break;
		}
		// Showing an owned stage, or stock, saves it at once as this car's current weight and
		// stage. This means browsing owned stages also switches to them, and only unowned stages
		// show the buy button.
		if (PlayerPrefs.HasKey(carSpawner.carIndex + "_WEIGHTINDEX_" + weightIndex + "_PURCHASED") || weightIndex == 0){
			purchaseWeightButton.SetActive(false);
			weightPrice.text = string.Empty;
			PlayerPrefs.SetInt(carSpawner.carIndex + "_WEIGHT", Mathf.RoundToInt(weightKG));
			PlayerPrefs.SetInt(carSpawner.carIndex + "_WEIGHTINDEX", weightIndex);
			PlayerPrefs.Save();
		}
		else {
			purchaseWeightButton.SetActive(true);
		}
	}

	public void SetWeightStage(int stage){
		weightIndex = stage;
		RefreshWeight();
		WhiteOutEveryWeight();
		HighlightWeightStage();
	}

	public void RefreshCarPower(){
		// The shown HP is power/12.95 plus stockPower/20 per stage, and torque uses power/10
		// instead. With power 2590, stockPower 2000 and stage 1, that gives 200+100 = 300 HP and
		// 259+100 = 359 NM.
		carPower.text = Mathf.RoundToInt((carSpawner.power/12.95f + (carSpawner.stockPower/20f)*stageIndex)).ToString() + " HP";
		carTorque.text = Mathf.RoundToInt((carSpawner.power/10f + (carSpawner.stockPower/20f)*stageIndex)).ToString() + " NM";
		carPowerStore.text = Mathf.RoundToInt((carSpawner.power/12.95f + (carSpawner.stockPower/20f)*stageIndex)).ToString() + " HP";
		carTorqueStore.text = Mathf.RoundToInt((carSpawner.power/10f + (carSpawner.stockPower/20f)*stageIndex)).ToString() + " NM";
		switch (stageIndex){
		case 3:
			stage.text = "Stage 3";
			if (PlayerPrefs.HasKey(carSpawner.carIndex+ "_ENGINESTAGE_" + stageIndex + "_PURCHASED")){
				stagePrice.text = string.Empty;
			}
			else {
				// An engine stage costs the stage number times the car's price. A 30000 car's
				// stage 2 shows $60000.
				stagePrice.text = "$" + Mathf.Round(stageIndex * carSpawner.cars[carSpawner.carIndex].price).ToString();
			}
			break;
		case 2:
			stage.text = "Stage 2";
			if (PlayerPrefs.HasKey(carSpawner.carIndex+ "_ENGINESTAGE_" + stageIndex + "_PURCHASED")){
				stagePrice.text = string.Empty;
			}
			else {
				stagePrice.text = "$" + Mathf.Round(stageIndex * carSpawner.cars[carSpawner.carIndex].price).ToString();
			}
			break;
		case 1:
			stage.text = "Stage 1";
			if (PlayerPrefs.HasKey(carSpawner.carIndex+ "_ENGINESTAGE_" + stageIndex + "_PURCHASED")){
				stagePrice.text = string.Empty;
			}
			else {
				stagePrice.text = "$" + Mathf.Round(stageIndex * carSpawner.cars[carSpawner.carIndex].price).ToString();
			}
			break;
		case 0:
			stage.text = "Stock";
			stagePrice.text = string.Empty;
			break;
		default:
			break;
		}
		// As with weight, showing an owned stage or stock saves it. The stored power adds
		// stockPower/4 per stage, so 2590 with stockPower 2000 at stage 1 stores 3090.
		if (PlayerPrefs.HasKey(carSpawner.carIndex+ "_ENGINESTAGE_" + stageIndex + "_PURCHASED") || stageIndex == 0){
			purchaseStageButton.SetActive(false);
			PlayerPrefs.SetInt(carSpawner.carIndex + "_POWER", Mathf.RoundToInt(carSpawner.power+((carSpawner.stockPower/4f)*stageIndex)));
			PlayerPrefs.SetInt(carSpawner.carIndex + "_STAGEINDEX", stageIndex);
			PlayerPrefs.Save();
		}
		else {
			purchaseStageButton.SetActive(true);
		}
	}

	public void SetStage(int stage){
		stageIndex = stage;
		RefreshCarPower();
		WhiteOutEveryEngine();
		HighlighEngineStage();
	}

	public void BuyEngineStage(){
		// The check and the deduction use the same product, stage times car price, and the
		// purchase goes through when money minus that product is zero or more.
		if (PlayerPrefs.GetInt("MONEY")- Mathf.Round(stageIndex * carSpawner.cars[carSpawner.carIndex].price) >= 0.0f){
			PlayerPrefs.SetInt("MONEY", Mathf.RoundToInt(PlayerPrefs.GetInt("MONEY")- Mathf.Round(stageIndex * carSpawner.cars[carSpawner.carIndex].price)));
			PlayerPrefs.SetInt(carSpawner.carIndex + "_ENGINESTAGE_" + stageIndex + "_PURCHASED", 1);
			PlayerPrefs.SetInt(carSpawner.carIndex + "_ENGINESTAGE", stageIndex);
			PlayerPrefs.Save();
			RefreshCarPower();
			RefreshMoney();
		}
		else {
			MoreMoney();
			// PlayAudio starts the deny clip when nothing is playing. PlayRandomRepair below then
			// finds the source busy and stays silent on this path.
			PlayAudio(denySound);
		}
		PlayRandomRepair();
	}

	public void BuyWeightStage(){
		// This cost is computed as (stage × price)/20.
		if (PlayerPrefs.GetInt("MONEY")- Mathf.Round(weightIndex * carSpawner.cars[carSpawner.carIndex].price/20) >= 0.0f){
			PlayerPrefs.SetInt("MONEY", Mathf.RoundToInt(PlayerPrefs.GetInt("MONEY")- Mathf.Round(weightIndex * carSpawner.cars[carSpawner.carIndex].price/20)));
			PlayerPrefs.SetInt(carSpawner.carIndex + "_WEIGHTINDEX_" + weightIndex + "_PURCHASED", 1);
			PlayerPrefs.SetInt(carSpawner.carIndex + "_WEIGHTINDEX", weightIndex);
			PlayerPrefs.SetInt(carSpawner.carIndex + "_WEIGHT", Mathf.RoundToInt(weightKG));
			PlayerPrefs.Save();
			RefreshWeight();
			RefreshMoney();
		}
		else {
			MoreMoney();
			PlayAudio(denySound);
		}
		PlayRandomRepair();
	}

	public void BackFromEngine(){
		engineCanvas.SetActive(false);
		// Throws away any previewed engine stage by reloading the saved one.
		stageIndex = PlayerPrefs.GetInt(carSpawner.carIndex + "_STAGEINDEX");
		PlayerPrefs.Save();
	}

	public void BackFromGaragePurchase(){
		garageSelectCanvas.SetActive(false);
		garageIndex = PlayerPrefs.GetInt("GARAGEINDEX");
		// Puts back the saved garage texture over any unowned garage being previewed.
		garageMaterial.SetTexture("_MainTex", garageTextures[garageIndex]);
	}

	public void ToGarage(){
		garageCanvas.SetActive(true);
		// These three Animation components need clips named exactly "MainOut", "GarageIn" and
		// "BackIn". BackFromGarage plays the matching "In"/"Out" clips.
		main.Play("MainOut");
		garage.Play("GarageIn");
		back.Play("BackIn");
		WhiteOutEverySelectButton();
	}

	public void BackFromSuspension(){
		suspensionCanvas.SetActive(false);
	}

	public void BackFromGarage(){
		wheelSelectCanvas.SetActive(false);
		paintCanvas.SetActive(false);
		main.Play("MainIn");
		garage.Play("GarageOut");
		back.Play("BackOut");
		BackFromCarSelect();
		BackFromCars();
		BackFromRims();
		BackFromPaint();
		BackFromGaragePurchase();
		BackFromEngine();
		BackFromWeight();
		BackFromSuspension();
		carCameras.cameraIndex = 0;
	}

	public void BackFromPaint(){
		paintCanvas.SetActive(false);
		// Repaints the body from the spawner's stored color. This undoes an unsaved slider
		// preview, because only BuyPaint copies the preview into the spawner.
		PaintPrimaryColor(carSpawner.spawnedCarColor, carSpawner.metalic, carSpawner.smoothness, carSpawner.pearl);
	}

	public void BackFromRims(){
		wheelSelectCanvas.SetActive(false);
		// Wheel index -1 never needs a purchase. An unowned rim falls back to the saved
		// "_RIMINDEX", or to -1 if none was saved, and SetWheels then rebuilds the wheels.
		if (!PlayerPrefs.HasKey(carSpawner.carIndex + "_" + carSpawner.wheelIndex + "_RIMPURCHASED") && carSpawner.wheelIndex != -1){
			if (PlayerPrefs.HasKey(carSpawner.carIndex + "_RIMINDEX")){
				carSpawner.wheelIndex = PlayerPrefs.GetInt(carSpawner.carIndex + "_RIMINDEX");
			}
			else {
				carSpawner.wheelIndex = -1;
			}
			carSpawner.SetWheels();
		}
		carCameras.cameraIndex = 0;
		carSpawner.PaintRimsWhenChange();
	}

	public void BuyRim(){
		// A rim costs a flat 20000 whichever rim it is. Choosing the rim and taking the money
		// happen in both branches.
		if (PlayerPrefs.GetInt("MONEY")-20000 > 0){
			if (!PlayerPrefs.HasKey(carSpawner.carIndex + "_" + carSpawner.wheelIndex + "_RIMPURCHASED")){
				PlayerPrefs.SetInt(carSpawner.carIndex + "_" + carSpawner.wheelIndex + "_RIMPURCHASED", 1);
				PlayerPrefs.SetInt(carSpawner.carIndex + "_RIMINDEX", carSpawner.wheelIndex);
			} else {
				PlayerPrefs.SetInt(carSpawner.carIndex + "_RIMINDEX", carSpawner.wheelIndex);
			}
			PlayerPrefs.SetInt("MONEY", PlayerPrefs.GetInt("MONEY")-20000);
			PlayerPrefs.Save();
			CheckRimPurchasedOrOwned();
			RefreshMoney();
		}
		else {
			MoreMoney();
		}
	}

	public void CheckRimPurchasedOrOwned(){
		if (!PlayerPrefs.HasKey(carSpawner.carIndex + "_" + carSpawner.wheelIndex + "_RIMPURCHASED") && carSpawner.wheelIndex != -1){
			purchaseRimButton.SetActive(true);
			rimPrice.gameObject.SetActive(true);
		}
		else {
			purchaseRimButton.SetActive(false);
			rimPrice.gameObject.SetActive(false);
		}
	}

	public void BuyPaint(){
		// Saves the previewed values under car keys, or under car-and-wheel keys for rims, then
		// copies them into the spawner. BackFromPaint and SetSlidersToMatchColor then keep the new
		// paint instead of reverting it.
		if (paintTarget == PaintTarget.Car){
			PlayerPrefs.SetFloat(carSpawner.carIndex + "_CARCOLOR_R", tmpColor.r);
			PlayerPrefs.SetFloat(carSpawner.carIndex + "_CARCOLOR_G", tmpColor.g);
			PlayerPrefs.SetFloat(carSpawner.carIndex + "_CARCOLOR_B", tmpColor.b);
			PlayerPrefs.SetFloat(carSpawner.carIndex + "_CARCOLOR_SMOOTHNESS", tmpSmoothness);
			PlayerPrefs.SetFloat(carSpawner.carIndex + "_CARCOLOR_METALIC", tmpMetalic);
			PlayerPrefs.SetFloat(carSpawner.carIndex + "_CARCOLOR_PEARL", tmpPearl);
			PlayerPrefs.Save();
			PaintPrimaryColor(tmpColor, tmpMetalic, tmpSmoothness, tmpPearl);
			carSpawner.spawnedCarColor.r = tmpColor.r;
			carSpawner.spawnedCarColor.g = tmpColor.g;
			carSpawner.spawnedCarColor.b = tmpColor.b;
			carSpawner.pearl = tmpPearl;
			carSpawner.metalic = tmpMetalic;
			carSpawner.smoothness = tmpSmoothness;

		} else if (paintTarget == PaintTarget.Rim){
			PlayerPrefs.SetFloat(carSpawner.carIndex + "_" + carSpawner.wheelIndex + "_RIMCOLOR_R", tmpColor.r);
			PlayerPrefs.SetFloat(carSpawner.carIndex + "_" + carSpawner.wheelIndex + "_RIMCOLOR_G", tmpColor.g);
			PlayerPrefs.SetFloat(carSpawner.carIndex + "_" + carSpawner.wheelIndex + "_RIMCOLOR_B", tmpColor.b);
			PlayerPrefs.SetFloat(carSpawner.carIndex + "_" + carSpawner.wheelIndex + "_RIMCOLOR_SMOOTHNESS", tmpSmoothness);
			PlayerPrefs.SetFloat(carSpawner.carIndex + "_" + carSpawner.wheelIndex + "_RIMCOLOR_METALIC", tmpMetalic);
			PlayerPrefs.SetFloat(carSpawner.carIndex + "_" + carSpawner.wheelIndex + "_RIMCOLOR_PEARL", tmpPearl);
			PlayerPrefs.Save();
			PaintRimColor(tmpColor, tmpMetalic, tmpSmoothness, tmpPearl);
			carSpawner.spawnedRimColor.r = tmpColor.r;
			carSpawner.spawnedRimColor.g = tmpColor.g;
			carSpawner.spawnedRimColor.b = tmpColor.b;
			carSpawner.rimPearl = tmpPearl;
			carSpawner.rimMetalic = tmpMetalic;
			carSpawner.rimSmootness = tmpSmoothness;
		}
		purchasePaintButton.SetActive(false);
		RefreshMoney();
	}

	public void SwitchPaintTarget(){
		if (paintTarget == PaintTarget.Car){
			paintTarget = PaintTarget.Rim;
			// The label names the target that the next press switches to: while rims are being
			// painted it reads "Car". The rim camera (index 1) is used while painting rims.
			paintTargetText.text = "Car";
			carCameras.cameraIndex = 1;
			SetSlidersToMatchColor(carSpawner.spawnedRimColor);
		}
		else {
			paintTarget = PaintTarget.Car;
			paintTargetText.text = "Rim";
			carCameras.cameraIndex = 0;
			SetSlidersToMatchColor(carSpawner.spawnedCarColor);
		}
	}

	public void SetSlidersToMatchColor(Color color){
		if (paintTarget == PaintTarget.Car){
			r.value = color.r;
			g.value = color.g;
			b.value = color.b;
			pearlSlider.value = carSpawner.pearl;
			smootnessSlider.value = carSpawner.smoothness;
			metalicSlider.value = carSpawner.metalic;
		}
		else {
			r.value = carSpawner.spawnedRimColor.r;
			g.value = carSpawner.spawnedRimColor.g;
			b.value = carSpawner.spawnedRimColor.b;
			pearlSlider.value = carSpawner.rimPearl;
			smootnessSlider.value = carSpawner.rimSmootness;
			metalicSlider.value = carSpawner.rimMetalic;
		}
	}

	public void SetSlidersToMatchSuspension(){
		height.value = carSpawner.suspensionHeight;
		frontCamber.value = carSpawner.frontCamber;
		rearCamber.value = carSpawner.rearCamber;
		offset.value = carSpawner.frontOffset;
	}

	public void SetSuspension(){
		carSpawner.SetSuspensionWithSlider(height.value);
		carSpawner.SetFrontCamber(frontCamber.value);
		carSpawner.SetRearCamber(rearCamber.value);
		carSpawner.SetOffset(offset.value);
		PlayerPrefs.SetFloat(carSpawner.carIndex + "_FRONTCAMBER", frontCamber.value);
		PlayerPrefs.SetFloat(carSpawner.carIndex + "_REARCAMBER", rearCamber.value);
		PlayerPrefs.SetFloat(carSpawner.carIndex + "_SUSPENSIONHEIGHT", height.value);
		// Offsets are stored scaled by each side's wheel-collider camber: 1 + camber/9. An offset
		// of 0.1 with camber 9 is saved as 0.2. The rear uses the rear-left wheel and the front
		// uses the front-left wheel.
		PlayerPrefs.SetFloat(carSpawner.carIndex + "_REAROFFSET", offset.value* (1 + carSpawner.RL_Wheel.GetComponent<RCC_WheelCollider>().camber/9));
		PlayerPrefs.SetFloat(carSpawner.carIndex + "_FRONTOFFSET", offset.value* (1 + carSpawner.FL_Wheel.GetComponent<RCC_WheelCollider>().camber/9));
		PlayerPrefs.Save();
		// Moves the spawned car up by a small frame-time-based step after the new settings are
		// applied.
		carSpawner.spawnedCar.transform.Translate(Vector3.up*Time.deltaTime/10);
	}

	public void SetTmpCar(){
		// Starts from the spawner's color so that alpha is kept, then overwrites r, g and b from
		// the sliders. The preview is painted live and the buy button appears.
		tmpColor = carSpawner.spawnedCarColor;
		tmpColor.r = r.value;
		tmpColor.g = g.value;
		tmpColor.b = b.value;
		tmpPearl = pearlSlider.value;
		tmpSmoothness = smootnessSlider.value;
		tmpMetalic = metalicSlider.value;
		PaintPrimaryColor(tmpColor, tmpMetalic, tmpSmoothness, tmpPearl);
		colorSample.color = new Color(tmpColor.r,tmpColor.g,tmpColor.b,100f);
		purchasePaintButton.SetActive(true);
	}

	public void SetTmpRim(){
		tmpColor = carSpawner.spawnedRimColor;
		tmpColor.r = r.value;
		tmpColor.g = g.value;
		tmpColor.b = b.value;
		tmpPearl = pearlSlider.value;
		tmpSmoothness = smootnessSlider.value;
		tmpMetalic = metalicSlider.value;
		PaintRimColor(tmpColor, tmpMetalic, tmpSmoothness, tmpPearl);
		colorSample.color = new Color(tmpColor.r,tmpColor.g,tmpColor.b,100f);
		purchasePaintButton.SetActive(true);
	}

	public void SetTmpColor(){
		if (paintTarget == PaintTarget.Car){
			SetTmpCar();
		}
		else {
			SetTmpRim();
		}
	}

	public void SetSpawnedColorValues(){
	}

	public void PaintPrimaryColor(Color color, float metalic, float smoothness, float pearl){
		carSpawner.cars[carSpawner.carIndex].carColor.SetColor("_BaseColorInside", color);
		// The pearl slider becomes a grey tint, with r = g = b = pearl, on the material's outside
		// color. The base color goes to the inside color.
		secondaryColor.r = pearl;
		secondaryColor.g = pearl;
		secondaryColor.b = pearl;
		carSpawner.cars[carSpawner.carIndex].carColor.SetColor("_BaseColorOutside", secondaryColor);
		carSpawner.cars[carSpawner.carIndex].carColor.SetFloat("_BaseMetallness", metalic);
		carSpawner.cars[carSpawner.carIndex].carColor.SetFloat("_SmoothnessMultiplier", smoothness);
	}

	public void PaintRimColor(Color color, float metalic, float smoothness, float pearl){
		carSpawner.cars[carSpawner.carIndex].rimColor.SetColor("_BaseColorInside", color);
		secondaryColor.r = pearl;
		secondaryColor.g = pearl;
		secondaryColor.b = pearl;
		carSpawner.cars[carSpawner.carIndex].rimColor.SetColor("_BaseColorOutside", secondaryColor);
		carSpawner.cars[carSpawner.carIndex].rimColor.SetFloat("_BaseMetallness", metalic);
		carSpawner.cars[carSpawner.carIndex].rimColor.SetFloat("_SmoothnessMultiplier", smoothness);
	}

	public void BackFromCars(){
		
		// Leaving cars with an unowned car (car 0 is free) spawns the saved "CARINDEX" car again.
		// Otherwise the shown car is saved as the current one.
		if (!PlayerPrefs.HasKey(carSpawner.carIndex + "_CARPURCHASED") && carSpawner.carIndex != 0){
			carSpawner.SpawnCar(PlayerPrefs.GetInt("CARINDEX"));
			carSpawner.carIndex = PlayerPrefs.GetInt("CARINDEX");
		}
		else {
			PlayerPrefs.SetInt("CARINDEX", carSpawner.carIndex);
			PlayerPrefs.Save();
		}
	}

	public void CheckGarageSelectArrows(){
		// Index 0 hides "previous" and the last index hides "next", so NextGarage and
		// PreviousGarage can only be pressed with an index in range.
		if (garageIndex == 0){
			previousGarage.SetActive(false);
			nextGarage.SetActive(true);
		}
		else if (garageIndex == garageTextures.Length-1){
			nextGarage.SetActive(false);
			previousGarage.SetActive(true);
		}
		else if (garageIndex > 0 && garageIndex < garageTextures.Length){
			nextGarage.SetActive(true);
			previousGarage.SetActive(true);
		}
		RefreshGaragePrice();
	}

	public void RefreshGaragePrice(){

	}

	public void BuyGarage(){
		// Every garage costs 100000. A successful purchase both unlocks the garage and makes it
		// current.
		if (PlayerPrefs.GetInt("MONEY")-100000 >= 0){
			PlayerPrefs.SetInt("GARAGEINDEX", garageIndex);
			PlayerPrefs.SetInt("GARAGE_" + garageIndex + "_PURCHASED", 1);
			PlayerPrefs.SetInt("MONEY", PlayerPrefs.GetInt("MONEY")-100000);
			PlayerPrefs.Save();
			CheckGaragePurchaseButton();
			RefreshMoney();
		}
		else {
			MoreMoney();
		}
	}

	public void CheckGaragePurchaseButton(){
		// Garage 0 is free, so it never shows a price or buy button.
		if (PlayerPrefs.HasKey("GARAGE_" + garageIndex + "_PURCHASED") || garageIndex == 0){
			purchaseGarageButton.SetActive(false);
			garagePrice.SetActive(false);
		}
		else {
			purchaseGarageButton.SetActive(true);
			garagePrice.SetActive(true);
		}
	}

	public void CheckCarSelectArrows(){
		if (carSpawner.carIndex == 0){
			previousCar.SetActive(false);
			nextCar.SetActive(true);
		}
		else if (carSpawner.carIndex == carSpawner.cars.Length-1){
			nextCar.SetActive(false);
			previousCar.SetActive(true);
		}
		else if (carSpawner.carIndex > 0 && carSpawner.carIndex < carSpawner.cars.Length){
			nextCar.SetActive(true);
			previousCar.SetActive(true);
		}
		RefreshCarPrice();
	}

	public void CheckRimSelectArrows(){
		// Rim indices run from -1 (stock) to wheels.Length-1 of the RCC_ChangableWheels instance.
		if (carSpawner.wheelIndex == -1){
			previousRim.SetActive(false);
			nextRim.SetActive(true);
		}
		else if (carSpawner.wheelIndex == RCC_ChangableWheels.Instance.wheels.Length-1){
			nextRim.SetActive(false);
			previousRim.SetActive(true);
		}
		else if (carSpawner.wheelIndex > -1 && carSpawner.wheelIndex < RCC_ChangableWheels.Instance.wheels.Length){
			nextRim.SetActive(true);
			previousRim.SetActive(true);
		}
	}

	public void BuyCar(){
		// The purchase marks the car owned, makes it current and subtracts its price. Unlike
		// BuyEngineStage, this check uses a strict greater-than.
		if (PlayerPrefs.GetInt("MONEY")-carSpawner.cars[carSpawner.carIndex].price > 0){
			PlayerPrefs.SetInt(carSpawner.carIndex + "_CARPURCHASED", 1);
			PlayerPrefs.SetInt("CARINDEX", carSpawner.carIndex);
			PlayerPrefs.SetInt("MONEY", PlayerPrefs.GetInt("MONEY")-carSpawner.cars[carSpawner.carIndex].price);
			RefreshMoney();
			purchaseCarButton.SetActive(false);
			PlayerPrefs.Save();
		}
		else {
			MoreMoney();
		}
	}

	public void NextCar(){
		carSpawner.carIndex ++;
		// The car is spawned before the stage, weight and colors are read, since those steps read
		// per-car values on carSpawner for the new index.
		carSpawner.SpawnCar(carSpawner.carIndex);
		CheckCarSelectArrows();
		stageIndex = PlayerPrefs.GetInt(carSpawner.carIndex + "_STAGEINDEX");
		weightIndex = PlayerPrefs.GetInt(carSpawner.carIndex + "_WEIGHTINDEX");
		RefreshCarPower();
		RefreshWeight();
		BackFromPaint();
		PaintPrimaryColor(carSpawner.spawnedCarColor, carSpawner.metalic, carSpawner.smoothness, carSpawner.pearl);
		PaintRimColor(carSpawner.spawnedRimColor, carSpawner.rimMetalic, carSpawner.rimSmootness, carSpawner.rimPearl);
		if (PlayerPrefs.GetInt(carSpawner.carIndex +"_CARPURCHASED") == 1){
			PlayerPrefs.SetInt("CARINDEX", carSpawner.carIndex);
			PlayerPrefs.Save();
		}
		weightIndex = PlayerPrefs.GetInt(carSpawner.carIndex + "_WEIGHTINDEX");
		// Calls RefreshWeight again 0.01 s later. Invoke finds the method by its string name, so
		// renaming RefreshWeight would quietly stop this call.
		Invoke("RefreshWeight", 0.01f);
	}

	public void PreviousCar(){
		carSpawner.carIndex --;
		carSpawner.SpawnCar(carSpawner.carIndex);
		CheckCarSelectArrows();
		stageIndex = PlayerPrefs.GetInt(carSpawner.carIndex + "_STAGEINDEX");
		weightIndex = PlayerPrefs.GetInt(carSpawner.carIndex + "_WEIGHTINDEX");
		RefreshCarPower();
		RefreshWeight();
		BackFromPaint();
		PaintPrimaryColor(carSpawner.spawnedCarColor, carSpawner.metalic, carSpawner.smoothness, carSpawner.pearl);
		PaintRimColor(carSpawner.spawnedRimColor, carSpawner.rimMetalic, carSpawner.rimSmootness, carSpawner.rimPearl);
		if (PlayerPrefs.GetInt(carSpawner.carIndex +"_CARPURCHASED") == 1){
			PlayerPrefs.SetInt("CARINDEX", carSpawner.carIndex);
			PlayerPrefs.Save();
		}
		weightIndex = PlayerPrefs.GetInt(carSpawner.carIndex + "_WEIGHTINDEX");
		Invoke("RefreshWeight", 0.01f);
	}

	public void NextRim(){
		carSpawner.wheelIndex ++;
		carSpawner.SetWheels();
		CheckRimSelectArrows();
		CheckRimPurchasedOrOwned();
		// Only an owned rim or the stock -1 entry is saved as current. An unowned one stays a
		// preview until BuyRim or BackFromRims.
		if (PlayerPrefs.HasKey(carSpawner.carIndex + "_" + carSpawner.wheelIndex + "_RIMPURCHASED") || carSpawner.wheelIndex == -1){
			PlayerPrefs.SetInt(carSpawner.carIndex + "_RIMINDEX", carSpawner.wheelIndex);
			PlayerPrefs.Save();
		}
		carSpawner.PaintRimsWhenChange();
	}

	public void PreviousRim(){
		carSpawner.wheelIndex --;
		carSpawner.SetWheels();
		CheckRimSelectArrows();
		CheckRimPurchasedOrOwned();
		if (PlayerPrefs.HasKey(carSpawner.carIndex + "_" + carSpawner.wheelIndex + "_RIMPURCHASED") || carSpawner.wheelIndex == -1){
			PlayerPrefs.SetInt(carSpawner.carIndex + "_RIMINDEX", carSpawner.wheelIndex);
			PlayerPrefs.Save();
		}
		carSpawner.PaintRimsWhenChange();
	}

	public void NextGarage(){
		garageIndex ++;
		CheckGarageSelectArrows();
		// The texture is swapped at once as a preview, and only owned garages are saved to
		// "GARAGEINDEX".
		garageMaterial.SetTexture("_MainTex", garageTextures[garageIndex]);
		if (PlayerPrefs.HasKey("GARAGE_" + garageIndex + "_PURCHASED") || garageIndex == 0){
			PlayerPrefs.SetInt("GARAGEINDEX", garageIndex);
			PlayerPrefs.Save();
		}
		CheckGaragePurchaseButton();
	}

	public void PreviousGarage(){
		garageIndex --;
		CheckGarageSelectArrows();
		garageMaterial.SetTexture("_MainTex", garageTextures[garageIndex]);
		if (PlayerPrefs.HasKey("GARAGE_" + garageIndex + "_PURCHASED") || garageIndex == 0){
			PlayerPrefs.SetInt("GARAGEINDEX", garageIndex);
			PlayerPrefs.Save();
		}
		CheckGaragePurchaseButton();
	}

	public void StartGame(){

		// A scene index of 0 becomes 3, the first level. The load screen then reads
		// "SELECTEDSCENE" and "ISNIGHT" from PlayerPrefs.
		if (sceneIndex == 0){
			sceneIndex = 3;
		}
		PlayerPrefs.SetInt("SELECTEDSCENE", sceneIndex);
		if (isNight){
			PlayerPrefs.SetInt("ISNIGHT", 1);
		}
		else {
			PlayerPrefs.SetInt("ISNIGHT", 0);
		}
		PlayerPrefs.Save();
		Application.LoadLevel("LoadScreen");
	}
}
