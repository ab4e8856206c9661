/*
 * Runs one typed command at a time against the running scene. Input commands set the host's key,
 * mouse or tilt state and then advance frames with Host.RunFrame, so the game sees each change in
 * a frame of its own. show and look only read the scene and write text to the output given to the
 * constructor. Every parse or lookup failure surfaces as an exception to the caller.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's input and frames from typed commands, one a line: wait, click, press, release,
/// key, hold, let, tap, drag, tilt, pause, show, look. '#' starts a comment.
/// </summary>
public class Commands
{
	static readonly string[] screens = { "menu", "settings", "instructions", "game", "gameMenu", "result", "hangar", "shop" };
	readonly TextWriter output;

	public Commands(TextWriter output) { this.output = output; }

	public void Run(string line)
	{
		// Everything after the first '#' is dropped and runs of spaces collapse, so a blank or
		// comment-only line gives no words and does nothing.
		string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// Invariant parsing makes "0.5" read the same on any machine locale. A missing argument
		// throws IndexOutOfRangeException and a bad number throws FormatException.
		float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0])
		{
			case "wait": Wait(F(1)); break;
			case "click": Button(w[1]).Click(); break;
			case "press": Button(w[1]).Press(); break;
			case "release": Button(w[1]).Release(); break;
			// Two frames: the first sees the key go down, the second sees it come up.
			case "key": Key(w[1], true); Key(w[1], false); break;
			case "hold": Key(w[1], true); break;
			case "let": Key(w[1], false); break;
			// With one frame, t stays 0: frame 0 holds the mouse at the point and frame 1 lets it
			// go there.
			case "tap": Drag(F(1), F(2), F(1), F(2), 1); break;
			// Twenty steps take 21 frames; the last one releases at the end point.
			case "drag": Drag(F(1), F(2), F(3), F(4), 20); break;
			case "tilt": Host.SetAcceleration(new Vector3(F(1), F(2), F(3))); break;
			case "pause": Host.Pause(); break;
			case "show": output.Write(Show()); break;
			case "look": output.WriteLine(Look(w[1])); break;
			default: throw new ArgumentException("unknown command: " + w[0]);
		}
	}

	public static void Wait(float seconds)
	{
		// The frame count is rounded from seconds, so 0.5 s runs 30 frames at 1/60 s. It stops
		// early once the game asks to quit.
		for (int i = 0; i < Math.Round(seconds / Host.FrameTime) && !Host.QuitRequested; i++) Host.RunFrame();
	}

	/// <summary>
	/// Searches in depth-first scene order. Only an active object with a tk2dUIItem matches, and
	/// the first match wins.
	/// </summary>
	static tk2dUIItem Button(string name) =>
		Host.SceneObjects().Where(g => g.activeInHierarchy && g.name == name).Select(g => g.GetComponent<tk2dUIItem>()).FirstOrDefault(b => b != null)
		?? throw new ArgumentException("no active button named " + name);

	static void Key(string name, bool held)
	{
		// An unknown key name makes Enum.Parse throw ArgumentException. The frame runs before
		// Input.EndFrame clears the down and up sets, so the game can see the edge.
		Host.SetKey(Enum.Parse<KeyCode>(name), held);
		Host.RunFrame();
	}

	// The mouse held from one point to another over some frames, then let go.
	static void Drag(float x1, float y1, float x2, float y2, int frames)
	{
		for (int i = 0; i <= frames; i++)
		{
			// For 20 frames, i = 10 gives t = 0.5, the midpoint. The mouse is held on every frame
			// but the last.
			float t = frames == 1 ? 0 : i / (float)frames;
			Host.SetMouse(i < frames, new Vector2(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t));
			Host.RunFrame();
		}
	}

	/// <summary>
	/// Walks up the parents, giving for example "game/player/ship_1".
	/// </summary>
	static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;

	/// <summary>
	/// A text mesh's alpha is preferred over a sprite's; an object with neither counts as fully
	/// opaque.
	/// </summary>
	static float Alpha(GameObject g) =>
		g.GetComponent<tk2dTextMesh>() is tk2dTextMesh t ? t.color.a : g.GetComponent<tk2dBaseSprite>() is tk2dBaseSprite s ? s.color.a : 1f;

	/// <summary>The state line, the active texts, then the active buttons.</summary>
	public static string Show()
	{
		X x = X.i;
		AudioSource music = x.audioSource[0];
		var s = new StringBuilder();
		// Lists every screen root that GameObject.Find returns, so several can show at once,
		// comma-separated.
		string screen = string.Join(",", screens.Where(n => GameObject.Find(n) != null));
		s.AppendLine(FormattableString.Invariant($"screen={screen} mode={X.mode} coins={x.coins} record={x.record} score={x.gameScript.loops} lives={x.gameScript.livesTxt.text} music={(music.isPlaying ? music.clip.name : "off")}"));
		foreach (GameObject g in Host.SceneObjects().Where(g => g.activeInHierarchy && g.GetComponent<tk2dTextMesh>() != null))
		{
			float a = Alpha(g);
			// Newlines become " / " so each text stays on one output line. Alpha is printed only
			// below 0.99.
			s.AppendLine(Path(g) + ": " + g.GetComponent<tk2dTextMesh>().text.Replace("\n", " / ") + (a < 0.99f ? FormattableString.Invariant($" (alpha {a:0.00})") : ""));
		}
		var buttons = Host.SceneObjects().Where(g => g.activeInHierarchy && g.GetComponent<tk2dUIItem>() is tk2dUIItem b && b.enabled).Select(g => g.name);
		s.AppendLine("buttons: " + string.Join(" ", buttons));
		return s.ToString();
	}

	/// <summary>One object by name: active, position, rotation z, scale, alpha.</summary>
	public static string Look(string name)
	{
		// Ordering by !active puts active objects first, since false sorts before true, so an
		// active object beats an inactive one of the same name.
		GameObject g = Host.SceneObjects().OrderBy(o => !o.activeInHierarchy).FirstOrDefault(o => o.name == name);
		if (g == null) return name + ": none";
		Transform t = g.transform;
		return FormattableString.Invariant($"{Path(g)}: active={g.activeInHierarchy} position={t.position} rotation={t.eulerAngles.z:0.#} scale={t.localScale} alpha={Alpha(g):0.00}");
	}
}
