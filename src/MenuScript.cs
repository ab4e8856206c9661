/*
 * Runs the main menu. showScreen fades the title, planet and buttons in one after another,
 * ShowSettings and HideSettings swap the buttons for the settings panel, and StartGame waits for
 * the foreground fade, then turns the menu off and the game on. Each transition sets X.animating
 * while it runs, and the New Game, Settings and Back handlers do nothing while it is true, so
 * transitions can't overlap. Escape is routed to BackClick.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Main menu screen. X.mode says what Back acts on: MODE_MENU quits, MODE_SETTINGS closes
/// settings, MODE_GAME leaves the game.
/// </summary>
public class MenuScript : MonoBehaviour, IScreen
{
	public AudioClip menuMusic;
	public AudioClip gameMusic;
	
	//menu
	public GameObject title;
	public GameObject planet;
	public GameObject btnNewGame;
	public GameObject btnSettings;
	public GameObject btnGameCenter;
	public GameObject btnAchievements;
	public GameObject btnInstructions;
	public Renderer titleShine;
	/// <summary>
	/// Cached in Awake from the matching buttons and planet; settingsAlpha and backAlpha come from
	/// the inspector instead.
	/// </summary>
	tk2dAlphaControl newGameAlpha;
	tk2dAlphaControl settingsBtnAlpha;
	tk2dAlphaControl scoreAlpha;
	tk2dAlphaControl achievementAlpha;
	tk2dAlphaControl instructionsAlpha;
	tk2dAlphaControl planetAlpha;
	
	//settings
	public tk2dAlphaControl backAlpha;
	public tk2dAlphaControl settingsAlpha; 
	public GameObject btnBack;
	
	//game
	[HideInInspector]
	public GameObject btnThrottle;
	[HideInInspector]
	public GameObject btnBrake;
	[HideInInspector]
	public GameObject btnPause;
	
	public tk2dUIToggleButton btnMusic;
	public tk2dUIToggleButton btnSounds;
	
	void Awake ()
	{
		newGameAlpha = btnNewGame.GetComponent <tk2dAlphaControl> ();
		settingsBtnAlpha = btnSettings.GetComponent <tk2dAlphaControl> ();
		scoreAlpha = btnGameCenter.GetComponent <tk2dAlphaControl> ();
		achievementAlpha = btnAchievements.GetComponent <tk2dAlphaControl> ();
		instructionsAlpha = btnInstructions.GetComponent <tk2dAlphaControl> ();
		planetAlpha = planet.GetComponent <tk2dAlphaControl> ();
		
		// These are prepared before showScreen, started in OnEnable, fades them.
		newGameAlpha.initLists ();
		settingsBtnAlpha.initLists ();
		scoreAlpha.initLists ();
		achievementAlpha.initLists ();
		instructionsAlpha.initLists ();
		planetAlpha.initLists ();
		
		settingsAlpha.initLists ();
		backAlpha.initLists ();
		
		// An offset of 0.75 is the shine's resting position: AnimateShine sweeps from it and
		// returns to it.
		titleShine.material.SetTextureOffset ("_Mask", new Vector2 (0.75f, 0f));
		
		// The toggles are set from X.music and X.sounds so they match those flags before the first
		// click.
		if (X.music)
		{
			btnMusic.IsOn = true;
		}
		else
		{
			btnMusic.IsOn = false;
		}
		
		if (X.sounds)
		{
			btnSounds.IsOn = true;
		}
		else
		{
			btnSounds.IsOn = false;
		}
	}
	
	void OnEnable ()
	{
		X.mode = X.MODE_MENU;
		StartCoroutine (showScreen ());
		titleShine.material.SetTextureOffset ("_Mask", new Vector2 (0.75f, 0f));
	}
	
	void initGameObjects ()
	{
		title.SetActive (false);
		planet.SetActive (false);
		btnNewGame.SetActive (false);
		btnSettings.SetActive (false);
		btnGameCenter.SetActive (false);
		btnAchievements.SetActive (false);
		btnInstructions.SetActive (false);
	}
	
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			BackClick ();
		}
	}
	
	public void NewGameClick ()
	{
		if (!X.animating)
		{
			StartCoroutine (StartGame ());
		}
	}
	
	public void MusicClick ()
	{
		if (X.music)
		{
			X.music = false;
			// Off stops the first audio source; on restarts menuMusic. The new setting is saved
			// either way.
			X.i.audioSource [0].Stop ();
		}
		else
		{
			X.music = true;
			X.i.playMusic (menuMusic);
		}
		X.i.saveData ();
	}
	
	public void SoundsClick ()
	{
		if (X.sounds)
		{
			X.sounds = false;
		}
		else
		{
			X.sounds = true;
		}
		X.i.saveData ();
	}
	
	public void SettingsClick ()
	{
		if (!X.animating)
		{
			StartCoroutine (ShowSettings ());
		}
	}
	
	public void InstructionsClick ()
	{
		X.i.instructionsObj.SetActive (true);
	}
	
	public void InstructionsBack ()
	{
		X.i.instructionsObj.SetActive (false);
	}
	
	public void ScoreClick ()
	{
	}
	
	public void AchievementsClick ()
	{
		Social.ShowAchievementsUI ();
	}
	
	public void BackClick ()
	{
		if (!X.animating)
		{
			// In game mode the game object is hidden and the menu intro replays alongside it.
			if (X.mode == X.MODE_MENU)
			{
				Application.Quit ();
			}
			else if (X.mode == X.MODE_SETTINGS)
			{
				StartCoroutine (HideSettings ());
			}
			else if (X.mode == X.MODE_GAME)
			{
				StartCoroutine (HideGame ());
				StartCoroutine (showScreen ());
			}
		}
	}
	
	IEnumerator ShowSettings ()
	{
		// Held true until the settings fade in, so no other click or Back overlaps the swap.
		X.animating = true;
		X.mode = X.MODE_SETTINGS;
		float fadeTime = 0.3f;
		
		// The score button takes 0.5 s, so it is still fading when the settings appear; it and the
		// achievements button are not deactivated below.
		StartCoroutine (newGameAlpha.Fade (1f, 0f, fadeTime));
		StartCoroutine (settingsBtnAlpha.Fade (1f, 0f, fadeTime));
		StartCoroutine (instructionsAlpha.Fade (1f, 0f, fadeTime));
		StartCoroutine (scoreAlpha.Fade (1f, 0f, 0.5f));
		StartCoroutine (achievementAlpha.Fade (1f, 0f, fadeTime));
		
		yield return new WaitForSeconds (fadeTime);
		
		btnSettings.SetActive (false);
		btnInstructions.SetActive (false);
		btnNewGame.SetActive (false);
		X.i.settingsObj.SetActive (true);
		
		StartCoroutine (settingsAlpha.Fade (0f, 1f, fadeTime));
		StartCoroutine (backAlpha.Fade (0f, 1f, fadeTime));
		// Input reopens as soon as the settings fade-in starts, not after it ends.
		X.animating = false;
		
		yield return new WaitForSeconds (0.2f);
	}
	
	IEnumerator HideSettings ()
	{
		X.animating = true;
		float fadeTime = 0.3f;
		
		StartCoroutine (settingsAlpha.Fade (1f, 0f, fadeTime));
		StartCoroutine (backAlpha.Fade (1f, 0f, fadeTime));
		
		yield return new WaitForSeconds (fadeTime);
		
		X.i.settingsObj.SetActive (false);
		btnSettings.SetActive (true);
		btnInstructions.SetActive (true);
		btnNewGame.SetActive (true);
		
		StartCoroutine (newGameAlpha.Fade (0f, 1f, fadeTime));
		StartCoroutine (settingsBtnAlpha.Fade (0f, 1f, fadeTime));
		StartCoroutine (scoreAlpha.Fade (0f, 1f, fadeTime));
		StartCoroutine (instructionsAlpha.Fade (0f, 1f, fadeTime));
		StartCoroutine (achievementAlpha.Fade (0f, 1f, fadeTime));
		// Menu mode is restored only once the buttons are back, so the next Back quits.
		X.mode = X.MODE_MENU;
		X.animating = false;
	}
	
	IEnumerator ShowMenu ()
	{
		if (!title.activeInHierarchy)
		{
			title.SetActive (true);
		}
		yield return new WaitForSeconds (0.2f);
	}
	
	IEnumerator StartGame ()
	{
		X.animating = true;
		// Waiting on the foreground fade keeps the menu visible until that fade ends. The menu
		// then deactivates itself, so OnEnable replays the intro the next time it is shown.
		yield return StartCoroutine (X.i.foregroundFadeOut (false, 0.5f));
		gameObject.SetActive (false);
		X.i.gameObj.SetActive (true);
		
		X.animating = false;
	}
	
	IEnumerator ShowGame ()
	{
		X.i.gameObj.SetActive (true);
		yield return new WaitForSeconds (0.2f);
	}
	
	IEnumerator HideGame ()
	{
		X.i.gameObj.SetActive (false);
		yield return new WaitForSeconds (0.2f);
	}
	
	public IEnumerator showScreen ()
	{
		// Held for about 1 s (waits of 0.2, 0.5 and 0.3 s) until New Game begins fading in, so
		// clicks during the intro are ignored.
		X.animating = true;
		Debug.Log ("menu showScreen");
		// Everything is hidden first so each element appears from a blank screen in order.
		initGameObjects ();
		X.i.coinsObj.SetActive (false);
		
		if (X.music)
		{
			X.i.playMusic (menuMusic);
		}

		yield return new WaitForSeconds (0.2f);
		// Set again here because Back in game mode starts this coroutine while X.mode still reads
		// game.
		X.mode = X.MODE_MENU;
		
		title.SetActive (true);
		title.GetComponent <Animation> ().Play ();
		
		yield return new WaitForSeconds (0.5f);

		planet.SetActive (true);
		StartCoroutine (planetAlpha.Fade (0f, 1f, 0.5f));
		
		btnSettings.SetActive (true);
		StartCoroutine (settingsBtnAlpha.Fade (0f, 1f, 0.5f));
		
		btnInstructions.SetActive (true);
		StartCoroutine (instructionsAlpha.Fade (0f, 1f, 0.5f));
		
		yield return new WaitForSeconds (0.3f);
		X.animating = false;
		btnNewGame.SetActive (true);
		StartCoroutine (newGameAlpha.Fade (0f, 1f, 0.5f));
		
		yield return new WaitForSeconds (0.3f);
		btnNewGame.GetComponent <Animation> ().Play ();
		
		yield return new WaitForSeconds (1f);
		// The shine starts about 2.3 s after showScreen begins (0.2 + 0.5 + 0.3 + 0.3 + 1).
		StartCoroutine (AnimateShine ());
	}
	
	public IEnumerator hideScreen (GameObject activate)
	{
		
		yield return new WaitForSeconds (0.2f);
	}
	
	public IEnumerator AnimateShine ()
	{
		float offset = 0.75f;
		float targetOffset = -0.25f;
		float step = 0.07f;
		// The offset drops by 0.07 every 0.03 s, starting at 0.75. After 15 steps it reaches -0.30
		// (0.75 - 15×0.07), which passes -0.25, so the sweep lasts at least 0.45 s before the mask
		// resets to 0.75.
		while (offset>targetOffset)
		{
			yield return new WaitForSeconds (0.03f);
			offset -= step;
			titleShine.material.SetTextureOffset ("_Mask", new Vector2 (offset, 0f));
		}
		titleShine.material.SetTextureOffset ("_Mask", new Vector2 (0.75f, 0f));
	}
}
