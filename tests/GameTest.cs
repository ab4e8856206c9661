using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static state (X.mode, X.animating, Time.timeScale), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test runs the scene that the example builds, on a save folder of its own.</summary>
public abstract class GameTest : IDisposable
{
	readonly string saveFolder = Directory.CreateTempSubdirectory("game-test").FullName;
	readonly Commands commands = new Commands(TextWriter.Null);

	protected GameTest() => GameScene.Load(saveFolder);

	protected static X x => X.i;

	/// <summary>Starts the program again on the same save file.</summary>
	protected void Restart() => GameScene.Load(saveFolder);

	/// <summary>A saved game with the tutorial done, loaded as the next run.</summary>
	protected void Saved(int coins = 100, int record = 0)
	{
		x.coins = coins;
		x.record = record;
		x.showTutorial = false;
		x.saveData();
		Restart();
	}

	protected void Run(params string[] lines)
	{
		foreach (string line in lines) commands.Run(line);
	}

	protected static GameObject Obj(string name) => Host.SceneObjects().First(g => g.name == name);
	protected static string Text(string name) => Obj(name).GetComponent<tk2dTextMesh>().text;

	protected static void Until(Func<bool> condition, float seconds = 300)
	{
		for (int frame = 0; !condition(); frame++)
		{
			Assert.True(frame < seconds * 60, "condition not reached in time");
			Host.RunFrame();
		}
	}

	/// <summary>New game from the menu, played without input until the results have counted up.</summary>
	protected void PlayToResults()
	{
		Run("wait 1.5", "click btnNewGame");
		Until(() => Obj("result").activeSelf);
		Run("wait 4");
	}

	public void Dispose()
	{
		Billing.Store.AnswersPaid = false;
		Directory.Delete(saveFolder, true);
	}
}
