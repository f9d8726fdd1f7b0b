/*
 * Moves a quad between a remembered resting spot and a scene marker, showing one of six
 * texture-atlas cells chosen at random each time. Start records the object's starting position as
 * the hidden spot, which Hide later restores. Show copies the marker's position and rotation and
 * applies Size as the x and y scale.
 */
using UnityEngine;
using System.Collections;

public class DamianPopout : MonoBehaviour {

    public GameObject Marker;
    private Vector3 hiddenPosition;
    public Vector2 Size;

    // Use this for initialization
    void Start () 
    {
        hiddenPosition = this.transform.position;
	}

    /// <summary>
    /// Shows at once and then only waits; nothing hides the object when the wait ends, so the
    /// caller must call Hide itself.
    /// </summary>
    public IEnumerator Distract(float duration)
    {
        this.Show();
        yield return new WaitForSeconds(duration);
    }

    public void Show()
    {
        // Random.Range with int bounds excludes the maximum, so this yields 1 to 6 and the default
        // branch is never taken. The cases pick column offset 0 or 0.5 and row offset 0.75, 0.5 or
        // 0.25.
        switch (Random.Range(1, 7))
        {
            case 1:
                renderer.material.mainTextureOffset = new Vector2(0f, 0.75f);
                break;
            case 2:
                renderer.material.mainTextureOffset = new Vector2(0f, 0.5f);
                break;
            case 3:
                renderer.material.mainTextureOffset = new Vector2(0f, 0.25f);
                break;
            case 4:
                renderer.material.mainTextureOffset = new Vector2(0.5f, 0.75f);
                break;
            case 5:
                renderer.material.mainTextureOffset = new Vector2(0.5f, 0.5f);
                break;
            case 6:
                renderer.material.mainTextureOffset = new Vector2(0.5f, 0.25f);
                break;
            default:
                renderer.material.mainTextureOffset = new Vector2(0f, 0.75f);
                break;
        }

        this.transform.position = Marker.transform.position;
        this.transform.rotation = Marker.transform.rotation;
        this.transform.localScale = new Vector3(Size.x, Size.y, 1);
    }

    public void Hide()
    {
        // Restores the position recorded in Start; called before Start it moves the object to the
        // origin instead.
        this.transform.position = hiddenPosition;
    }
}
