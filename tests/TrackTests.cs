/*
 * Starts races through StartRace and checks what happens on the track as time is advanced with
 * wait and car values are set directly: the opening overlay, the countdown and camera switch,
 * drift scoring, the timer and game over, pause, checkpoint mode and the effects on the car.
 * Values written to RCC_CarControllerV3 stand in for driving, so each test can choose exact
 * speeds, angles, gears and inputs and check the score or effect that results. Times are counted
 * from just before the track's first frame, where StartRace stops.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrackTests : GameTest
{
    /// <summary>
    /// Pausing sets timeScale and AudioListener.volume to 0, so going to the main menu from pause
    /// must put both back to 1 before leaving. The way back passes through LoadScreenToMenu, which
    /// shows one of its toMenuBackgrounds.
    /// </summary>
    [Fact]
    public void MainMenuRestoresTimeAndVolumeAndTheLoadScreenLoadsTheMenu()
    {
        StartRace();
        Run("wait 0.1", "call ScoreListener.PauseGame", "call ScoreListener.MainMenu");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("LoadScreenToMenu", Scene);
        Run("wait 0.02");
        LoadScreen screen = Find<LoadScreen>();
        Assert.Contains(screen.background.GetComponent<Image>().sprite, screen.toMenuBackgrounds);
        Run("wait 0.1");
        Assert.Equal("Menu", Scene);
    }

    /// <summary>
    /// The overlay is fully black 0.1 s in, about half faded at 0.7 s, and its whole FadeCanvas is
    /// removed by 1.3 s.
    /// </summary>
    [Fact]
    public void TheBlackOverlayFadesAndRemovesItself()
    {
        StartRace();
        Run("wait 0.1");
        Image black = GameObject.Find("FadeCanvas/Black").GetComponent<Image>();
        Assert.Equal(1f, black.color.a);
        Run("wait 0.6");
        Assert.InRange(black.color.a, 0.4f, 0.6f);
        Run("wait 0.6");
        Assert.Null(GameObject.Find("FadeCanvas"));
    }

    /// <summary>
    /// Engine stage 1 and weight stage 2 bought on car 0 are expected to give 3238 engine torque
    /// and a 1020 kg body in the race.
    /// </summary>
    [Fact]
    public void RaceRunsFromTheStagedStartToGameOver()
    {
        Run("call Menu.ToGarage", "call Menu.ToEngine", "call Menu.SetStage 1", "call Menu.BuyEngineStage",
            "call Menu.ToWeight", "call Menu.SetWeightStage 2", "call Menu.BuyWeightStage", "call Menu.BackFromGarage");
        StartRace();
        Assert.Equal(3238f, Car.engineTorque);
        Assert.Equal(1020f, Car.GetComponent<Rigidbody>().mass);
        AudioSource music = Find<MusicPlayer>().GetComponent<AudioSource>();
        // The start is staged by time. At 0.25 s the camera is in FPS view, the HeadF child is off
        // and music plays at half volume. By 3.25 s the race has started, and by 4.25 s the camera
        // is TPS, HeadF is on, music is back to full and the timer reads 2:58.
        Run("wait 0.25");
        Assert.Equal("FPS", Find<RCC_Camera>().GetCameraView());
        Assert.False(Car.transform.Find("HeadF").gameObject.activeSelf);
        Assert.Equal(0.5f, music.volume);
        Run("wait 3");
        Assert.True(Score.gameStarted);
        Run("wait 1");
        Assert.Equal("TPS", Find<RCC_Camera>().GetCameraView());
        Assert.True(Car.transform.Find("HeadF").gameObject.activeSelf);
        Assert.Equal(1f, music.volume);
        Assert.Equal("2:58", Score.timer.text);

        // A two-second drift at speed 100 and drift angle 0.5 scores between 2100 and 2150 once
        // banked; the extra 1.1 s covers the one second a chain waits before it is banked. Gear
        // index 2 is shown as 3, and direction -1 as R.
        Run("set RCC_CarControllerV3.speed 100", "set RCC_CarControllerV3.driftAngle 0.5", "set RCC_CarControllerV3.currentGear 2",
            "set RCC_CarControllerV3.driftingNow true", "wait 2", "set RCC_CarControllerV3.driftingNow false", "wait 1.1");
        Assert.Equal("3", Score.currentGearText.text);
        float score = Score.score;
        Assert.InRange(score, 2100f, 2150f);
        Run("set RCC_CarControllerV3.direction -1");
        Assert.Equal("R", Score.currentGearText.text);

        // Waiting out 180 s ends the game: the rounded score becomes MONEY and the first high
        // score on track 0. The best drift is recorded as 100 km/h and, for angle 0.5, 45°, and
        // the car is left with full brake and no control.
        Run("wait 180");
        Assert.True(Score.gameOverCanvas.activeSelf);
        Assert.Equal(Mathf.RoundToInt(score), PlayerPrefs.GetInt("MONEY"));
        Assert.Equal(Mathf.RoundToInt(score), PlayerPrefs.GetInt("0_HIGHSCORE"));
        Assert.Equal(Mathf.RoundToInt(score).ToString(), Score.finalScore.text);
        Assert.Equal("100 km/h", Score.highestDriftSpeed_.text);
        Assert.Equal("45°", Score.biggestAngle_.text);
        Assert.False(Car.canControl);
        Assert.Equal(1f, Car.brakeInput);
    }

    /// <summary>
    /// At speed 59 one drift start and stop adds about 6 to tmpScore. A second drift 0.5 s later
    /// restarts the one-second wait, so nothing is banked at 0.9 s, and by 1.1 s the chain of about
    /// 12 has moved into score. At speed 60 the same step gives about 66, about 60 more, which is
    /// the entry bonus.
    /// </summary>
    [Fact]
    public void DriftChainIsBankedOneSecondAfterItEndsAndTheEntryBonusStartsAtSixty()
    {
        StartRace();
        Run("wait 3.5", "set RCC_CarControllerV3.speed 59", "set RCC_CarControllerV3.driftAngle 0.5",
            "set RCC_CarControllerV3.driftingNow true", "set RCC_CarControllerV3.driftingNow false");
        Assert.InRange(Score.tmpScore, 5f, 7f);
        Run("wait 0.5", "set RCC_CarControllerV3.driftingNow true", "set RCC_CarControllerV3.driftingNow false", "wait 0.9");
        Assert.Equal(0f, Score.score);
        Run("wait 0.2");
        Assert.InRange(Score.score, 11f, 13f);
        Assert.Equal(0f, Score.tmpScore);
        Run("set RCC_CarControllerV3.speed 60", "set RCC_CarControllerV3.driftingNow true", "set RCC_CarControllerV3.driftingNow false");
        Assert.InRange(Score.tmpScore, 66f, 67f);
    }

    /// <summary>
    /// Seconds are zero-padded to two digits and minutes are not padded; 0 gives 0:00.
    /// </summary>
    [Fact]
    public void TimerTextShowsMinutesAndTwoDigitSeconds()
    {
        StartRace();
        foreach ((int time, string text) in new[] { (125, "2:05"), (120, "2:00"), (70, "1:10"), (0, "0:00") })
        {
            Run("set ScoreListener.time " + time, "call ScoreListener.UpdateTimer");
            Assert.Equal(text, Score.timer.text);
        }
    }

    /// <summary>
    /// With time at 1, the next tick takes it to 0 without ending the game, and game over comes on
    /// the tick after. A score of 1234, below the saved 50000, is paid as money but leaves
    /// 0_HIGHSCORE at 50000, and specialEventBonus_ shows 50000.
    /// </summary>
    [Fact]
    public void GameEndsTheTickAfterZeroAndKeepsAHigherHighScore()
    {
        Restart(("0_HIGHSCORE", 50000));
        StartRace();
        Run("wait 3.5", "set ScoreListener.score 1234", "set ScoreListener.time 1", "wait 1");
        Assert.Equal(0, Score.time);
        Assert.False(Score.gameOverCanvas.activeSelf);
        Run("wait 1");
        Assert.True(Score.gameOverCanvas.activeSelf);
        Assert.Equal(1234, PlayerPrefs.GetInt("MONEY"));
        Assert.Equal(50000, PlayerPrefs.GetInt("0_HIGHSCORE"));
        Assert.Equal("50000", Score.specialEventBonus_.text);
    }

    /// <summary>
    /// The prefs file is written in the stub's own line format, with key, type and value split by
    /// tabs, to select checkpoint mode before the rebuild. That mode starts the timer at 60 s.
    /// Moving the car to z 150 reaches checkpoint 0, which adds 20 s (80, shown as 1:20), hides
    /// itself and shows checkpoint 1.
    /// </summary>
    [Fact]
    public void CheckpointModeAddsTimeAtEachCheckpoint()
    {
        File.WriteAllText(System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"), "GAMEMODE\tstring\tCheckpoint\n");
        Program.Build();
        StartRace();
        Run("wait 0.1");
        CheckPoints checkPoints = Find<CheckPoints>();
        Assert.Equal(60, Score.time);
        Assert.True(checkPoints.checkpoints[0].activeSelf);
        Assert.False(checkPoints.checkpoints[1].activeSelf);
        Run("set RCC_CarControllerV3.transform.position 0,0,150", "wait 0.02");
        Assert.Equal(80, Score.time);
        Assert.Equal("1:20", Score.timer.text);
        Assert.False(checkPoints.checkpoints[0].activeSelf);
        Assert.True(checkPoints.checkpoints[1].activeSelf);
    }

    /// <summary>
    /// While paused the timer does not move over a 3 s wait. After resuming, one second comes off
    /// within 0.9 s and the listener volume is back to 1. The pause menu's music slider shows the
    /// saved volume, 1 by default.
    /// </summary>
    [Fact]
    public void PauseStopsTimeAndSoundAndResumeRestoresThem()
    {
        StartRace();
        Run("wait 4", "call ScoreListener.PauseGame");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Score.pauseCanvas.activeSelf);
        Assert.False(Score.gameCanvas.activeSelf);
        Assert.Equal(1f, Score.musicVolumeSlider.value);
        int time = Score.time;
        Run("wait 3");
        Assert.Equal(time, Score.time);
        Run("call ScoreListener.ResumeGame", "wait 0.9");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(time - 1, Score.time);
    }

    /// <summary>
    /// With no rewarded video ready, the game-over screen opens without the double-money button.
    /// </summary>
    [Fact]
    public void NoRewardedVideoIsReadySoTheDoubleMoneyButtonStaysHidden()
    {
        StartRace();
        Run("wait 3.5", "call ScoreListener.GameOver", "wait 0.6");
        Assert.True(Score.gameOverCanvas.activeSelf);
        Assert.False(Score.doubleMoneyButton.activeSelf);
    }

    /// <summary>
    /// Read after 1.6 s, speed 100 turns the speed needle to 100° and 3500 rpm turns the rpm needle
    /// to 120°. By day the cluster emission stays black. At night it is still black at 1.4 s and
    /// white by 1.6 s, and the needle material glows in its own colour.
    /// </summary>
    [Fact]
    public void DashboardNeedlesFollowTheCarAndTheClusterLightsOnlyAtNight()
    {
        StartRace();
        Run("set RCC_CarControllerV3.speed 100", "set RCC_CarControllerV3.engineRPM 3500", "wait 1.6");
        Cluster cluster = Find<Cluster>();
        Assert.Equal(100f, cluster.speedNeedle.transform.localEulerAngles.z, 1);
        Assert.Equal(120f, cluster.rpmNeedle.transform.localEulerAngles.z, 1);
        Assert.Equal(Color.black, cluster.clusterMaterial.GetColor("_EmissionColor"));

        Program.Build();
        Run("call Menu.ToggleNight");
        StartRace();
        Run("wait 1.4");
        cluster = Find<Cluster>();
        Assert.Equal(Color.black, cluster.clusterMaterial.GetColor("_EmissionColor"));
        Run("wait 0.2");
        Assert.Equal(Color.white, cluster.clusterMaterial.GetColor("_EmissionColor"));
        Assert.Equal(cluster.needleMaterial.color, cluster.needleMaterial.GetColor("_EmissionColor"));
    }

    /// <summary>
    /// Front smoke and sand start off. Rear smoke alpha follows drift angle and gas: angle 0.6
    /// gives 0.3 with no gas and 0.6 with full gas. Brake discs glow only from brakeInput 0.5 at
    /// speed in gear, reaching 0.5 to 0.55 after 0.5 s. The front disc emits the full glow in red
    /// and the rear half of it, and with the brake off the glow falls by about 0.18 to 0.2 in a
    /// second.
    /// </summary>
    [Fact]
    public void TyreSmokeFollowsDriftAndGasAndBrakeDiscsGlowUnderHalfBrakeInGear()
    {
        StartRace();
        Run("wait 0.1");
        DynamicTyreSmoke smoke = Find<DynamicTyreSmoke>();
        Assert.False(smoke.frontLeftWheel.activeSelf || smoke.frontRightSand.activeSelf);
        Run("set RCC_CarControllerV3.driftAngle 0.6", "set RCC_CarControllerV3.gasInput 0");
        Assert.Equal(0.3f, smoke.rearLeftWheel.startColor.a, 3);
        Run("set RCC_CarControllerV3.gasInput 1");
        Assert.Equal(0.6f, smoke.rearRightWheel.startColor.a, 3);

        Run("set RCC_CarControllerV3.speed 100", "set RCC_CarControllerV3.currentGear 1", "set RCC_CarControllerV3.brakeInput 0.49", "wait 0.5");
        Assert.Equal(0f, smoke.brakeDiscGlow);
        Run("set RCC_CarControllerV3.brakeInput 0.5", "wait 0.5");
        Assert.InRange(smoke.brakeDiscGlow, 0.5f, 0.55f);
        Assert.Equal(smoke.brakeDiscGlow, smoke.frontBrakeDisc.GetColor("_EmissionColor").r);
        Assert.Equal(smoke.brakeDiscGlow / 2f, smoke.rearBrakeDisc.GetColor("_EmissionColor").r, 4);
        float glow = smoke.brakeDiscGlow;
        Run("set RCC_CarControllerV3.brakeInput 0", "wait 1");
        Assert.InRange(glow - smoke.brakeDiscGlow, 0.18f, 0.2f);
    }

    /// <summary>
    /// The countdown object is still present at 2.9 s and gone by 3.1 s.
    /// </summary>
    [Fact]
    public void CountdownRemovesItselfAfterItsTime()
    {
        StartRace();
        Run("wait 2.9");
        Assert.NotNull(GameObject.Find("Countdown"));
        Run("wait 0.2");
        Assert.Null(GameObject.Find("Countdown"));
    }

    /// <summary>
    /// Without a config the effect builds 11 spoke and 11 tyre textures and none for rims. Speed
    /// 36, that is 10 m/s, gives a wheel speed of 10/0.35. That picks tyre texture 4, fades the
    /// spokes to minOpacity in render queue 3000 and shows the rim centre. At speed 0 the first
    /// tyre texture, opaque spokes and a hidden rim centre return.
    /// </summary>
    [Fact]
    public void SpinEffectMakesASampleATextureAndEachWheelTakesTheOneForItsSpeed()
    {
        StartRace();
        Run("wait 0.1");
        SpinEffect spin = Find<SpinEffect>();
        Assert.Equal(11, spin.textures_SpokesSpin.Length);
        Assert.Equal(11, spin.textures_Tyre_Diffuse.Length);
        Assert.Null(spin.textures_Rim);
        Run("set RCC_CarControllerV3.speed 36", "wait 0.1");
        SpinWheel wheel = spin.wheels[0];
        Assert.Equal(10f / 0.35f, wheel.speed, 1);
        Assert.Same(spin.textures_Tyre_Diffuse[4], spin.matTyre.GetTexture("_MainTex"));
        Assert.Equal(spin.minOpacity, wheel.spokes.material.color.a, 2);
        Assert.Equal(3000, wheel.spokes.material.renderQueue);
        Assert.True(wheel.rimCenter.gameObject.activeSelf);
        Run("set RCC_CarControllerV3.speed 0", "wait 0.1");
        Assert.Same(spin.textures_Tyre_Diffuse[0], spin.matTyre.GetTexture("_MainTex"));
        Assert.Equal(1f, wheel.spokes.material.color.a);
        Assert.False(wheel.rimCenter.gameObject.activeSelf);
    }

    /// <summary>
    /// LoadCofig writes nothing to standard output when no config asset is set. A config is one
    /// line of eighteen comma-separated fields in a fixed order, with booleans written as False and
    /// the distribution by its enum name. With 20 samples, Start builds 21 spoke textures, one more
    /// than the sample count.
    /// </summary>
    [Fact]
    public void LoadCofigReadsTheEighteenFieldsAndStartUsesThem()
    {
        SpinEffect spin = Find<SpinEffect>();
        Assert.Equal("", Output("call SpinEffect.LoadCofig"));
        spin.loadConfig = new TextAsset("7,False,False,False,64,1,2,3,4,180,2.5,20,Logarithm,0.2,5,80,False,0.3");
        spin.LoadCofig();
        Assert.Equal((7, false, false, false, 64), (spin.spokesNo, spin.standardShader, spin.compressTextures, spin.autoGrabTextures, spin.resolution_SpokesRim));
        Assert.Equal((1, 2, 3, 4, 180, 2.5f, 20), (spin.downSample_Rim, spin.downSample_Tyre, spin.downSample_Tread, spin.downSample_BrakeDisk, spin.maxBlur, spin.alphaMultiplier, spin.samples));
        Assert.Equal((SpinEffect.SamplesDistribution.Logarithm, 0.2f, 5f, 80f, false, 0.3f), (spin.samplesDistribution, spin.minOpacity, spin.minSpeed, spin.maxSpeed, spin.adaptiveOcclusion, spin.maxAdaptiveOcclusion));
        spin.Start();
        Assert.Equal(21, spin.textures_SpokesSpin.Length);
    }
}
