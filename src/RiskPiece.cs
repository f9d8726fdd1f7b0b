/*
 * Sprite piece that shows the low, medium or high risk sprite from IntentionManager.instance for
 * its risk level, and hides its renderer for None. Setting pieceRiskLevel redraws at once. Init
 * caches the SpriteRenderer on Awake or OnEnable, whichever runs first, and draws the current
 * level. ClosestBottomPiece finds the bottomConveyorTransforms entry nearest on x and returns its
 * RiskPiece.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class RiskPiece : MonoBehaviour 
{ 
    private RiskLevel _riskLevel = RiskLevel.None;
    internal Transform[] bottomConveyorTransforms;
    private float myX;
    private SpriteRenderer spriteRenderer;

    public RiskLevel pieceRiskLevel
    {
        get
        {
            return _riskLevel;
        }
        set
        {
            _riskLevel = value;
            UpdateRiskLevel();
        }
    }

    void Init()
    {
        if(spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            UpdateRiskLevel();
        }
    }

    void OnEnable()
    {
        Init();
    }
    
    void Awake()
    {
        Init();
    }

    void UpdateRiskLevel()
    {
        // Before Init has cached the renderer, setting the level only stores it, and Init draws it
        // later.
        if(spriteRenderer == null)
        {
            return;
        }

        // The renderer is enabled first so that a piece leaving None becomes visible again. Only
        // the None case turns it off.
        spriteRenderer.enabled = true;

        switch(_riskLevel)
        {
            case RiskLevel.Low:
                spriteRenderer.sprite = IntentionManager.instance.riskLevelLowSprite;
                break;
            case RiskLevel.Medium:
                spriteRenderer.sprite = IntentionManager.instance.riskLevelMediumSprite;
                break;
            case RiskLevel.High:
                spriteRenderer.sprite = IntentionManager.instance.riskLevelHighSprite;
                break;
            case RiskLevel.None:
                spriteRenderer.enabled = false;
                break;
        }
    }
    
    public RiskPiece ClosestBottomPiece()
    {
        myX = transform.position.x;
        float x = 0;

        RiskPiece piece = null;

        float distance = 0.0f;
        float minDistance = 0.0f;

        Transform closest = null;

        foreach(Transform bottomConvTrans in bottomConveyorTransforms)
        {
            x = bottomConvTrans.position.x;
            distance = Mathf.Abs(myX - x);

            // The first transform seeds the minimum, and later ones replace it only when strictly
            // closer, so on a tie the earlier one wins.
            if(closest == null)
            {
                closest = bottomConvTrans;
                minDistance = distance;
            }
            else
            {
                if(distance < minDistance)
                {
                    closest = bottomConvTrans;
                    minDistance = distance;
                }
            }
        }

        // Needs at least one transform, since closest is dereferenced here. GetComponent returns
        // null when the nearest object has no RiskPiece.
        piece = closest.gameObject.GetComponent<RiskPiece>();
        return piece;
    }
}
