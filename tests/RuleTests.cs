/*
 * xUnit tests built on GameTest helpers. Some tests set fields and call one method directly.
 * Others save a starting state with Saved, script clicks and waits with Run, and then check scene
 * objects looked up with Obj.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void SetScore_OnlyAHigherScoreIsARecord()
	{
		// With the record already at 5, an equal score leaves newRecord false and the record
		// unchanged; only 6 sets both.
		x.record = 5;
		x.setScore(5);
		Assert.False(x.newRecord);
		Assert.Equal(5, x.record);
		x.setScore(6);
		Assert.True(x.newRecord);
		Assert.Equal(6, x.record);
	}

	/// <summary>
	/// Each row pairs a loop count with its expected increment: 9 checks the value just below 10,
	/// and 10, 20, 30 and 40 each raise it by one.
	/// </summary>
	[Theory]
	[InlineData(9, 1)]
	[InlineData(10, 2)]
	[InlineData(20, 3)]
	[InlineData(30, 4)]
	[InlineData(40, 5)]
	public void CoinIncrement_StepsUpAtEachThreshold(int loops, int increment)
	{
		x.gameScript.loops = loops;
		Assert.Equal(increment, x.GetCoinIncrement());
	}

	[Fact]
	public void LoadData_RefusesATypeTheBinderDoesNotAllow()
	{
		// Writes a serialized Hashtable to the save path, so loadData must throw
		// SerializationException.
		using (Stream s = File.Create(X.getSaveFilePath()))
		{
			new BinaryFormatter().Serialize(s, new Hashtable());
		}
		Assert.Throws<SerializationException>(() => x.loadData());
	}

	[Fact]
	public void LoadData_WithoutAFileKeepsTheDefaults()
	{
		// With no save file, loadData returns false and the 100-coin and tutorial defaults stay
		// set.
		Assert.False(x.loadData());
		Assert.Equal(100, x.coins);
		Assert.True(x.showTutorial);
	}

	[Fact]
	public void Crash_OnAnEarlierLifeGoesOn_OnTheLastLifeEndsTheRun()
	{
		Saved();
		// The waits let the menu and the new run start before Crash is called directly.
		Run("wait 1.5", "click btnNewGame", "wait 1");
		x.gameScript.Crash(Vector3.zero);
		Assert.Equal("2", x.gameScript.livesTxt.text);
		Assert.True(x.gameScript.player.currentPlayer.activeSelf);
		x.gameScript.Crash(Vector3.zero);
		x.gameScript.Crash(Vector3.zero);
		// The first crash left "2", so the third reaches "0" and hides the player.
		Assert.Equal("0", x.gameScript.livesTxt.text);
		Assert.False(x.gameScript.player.currentPlayer.activeSelf);
		Assert.Equal(4, x.explosion.emitted);
		// The results panel is checked only after a 2-second wait.
		Run("wait 2");
		Assert.True(Obj("result").activeSelf);
	}

	[Fact]
	public void Results_AnimateTheHangarButtonWhenALockedShipIsAffordable()
	{
		Saved(coins: 400);
		PlayToResults();
		Assert.True(Obj("btnHangar").GetComponent<Animation>().isPlaying);
		Assert.False(Obj("btnRetry").GetComponent<Animation>().isPlaying);
	}

	[Fact]
	public void Localization_GermanUnmappedLanguageAndMissingKey()
	{
		LocalizationManager.i.init("German");
		Assert.Equal("NEUES SPIEL", LocalizationManager.i.GetText(LString.NEW_GAME));
		// A missing key gives an empty string, and an unmapped language such as Japanese yields
		// the English text.
		Assert.Equal("", LocalizationManager.i.GetText("NO_SUCH_KEY"));
		LocalizationManager.i.init("Japanese");
		Assert.Equal("NEW GAME", LocalizationManager.i.GetText(LString.NEW_GAME));
	}

	[Fact]
	public void Shop_TheDiscountedPackCountsAsOwnedWithTheX5Flag()
	{
		// With the X5 flag alone, shopItem_3 shows owned, hides price and discount, and disables
		// its UI item.
		x.X5 = true;
		Saved();
		PlayToResults();
		Run("click coins", "wait 0.5");
		GameObject pack = Obj("shopItem_3");
		Assert.EndsWith("coins_4_discount", pack.GetComponent<shopItem>().googleID);
		Assert.True(pack.transform.FindChild("owned").gameObject.activeSelf);
		Assert.False(pack.transform.FindChild("price").gameObject.activeSelf);
		Assert.False(Obj("discount").activeSelf);
		Assert.False(pack.GetComponent<tk2dUIItem>().enabled);
	}

	[Fact]
	public void Purchase_PaidSetsTheFlagSavesAndShowsThePackOwned()
	{
		Saved();
		PlayToResults();
		Run("click coins", "wait 0.5");
		// After a paid answer, clicking shopItem_2 sets X3; after Restart it is still set while X2
		// stays false.
		Billing.Store.AnswersPaid = true;
		Run("click shopItem_2");
		Assert.True(x.X3);
		Assert.True(Obj("shopItem_2").transform.FindChild("owned").gameObject.activeSelf);
		Restart();
		Assert.True(x.X3);
		Assert.False(x.X2);
	}
}
