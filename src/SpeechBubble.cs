/*
 * Sets the text of a TextMesh; Distract does nothing.
 */
using UnityEngine;

public class SpeechBubble : MonoBehaviour {

    public TextMesh myText;
	

    public void UpdateText(string newText)
    {
        myText.text = newText;
    }

    public void Distract()
    { 
    
    }
}
