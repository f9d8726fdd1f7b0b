/*
 * Turns a MUIText into an editable single-line field, keeping the raw value in `text` and drawing
 * a prefixed or masked, horizontally scrolled slice of it. Edits from the touch-screen keyboard or
 * from key and character handlers go through MatchPattern, which filters by regex and length and
 * then calls UpdateText to set textNeedsUpdate. Update applies the deferred cursor move and
 * re-fits the window (visibleCharsStart, numVisibleChars) to textfield.maxWidth around the cursor,
 * then RefreshImages positions the selection bar. The static keyboardFocus, touchScreenKeyboard
 * and tabFrame are shared by every field, so only one field holds focus, and Focus, Refocus and
 * Defocus hand it over and commit keyboard text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

[RequireComponent(typeof(MUIText)), AddComponentMenu("")]
[RequireComponent(typeof(MUITextBounds))]
public class MUITextInputField : MUIInputBase
{
	/// <summary>
	/// Reference to the Text Field Text Mesh Text
	/// </summary>
	public MUIText textfield;
	/// <summary>
	/// Optional button to hit when enter key pressed
	/// </summary>
	public MUIButtonBase okButton;
	/// <summary>
	/// Maximum length of string
	/// </summary>
	public int maxLength = 20;
	/// <summary>
	/// When true, Enter defocuses the field, but only if nextFieldForTab is null.
	/// </summary>
	public bool defocusOnEnter = false;
	private MUIImage _selectedBG;
	[RequireType(typeof(MUIColor))]
	public AssetManagerRef cursorColor = (AssetManagerRef)"Color_Grey50";
	private MUIImage _cursor;
	[RequireType(typeof(MUIColor))]
	public AssetManagerRef selectedColor = (AssetManagerRef)"Color_Grey50";
	
	/// <summary>
	/// Drawn before the text but never stored in `text`; the cursor index cannot go below its
	/// length.
	/// </summary>
	public string prefix;
	/// <summary>
	/// Filter string with regex to be a string of standard characters.
	/// If null or empty, any character is allowed
	/// </summary>
	public string pattern = @"^$|^[a-zA-Z]+[a-zA-Z0-9\-\ ]*";
	/// <summary>
	/// Used in place of `pattern` when emailField is true.
	/// </summary>
	public string emailPattern = @"^$|^[a-zA-Z]+[a-zA-Z0-9\-_\ \@\.]*";
	/// <summary>
	/// Next Text Input Field to focus on if tab is pressed
	/// </summary>
	public MUITextInputField nextFieldForTab;
	/// <summary>
	/// Shift+Tab target; TabPastEnd also follows this chain.
	/// </summary>
	public MUITextInputField previousFieldForTab;
	/// <summary>
	/// Passed to TouchScreenKeyboard.Open together with the flags below, placeholder and the
	/// current text.
	/// </summary>
	internal TouchScreenKeyboardType keyboardType;
	public bool autocorrection;
	public bool multiline;
	public bool secure;
	public bool alert;
	
	public bool emailField;

	/// <summary>
	/// Raw value without prefix or masking; cursor and selection indices are positions in this
	/// string.
	/// </summary>
	private string text = string.Empty;
	public string placeholder = string.Empty;

	/// <summary>
	/// -1 marks no selection; DeselectAll writes these backing fields directly, because the setters
	/// would clamp -1 to 0.
	/// </summary>
	private int _selectionStartIndex = -1;
	private int _selectionEndIndex = -1;

	/// <summary>
	/// String last sent to textfield; RefreshImages compares it with the displayed string before
	/// placing the cursor.
	/// </summary>
	private string lastDisplayedString = string.Empty;
	/// <summary>
	/// -1 forces the next RefreshImages to place the cursor again.
	/// </summary>
	private int lastCursorIndex = -1;

	/// <summary>
	/// Static, so every field shares one keyboard and one focus owner.
	/// </summary>
	static TouchScreenKeyboard touchScreenKeyboard;
	static MUITextInputField keyboardFocus;
	private MUICallback focusCallback;
	private MUICallback defocusCallback;

	/// <summary>
	/// Window into the display string (prefix plus text or mask): first character shown and how
	/// many are shown.
	/// </summary>
	private int visibleCharsStart;
	private int numVisibleChars;

	private int _cursorIndex;

	private bool	initialized = false;
	private int dragStart;
	private bool dragging;

	/// <summary>
	/// Set whenever text, window or selection changes; Update rebuilds the displayed slice and
	/// clears it.
	/// </summary>
	private bool textNeedsUpdate;
	/// <summary>
	/// Set by MoveCursorToEnd; Update moves the cursor after input has been applied.
	/// </summary>
	private bool	delayedCursorMoveToEnd;
	
	public delegate void SucessfulPatternMatchCallback();
	
	/// <summary>
	/// Frame of the last Tab or Enter; a field refuses another one in the same frame, so a newly
	/// focused field does not react to the same key press.
	/// </summary>
	static int tabFrame = -1;

	/// <summary>
	/// States of the window search in Update: trimming the start or end, growing them, or doing one
	/// last rebuild.
	/// </summary>
	private enum VisibleUpdateState
	{
		Initialize = 0,
		IncreasingStart = 1,
		DecreasingStart = 2,
		IncreasingEnd = 3,
		DecreasingEnd = 4,
		Quit = 5,
	}

	/// <summary>
	/// Created on first access as a child image tinted with selectedColor.
	/// </summary>
	private MUIImage selectedBG
	{
		get
		{
			if (_selectedBG == null)
			{
				_selectedBG = CreateMUIIMage("SelectedBG");
				_selectedBG.SetColor(selectedColor.Get<MUIColor>().color);
			}
			return _selectedBG;
		}
	}

	private MUIImage cursor
	{
		get
		{
			return null;
		}
	}
	/// <summary>
	/// The child sits at local origin with identity rotation and unit scale, so it moves with this
	/// field.
	/// </summary>
	private MUIImage	CreateMUIIMage(string nameIn)
	{
		var go = new GameObject(nameIn);
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		MUIImage img = go.AddComponent<MUIImage>() as MUIImage;
		img.SetImageTexture(AssetManager.GetAsset<MUITextureAsset>("UI_White_Opaque", true));
		return img;
	}

	private int selectionStartIndex
	{
		set
		{
			_selectionStartIndex = Mathf.Clamp(value, 0, text.Length);
		}
		get
		{
			return _selectionStartIndex;
		}
	}
	private int selectionEndIndex
	{
		set
		{
			_selectionEndIndex = Mathf.Clamp(value, 0, text.Length);
		}
		get
		{
			return _selectionEndIndex;
		}
	}
	/// <summary>
	/// End minus start, so this assumes start is not past end; outside play mode any selection
	/// counts as 1.
	/// </summary>
	private int selectedCount
	{
		get
		{
			if (!hasSelection)
				return 0;
			if (Application.isPlaying)
				return selectionEndIndex - selectionStartIndex;
			return 1;
		}
	}

	/// <summary>
	/// Both ends must be set (not -1), within the current text and different from each other.
	/// </summary>
	private bool hasSelection
	{
		get
		{
			int length = Mathf.Max(0, this.text.Length);
			return selectionStartIndex != selectionEndIndex
				&& selectionStartIndex >= 0 && selectionEndIndex >= 0
				&& selectionStartIndex <= length && selectionEndIndex <= length;
		}
	}
	
	/// <summary>
	/// Setter clamps to [0, text.Length], then raises to the prefix length; with a 2-character
	/// prefix, setting 0 gives 2. Outside play mode the getter returns 0.
	/// </summary>
	private int cursorIndex
	{
		set
		{
			_cursorIndex = Mathf.Clamp(value, 0, text.Length);

			if (prefix != null && prefix.Length > 0)
				_cursorIndex = Mathf.Max(_cursorIndex, prefix.Length);
		}
		get
		{
			// Make sure it's never out of bounds.
			if (prefix != null && prefix.Length > 0)
				_cursorIndex = Mathf.Max(_cursorIndex, prefix.Length);
			if (Application.isPlaying)
				return _cursorIndex;
			return 0;
		}
	}

	void Awake()
	{
		Initialize();
		lastCursorIndex = -1;
	}

	/// <summary>
	/// Runs once and only in play mode. It takes the starting text from the MUIText and grows
	/// maxLength to fit it, so maxLength 20 with a 25-character starting text becomes 25.
	/// </summary>
	public void Initialize()
	{
		if (!Application.isPlaying)	return;
		if (initialized)				return;
		
		this.inputFlags |= MUIInputFlags.DraggableHorizontal;
		if (textfield == null)
		{
			textfield = this.GetComponent<MUIText>();
			if (textfield == null)
			{
				Debug.LogError("No MUIText for MUITextField.");
				return;
			}
		}
		text = textfield.text;
		if (maxLength < text.Length)
			maxLength = text.Length;

		// Don't show the cursor, we're on our own.
		textfield.cursorEnabled = false;
		
		// The field and the selection bar use the text's anchor, so their positions line up with
		// character positions.
		this.anchorFrom = textfield.anchorFrom;
		selectedBG.anchorFrom = textfield.anchorFrom;

		UpdateText(text);
		MoveCursorToEnd();
		DeselectAll();

		// Clearing the flag before Initialize makes the MUIText initialize again with the settings
		// just changed.
		textfield.initialized = false;
		textfield.Initialize();

		RefreshImages();

		initialized = true;
	}

	/// <summary>
	/// Bypasses MatchPattern; the cursor moves to the end on the next Update.
	/// </summary>
	public void SetText(string s)
	{
		UpdateText(s);
		MoveCursorToEnd();
	}

	public string GetText()
	{
		return text;
	}

	/// <summary>
	/// Initialize does nothing outside play mode, so in the editor this only resets the display.
	/// </summary>
	void OnEnable()
	{
		if (!initialized)				this.Initialize();
		
		base.useGUILayout = false;
		this.ActivateCursor(keyboardFocus == this || Application.isPlaying == false);
		
		UpdateText(text);
		MoveCursorToEnd();

		dragging = false;
	}
	/// <summary>
	/// Defocus releases the shared keyboard if this field owns it.
	/// </summary>
	void OnDisable()
	{
		if (!Application.isPlaying)	return;
		
		ActivateCursor(false);
		UpdateText(text);
		Defocus();
	}	

	/// <summary>
	/// Click focuses; a click on an already focused field also places the cursor under the mouse.
	/// Every event is still passed to the base class.
	/// </summary>
	public override bool DoEvent(MUIEvent ev)
	{
		if (!Application.isPlaying)	return false;
		
		switch (ev)
		{
			case MUIEvent.Click:
				if (this.enabled)
				{
					if (keyboardFocus == this)
					{
						DeselectAll();
						MoveCursorToMousePosition();
					}
					Focus();
				}
				break;
			case MUIEvent.DoubleClick:
				if (this.enabled)
				{
					Focus();
					// Double-click toggles: selects all unless everything is already selected, in
					// which case it clears the selection and places the cursor.
					if (this.selectedCount < this.text.Length)
						SelectAll();
					else
					{
						DeselectAll();
						MoveCursorToMousePosition();
					}
				}
				break;
			case MUIEvent.DragBegin:
				if (this.enabled)
				{
					Focus();
					if (!this.dragging)
					{
						// The drag start is saved in visible coordinates and converted to a text
						// index for the cursor.
						int index = this.MouseOverCharacterPosition();
						if (index >= 0)
						{
							DeselectAll();
							this.dragStart = index;
							this.cursorIndex = GetTextIndexFromVisibleIndex(this.dragStart);
							this.dragging = true;
						}
					}
				}
				break;
			case MUIEvent.DragEnd:
				dragging = false;
				break;
			case MUIEvent.FocusLost:
				this.Defocus();
				break;
			default:
				break;
		}
		return base.DoEvent(ev);
	}

	private void	MoveCursorToMousePosition()
	{
		int index = MouseOverCharacterPosition();
		if (index < 0)
			return;
		cursorIndex = GetTextIndexFromVisibleIndex(index);
	}
	/// <summary>
	/// Visible indices count prefix characters, so the prefix length is subtracted and the window
	/// start added; prefix length 2, start 0, visible 5 gives 3. The result is capped at text plus
	/// prefix length.
	/// </summary>
	private int	GetTextIndexFromVisibleIndex(int index)
	{
		int prefixLen = prefix != null ? prefix.Length : 0;
		// prefix is only on the visible area, account for that!
		index -= prefixLen;
		int textLen = this.text.Length + prefixLen;
		return Mathf.Min(textLen, visibleCharsStart + index);
	}
	/// <summary>
	/// Inverse of the above, floored at 0: text index 3, prefix 2, start 1 gives visible index 4.
	/// </summary>
	private int	GetVisibleIndexFromTextIndex(int index)
	{
		int prefixLen = prefix != null ? prefix.Length : 0;
		// prefix is only on the visible area, account for that!
		index += prefixLen;
		return Mathf.Max(0, index - visibleCharsStart);
	}
	/// <summary>
	/// Converts the mouse to world space with the MUI camera and asks the text which character is
	/// there. If the point is right of that character's position, the index moves past it. A miss
	/// returns 0, so -1 comes back only when textfield is null.
	/// </summary>
	private int	MouseOverCharacterPosition()
	{
		if (textfield == null)
			return -1;
		var mousePos = MUISystem.instance.camera.ScreenToWorldPoint(InputEx.mousePosition);
		Vector2 cPos;
		int index = textfield.GetCharacterIndexAtPos((Vector2) mousePos, out cPos);
		if (index != -1 && mousePos.x > cPos.x)
			index++;
		if (index == -1)
			return 0;
		return index;
	}

	/// <summary>
	/// Order matters: input first, then the deferred cursor move, then the window follows the
	/// cursor, and only then the rebuild and selection refresh.
	/// </summary>
	void Update()
	{
		if (!Application.isPlaying)	return;
		// Main update loop.
		if (keyboardFocus == this)
			CheckInputs();

		if (delayedCursorMoveToEnd)
		{
			cursorIndex = text.Length;
			delayedCursorMoveToEnd = false;
		}
		// Cursor left of the window: the window now starts at the cursor.
		if (cursorIndex < visibleCharsStart)
		{
			visibleCharsStart = cursorIndex;
			textNeedsUpdate = true;
		}
		// Cursor right of the window: widen it to reach the cursor.
		if (cursorIndex > visibleCharsStart + numVisibleChars)
		{
			numVisibleChars = cursorIndex - visibleCharsStart;
			textNeedsUpdate = true;
		}
		// A window starting at the end of non-empty text would show nothing, so it backs up one
		// character.
		if (visibleCharsStart == text.Length && text.Length > 0)
		{
			visibleCharsStart = text.Length - 1;
			textNeedsUpdate = true;
		}

		if (textNeedsUpdate)
		{
			var displayText = text;
			if (secure)
				displayText = new string('*', text.Length);
			if (prefix != null)
				displayText = prefix + displayText;
			// Start from everything after visibleCharsStart; the loop below trims or grows this to
			// fit maxWidth.
			visibleCharsStart = Mathf.Min(displayText.Length, visibleCharsStart);
			numVisibleChars = displayText.Length - visibleCharsStart;
			string newText = displayText;

			// Search loop: e.g. 10 characters of 10 units each, maxWidth 55, cursor 10 at the end.
			// Width 100 is too wide and the cursor is not inside the window, so the state is
			// IncreasingStart, and start steps 1..5 until width 50 < 55 leaves characters 5-9.
			int state = (int)VisibleUpdateState.Initialize;
			while(true)
			{
				newText = displayText.Remove(0, visibleCharsStart);
				int charsBeyondDisplay = newText.Length - numVisibleChars;
				if (charsBeyondDisplay > 0)
					newText = newText.Remove(newText.Length - charsBeyondDisplay);
				var rect = textfield.CalculateTextBounds(newText, true);
				float max = textfield.maxWidth;
				// An exact fit ends the search at once.
				if (rect.width == max)
					break;
				if ((VisibleUpdateState)state == VisibleUpdateState.Quit)
					break;

				if (state == (int)VisibleUpdateState.Initialize)
				{
					// Too wide: trim the end if the cursor is inside the window, otherwise trim
					// the start. Too narrow: grow the end if the cursor is inside the window,
					// otherwise grow the start backwards.
					if (rect.width > max)
 					{
						if (cursorIndex < visibleCharsStart + numVisibleChars)
							state = (int)VisibleUpdateState.DecreasingEnd;
						else
							state = (int)VisibleUpdateState.IncreasingStart;
					}
					else
					{
						if (cursorIndex < visibleCharsStart + numVisibleChars)
							state = (int)VisibleUpdateState.IncreasingEnd;
						else
							state = (int)VisibleUpdateState.DecreasingStart;
					}
				}
				
				if ((VisibleUpdateState)state == VisibleUpdateState.IncreasingStart
					|| (VisibleUpdateState)state == VisibleUpdateState.DecreasingEnd)
				{
					// Trimming stops as soon as the slice is narrower than maxWidth.
					if (rect.width < max)
						break;
					if ((VisibleUpdateState)state == VisibleUpdateState.IncreasingStart)
					{
						if (visibleCharsStart >= (displayText.Length - 1) || numVisibleChars <= 1)
							break;
						// Trimming further would hide the cursor at the left edge, so the search
						// switches to trimming the end.
						if (visibleCharsStart == cursorIndex)
							state = (int)VisibleUpdateState.DecreasingEnd;
						else
						{
							visibleCharsStart++;
							numVisibleChars--;
						}
					}
					else
					{
						if (numVisibleChars <= 1)
							break;
						// The cursor sits at the right edge, so the search switches to trimming
						// the start.
						if (visibleCharsStart+numVisibleChars == cursorIndex)
							state = (int)VisibleUpdateState.IncreasingStart;
						else
						{
							numVisibleChars--;
						}
					}
				}
				else if ((VisibleUpdateState)state == VisibleUpdateState.DecreasingStart
					|| (VisibleUpdateState)state == VisibleUpdateState.IncreasingEnd)
				{
					// Growing overshot maxWidth: step back one and let the Quit state rebuild
					// newText once more before leaving.
					if (rect.width > max)
					{
						if ((VisibleUpdateState)state == VisibleUpdateState.DecreasingStart)
							visibleCharsStart++;
						else
							numVisibleChars--;
						state = (int)VisibleUpdateState.Quit;
						continue;
					}

					// The whole display string fits, so there is nothing left to grow.
					if (visibleCharsStart <= 0 && visibleCharsStart + numVisibleChars >= displayText.Length)
						break;

					if ((VisibleUpdateState)state == VisibleUpdateState.DecreasingStart)
					{
						// Nothing left before the window, so the search switches to growing the
						// end.
						if (visibleCharsStart <= 0)
							state = (int)VisibleUpdateState.IncreasingEnd;
						else
						{
							visibleCharsStart--;
							numVisibleChars++;
						}
					}
					else
					{
						// Nothing left after the window, so the search switches to growing the
						// start.
						if (numVisibleChars + visibleCharsStart >= displayText.Length)
							state = (int)VisibleUpdateState.DecreasingStart;
						else
						{
							numVisibleChars++;
						}
					}
				}
			}

			// Update the displayed text.
			if (textfield != null)
				textfield.SetUnlocalizedText(newText, false);
			// Force a cursor update.  We need to redraw
			// because the text changed.
			lastCursorIndex = -1;
			// Kept for the string check in RefreshImages.
			lastDisplayedString = newText;
			textNeedsUpdate = false;
		}

		// Update the cursor and selection bar only if we have focus.
		if (keyboardFocus == this)
		{
			if (textfield == null)
				return;
			RefreshImages();
		}
		else
		{
			// If we don't have the keyboard focus, and we can see the
			// cursor, make it invisible.
			if (cursor != null && cursor.gameObject.activeSelf)
				ActivateCursor(false);
		}
	}

	/// <summary>
	/// Called from Update only for the focused field. While the keyboard is open, its whole text
	/// replaces the field text each frame through MatchPattern. Once it closes (done or canceled),
	/// focus goes to nextFieldForTab or is dropped.
	/// </summary>
	private void CheckInputs()
	{
		if (!Application.isPlaying)	return;
		
		// Get all the inputs...
		if (keyboardFocus == this && touchScreenKeyboard != null)
		{
			if (touchScreenKeyboard.active)
			{
				MatchPattern(touchScreenKeyboard.text, null);
				MoveCursorToEnd();
			}
			else
			{
				if(touchScreenKeyboard.done || touchScreenKeyboard.wasCanceled)
				{
					Debug.Log("CheckInputs :: active=" + touchScreenKeyboard.active 
						+ ", done=" + touchScreenKeyboard.done);
					if (nextFieldForTab != null)
						nextFieldForTab.Focus();
					else
						Defocus();
				}
			}
		}
	}

	/// <summary>
	/// Handles a batch of typed characters one at a time: 8 is backspace, Enter is taken once per
	/// frame through tabFrame, and any other character replaces the selection and is inserted at
	/// the cursor.
	/// </summary>
	private void ParseInputString(string inputString)
	{
		// Loop through all the characters inputted this frame...
		for (int i = 0; i < inputString.Length; ++i)
		{
			// Just a local variable from the class member variable. We will
			// copy it back to the member variable right before we return.
			int cursorTextIndex = Mathf.Clamp(cursorIndex, 0, text.Length);

			// Get the specific character
			var ch = inputString[i];
			// BACKSPACE
			if (ch == 8)
			{
				// Process backspaces
				if (text.Length > 0)
				{
					if (cursorTextIndex > 0 || hasSelection) // Check if we have a selection.
					{
						string newString;
						int newCursorTextPos = cursorIndex;
						if (hasSelection)
						{
							newString = text.Remove(selectionStartIndex, this.selectedCount);
							newCursorTextPos = selectionStartIndex;
							DeselectAll();
						}
						else
						{
							// Text "abc" with the cursor at 2 becomes "ac" with the cursor at 1.
							newString = text.Remove(cursorTextIndex - 1, 1);
							newCursorTextPos -= 1;
						}
						MatchPattern(newString, null);
						// Set even if MatchPattern rejected the string; the setter clamps to
						// whatever text now holds.
						cursorIndex = newCursorTextPos; 
						ActivateCursor(true);
					}
				}
			}
			// New line. Focus to next if there is one.
			else if ((ch == '\n' || ch == '\r') && tabFrame < Time.frameCount)
			{
				// Enter also clicks okButton, then moves focus or, with defocusOnEnter, drops it.
				if (okButton != null)
					okButton.DoEvent(MUIEvent.Click);
				if(nextFieldForTab != null)
				{
					nextFieldForTab.Focus();
				}
				else if (defocusOnEnter)
				{
					Defocus();
				}
				tabFrame = Time.frameCount;
			}
			else
			{
				string newString = this.text;
				if (hasSelection)
				{
					newString = newString.Remove(selectionStartIndex, selectedCount);
					cursorTextIndex = selectionStartIndex;
					DeselectAll();
				}
				// At maxLength the character is dropped, but a replaced selection still goes
				// through MatchPattern, so typing over a selection at full length deletes it.
				if (newString.Length < maxLength)
				{
					// Add the character. Insert if we're not at the end.
					if (cursorTextIndex == newString.Length)
						newString = newString + new string(ch, 1);
					else
						newString = newString.Insert(cursorTextIndex, new string(ch, 1));
					cursorTextIndex++;
				}
				// The cursor advances only when the filter kept the whole string, i.e. the typed
				// character was accepted.
				MatchPattern(newString, delegate()
				{
					cursorIndex = cursorTextIndex; 	
				});
			}
		}
	}

	/// <summary>
	/// Moves once, waits 0.25 s, then repeats every 0.05 s while the key is held; it stops on
	/// release or on a new press of that key.
	/// </summary>
	System.Collections.IEnumerator ChangeCursorIndexWithRepeat(SucessfulPatternMatchCallback changeCursor, KeyCode key)
	{
		changeCursor();
		
		yield return new WaitForSeconds(0.25f);
		
		while (InputEx.GetKey(key) && !InputEx.GetKeyDown(key) && !InputEx.GetKeyUp(key))
		{
			changeCursor();
			yield return new WaitForSeconds(0.05f);
		}
	}

	/// <summary>
	/// Checks keys in a fixed order; the first match acts and returns true. Arrow keys start the
	/// repeat coroutine instead of moving directly.
	/// </summary>
	private bool CheckForSpecialKeys(ref string inputString)
	{
		bool anySelectKeyDown = InputEx.GetKey(KeyCode.LeftShift) || InputEx.GetKey(KeyCode.RightShift);
		
		if (InputEx.GetKeyDown(KeyCode.LeftArrow))
		{
			StopCoroutine("ChangeCursorIndexWithRepeat");
			StartCoroutine(ChangeCursorIndexWithRepeat(new SucessfulPatternMatchCallback(DecreaseCursorIndex), KeyCode.LeftArrow));
			return true;
		}
		if (InputEx.GetKeyDown(KeyCode.RightArrow))
		{
			StopCoroutine("ChangeCursorIndexWithRepeat");
			StartCoroutine(ChangeCursorIndexWithRepeat(new SucessfulPatternMatchCallback(IncreaseCursorIndex), KeyCode.RightArrow));
			return true;
		}

		// Handle up arrow, home
		if (InputEx.GetKeyDown(KeyCode.UpArrow) || InputEx.GetKeyDown(KeyCode.Home)
		   || InputEx.GetKeyDown(KeyCode.PageUp))
		{
			// Shift+Home/Up/PageUp extends the selection to the start, anchoring its end at the
			// cursor when nothing was selected.
			if (anySelectKeyDown)
			{
				if (!hasSelection)
					selectionEndIndex = cursorIndex;
				selectionStartIndex = 0;
				cursorIndex = selectionStartIndex;
				textNeedsUpdate = true;
			}
			else
			{
				DeselectAll();
				cursorIndex = 0;
				ActivateCursor(true);
				textNeedsUpdate = true;
			}
			return true;
		}
		
		// Handle down arrow, end
		if (InputEx.GetKeyDown(KeyCode.DownArrow) || InputEx.GetKeyDown(KeyCode.End)
		    || InputEx.GetKeyDown(KeyCode.PageDown))
		{
			// Shift+End/Down/PageDown extends the selection to the end, anchoring its start at the
			// cursor when nothing was selected.
			if (anySelectKeyDown)
			{
				if (!hasSelection)
					selectionStartIndex = cursorIndex;
				selectionEndIndex = text.Length;
				cursorIndex = selectionEndIndex;
				textNeedsUpdate = true;
			}
			else
			{
				DeselectAll();
				cursorIndex = text.Length;
				ActivateCursor(true);
				textNeedsUpdate = true;
			}
			return true;
		}

		// Handle select all.
		if (InputEx.GetKey(KeyCode.LeftControl) || InputEx.GetKey(KeyCode.RightControl)) // Check if we have control in addition.
		{
			if (InputEx.GetKeyDown(KeyCode.A))
			{
				SelectAll();
				return true;
			}
		}
		
		// Forward delete
		if (InputEx.GetKeyDown(KeyCode.Delete))
		{
			// Removes the selection or the character after the cursor; "abc" with the cursor at 1
			// becomes "ac" with the cursor still at 1.
			int cursorTextIndex = cursorIndex;
			if (text.Length > 0)
			{
				if (cursorTextIndex < text.Length || hasSelection) 
				{
					int newCursorTextPos = cursorIndex;
					string newString;
					if (hasSelection)
					{
						newString = text.Remove(selectionStartIndex, selectedCount);
						newCursorTextPos = selectionStartIndex;
						DeselectAll();
					}
					else
					{
						newString = text.Remove(cursorTextIndex, 1);
					}
					MatchPattern(newString, delegate()
					{
						cursorIndex = newCursorTextPos; 	
					});
					ActivateCursor(true);
				}
			}
			return true;
		}
		
		// Tab
		if (InputEx.GetKeyDown(KeyCode.Tab))
		{
			// With no link in the pressed direction, focus wraps around: Shift+Tab walks
			// nextFieldForTab to the last field, and Tab walks previousFieldForTab to the first.
			if (tabFrame < Time.frameCount)
			{
				if (InputEx.GetKey(KeyCode.LeftShift) || InputEx.GetKey(KeyCode.RightShift))
				{
					if(previousFieldForTab != null)
						previousFieldForTab.Focus();
					else
						TabPastEnd(field => field.nextFieldForTab);
				}
				else if (nextFieldForTab != null)
				{
					nextFieldForTab.Focus();
				}
				else
				{
					TabPastEnd(field => field.previousFieldForTab);
				}
				tabFrame = Time.frameCount;
			}
			return true;
		}
		
		return false;
	}

	delegate MUITextInputField NextTextFieldGenerator (MUITextInputField field);

	/// <summary>
	/// Follows the generator from this field until it returns null or a field already seen, which
	/// stops on cycles, then focuses the last field reached. If the first step returns null,
	/// nothing happens.
	/// </summary>
	void TabPastEnd (NextTextFieldGenerator generator)
	{
		HashSet<MUITextInputField> fields = new HashSet<MUITextInputField> ();
		MUITextInputField current = generator (this) ;
		fields.Add (this);
		fields.Add (current);
		if (current != null) {
			while (true) {
				MUITextInputField next = generator (current);
				if (next == null || fields.Contains (next))
					break;
				current = next;
				fields.Add (current);
			}
			current.Focus ();
		}
	}
	
	/// <summary>
	/// Strips leading whitespace (an empty char array makes TrimStart trim whitespace). With no
	/// pattern, a string within maxLength (0 means no limit) is accepted. Otherwise all matches are
	/// joined; with no match the text is left as it was. The callback runs only when filtering
	/// removed nothing.
	/// </summary>
	private void MatchPattern (string newText, SucessfulPatternMatchCallback SuccessCallback) 
	{
		string patternToMatch = emailField ? emailPattern : pattern;
		newText = newText.TrimStart(new char[]{});
		if (string.IsNullOrEmpty(patternToMatch))
		{
			if (maxLength == 0 || newText.Length <= maxLength)
			{
				UpdateText(newText);
				if(SuccessCallback != null)
					SuccessCallback();
			}
		}
		else
		{
			int currLength = newText.Length;
			MatchCollection matches = Regex.Matches(newText, patternToMatch);
			if (matches.Count > 0)
			{
				newText = string.Empty;
				for (int i = 0; i < matches.Count; i++)
				{
					newText += matches[i].Groups[0].Value;
				}
				if (maxLength == 0 || newText.Length <= maxLength)
				{
					UpdateText(newText);
					if(currLength == newText.Length && SuccessCallback != null)
						SuccessCallback();
				}
			}
		}
	}

	/// <summary>
	/// Null becomes empty; a redraw is flagged only when the value actually changes.
	/// </summary>
	private void UpdateText(string s)
	{
		if (s == null)
			s = string.Empty;
		if (text != s)
		{
			text = s;
			textNeedsUpdate = true;
		}
	}

	/// <summary>
	/// Deferred so the cursor lands on the final text after this frame's input has been applied in
	/// Update.
	/// </summary>
	void MoveCursorToEnd()
	{
		delayedCursorMoveToEnd = true;
	}

	/// <summary>
	/// With Shift, moves whichever selection edge holds the cursor: no selection and cursor 3 gives
	/// start = end = 3, then start 2, so 2..3 is selected. Without Shift, a selection collapses to
	/// its start, then the cursor moves left one, so selection 2..5 leaves the cursor at 1.
	/// </summary>
	void DecreaseCursorIndex()
	{
		bool anySelectKeyDown = InputEx.GetKey(KeyCode.LeftShift) || InputEx.GetKey(KeyCode.RightShift);
		if (anySelectKeyDown)
		{
			if (!hasSelection)
			{
				selectionStartIndex = cursorIndex;
				selectionEndIndex = selectionStartIndex;
			}
			if (selectionStartIndex == cursorIndex)
			{
				selectionStartIndex  = Mathf.Clamp(selectionStartIndex - 1, 0, text.Length);
				cursorIndex = selectionStartIndex;
			}
			else
			{
				selectionEndIndex = Mathf.Clamp(selectionEndIndex - 1, 0, text.Length);
				cursorIndex = selectionEndIndex;
			}
		}
		else
		{
			if (hasSelection)
			{
				cursorIndex = selectionStartIndex;
				DeselectAll();
			}
			cursorIndex = Mathf.Clamp(cursorIndex-1, 0, text.Length);
		}
		ActivateCursor(true);
	}
	
	/// <summary>
	/// Mirror of DecreaseCursorIndex: with Shift, the edge holding the cursor moves right; without
	/// Shift, a selection collapses to its end before the cursor moves right one.
	/// </summary>
	void IncreaseCursorIndex()
	{
		bool anySelectKeyDown = InputEx.GetKey(KeyCode.LeftShift) || InputEx.GetKey(KeyCode.RightShift);
		if (anySelectKeyDown)
		{
			if (!hasSelection)
			{
				selectionStartIndex = cursorIndex;
				selectionEndIndex = selectionStartIndex;
			}
			if (selectionEndIndex == cursorIndex)
			{
				selectionEndIndex  = Mathf.Clamp(selectionEndIndex + 1, 0, text.Length);
				cursorIndex = selectionEndIndex;
			}
			else
			{
				selectionStartIndex = Mathf.Clamp(selectionStartIndex + 1, 0, text.Length);
				cursorIndex = selectionStartIndex;
			}
		}
		else
		{
			if (hasSelection)
			{
				cursorIndex = selectionEndIndex;
				DeselectAll();
			}
			// Don't increment past the end of the text.
			cursorIndex = Mathf.Clamp(cursorIndex+1, 0, text.Length);
		}
		ActivateCursor(true);
	}

	private void ActivateCursor(bool on)
	{
		if (!Application.isPlaying)	return;
	}

	public static MUITextInputField GetKeyboardFocus()
	{
		return keyboardFocus;
	}

	/// <summary>
	/// Sets this text field to have keyboard focus and
	/// and removes focus from the last one if there is one 
	/// </summary>
	public void Focus()
	{
		if (keyboardFocus != this && keyboardFocus != null)
			keyboardFocus.Refocus();

		if (keyboardFocus != this)
		{
			keyboardFocus = this;
			TouchScreenKeyboard.hideInput = false;
			touchScreenKeyboard = TouchScreenKeyboard.Open(text, keyboardType, autocorrection, multiline, secure, alert, placeholder);
			if (focusCallback != null)
				focusCallback();
		}
		else if (keyboardFocus == this && touchScreenKeyboard != null && !touchScreenKeyboard.active)
		{
			TouchScreenKeyboard.hideInput = false;
			touchScreenKeyboard = TouchScreenKeyboard.Open(text, keyboardType, autocorrection, multiline, secure, alert, placeholder);
		}
	}

	/// <summary>
	/// This gets called before another Input Field gets focus,
	/// </summary>
	public void Refocus()
	{
		// Commits the shared keyboard text unless it was canceled, fires the defocus callback and
		// clears the selection; the keyboard reference stays for Focus to replace.
		if (touchScreenKeyboard != null && !touchScreenKeyboard.wasCanceled)
		{
			MatchPattern(touchScreenKeyboard.text.Trim(), null);
			MoveCursorToEnd();
		}
		if (this.gameObject != null && defocusCallback != null)
			defocusCallback();
		DeselectAll();
		dragging = false;
	}

	/// <summary>
	/// Works only for the focus owner. It commits the keyboard text unless canceled, closes the
	/// keyboard, clears both statics and fires the defocus callback.
	/// </summary>
	public void Defocus()
	{
		if (keyboardFocus != this)
			return;

		if (touchScreenKeyboard != null)
		{
			if (!touchScreenKeyboard.wasCanceled)
			{
				MatchPattern(touchScreenKeyboard.text.Trim(), null);
				MoveCursorToEnd();
				touchScreenKeyboard.active = false;	
			}
			touchScreenKeyboard = null;
		}

		keyboardFocus = null;
		if (this.gameObject != null && defocusCallback != null)
			defocusCallback();
		DeselectAll();
		dragging = false;
	}
	/// <summary>
	/// Select the entire string.
	/// </summary>
	public void SelectAll()
	{
		// The cursor goes to the end of the selection.
		selectionStartIndex = 0;
		selectionEndIndex = text.Length;
		cursorIndex = selectionEndIndex;
	}
	/// <summary>
	/// Deselect the entire string.
	/// </summary>
	public void DeselectAll()
	{
		_selectionStartIndex = _selectionEndIndex = -1;
	}

	/// <summary>
	/// Force a selection image update.
	/// </summary>
	public void RefreshImages()
	{
		// Places the selection bar over the visible slice. Each edge is the left edge of the first
		// visible character when it falls before the window, the right edge of the last visible
		// character when past it, and otherwise the right edge of the character before it.
		if (textfield == null)
			return;
		var yLoc = this.transform.position.y + textfield.GetAnchorFromOffset().y;

		if (selectedBG != null)
		{
			selectedBG.SetHeight(textfield.GetFontHeight());
			// If text shrank below the stored selection, the selection is widened to all of the
			// new text.
			if (selectedCount > text.Length)
				SelectAll();
			if (!hasSelection)
			{
				if (Application.isPlaying)
					selectedBG.gameObject.SetActive(false);
			}
			else
			{
				selectedBG.gameObject.SetActive(true);
				// Update the selection image to match
				// the current selection.
				Vector2 startPos = Vector2.zero;
				if (selectionStartIndex <= visibleCharsStart)
				{
					startPos = textfield.GetAnchorPositionOfCharacterAtIndex(0, SwapAnchorToLeft(anchorFrom));
				}
				else if (selectionStartIndex >= visibleCharsStart + numVisibleChars)
				{
					startPos = textfield.GetAnchorPositionOfCharacterAtIndex(numVisibleChars-1, SwapAnchorToRight(anchorFrom));
				}
				else
				{
					int index = GetVisibleIndexFromTextIndex(selectionStartIndex-1);
					startPos = textfield.GetAnchorPositionOfCharacterAtIndex(index, SwapAnchorToRight(anchorFrom));
				}

				Vector2 endPos = Vector2.zero;
				if (selectionEndIndex <= visibleCharsStart)
				{
					endPos = textfield.GetAnchorPositionOfCharacterAtIndex(0, SwapAnchorToLeft(anchorFrom));
				}
				else if (selectionEndIndex >= visibleCharsStart + numVisibleChars)
				{
					endPos = textfield.GetAnchorPositionOfCharacterAtIndex(numVisibleChars-1, SwapAnchorToRight(anchorFrom));
				}
				else
				{
					int index = Mathf.Min(numVisibleChars-1, GetVisibleIndexFromTextIndex(selectionEndIndex-1));
					endPos = textfield.GetAnchorPositionOfCharacterAtIndex(index, SwapAnchorToRight(anchorFrom));
				}

				float width = endPos.x - startPos.x;
				// The bar sits 0.005 in z from the field so it does not overlap the field's own
				// plane.
				selectedBG.transform.position = new Vector3(startPos.x, selectedBG.transform.position.y,
				                                                   this.transform.position.z + 0.005f);
                selectedBG.SetWidth(width);
			}
		}
		
		if (cursor != null)
		{
			if (lastCursorIndex != cursorIndex && lastDisplayedString == textfield.GetTextDataCurrentString())
			{
				// Update the cursor to match the current cursor index position.
				cursor.SetHeight(textfield.GetFontHeight());
				var anch = cursor.anchorFrom;
				Vector3 cPos = Vector3.zero;
				int index = cursorIndex;
				if (cursorIndex == visibleCharsStart)
				{
					anch = SwapAnchorToLeft(cursor.anchorFrom);
				}
				else
				{
					index = cursorIndex-1;
					anch = SwapAnchorToRight(cursor.anchorFrom);
				}
              	int drawIndex = GetVisibleIndexFromTextIndex(index);
                cPos = (Vector3) textfield.GetAnchorPositionOfCharacterAtIndex(drawIndex, anch);
				cPos.y = yLoc;
  				cPos.z = this.transform.position.z - 0.005f;
                cursor.transform.position = cPos;
                Debug.DrawRay(cPos, Vector3.up, Color.blue, 10f);
				lastCursorIndex = cursorIndex;
				ActivateCursor(true);
			}
		}
	}

	/// <summary>
	/// Fires in Focus only when focus actually moves to this field.
	/// </summary>
	public void SetFocusCallback(MUICallback callback)
	{
		focusCallback = callback;
	}

	/// <summary>
	/// Fires from both Refocus and Defocus.
	/// </summary>
	public void SetDefocusCallback(MUICallback callback)
	{
		defocusCallback = callback;
	}

	/// <summary>
	/// Keeps the vertical row and moves the horizontal anchor to the left, so a character position
	/// is read at its left edge; left anchors pass through unchanged.
	/// </summary>
	public TextAnchor SwapAnchorToLeft(TextAnchor anchor)
	{
		switch (anchor)
		{
			case TextAnchor.MiddleCenter:
				anchor = TextAnchor.MiddleLeft;
				break;
			case (TextAnchor.MiddleRight):
				anchor = TextAnchor.MiddleLeft;
				break;
			case (TextAnchor.LowerCenter):
				anchor = TextAnchor.LowerLeft;
				break;
			case (TextAnchor.LowerRight):
				anchor = TextAnchor.LowerLeft;
				break;
			case (TextAnchor.UpperCenter):
				anchor = TextAnchor.UpperLeft;
				break;
			case (TextAnchor.UpperRight):
				anchor = TextAnchor.UpperLeft;
				break;
		}
		return anchor;
	}
	/// <summary>
	/// Keeps the vertical row and moves the horizontal anchor to the right, so a character position
	/// is read at its right edge; right anchors pass through unchanged.
	/// </summary>
	public TextAnchor SwapAnchorToRight(TextAnchor anchor)
	{
		switch (anchor)
		{
			case TextAnchor.MiddleCenter:
				anchor = TextAnchor.MiddleRight;
				break;
			case TextAnchor.MiddleLeft:
				anchor = TextAnchor.MiddleRight;
				break;
			case TextAnchor.LowerCenter:
				anchor = TextAnchor.LowerRight;
				break;
			case TextAnchor.LowerLeft:
				anchor = TextAnchor.LowerRight;
				break;
			case TextAnchor.UpperCenter:
				anchor = TextAnchor.UpperRight;
				break;
			case TextAnchor.UpperLeft:
				anchor = TextAnchor.UpperRight;
				break;
		}
		return anchor;
	}
}
