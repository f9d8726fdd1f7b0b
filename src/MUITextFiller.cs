/*
 * Typewriter effect: every delayPerCharacter seconds it reveals one more character of
 * textToFillWith in all assigned MUITexts, and mode decides what happens at the end. OnEnable
 * clears the texts and restarts from index -1, so the first tick shows one character.
 */
using UnityEngine;

[AddComponentMenu("")]
public class MUITextFiller : MonoBehaviour {
	private float timer;
	private int index;
	[Multiline]
	public string textToFillWith = "Default Text To Fill With!";
	public float delayPerCharacter = 0.1f;
	public float delayOnBounce = 1.0f;
	public WrapMode mode = WrapMode.Once;

	public MUIText[] muiTexts;

	bool forward = true;
	string currentText = string.Empty;
	bool stopped = false;

	void OnEnable() {
		if(muiTexts == null || muiTexts.Length == 0) return;

		currentText = string.Empty;

		foreach (MUIText muiText in muiTexts) {
			muiText.text = currentText;
		}

		timer = delayPerCharacter;
		forward = true;
		index = -1;
		stopped = false;
	}

	void Update() {
		if(stopped) return;

		if (muiTexts == null || muiTexts.Length == 0) return;

		timer -= Time.deltaTime;

		if(timer <= 0.0f) {
			timer = delayPerCharacter;
			if(forward)
				++index;
			else
				--index;

			switch(mode) {
				case WrapMode.PingPong:
					// For "abc" it shows a, ab, abc. Then index 3 turns back to 2, shows abc again
					// and waits delayOnBounce. Then it shows ab, then a, and index 0 turns forward
					// with another bounce wait.
					if(index <= 0) {
						forward = true;
						index = 0;
						timer = delayOnBounce;
					}
					else if (index >= textToFillWith.Length) {
						forward = false;
						index = Mathf.Max(0, textToFillWith.Length - 1);
						timer = delayOnBounce;
					}
				break;

				case WrapMode.Once:
					forward = true;
					if(index >= textToFillWith.Length) {
						stopped = true;
						return;
					}
				break;

				case WrapMode.ClampForever:
					forward = true;
					if(index >= textToFillWith.Length) {
						stopped = true;
						return;
					}
				break;

				case WrapMode.Loop:
					forward = true;
					if(index >= textToFillWith.Length) {
						// Wraps back to a single character rather than to empty text.
						index = 0;
					}
				break;
			}

			currentText = textToFillWith.Substring(0, index + 1);

			foreach (MUIText muiText in muiTexts) {
				muiText.text = currentText;
			}
		}
	}
}
