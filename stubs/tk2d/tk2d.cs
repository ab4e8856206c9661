// Stand-in for the 2D Toolkit add-on (sprites, text meshes and UI buttons), which cannot be had
// here. It keeps the state that the game sets and reads back; nothing is drawn. A button is
// clicked by the host through Click/Press/Release, which send the button's messages.
using System;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class tk2dSprite : tk2dBaseSprite
{
	public tk2dSpriteCollectionData collection;
	public int spriteId;

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collection = newCollection;
		spriteId = newSpriteId;
	}
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public string[] spriteNames = new string[0];

	/// <summary>The index of the named sprite, -1 when the collection has none by that name.</summary>
	public int GetSpriteIdByName(string spriteName) => Array.IndexOf(spriteNames, spriteName);
}

public class tk2dTextMesh : MonoBehaviour
{
	public const float CharacterWidth = 24f, LineHeight = 40f;
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	/// <summary>Width from the longest line's character count and the scale.</summary>
	public Bounds GetEstimatedMeshBoundsForString(string str)
	{
		string[] lines = str.Split('\n');
		int longest = 0;
		foreach (string line in lines) longest = Math.Max(longest, line.Length);
		return new Bounds(Vector3.zero, new Vector3(longest * CharacterWidth * scale.x, lines.Length * LineHeight * scale.y, 0f));
	}
}

/// <summary>A touchable button: sends its messages to the target object. Disabled, it takes no touch.</summary>
public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string onClick = "", onDown = "", onRelease = "";

	public virtual void Click() => Send(onClick);
	public void Press() => Send(onDown);
	public void Release() => Send(onRelease);

	protected void Send(string message)
	{
		if (enabled && sendMessageTarget && message != "") sendMessageTarget.SendMessage(message);
	}
}

/// <summary>A button with an on/off state that a click flips before its message is sent.</summary>
public class tk2dUIToggleButton : tk2dUIItem
{
	public bool IsOn;

	public override void Click()
	{
		if (enabled) IsOn = !IsOn;
		Send(onClick);
	}
}
