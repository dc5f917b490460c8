/*
 * Drives the main menu through typed commands and checks what each screen leaves behind: which
 * canvases are active, which animations were started, what PlayerPrefs holds and what the spawned
 * car shows. Tests that need money or unlocked items first call Restart to seed saved values. They
 * then browse, preview and buy, checking that a purchase lowers MONEY by the price and that
 * leaving the garage drops any preview that was not bought. Some tests rebuild the program with
 * Program.Build to show that saved choices are applied again at start.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Each To method pairs with a Back method, and opening the Facebook screen from settings is
    /// expected to close the settings canvas.
    /// </summary>
    [Fact]
    public void ScreensOpenAndClose()
    {
        Run("call Menu.ToGarage");
        Assert.True(Menu.garageCanvas.activeSelf);
        // With the stub Animation, IsPlaying only reports the last clip name passed to Play, so
        // these checks see which clip each panel started last: MainOut, GarageIn and BackIn on
        // entry, then the reverse on BackFromGarage.
        Assert.True(Menu.main.IsPlaying("MainOut") && Menu.garage.IsPlaying("GarageIn") && Menu.back.IsPlaying("BackIn"));
        Run("call Menu.BackFromGarage");
        Assert.True(Menu.main.IsPlaying("MainIn") && Menu.garage.IsPlaying("GarageOut") && Menu.back.IsPlaying("BackOut"));
        Run("call Menu.ToSettings", "call Menu.ToFacebook");
        Assert.False(Menu.settingsCanvas.activeSelf);
        Assert.True(Menu.facebookCanvas.activeSelf);
        Run("call Menu.BackFromFacebook", "call Menu.ToSceneSelect");
        Assert.False(Menu.facebookCanvas.activeSelf);
        Assert.True(Menu.playCanvas.activeSelf);
        Run("call Menu.BackFromSceneSelect", "call Menu.MoreMoney");
        Assert.False(Menu.playCanvas.activeSelf);
        Assert.True(Menu.moreMoneyCanvas.activeSelf);
        Run("call Menu.BackFromMoreMoney");
        Assert.False(Menu.moreMoneyCanvas.activeSelf);
    }

    /// <summary>
    /// The music player must outlive the trip from Menu to a track and back: afterwards exactly one
    /// MusicPlayer exists, and it is the same object. A fresh Program.Build reads the 0.4 volume
    /// back from PlayerPrefs.
    /// </summary>
    [Fact]
    public void MusicPlaysAtTheSavedVolumeWithOnePlayerAcrossScenes()
    {
        MusicPlayer player = Find<MusicPlayer>();
        AudioSource source = player.GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        Assert.Equal(1f, source.volume);
        Run("call Menu.ToSettings", "set Menu.musicVolumeSlider.value 0.4", "call Menu.SetMusicVolume");
        Assert.Equal(0.4f, source.volume);
        StartRace();
        // wait 1 lets the track run before MainMenu, and the 0.2 s wait covers the
        // LoadScreenToMenu scene, which TrackTests shows reaching Menu within about 0.12 s.
        Run("wait 1", "call ScoreListener.MainMenu", "wait 0.2");
        Assert.Equal("Menu", Scene);
        Assert.Single(Object.FindObjectsOfType(typeof(MusicPlayer)));
        Assert.Same(player, Find<MusicPlayer>());

        Program.Build();
        Assert.Equal(0.4f, Find<MusicPlayer>().GetComponent<AudioSource>().volume);
    }

    /// <summary>
    /// The mute threshold is inclusive: 0.05 is saved as 0, while 0.06 is saved unchanged. The
    /// pause-menu slider on the track follows the same rule and also sets the playing music source
    /// to 0.
    /// </summary>
    [Fact]
    public void MusicVolumeMutesAtOrBelowFiveHundredthsInMenuAndPauseMenu()
    {
        Run("set Menu.musicVolumeSlider.value 0.05", "call Menu.SetMusicVolume");
        Assert.Equal(0f, PlayerPrefs.GetFloat("MUSICVOLUME"));
        Run("set Menu.musicVolumeSlider.value 0.06", "call Menu.SetMusicVolume");
        Assert.Equal(0.06f, PlayerPrefs.GetFloat("MUSICVOLUME"));
        StartRace();
        Run("wait 0.1", "call ScoreListener.PauseGame", "set ScoreListener.musicVolumeSlider.value 0.05", "call ScoreListener.SetMusicVolume");
        Assert.Equal(0f, PlayerPrefs.GetFloat("MUSICVOLUME"));
        Assert.Equal(0f, Find<MusicPlayer>().GetComponent<AudioSource>().volume);
    }

    /// <summary>
    /// ChangeGraphics picks a level and SetGraphics applies and saves it. The chosen level's label
    /// turns white and the others grey, and level 4 is expected to light highButton.
    /// </summary>
    [Fact]
    public void GraphicsLevelIsSetSavedAndHighlighted()
    {
        Assert.Equal(Color.white, Menu.lowButton.GetComponent<Text>().color);
        Run("call Menu.ChangeGraphics 1", "call Menu.SetGraphics");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(1, PlayerPrefs.GetInt("GRAPHICS"));
        Assert.Equal(Color.white, Menu.mediumButton.GetComponent<Text>().color);
        Assert.Equal(Color.grey, Menu.lowButton.GetComponent<Text>().color);
        Run("call Menu.ChangeGraphics 4", "call Menu.SetGraphics");
        Assert.Equal(Color.white, Menu.highButton.GetComponent<Text>().color);
    }

    /// <summary>
    /// A track unlocks at a high score of 30000 or more on the track before it: exactly 30000 on
    /// track 0 makes track 1 playable, while 29999 on track 1 leaves track 2 locked.
    /// </summary>
    [Fact]
    public void TracksUnlockAtThirtyThousandAndLockedOnesCannotBeChosen()
    {
        Restart(("0_HIGHSCORE", 30000), ("1_HIGHSCORE", 29999));
        Assert.True(Menu.sceneButtons[1].isPlayable);
        Assert.False(Menu.sceneButtons[1].highScoreText.enabled);
        Assert.False(Menu.sceneButtons[2].isPlayable);
        // Index 5 is rejected, and sceneIndex keeps its starting 3, the same value StartGame saves
        // as SELECTEDSCENE when nothing is chosen; index 4 is accepted.
        Run("call Menu.SetSceneIndex 5");
        Assert.Equal(3, Menu.sceneIndex);
        Run("call Menu.SetSceneIndex 4", "call Menu.PaintLevelSelectButtons");
        Assert.Equal(4, Menu.sceneIndex);
        // After PaintLevelSelectButtons, button 0 is expected to carry selectedMenuOptionColor for
        // index 4, the playable button 1 white and the locked button 2 unavaliableSceneColor.
        Assert.Equal(Menu.selectedMenuOptionColor, Menu.sceneButtons[0].button.GetComponent<Image>().color);
        Assert.Equal(Color.white, Menu.sceneButtons[1].button.GetComponent<Image>().color);
        Assert.Equal(Menu.unavaliableSceneColor, Menu.sceneButtons[2].button.GetComponent<Image>().color);
        Run("call Menu.ToggleNight");
        Assert.True(Menu.isNight);
        Run("call Menu.ToggleNight");
        Assert.False(Menu.isNight);
    }

    /// <summary>
    /// Car 1 costs 50000, so 60000 leaves 10000. NextCar past car 1 hides the next arrow, so car 2
    /// is the last car. Car 2 is left unbought, and leaving the garage returns to car 1, the car
    /// bought and saved as CARINDEX.
    /// </summary>
    [Fact]
    public void CarsAreBrowsedBoughtAndAnUnboughtOneIsLeft()
    {
        Restart(("MONEY", 60000));
        Run("call Menu.ToGarage", "call Menu.ToCarSelect");
        Assert.False(Menu.previousCar.activeSelf);
        Run("call Menu.NextCar", "wait 0.1");
        Assert.Equal("Car1(Clone)", Spawner.spawnedCar.name);
        Assert.True(Menu.previousCar.activeSelf && Menu.nextCar.activeSelf);
        Assert.Equal("$50000", Menu.carPrice.text);
        Assert.Equal("300 HP", Menu.carPowerStore.text);
        Assert.Equal("388 NM", Menu.carTorqueStore.text);
        Assert.Equal("1100 KG", Menu.carWeightStore.text);
        // A browsed car is shown in its stock paint, read from the _BaseColorInside property of
        // its car material.
        Assert.Equal(Spawner.cars[1].stockCarColor, Spawner.cars[1].carColor.GetColor("_BaseColorInside"));
        Run("call Menu.BuyCar");
        Assert.Equal(10000, PlayerPrefs.GetInt("MONEY"));
        Assert.Equal(1, PlayerPrefs.GetInt("CARINDEX"));
        Run("call Menu.NextCar");
        Assert.False(Menu.nextCar.activeSelf);
        Run("call Menu.BackFromGarage");
        Assert.Equal(1, Spawner.carIndex);
        Assert.Equal("Car1(Clone)", Spawner.spawnedCar.name);
    }

    /// <summary>
    /// Rims cost 20000, so 30000 leaves 10000. The 2 s wait gives the garage camera time to reach
    /// the rim view, within 0.1 units of cameraPositions[1]. The unbought RimModel2 is dropped on
    /// leaving, and wheelIndex goes back to 0, the rim just bought; PurchasesAtTheExactBalance
    /// shows the stock rims are index -1.
    /// </summary>
    [Fact]
    public void RimsAreSwappedBoughtAndAnUnboughtOneReverts()
    {
        Restart(("MONEY", 30000));
        Run("call Menu.ToGarage", "call Menu.ToRimSelect", "wait 2");
        CarCameras cameras = Find<CarCameras>();
        Assert.InRange(Vector3.Distance(cameras.transform.position, cameras.cameraPositions[1].position), 0f, 0.1f);
        Run("call Menu.NextRim");
        Assert.Equal("RimModel1", Spawner.FL_Wheel.transform.Find("Rim").GetComponent<Renderer>().material.name);
        Assert.True(Menu.purchaseRimButton.activeSelf);
        Run("call Menu.BuyRim");
        Assert.Equal(10000, PlayerPrefs.GetInt("MONEY"));
        Assert.False(Menu.purchaseRimButton.activeSelf);
        Run("call Menu.NextRim");
        Assert.Equal("RimModel2", Spawner.RR_Wheel.transform.Find("Rim").GetComponent<Renderer>().material.name);
        Run("call Menu.BackFromGarage");
        Assert.Equal(0, Spawner.wheelIndex);
        Assert.Equal("RimModel1", Spawner.RR_Wheel.transform.Find("Rim").GetComponent<Renderer>().material.name);
    }

    /// <summary>
    /// The sliders start at the current colour, and SetTmpColor writes a preview straight into the
    /// car material. Leaving without buying restores the stock colour. A bought colour is saved per
    /// channel under the car index, as in 0_CARCOLOR_R.
    /// </summary>
    [Fact]
    public void PaintIsPreviewedBoughtPerCarAndRimAndAnUnboughtPreviewIsDropped()
    {
        Material paint = Spawner.cars[0].carColor, rimPaint = Spawner.cars[0].rimColor;
        Color stock = Spawner.cars[0].stockCarColor;
        Run("call Menu.ToGarage", "call Menu.ToPaint");
        Assert.Equal(stock.r, Menu.r.value);
        Run("set Menu.r.value 0.1", "set Menu.g.value 0.2", "set Menu.b.value 0.3", "call Menu.SetTmpColor");
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f), paint.GetColor("_BaseColorInside"));
        Assert.True(Menu.purchasePaintButton.activeSelf);
        Run("call Menu.BackFromPaint");
        Assert.Equal(stock, paint.GetColor("_BaseColorInside"));

        Run("call Menu.ToPaint", "set Menu.r.value 0.1", "call Menu.SetTmpColor", "call Menu.BuyPaint", "call Menu.BackFromPaint");
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("0_CARCOLOR_R"));
        Assert.Equal(0.1f, paint.GetColor("_BaseColorInside").r);

        // After SwitchPaintTarget the sliders edit the rims: the label reads Car, and r shows 0.7
        // from the rim material. Rim colours are keyed by car and rim index, so car 0 on stock
        // rims (-1) saves blue as 0_-1_RIMCOLOR_B.
        Run("call Menu.ToPaint", "call Menu.SwitchPaintTarget");
        Assert.Equal("Car", Menu.paintTargetText.text);
        Assert.Equal(0.7f, Menu.r.value);
        Run("set Menu.b.value 0.9", "call Menu.SetTmpColor", "call Menu.BuyPaint");
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("0_-1_RIMCOLOR_B"));
        Assert.Equal(0.9f, rimPaint.GetColor("_BaseColorInside").b);
    }

    /// <summary>
    /// Slider values map onto the car as follows. Height 0.5 puts the rear-left wheel at local y
    /// -0.5, and the camber values reach each wheel collider unchanged. Offset 0.1 moves the
    /// front-left wheel to x -0.85 but is saved halved, as 0.05 under 0_FRONTOFFSET.
    /// </summary>
    [Fact]
    public void SuspensionIsShownAppliedAndSaved()
    {
        Run("call Menu.ToGarage", "call Menu.ToSuspension");
        Assert.Equal(0.3f, Menu.height.value, 3);
        Run("set Menu.height.value 0.5", "set Menu.frontCamber.value -4.5", "set Menu.rearCamber.value 2", "set Menu.offset.value 0.1", "call Menu.SetSuspension");
        Assert.Equal(-0.5f, Spawner.RL_Wheel.transform.localPosition.y, 3);
        Assert.Equal(-4.5f, Spawner.FR_Wheel.GetComponent<RCC_WheelCollider>().camber);
        Assert.Equal(2f, Spawner.RR_Wheel.GetComponent<RCC_WheelCollider>().camber);
        Assert.Equal(-0.85f, Spawner.FL_Wheel.transform.localPosition.x, 3);
        Assert.Equal(0.05f, PlayerPrefs.GetFloat("0_FRONTOFFSET"), 3);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("0_SUSPENSIONHEIGHT"));
        // After a rebuild the saved values are applied again. The front wheel keeps x -0.85, and
        // the rear-left wheel sits at -0.922 because no rear offset was set. The offset slider
        // reads 0.1 again, twice the stored 0.05.
        Program.Build();
        Assert.Equal(-0.85f, Spawner.FL_Wheel.transform.localPosition.x, 3);
        Assert.Equal(-0.922f, Spawner.RL_Wheel.transform.localPosition.x, 3);
        Run("call Menu.ToGarage", "call Menu.ToSuspension");
        Assert.Equal(0.1f, Menu.offset.value, 3);
    }

    /// <summary>
    /// With car 1 owned and selected and 100000 in hand, stage 2 costs exactly 100000, so buying
    /// leaves 0 and saves power 5828 under 1_POWER. Choosing stage 3 without buying and then
    /// leaving the garage drops back to the bought stage 2, both in stageIndex and in 1_STAGEINDEX.
    /// </summary>
    [Fact]
    public void EngineStagesAreShownBoughtAndAnUnboughtOneReverts()
    {
        Restart(("1_CARPURCHASED", 1), ("CARINDEX", 1), ("MONEY", 100000));
        Run("call Menu.ToGarage", "call Menu.ToEngine");
        // Before buying, car 1 shows its stock figures, the same 300 HP the car shop lists for it.
        Assert.Equal("Stock", Menu.stage.text);
        Assert.Equal("300 HP", Menu.carPower.text);
        Run("call Menu.SetStage 2");
        Assert.Equal("$100000", Menu.stagePrice.text);
        Assert.Equal("688 HP", Menu.carPower.text);
        Assert.Equal("777 NM", Menu.carTorque.text);
        Run("call Menu.BuyEngineStage");
        Assert.Equal(0, PlayerPrefs.GetInt("MONEY"));
        Assert.Equal(5828, PlayerPrefs.GetInt("1_POWER"));
        Run("call Menu.SetStage 3", "call Menu.BackFromGarage");
        Assert.Equal(2, Menu.stageIndex);
        Assert.Equal(2, PlayerPrefs.GetInt("1_STAGEINDEX"));
    }

    /// <summary>
    /// Rebuilding reads the bought stage back from PlayerPrefs. Browsing to another car and opening
    /// the engine screen again must leave car 1's saved power untouched.
    /// </summary>
    [Fact]
    public void ABoughtEngineStageOutlivesARestart()
    {
        Restart(("1_CARPURCHASED", 1), ("CARINDEX", 1), ("MONEY", 100000));
        Run("call Menu.ToGarage", "call Menu.ToEngine", "call Menu.SetStage 2", "call Menu.BuyEngineStage");
        Program.Build();
        Run("call Menu.ToGarage", "call Menu.ToEngine");
        Assert.Equal("Stage 2", Menu.stage.text);
        Assert.Equal(5828, PlayerPrefs.GetInt("1_POWER"));
        Run("call Menu.ToCarSelect", "call Menu.NextCar", "call Menu.ToEngine");
        Assert.Equal("Stage 2", Menu.stage.text);
        Assert.Equal(5828, PlayerPrefs.GetInt("1_POWER"));
    }

    /// <summary>
    /// Stage 3 takes car 1 from 1100 to 880 KG for 7500, and the preview already shows the Rollcage
    /// child. After buying, the unbought stage 1 preview is dropped on leaving: weightIndex returns
    /// to 3, the rollcage stays and 1_WEIGHT stays 880.
    /// </summary>
    [Fact]
    public void WeightStagesAreShownBoughtAndAnUnboughtOneReverts()
    {
        Restart(("1_CARPURCHASED", 1), ("CARINDEX", 1), ("MONEY", 7500));
        Run("call Menu.ToGarage", "call Menu.ToWeight");
        Assert.Equal("1100 KG", Menu.weight.text);
        Run("call Menu.SetWeightStage 3");
        Assert.Equal("880 KG", Menu.weight.text);
        Assert.Equal("$7500", Menu.weightPrice.text);
        Assert.True(Spawner.spawnedCar.transform.Find("Rollcage").gameObject.activeSelf);
        Run("call Menu.BuyWeightStage");
        Assert.Equal(0, PlayerPrefs.GetInt("MONEY"));
        Assert.Equal(880, PlayerPrefs.GetInt("1_WEIGHT"));
        Run("call Menu.SetWeightStage 1", "call Menu.BackFromGarage");
        Assert.Equal(3, Menu.weightIndex);
        Assert.True(Spawner.spawnedCar.transform.Find("Rollcage").gameObject.activeSelf);
        Assert.Equal(880, PlayerPrefs.GetInt("1_WEIGHT"));
    }

    /// <summary>
    /// NextGarage previews by putting the garage texture into _MainTex of the garage material,
    /// while GARAGEINDEX stays 0 until BuyGarage spends the 100000. After a rebuild the bought
    /// garage's texture is already on the material.
    /// </summary>
    [Fact]
    public void GaragesArePreviewedBoughtAndTheSavedOneIsOnAtStart()
    {
        Restart(("MONEY", 100000));
        Run("call Menu.ToGarage", "call Menu.ToGaragePurchase");
        Assert.False(Menu.previousGarage.activeSelf);
        Run("call Menu.NextGarage");
        Assert.Same(Menu.garageTextures[1], Menu.garageMaterial.GetTexture("_MainTex"));
        Assert.True(Menu.purchaseGarageButton.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("GARAGEINDEX"));
        Run("call Menu.BuyGarage");
        Assert.Equal(0, PlayerPrefs.GetInt("MONEY"));
        Program.Build();
        Assert.Same(Menu.garageTextures[1], Menu.garageMaterial.GetTexture("_MainTex"));
    }

    /// <summary>
    /// Car and rim purchases are refused when the balance equals the price (50000 and 20000), while
    /// the garage case uses 99999, one below its 100000 price. Each refusal leaves MONEY unchanged,
    /// opens the more-money screen and keeps the previous choice: car 0 and stock rims -1. Restart
    /// between cases reseeds MONEY, because the same prefs file carries over.
    /// </summary>
    [Fact]
    public void PurchasesAtTheExactBalance()
    {
        Restart(("MONEY", 50000));
        Run("call Menu.ToGarage", "call Menu.ToCarSelect", "call Menu.NextCar", "call Menu.BuyCar");
        Assert.Equal(50000, PlayerPrefs.GetInt("MONEY"));
        Assert.True(Menu.moreMoneyCanvas.activeSelf);
        Assert.Equal(0, Spawner.carIndex);

        Restart(("MONEY", 20000));
        Run("call Menu.ToGarage", "call Menu.ToRimSelect", "call Menu.NextRim", "call Menu.BuyRim");
        Assert.Equal(20000, PlayerPrefs.GetInt("MONEY"));
        Assert.True(Menu.moreMoneyCanvas.activeSelf);
        Assert.Equal(-1, Spawner.wheelIndex);

        Restart(("MONEY", 99999));
        Run("call Menu.ToGarage", "call Menu.ToGaragePurchase", "call Menu.NextGarage", "call Menu.BuyGarage");
        Assert.Equal(99999, PlayerPrefs.GetInt("MONEY"));
        Assert.True(Menu.moreMoneyCanvas.activeSelf);
    }

    /// <summary>
    /// Output captures standard output, where the stub OpenURL prints each URL on its own line, so
    /// each page path followed by a newline shows that the URL ended with it. From empty prefs the
    /// five links together pay 10000, shown in moneyText with a dollar sign.
    /// </summary>
    [Fact]
    public void LinksPayTheRewardOnceAndOpenTheirPages()
    {
        string opened = Output("call Menu.ToObrezaRacing", "call Menu.ToAllaRoGames", "call Menu.ToMimeTra", "call Menu.ToSolsanoFacebook", "call Menu.ToPriveTia");
        Assert.Equal(10000, PlayerPrefs.GetInt("MONEY"));
        Assert.Equal("$10000", Menu.moneyText.text);
        foreach (string page in new[] { "ObrezaRacing/", "allarogames/", "MimeTra/", "solsano.example/", "PriveTiaUK/" })
            Assert.Contains(page + "\n", opened);
    }

    /// <summary>
    /// The stub AudioSource counts as playing for its clip length after Play, and the menu ignores
    /// sound calls while one is playing: denySound and the repair sound are dropped while click1
    /// plays. After 0.3 s click1 has ended, so a repair sound starts and blocks the paint sound
    /// until after the 1.1 s wait.
    /// </summary>
    [Fact]
    public void SoundsPlayOnlyWhenNoneIsPlaying()
    {
        AudioSource source = Menu.GetComponent<AudioSource>();
        Run("call Menu.PlayAudio click1", "call Menu.PlayAudio denySound");
        Assert.Same(Menu.click1, source.clip);
        Run("call Menu.PlayRandomRepair");
        Assert.Same(Menu.click1, source.clip);
        Run("wait 0.3", "call Menu.PlayRandomRepair", "call Menu.PlayRandomPaint");
        Assert.Contains(source.clip, Menu.repairSounds);
        Run("wait 1.1", "call Menu.PlayRandomPaint");
        Assert.Contains(source.clip, Menu.paintSounds);
    }

    /// <summary>
    /// A screenshot file is written beside the prefs file, in the folder the stub gives as
    /// persistentDataPath, and the load screen background is expected to come from it with width
    /// 1920. Night is saved as ISNIGHT 1 and the default track as SELECTEDSCENE 3. The bar stands
    /// at two thirds after the first 0.05 s, and the track loads by 0.1 s.
    /// </summary>
    [Fact]
    public void StartGameSavesTheChoiceAndTheLoadScreenShowsAndLoadsTheTrack()
    {
        File.WriteAllBytes(Path.Combine(folder, "screenshot.png"), new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 7, 128, 0, 0, 4, 56 });
        Run("call Menu.ToggleNight", "call Menu.StartGame");
        Assert.Equal(3, PlayerPrefs.GetInt("SELECTEDSCENE"));
        Assert.Equal(1, PlayerPrefs.GetInt("ISNIGHT"));
        Assert.Equal("LoadScreen", Scene);
        Run("wait 0.05");
        LoadScreen screen = Find<LoadScreen>();
        Assert.Equal("HarbourBackground", screen.backBackground.GetComponent<Image>().sprite.name);
        Assert.Equal(1920, screen.background.GetComponent<Image>().sprite.texture.width);
        Assert.Equal(2f / 3f, screen.levelProgressBar.fillAmount, 3);
        Run("wait 0.05");
        Assert.Equal("Harbour", Scene);
    }
}
