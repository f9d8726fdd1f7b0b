/*
 * Sets the text of the assigned TextMesh to the given string.
 */
using UnityEngine;

public class TextAnimation : MonoBehaviour 
{
    public TextMesh myText;

    public void TextChange(string text)
    {
        myText.text = text;
    }
}
