/*
 * xUnit tests that build a level through Level.Build and drive it frame by frame through Engine,
 * then check what the game's scripts have done to the scene, the clock, the audio sources and the
 * animations. Engine, Input, Time, RenderSettings and GameController are all static, which is why
 * parallel runs are turned off and each test starts with Start. Start resets GameController's
 * three flags before building, because those flags outlive any one level. Time-based expectations
 * rest on the fixed 1/60 s frame: Level.Wait(1) is 60 frames, and Start adds one more frame before
 * the test acts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using EVP;
using Xunit;
using static Controllers.CameraAngles;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// The single frame runs Start, then Update, on every enabled MonoBehaviour that is active in
    /// the hierarchy, so the tests act on a level that has already started.
    /// </summary>
    static Level Start(Controllers.leveltype type = Controllers.leveltype.Oilfilling)
    {
        GameController.IsGameOver = GameController.IsGamePaused = GameController.Isgamestarted = false;
        var level = Level.Build(type);
        Engine.Frame();
        return level;
    }

    /// <summary>
    /// Frame clears the click at the end, so the click counts for exactly this one frame.
    /// </summary>
    static void Click(float x, float y)
    {
        Engine.Click(x, y);
        Engine.Frame();
    }

    [Fact]
    public void OilLevelStartsAtTheFiller()
    {
        var l = Start();
        Assert.True(l.fillingScene.activeSelf && l.fillerPanel.activeSelf);
        Assert.False(l.truck.GetComponent<VehicleCameraController>().enabled);
        Assert.False(l.trainController.activeSelf);
    }

    [Fact]
    public void FillingRaisesTheSliderThenShowsDoneOnce()
    {
        var l = Start();
        l.controllers.FilltheTanker();
        Assert.All(l.effects, e => Assert.True(e.activeInHierarchy));
        Level.Wait(1);
        // After 60 frames, a range of 0.2 ± 0.005 means a fill rate of one fifth per second, so
        // the slider is full at about 5 s.
        Assert.InRange(l.slider.value, 0.195f, 0.205f);
        Assert.False(l.done.activeSelf);
        Level.Wait(4.5f);
        Assert.True(l.slider.value >= 0.99f && l.done.activeSelf);
        Assert.All(l.effects, e => Assert.False(e.activeSelf));
        // A second fill after the tank is full must not start the effects again.
        l.controllers.FilltheTanker();
        Assert.All(l.effects, e => Assert.False(e.activeSelf));
    }

    [Fact]
    public void ClickOnTheFullPanelStartsDriving()
    {
        var l = Start();
        l.controllers.FilltheTanker();
        Level.Wait(5.5f);
        // The centre of the 400 by 200 panel that Level.Build places at (960, 540).
        Click(960, 540);
        Assert.True(l.truck.GetComponent<VehicleCameraController>().enabled);
        Assert.False(l.fillerPanel.activeSelf || l.fillingScene.activeSelf);
        Assert.True(l.trainController.activeSelf && l.objective.activeSelf);
        // The objective must be hidden within 1.5 s (90 frames) of the start of driving.
        Level.Wait(1.5f);
        Assert.False(l.objective.activeSelf);
    }

    [Fact]
    public void ClickBeforeFullOrOutsideThePanelStartsNothing()
    {
        var l = Start();
        l.controllers.FilltheTanker();
        Click(960, 540);
        Assert.True(l.fillerPanel.activeSelf);
        Level.Wait(5.5f);
        // x 1200 is 240 from the panel's centre, beyond its half-width of 200, so this click
        // misses even though the tank is full.
        Click(1200, 540);
        Assert.True(l.fillerPanel.activeSelf);
        Assert.False(l.truck.GetComponent<VehicleCameraController>().enabled);
    }

    [Fact]
    public void DriveLevelShowsTheObjectiveFor1point5Seconds()
    {
        var l = Start(Controllers.leveltype.drive);
        // 1 + 84 frames is about 1.417 s, and 6 more frames reach about 1.517 s. The objective's
        // 1.5 s therefore ends between the two checks.
        Level.Wait(1.4f);
        Assert.True(l.objective.activeSelf);
        Level.Wait(0.1f);
        Assert.False(l.objective.activeSelf);
    }

    [Fact]
    public void CharactersRunTheirRouteOnceTheGameStarts()
    {
        var l = Start(Controllers.leveltype.drive);
        var first = l.characters.Select(c => c.transform.position).ToArray();
        Level.Wait(1.4f);
        // The characters must not move while the objective is still showing.
        Assert.Equal(first, l.characters.Select(c => c.transform.position));
        var visits = l.characters.Select(_ => new List<int>()).ToArray();
        // Over 15 s, each arrival within 0.5 of a waypoint is recorded, and repeats of the same
        // waypoint are skipped. Both characters must visit 0, 1, 2 and then 0 again, so the route
        // loops.
        for (var frame = 0; frame < 60 * 15; frame++)
        {
            Engine.Frame();
            for (var c = 0; c < visits.Length; c++)
            {
                var near = Array.FindIndex(l.waypoints, w => Vector3.Distance(w.transform.position, l.characters[c].transform.position) < 0.5f);
                if (near >= 0 && (visits[c].Count == 0 || visits[c][^1] != near))
                    visits[c].Add(near);
            }
        }
        Assert.All(visits, v => Assert.Equal(new[] { 0, 1, 2, 0 }, v.Take(4)));
    }

    [Fact]
    public void CameraAngleCyclesBackToRight()
    {
        var l = Start();
        // The angle starts at Right, and each call steps to the next one: Front, Left, Back and
        // back to Right.
        foreach (var angle in new[] { Front, Left, Back, Right })
        {
            l.controllers.ChangeCameraAngle();
            Assert.Equal(angle, l.controllers.cameraAngles);
        }
    }

    [Fact]
    public void HornPlaysOnceWhileHeld()
    {
        var l = Start();
        var horn = l.truck.GetComponent<AudioSource>();
        l.controllers.PressedhornSound();
        Assert.True(horn.isPlaying && !horn.loop);
        Assert.Equal("whistle", horn.clip.name);
        l.controllers.ReleasedhornSound();
        Assert.False(horn.isPlaying);
        Assert.Null(horn.clip);
    }

    [Fact]
    public void WeatherSwitchesRainSkySoundAndOwnTextures()
    {
        var l = Start();
        // Level.Build adds only one AudioSource to the truck; the second one is taken as the
        // weather sound.
        var sound = l.truck.GetComponents<AudioSource>()[1];
        l.controllers.ChangeWeather(2);
        Assert.False(l.rain[0].activeSelf);
        Assert.True(l.rain[2].activeSelf);
        Assert.Equal("stormy sky", RenderSettings.skybox.name);
        Assert.True(sound.isPlaying && sound.loop);
        Assert.Equal("stormy sound", sound.clip.name);
        Assert.All(l.trees, t => Assert.Equal("stormy tree", t.material.mainTexture.name));
        Assert.Equal("stormy land", l.land.material.mainTexture.name);
        // The textures go to each renderer's own copy, so the shared tree and land materials must
        // stay without a texture.
        Assert.Null(l.treeMaterial.mainTexture ?? l.landMaterial.mainTexture);
        l.controllers.ChangeWeather(1);
        Assert.False(l.rain[2].activeSelf);
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void AnimatedButtonOpensThenClosesBackward()
    {
        var l = Start();
        var animation = l.animationButton.GetComponent<Animation>();
        l.controllers.Play_animation();
        // A second call while the clip is still playing must not reverse it.
        l.controllers.Play_animation();
        Assert.True(animation.IsPlaying("Button") && animation["Button"].speed == 1);
        Level.Wait(0.6f);
        Assert.False(animation.IsPlaying("Button"));
        l.controllers.Play_animation();
        // After more than the clip's 0.5 s, the clip has stopped. The next call plays it backwards
        // (speed -1) from its end time of 0.5.
        Assert.True(animation.IsPlaying("Button") && animation["Button"].speed == -1 && animation["Button"].time == 0.5f);
    }

    [Fact]
    public void ButtonsDoNothingWhilePausedOrOver()
    {
        // The first pass sets paused only and the second sets over only; each flag alone must
        // block all four buttons.
        foreach (var paused in new[] { true, false })
        {
            var l = Start();
            GameController.IsGamePaused = paused;
            GameController.IsGameOver = !paused;
            l.controllers.ChangeCameraAngle();
            l.controllers.PressedhornSound();
            l.controllers.ChangeWeather(2);
            l.controllers.Play_animation();
            // Right is still the starting angle, so ChangeCameraAngle changed nothing.
            Assert.Equal(Right, l.controllers.cameraAngles);
            Assert.False(l.truck.GetComponent<AudioSource>().isPlaying);
            Assert.Null(RenderSettings.skybox);
            Assert.False(l.animationButton.GetComponent<Animation>().IsPlaying("Button"));
        }
    }

    [Fact]
    public void WeatherPanelOpensThenCloses()
    {
        var l = Start();
        var button = l.weather.mainButton.GetComponent<Animation>();
        var panel = l.weather.buttonPanel.GetComponent<Animation>();
        l.weather.openPanel();
        Assert.True(button.IsPlaying("button_open") && panel.IsPlaying("weatherPanelAnimationOpen"));
        // A second openPanel call plays the closing clips, so the call toggles.
        l.weather.openPanel();
        Assert.True(button.IsPlaying("button_close") && panel.IsPlaying("weatherPanelAnimationClose"));
    }

    [Fact]
    public void WeatherLooksSetTexturesParticlesAndSky()
    {
        var l = Start();
        var w = l.weather;
        foreach (var (set, look, rain, snow, sky) in new (Action, string, bool, bool, string)[] {
            (w.setGreen, "green", true, false, "rainysky"), (w.setSnow, "snow", false, true, "snowysky"), (w.setDesert, "desert", false, false, "sunnySky") })
        {
            set();
            Assert.Equal("road_" + look, w.road_mat.mainTexture.name);
            Assert.Equal("mountain_" + look, w.mountain_mat.mainTexture.name);
            Assert.Equal(rain, w.rainParticles[0].activeSelf);
            Assert.Equal(snow, w.snowParticles[0].activeSelf);
            Assert.Equal(sky, RenderSettings.skybox.name);
        }
    }

    [Fact]
    public void BarrierRisesNearTheTruckAndFallsAway()
    {
        var l = Start();
        float Angle() => l.barrier.transform.localRotation.eulerAngles.z;
        Assert.Equal(0, Angle());
        l.truck.transform.position = new Vector3(0, 0, 45);
        // After 10 frames with the truck 15 away, the barrier is at 10 degrees, which is one
        // degree per frame.
        Level.Wait(10 / 60f);
        Assert.Equal(10, Angle());
        Level.Wait(2);
        // Another 120 frames would pass 75 degrees, so 75 is the upper limit.
        Assert.Equal(75, Angle());
        l.truck.transform.position = new Vector3(0, 0, 0);
        Level.Wait(0.5f);
        // With the truck 60 away, 30 frames bring 75 down to 45, which is again one degree per
        // frame.
        Assert.Equal(45, Angle());
    }

    [Fact]
    public void ArrowTurnsOnlyAboutTheVerticalAxis()
    {
        var l = Start();
        var angles = l.arrow.transform.localRotation.eulerAngles;
        // A heading of 45 degrees with no tilt, checked to 3 decimal places, even though the
        // target is 2 lower than the arrow.
        Assert.Equal(45, angles.y, 3);
        Assert.Equal(0, angles.x, 3);
    }

    [Fact]
    public void WaterScrollsItsOwnMaterial()
    {
        var l = Start();
        Level.Wait(1);
        var renderer = l.water.GetComponent<Renderer>();
        Assert.Equal(Time.time * 0.1f, renderer.material.mainTextureOffset.y, 5);
        // The scroll goes to the renderer's own copy, so the shared water material keeps an offset
        // of 0.
        Assert.Equal(0, renderer.sharedMaterial.mainTextureOffset.y);
    }

    [Fact]
    public void UtilsScaleTheLayoutAndSeeTheBackKeyForOneFrame()
    {
        Start();
        // On the 1920 by 1080 screen, the expected values are 2.4 times each x input and 2.25
        // times each y input.
        Assert.Equal(960, Utils.getX(400));
        Assert.Equal(540, Utils.getY(240));
        Assert.Equal(480, Utils.percX(200));
        Assert.Equal(270, Utils.percY(120));
        Engine.Key(KeyCode.Escape);
        Assert.True(new Utils().isBackKeyPressed());
        // Frame clears the key, so the back key is seen only until the next frame ends.
        Engine.Frame();
        Assert.False(new Utils().isBackKeyPressed());
    }

    [Fact]
    public void EachAdNetworkShowsOneAd()
    {
        var l = Start();
        // Every ad network writes its result to Console, so redirecting Console captures the ads
        // in the order they were shown.
        var output = new StringWriter();
        Console.SetOut(output);
        var ads = adstest.Instance;
        ads.InitializeUnityAds();
        l.controllers.StartCoroutine(ads.displayunityads());
        ads.Load_Admob_Banner();
        ads.Show_Admob_Bnanner();
        ads.Load_Admob_InterstitialAd();
        ads.Show_Admob_InterstitialAd();
        ads.InitChatboost();
        ads.ShowChatboost();
        ads.InitializeAdsColony();
        l.controllers.StartCoroutine(ads.DisplayColonyAds());
        ads.InitLeatbolt();
        ads.CacheLeatbolt();
        l.controllers.StartCoroutine(ads.ShowLeadboltIntertestial());
        ads.Init_StartApp();
        ads.Show_startApp();
        // Two calls are expected to produce two StartApp lines.
        ads.Show_startApp();
        // Six frames give the coroutines that were started above time to reach their Show calls.
        Level.Wait(0.1f);
        Assert.Equal(new[] { "Unity Ads: video", "AdMob: banner at Bottom", "AdMob: interstitial", "Chartboost: interstitial at Default", "AdColony: video in YOUR_ADCOLONY_ZONE_ID",
            "Leadbolt: inapp module", "StartApp: ad", "StartApp: ad" }, output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }
}
