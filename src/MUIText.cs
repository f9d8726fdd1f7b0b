using UnityEngine;

/// <summary>
/// A block of text around its anchor. The shown string is laid out in LateUpdate; there is no
/// renderer, so every character is measured with the fixed size of the font style.
/// </summary>
[AddComponentMenu("")]
[ExecuteInEditMode]
public class MUIText : MUIBase
{
	const float defaultCharacterWidth = 0.1f;
	const float defaultLineHeight = 0.2f;

	public string text = string.Empty;
	public MUIFontStyle fontStyle;
	/// <summary>
	/// Width the shown text is held to; 0 means no limit.
	/// </summary>
	public float maxWidth;
	public bool cursorEnabled = true;
	public bool initialized;

	string textData = string.Empty;

	/// <summary>
	/// Shows the entry of that id in the current language (English where that is empty), formatted
	/// with the args. An id of 0 or below clears the text.
	/// </summary>
	public void SetText(ManagedEntryRefStruct mer, params object[] formatArgs)
	{
		LocalizedStringEntry entry = mer.id > 0 ? JsonManager.GetEntry<LocalizedStringEntry>(mer.id) : null;
		if (entry == null)
		{
			SetUnlocalizedText(string.Empty);
			return;
		}

		string localized = entry.GetLocalizedString();
		if (formatArgs != null && formatArgs.Length > 0)
			localized = string.Format(localized, formatArgs);
		SetUnlocalizedText(localized);
	}

	/// <summary>
	/// Looks the entry up by its name, e.g. "SRKSTRK".
	/// </summary>
	public void SetText(string key, params object[] formatArgs)
	{
		SetText((ManagedEntryRef)key, formatArgs);
	}

	public void SetUnlocalizedText(string textString)
	{
		SetUnlocalizedText(textString, false);
	}

	/// <summary>
	/// Lays the text out at once when rebuildNow is set, else in the next LateUpdate.
	/// </summary>
	public void SetUnlocalizedText(string textString, bool rebuildNow)
	{
		text = textString != null ? textString : string.Empty;
		needsRebuild = true;
		if (rebuildNow)
			LateUpdate();
	}

	public void Initialize()
	{
		initialized = true;
		textData = text != null ? text : string.Empty;
		needsRebuild = false;
	}

	public void LateUpdate()
	{
		if (!initialized || needsRebuild || textData != text)
			Initialize();
	}

	/// <summary>
	/// The string as last laid out.
	/// </summary>
	public string GetTextDataCurrentString()
	{
		return textData;
	}

	public override Vector2 GetSize()
	{
		Rect bounds = CalculateTextBounds(textData);
		return new Vector2(bounds.width, bounds.height);
	}

	public float GetFontHeight()
	{
		return fontStyle != null ? fontStyle.lineHeight : defaultLineHeight;
	}

	float GetCharacterWidth()
	{
		return fontStyle != null ? fontStyle.characterWidth : defaultCharacterWidth;
	}

	public Rect CalculateTextBounds(string newText)
	{
		return CalculateTextBounds(newText, false);
	}

	/// <summary>
	/// The rectangle the text would take, relative to the transform: with MiddleLeft, "abc" at 0.1 a
	/// character gives x 0..0.3. Unless ignoreMaxWidth is set, the width is held to maxWidth.
	/// </summary>
	public Rect CalculateTextBounds(string newText, bool ignoreMaxWidth)
	{
		string[] lines = (newText != null ? newText : string.Empty).Split('\n');
		int longest = 0;
		foreach (string line in lines)
		{
			longest = Mathf.Max(longest, line.Length);
		}

		float width = longest * GetCharacterWidth();
		if (!ignoreMaxWidth && maxWidth > 0f)
			width = Mathf.Min(width, maxWidth);
		float height = lines.Length * GetFontHeight();

		Vector3 center = GetAnchorOffset(width, height);
		return new Rect(center.x - width * 0.5f, center.y - height * 0.5f, width, height);
	}

	/// <summary>
	/// The world rectangle of one character of the laid-out string; lines start at the left edge.
	/// </summary>
	Rect GetCharacterRect(int index)
	{
		Rect bounds = CalculateTextBounds(textData, true);
		int line = 0;
		int column = 0;
		for (int i = 0; i < index && i < textData.Length; i++)
		{
			if (textData[i] == '\n')
			{
				line++;
				column = 0;
			}
			else
			{
				column++;
			}
		}

		float characterWidth = GetCharacterWidth();
		float lineHeight = GetFontHeight();
		Vector3 position = transform.position;
		return new Rect(position.x + bounds.xMin + column * characterWidth,
			position.y + bounds.yMax - (line + 1) * lineHeight, characterWidth, lineHeight);
	}

	/// <summary>
	/// Index of the character under a world position and that character's centre, or -1.
	/// </summary>
	public int GetCharacterIndexAtPos(Vector2 pos, out Vector2 cPos)
	{
		for (int i = 0; i < textData.Length; i++)
		{
			if (textData[i] == '\n')
				continue;
			Rect r = GetCharacterRect(i);
			if (pos.x >= r.xMin && pos.x <= r.xMax && pos.y >= r.yMin && pos.y <= r.yMax)
			{
				cPos = new Vector2(r.xMin + r.width * 0.5f, r.yMin + r.height * 0.5f);
				return i;
			}
		}
		cPos = Vector2.zero;
		return -1;
	}

	/// <summary>
	/// World position of one anchor point of a character, e.g. MiddleRight is the middle of its right
	/// edge.
	/// </summary>
	public Vector2 GetAnchorPositionOfCharacterAtIndex(int index, TextAnchor anch)
	{
		Rect r = GetCharacterRect(Mathf.Clamp(index, 0, Mathf.Max(0, textData.Length - 1)));
		if (textData.Length == 0)
			r.width = 0f;
		int column = (int)anch % 3;
		int row = (int)anch / 3;
		return new Vector2(r.xMin + column * r.width * 0.5f, r.yMax - row * r.height * 0.5f);
	}
}
