using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job, driven as a user drives the game.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void Start_PlaysTheLocalizedMenuIntroWithMenuMusic()
	{
		// Before the 1.5 second intro ends the menu buttons are still hidden, which is why every
		// menu test waits 1.5 seconds before clicking.
		Assert.False(Obj("btnNewGame").activeSelf);
		Run("wait 1.5");
		Assert.True(Obj("title").activeSelf);
		Assert.Contains("menu/btnNewGame/newGameText: NEW GAME", Commands.Show());
		Assert.True(x.audioSource[0].isPlaying);
		Assert.Equal("menuMusic", x.audioSource[0].clip.name);
	}

	[Fact]
	public void Settings_TogglesAreSavedAndBackReturnsToTheMenu()
	{
		Run("wait 1.5", "click btnSettings", "wait 0.5");
		Assert.True(Obj("settings").activeSelf);
		Assert.False(Obj("btnNewGame").activeSelf);
		// Turning music off must stop the menu track at once, not only on the next start.
		Run("click btnMusic", "click btnSounds");
		Assert.False(x.audioSource[0].isPlaying);
		Run("click btnBack", "wait 0.5");
		Assert.False(Obj("settings").activeSelf);
		Assert.True(Obj("btnNewGame").activeSelf);
		Assert.Equal(X.MODE_MENU, X.mode);
		// Restart reloads from the save, so these checks prove the toggles were written, not only
		// held in memory.
		Restart();
		Assert.False(X.music);
		Assert.False(X.sounds);
		Assert.False(Obj("btnMusic").GetComponent<tk2dUIToggleButton>().IsOn);
	}

	[Fact]
	public void Instructions_OpenAndClose()
	{
		Run("wait 1.5", "click btnInstructions");
		Assert.StartsWith("Hold SPEED", Text("instructionsText"));
		Run("click btnInstructionsBack");
		Assert.False(Obj("instructions").activeSelf);
	}

	[Fact]
	public void EscapeInTheMenu_QuitsTheGame()
	{
		Run("wait 1.5", "key Escape");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void NewGame_LeavesTheMenuForTheGame()
	{
		Run("wait 1.5", "click btnNewGame", "wait 1");
		Assert.True(Obj("game").activeSelf);
		Assert.False(Obj("menu").activeSelf);
		Assert.Equal(X.MODE_GAME, X.mode);
		Assert.Equal("3", x.gameScript.livesTxt.text);
	}

	[Fact]
	public void Tutorial_StepsThroughThrottleBrakeAndTheEnemyAndIsSaved()
	{
		Run("wait 1.5", "click btnNewGame", "wait 3");
		Assert.True(Obj("btnThrottle").activeSelf);
		Assert.False(Obj("btnBrake").activeSelf);
		// Each tutorial step unlocks the next control only after the previous one has been used.
		Run("hold UpArrow", "wait 1", "let UpArrow", "wait 2");
		Assert.True(Obj("btnBrake").activeSelf);
		Assert.False(Obj("avoid").activeSelf);
		Run("press btnBrake", "wait 1", "release btnBrake", "wait 1");
		Assert.True(Obj("avoid").activeSelf);
		Assert.True(x.showTutorial);
		Assert.Equal(0f, Obj("tutSlowDown").GetComponent<tk2dTextMesh>().color.a);
		Run("wait 8");
		Assert.False(x.showTutorial);
		Assert.True(Obj("score").activeSelf);
		Until(() => Obj("result").activeSelf);
		// The tutorial stays off after a restart, so its completion was saved.
		Restart();
		Assert.False(x.showTutorial);
	}

	/// <summary>
	/// Returns the degrees the ship turned in a quarter second. Adding 360 before the modulo keeps
	/// the result in 0..360 across the wrap, e.g. before 10 and after 355 gives (10 - 355 + 360) %
	/// 360 = 15.
	/// </summary>
	float Turn()
	{
		float before = x.gameScript.playerTransform.eulerAngles.z;
		Run("wait 0.25");
		return (before - x.gameScript.playerTransform.eulerAngles.z + 360f) % 360f;
	}

	[Fact]
	public void Flight_ThrottleAndBrakeChangeTheOrbitSpeed()
	{
		Saved();
		Run("wait 1.5", "click btnNewGame", "wait 1");
		float idle = Turn();
		Run("hold UpArrow", "wait 0.5");
		float fast = Turn();
		Run("let UpArrow", "press btnBrake", "wait 0.5");
		float slow = Turn();
		// The ranges centre on about 18, 32 and 9 degrees per quarter second, so throttle nearly
		// doubles the idle speed and the brake halves it.
		Assert.InRange(idle, 17f, 19f);
		Assert.InRange(fast, 31f, 34f);
		Assert.InRange(slow, 8f, 10f);
	}

	[Fact]
	public void Laps_RaiseScoreAndCoinsShowThePopupRespawnTheCoinAndAddEnemies()
	{
		Saved(record: 1);
		Run("wait 1.5", "click btnNewGame");
		// Until advances the game until the condition holds. One lap adds one coin, which the
		// popup shows as +1.
		Until(() => x.gameScript.loops == 1);
		Assert.Equal(101, x.coins);
		Assert.True(Obj("collectCoin").activeSelf);
		Assert.Equal("+1", Text("collectCoin"));
		Assert.False(Obj("coin").activeSelf);
		Assert.Equal("BEST SCORE: 1", Text("bestScoreText"));
		Run("wait 1");
		Assert.True(Obj("coin").activeSelf);
		Until(() => x.gameScript.loops == 2);
		Assert.Equal("BEST SCORE: 2", Text("bestScoreText"));
		Assert.Equal(1f, x.gameScript.txtBestScore.color.a);
		Until(() => x.gameScript.loops == 4);
		// The enemy count is taken at lap 4, so lap 5 must add exactly one enemy.
		int enemies = x.gameScript.enemies.Count(e => e.activeSelf);
		Until(() => x.gameScript.loops == 5);
		Assert.Equal(enemies + 1, x.gameScript.enemies.Count(e => e.activeSelf));
	}

	[Fact]
	public void Crash_CostsALifeAndHidesTheEnemy_TheLastLifeEndsTheRun()
	{
		Saved();
		Run("wait 1.5", "click btnNewGame", "wait 1");
		// Single fails unless a fresh run has exactly one active enemy.
		GameObject enemy = x.gameScript.enemies.Single(e => e.activeSelf);
		Until(() => x.gameScript.livesTxt.text == "2");
		Assert.False(enemy.activeSelf);
		Assert.True(Obj("game").activeSelf);
		Until(() => Obj("result").activeSelf);
		Assert.Equal("0", x.gameScript.livesTxt.text);
		Assert.False(Obj("game").activeSelf);
	}

	[Fact]
	public void Pause_ByEscapeButtonOrBackground_ContinueAndBackToTheMenu()
	{
		Saved();
		Run("wait 1.5", "click btnNewGame", "wait 1", "key Escape");
		Assert.True(Obj("gameMenu").activeSelf);
		float angle = x.gameScript.playerTransform.eulerAngles.z;
		// The game is paused, so the ship angle must not change over a full second.
		Run("wait 1");
		Assert.Equal(angle, x.gameScript.playerTransform.eulerAngles.z);
		Run("click btnContinue", "wait 0.5");
		Assert.False(Obj("gameMenu").activeSelf);
		Assert.NotEqual(angle, x.gameScript.playerTransform.eulerAngles.z);
		Run("click btnPause");
		Assert.True(Obj("gameMenu").activeSelf);
		// The pause command must reopen the pause menu even right after Continue.
		Run("click btnContinue", "pause");
		Assert.True(Obj("gameMenu").activeSelf);
		Run("click btnMainMenu", "wait 1.5");
		Assert.True(Obj("menu").activeSelf);
		Assert.False(Obj("game").activeSelf);
		// Leaving through the main menu must restore the normal time scale.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Results_CountUpShowBestScoreAndRecordBadgeAndAreSaved()
	{
		Saved();
		Run("wait 1.5", "click btnNewGame");
		Until(() => Obj("result").activeSelf);
		Run("wait 0.5");
		// Half a second in, the score is still counting up, so it lies strictly between 0 and the
		// final score. The range needs a final score of at least 2.
		Assert.InRange(int.Parse(Text("resultScore")), 1, x.score - 1);
		Run("wait 3");
		Assert.Equal(x.score.ToString(), Text("resultScore"));
		Assert.Equal("BEST SCORE: " + x.score, Text("resultBestScore"));
		Assert.True(Obj("record").activeSelf);
		Assert.True(Obj("btnRetry").GetComponent<Animation>().isPlaying);
		Assert.False(Obj("btnHangar").GetComponent<Animation>().isPlaying);
		int score = x.score;
		Restart();
		Assert.Equal(score, x.record);
	}

	[Fact]
	public void Ranks_ReachedRanksAreClaimedOnceAndSaved()
	{
		Saved(coins: 0, record: 12);
		Run("wait 1.5", "click btnNewGame");
		Until(() => Obj("result").activeSelf);
		// The expected coins are the count at results plus rank rewards of 50 and 100.
		int coins = x.coins + 50 + 100;
		Run("wait 4");
		Assert.Equal(coins, x.coins);
		Assert.Equal(" ©", x.ranksScript.rankItemsScript[1].reward.text);
		// Visiting the shop and returning must not pay the rewards again.
		Run("click coins", "click btnShopBack", "wait 5");
		Assert.Equal(coins, x.coins);
		Restart();
		Assert.Equal(coins, x.coins);
		Assert.True(x.ranksScript.rankStat[1].claimed);
		Assert.False(x.ranksScript.rankStat[2].claimed);
	}

	[Fact]
	public void Retry_StartsANewRun()
	{
		Saved();
		PlayToResults();
		Run("click btnRetry", "wait 1");
		Assert.True(Obj("game").activeSelf);
		Assert.False(Obj("result").activeSelf);
		Assert.Equal(0, x.gameScript.loops);
		Assert.Equal("3", x.gameScript.livesTxt.text);
		Transform ship = x.gameScript.player.currentPlayer.transform;
		// After a retry, each bloom list must hold only the current ship's single material.
		Assert.Equal(new[] { ship.FindChild("bloom").GetComponent<MeshRenderer>().material }, x.gameScript.player.bloom_1);
		Assert.Equal(new[] { ship.FindChild("mirrorShadow/bloom").GetComponent<MeshRenderer>().material }, x.gameScript.player.bloom_2);
	}

	[Fact]
	public void Hangar_ScrollTapBuyEquipNotEnoughMoneyAndPlay()
	{
		Saved(coins: 500);
		PlayToResults();
		int coins = x.coins;
		Run("click btnHangar", "wait 1.5");
		Assert.Equal("PLAY", Text("playText"));
		string ship0 = Text("statValue_1") + "/" + Text("statValue_2");
		// Dragging 200 pixels left scrolls to the next ship, which costs 400 coins.
		Run("drag 600 270 400 270", "wait 1");
		Assert.Equal("BUY", Text("playText"));
		Assert.Equal("72", Text("statValue_1"));
		Run("click btnPlay", "wait 0.1");
		Assert.Equal(coins - 400, x.coins);
		Assert.Equal(shipStatus.EQUIPPED, x.hangarShip[1]);
		Assert.Equal("PLAY", Text("playText"));
		// Tapping left of centre brings back the first ship, whose stats must match those read
		// before.
		Run("tap 280 270", "wait 1");
		Assert.Equal("EQUIP", Text("playText"));
		Assert.Equal(ship0, Text("statValue_1") + "/" + Text("statValue_2"));
		Run("click btnPlay", "wait 0.1");
		Assert.Equal(shipStatus.EQUIPPED, x.hangarShip[0]);
		Assert.Equal(shipStatus.OWNED, x.hangarShip[1]);
		// A longer drag reaches a ship the remaining coins cannot buy, so Play opens the no-money
		// panel.
		Run("drag 480 270 80 270", "wait 1", "click btnPlay");
		Assert.Equal("4", Text("statValue_3"));
		Assert.True(Obj("noMoney").activeSelf);
		Run("click btnNoMoney");
		Assert.False(Obj("noMoney").activeSelf);
		Run("drag 80 270 480 270", "wait 1", "click btnPlay", "wait 1");
		Assert.True(Obj("game").activeSelf);
		Assert.True(Obj("ship_1").activeSelf);
	}

	[Fact]
	public void Hangar_BackGoesToTheMenu()
	{
		Saved();
		PlayToResults();
		Run("click btnHangar", "wait 1.5", "click btnHangarBack");
		Assert.True(Obj("menu").activeSelf);
		Assert.False(Obj("hangar").activeSelf);
	}

	[Fact]
	public void Shop_FromTheCoinsCounterAndTheSpecialOffer_UnpaidAndBack()
	{
		Saved();
		PlayToResults();
		Run("click coins", "wait 0.5");
		Assert.True(Obj("shop").activeSelf);
		Assert.False(Obj("result").activeSelf);
		Assert.True(Obj("discount").activeSelf);
		Run("click shopItem_1");
		// Without a paid answer from the store, the purchase leaves the flag false.
		Assert.False(x.X2);
		Assert.True(Obj("price").activeSelf);
		Run("click btnShopBack", "wait 4");
		Assert.True(Obj("result").activeSelf);
		Assert.False(Obj("shop").activeSelf);
		Run("click btnHangar", "wait 1.5", "click btnSpecialOffer", "wait 0.5");
		Assert.True(Obj("shop").activeSelf);
		Run("click btnShopBack");
		Assert.True(Obj("hangar").activeSelf);
	}

	[Fact]
	public void CoinsCounter_FollowsTheCoinsAndBurstsOnABigChange()
	{
		Saved(coins: 0, record: 12);
		Run("wait 1.5", "click btnNewGame");
		Until(() => x.gameScript.loops == 1);
		Run("wait 0.1");
		Assert.Equal("1", Text("coinsText"));
		Assert.Equal(0, Obj("coinsParticles").GetComponent<ParticleSystem>().emitted);
		// Coins exceeding score plus 50 means a rank reward has landed, which is a change big
		// enough to burst.
		Until(() => x.coins > x.score + 50);
		Run("wait 0.1");
		Assert.Equal(x.coins.ToString(), Text("coinsText"));
		Assert.Equal(30, Obj("coinsParticles").GetComponent<ParticleSystem>().emitted);
		// The text is still scaled up in the middle of the burst.
		Assert.InRange(Obj("coinsText").transform.localScale.x, 1.01f, 1.5f);
	}

	[Fact]
	public void SaveAndLoad_ProgressCarriesToTheNextRun()
	{
		x.coins = 321;
		x.hangarShip[2] = shipStatus.OWNED;
		x.X3 = true;
		x.ranksScript.rankStat[2].claimed = true;
		x.saveData();
		Restart();
		Assert.Equal(321, x.coins);
		Assert.Equal(shipStatus.OWNED, x.hangarShip[2]);
		Assert.True(x.X3);
		Assert.True(x.ranksScript.rankStat[2].claimed);
	}

	[Theory]
	[InlineData("de-DE", "NEUES SPIEL")]
	[InlineData("ja-JP", "NEW GAME")]
	public void Texts_FollowTheSystemLanguage(string culture, string newGame)
	{
		CultureInfo before = CultureInfo.CurrentUICulture;
		// The culture is set before Restart so the game starts in it. The finally block restores
		// it so later tests keep their own culture; ja-JP falls back to English.
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		try
		{
			Restart();
			Run("wait 1.5");
			Assert.Equal(newGame, Text("newGameText"));
		}
		finally
		{
			CultureInfo.CurrentUICulture = before;
		}
	}

	[Fact]
	public void SceneComponents_RotateHoverFollowParallaxFadeScaleAndLookAt()
	{
		Run("wait 1.5");
		Transform planet = Obj("menuPlanet").transform, title = Obj("title").transform;
		float z = planet.eulerAngles.z;
		Vector3 offset = Obj("titleShine").transform.position - title.position;
		Run("wait 1");
		// The planet turns 10 degrees per second, e.g. z = 355 expects (355 + 10) % 360 = 5,
		// compared to one decimal place.
		Assert.Equal((z + 10f) % 360f, planet.eulerAngles.z, 1);
		Assert.Equal(1f, Obj("menuPlanet").GetComponent<tk2dSprite>().color.a, 2);
		// The title hovers within 10 units of y = 300 and is not resting exactly on it.
		Assert.NotEqual(300f, title.position.y);
		Assert.InRange(title.position.y, 290f, 310f);
		// The shine keeps its vertical offset to the title as the title moves.
		Assert.Equal(offset.y, Obj("titleShine").transform.position.y - title.position.y, 3);
		Run("tilt 1 0 0", "wait 2");
		Assert.Equal(-100f, Obj("background").transform.position.x, 0);
		// The scale is set before the click so the press animation grows the button to 2.
		Obj("btnNewGame").GetComponent<ScaleAnimation>().scale = 2f;
		Run("wait 0.1", "click btnNewGame", "wait 1");
		Assert.Equal(2f, Obj("btnNewGame").transform.localScale.x);
		Transform ray = Obj("sunRay").transform;
		Vector3 toPlanets = (Obj("planets").transform.position - ray.position).normalized;
		// A dot product of 1 with the unit direction means the ray's forward axis points at the
		// planets.
		Assert.Equal(1f, Vector3.Dot(ray.rotation * Vector3.forward, toPlanets), 3);
	}
}
