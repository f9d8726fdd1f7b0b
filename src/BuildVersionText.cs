/*
 * Whenever enabled, writes "v: " plus the build version as unlocalized MUIText.
 */
using UnityEngine;


public class BuildVersionText : MonoBehaviour {
    public void OnEnable()
    {
        GetComponent<MUIText>().SetUnlocalizedText("v: " + BuildVersion.version, false);
    }
}
