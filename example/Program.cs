using System;
using System.IO;
using UnityEngine;

// The host's part: builds the scene, starts it, then runs commands from standard input until
// its end or until the game quits. The save file lives in the user's local application data.
string saveFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "orbit-arcade");
Directory.CreateDirectory(saveFolder);
GameScene.Load(saveFolder);
var commands = new Commands(Console.Out);
string line;
while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
{
	try
	{
		commands.Run(line);
	}
	catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
	{
		Console.WriteLine("? " + e.Message);
	}
}
if (Host.QuitRequested) Console.WriteLine("The game quit.");
