using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This class hijacks a lot of the behavior of MUIList in order to control scrolling/dragging only one index at a time.  The code is annoyingly
/// custom, so it's best to contain it in its own class rather than adding more and more optional flags and special case behavior to the core MUIList
/// class.
/// </summary>
[AddComponentMenu("")]
// run this in edit mode so started object can set itself up
[ExecuteInEditMode]
// add depth spacer automatically
[RequireComponent(typeof(MUIDepthSpacer))]
[RequireComponent(typeof(BoxCollider))]
public class MUIPagedList : MUIList
{
    #region publics
    /// <summary>
    /// This offet is used to set the position of the pill objects.
    /// usePillOffsetAsAbsolutePos determines if this offset is an absolute position or a position relative
    /// to the list parent
    /// </summary>
    public Vector2 pillOffset = Vector2.zero;
    public bool usePillOffsetAsAbsolutePos = false;

    /// <summary>
    /// Visual representation of number of pages.
    /// </summary>
    [RequireType(typeof(GameObject))]
    public AssetManagerRef pillFilledPrefab = (AssetManagerRef)string.Empty;
    [RequireType(typeof(GameObject))]
    public AssetManagerRef pillEmptyPrefab = (AssetManagerRef)string.Empty;
    public float pillSpacing = 0;
    #endregion

    #region private_serialized
    private List<PoolRef> emptyPills = new List<PoolRef>();
    private PoolRef filledPill;
    public bool pillsAreButtons = false;
    #endregion

    #region framework
    protected override void Init()
    {
        base.Init();
        if (Application.isPlaying)
        {
            RecreatePagePills();
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();

        if (Application.isPlaying)
        {
            RecreatePagePills();
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        if (Application.isPlaying)
        {
            DestroyPagePills();
        }

    }

    public override void OnPageChanged(int pageIndex)
    {
        RecreatePagePills();
        base.OnPageChanged(pageIndex);
    }

    public override void OnElementsModified()
    {
        RecreatePagePills();
    }
    #endregion

    #region main_functions
    /// <summary>
    /// Pills are always rebuilt from scratch, so the page index and element count are re-read on
    /// every page change or list edit.
    /// </summary>
    public void RecreatePagePills()
    {
        DestroyPagePills();
        CreatePagePills();
    }

    void CreatePagePills()
    {
        // Before Init there is no bounds data or page index to lay pills out against.
        if (!isInitialized)
            return;

        //Only create pills if they don't already exist
        if (filledPill.gameObject != null)
            return;

        // Both prefabs are required; with only one set, the pill row would have a gap where the
        // missing kind belongs.
        if (pillEmptyPrefab.name == string.Empty || pillFilledPrefab.name == string.Empty)
            return;

        if (boundsObject.boundsObjects != null && boundsObject.GetNumObjects() > 0)
        {
            Vector3 pillLocationOriginalPos = transform.position;
            if (usePillOffsetAsAbsolutePos)
            {
                pillLocationOriginalPos.x = pillOffset.x;
                pillLocationOriginalPos.y = pillOffset.y;
            }
            else
            {
                pillLocationOriginalPos.x += pillOffset.x;
                pillLocationOriginalPos.y += pillOffset.y;
            }

            // Exactly one filled pill goes at the current page index, and every other index gets
            // an empty pill, so emptyPills.Count ends up one less than the object count.
            for (int i = 0; i < boundsObject.GetNumObjects(); ++i)
            {
                if (i == pageIndex)
                {
                    if (pillFilledPrefab != (AssetManagerRef)string.Empty)
                    {
                        filledPill =
                            PoolObject.Spawn(pillFilledPrefab, pillLocationOriginalPos, Quaternion.identity, null);
                    }
                }
                else
                {
                    if (pillEmptyPrefab != (AssetManagerRef)string.Empty)
                    {
                        PoolRef pillRef = PoolObject.Spawn(pillEmptyPrefab, pillLocationOriginalPos, Quaternion.identity, null);
                        emptyPills.Add(pillRef);

                        if (pillsAreButtons)
                        {
                            var pagePill = pillRef.GetPoolObject<MUIPagePillObject>();
                            // The delegate captures localI, a fresh variable per pass, so each
                            // pill opens its own page instead of the final value of i.
                            int localI = i; // this is important, to enclose a variable that will not be modified
                            pagePill.button.clickCallback = delegate { SetPage(localI, true); };
                        }
                    }
                }
            }

            int numObjects = boundsObject.GetNumObjects();
            // Width is taken from the filled pill only, so both prefabs are assumed to be the same
            // width.
            float width = filledPill.gameObject.GetComponent<MUIImage>().width;
            float totalSpace = (numObjects - 1) * pillSpacing;
            if (totalSpace < 0)
                totalSpace = 0;

            //add 1 pill width to end of each pill to calculate 1 pill + trailing spacing
            float totalSpaceNeeded = numObjects * width + totalSpace;

            // This is the step from one pill centre to the next, which is width plus spacing: 3
            // pills 10 wide with spacing 4 need 3*10+2*4 = 38, and the step is 38/3, about 12.67,
            // which is 10+4 less the one trailing spacing spread over the row.
            float spaceAbove = totalSpaceNeeded / numObjects;

            float pillLocationFinalX = 0;

            //only modified by transform.position if we're not using the pillOffset as an absolute position
            if (usePillOffsetAsAbsolutePos == false)
            {
                pillLocationFinalX = transform.position.x + pillOffset.x;
            }

            // Centres the row on the base x: the first centre sits half the row left of it plus
            // half a pill, so with 38 needed it starts at -19+5 = -14.
            pillLocationFinalX = pillLocationFinalX - (totalSpaceNeeded * 0.5f);
            //add half a width since it's anchored in the center, not the left
            pillLocationFinalX += (width * 0.5f);

            int arrayIndex = 0;

            for (int i = 0; i < boundsObject.GetNumObjects(); ++i)
            {
                Vector3 loc;
                if (i == pageIndex)
                {
                    loc = filledPill.transform.position;
                    loc.x = pillLocationFinalX;
                    filledPill.transform.position = loc;
                }
                else
                {
                    //reference emptied pills index instead, since we iterate through both in the same way and will have correct values
                    loc = emptyPills[arrayIndex].transform.position;
                    loc.x = pillLocationFinalX;
                    emptyPills[arrayIndex].transform.position = loc;

                    ++arrayIndex;
                }

                pillLocationFinalX += spaceAbove;
            }
        }
    }

    void DestroyPagePills()
    {
        // The filled pill is despawned before the empty ones, and the list is cleared afterwards
        // so CreatePagePills starts from an empty list.
        filledPill.Despawn(false);
        // Just to be safe, iterate through all the children and destroy any game objects
        // that may be leaking
        for (int i = 0; i < emptyPills.Count; i++)
        {
            emptyPills[i].Despawn(false);
        }
        emptyPills.Clear();
    }

    #endregion

    #region helper_functions
    protected override void UpdateHorizontalScrolling()
    {
        UpdateScrolling(MUIListDirection.Horizontal);
    }

    protected override void UpdateVerticalScrolling()
    {
        UpdateScrolling(MUIListDirection.Vertical);
    }

    protected void UpdateScrolling(MUIListDirection scrollDir)
    {
        int scrollIndex = 0;
        Vector3 dirSign = Vector3.right;
        if (scrollDir == MUIListDirection.Vertical)
        {
            scrollIndex = 1;
            dirSign = Vector3.up;
        }

        float maxEdge = boundsObject.bounds.center[scrollIndex] + boundsObject.bounds.extents[scrollIndex];
        float minEdge = boundsObject.bounds.center[scrollIndex] - boundsObject.bounds.extents[scrollIndex];

        float viewportMax = collider.bounds.center[scrollIndex] + collider.bounds.extents[scrollIndex];
        float viewportMin = collider.bounds.center[scrollIndex] - collider.bounds.extents[scrollIndex];

        // Scrolling only applies when the content is longer than the viewport along the scroll
        // axis; otherwise the list stays put and only the callback runs.
        if ((maxEdge - minEdge) > (viewportMax - viewportMin))
        {
            float listStartingLoc = listParent.transform.position[scrollIndex];

            if (dragging)
            {
                Vector3 curMouseDragLoc = MUISystem.instance.camera.ScreenToWorldPoint(InputEx.mousePosition);

                float offset = curMouseDragLoc[scrollIndex] - initialMouseLoc[scrollIndex];

                if (scrollDir == MUIListDirection.Horizontal)
                {
                    float absOffset = Mathf.Abs(offset);
                    //if one, just use the sqrt
                    offset = Mathf.Lerp(absOffset, Mathf.Sqrt(absOffset), absOffset) * Mathf.Sign(offset);
                }

                //since all the bounds objects are in position already
                //just move the one parent object and all its children move as well
                listParent.transform.position = initialElementPosition + (dirSign * offset);

                boundsObject.Update();
                // pageDragOffset accumulates the distance travelled in this drag on top of the
                // offset held when the drag began.
                pageDragOffset = initialPageDragOffset + listParent.transform.position[scrollIndex] - initialElementPosition[scrollIndex];

                float scaledDeltaTime = MUISystem.UIDeltaTime;
                scaledDeltaTime *= 4.0f;

                // Velocity is an exponential average over SmoothingFrames, where the newest mouse
                // delta is divided by four times the frame time.
                scrollVel = (curMouseDragLoc[scrollIndex] - lastMouseLoc[scrollIndex]) / scaledDeltaTime + scrollVel * (SmoothingFrames - 1) / SmoothingFrames;

                lastMouseLoc = curMouseDragLoc;
            }
            else
            {
                //linear decay
                if (Mathf.Abs(scrollVel) > 0)
                {
                    if (scrollVel > 0)
                    {
                        // Besides the proportional drag, the 1/scrollVel term removes more as
                        // speed falls, and the clamp to zero stops the sign from flipping.
                        scrollVel = scrollVel - scrollVel * linearDrag * MUISystem.UIDeltaTime - (1.0f / scrollVel) * MUISystem.UIDeltaTime * invLinearDrag;
                        scrollVel = Mathf.Max(0, scrollVel);
                    }
                    else
                    {
                        scrollVel = scrollVel - scrollVel * linearDrag * MUISystem.UIDeltaTime - (1.0f / scrollVel) * MUISystem.UIDeltaTime * invLinearDrag;
                        scrollVel = Mathf.Min(0, scrollVel);
                    }
                }


                //then by spring out to rest position

                //pull into center position once we're beneath the start distance to center

                //calculate how far off is from center
                bool isSnappedToCenter = false;

                const float arbitraryModifierHack = 200.0f;
                // A damped spring pulls pageSnapOffset toward zero; 200 is the spring stiffness.
                scrollVel += arbitraryModifierHack * pageSnapOffset * MUISystem.UIDeltaTime - scrollVel * springDampening * MUISystem.UIDeltaTime;
                pageSnapOffset -= scrollVel * MUISystem.UIDeltaTime;

                // Once within snappingThresh the offset and velocity are zeroed, so the spring
                // cannot oscillate forever around the page centre.
                if (Mathf.Abs(pageSnapOffset) < snappingThresh)
                {

                    pageSnapOffset = 0;

                    // Make sure we're *exactly* at pageSnapOffset
                    if (scrollDir == MUIListDirection.Horizontal)
                    {
                        // pageSnapOffset is zero here, so the parent stays where it was this
                        // frame.
                        listParent.transform.position = new Vector3(listStartingLoc + pageSnapOffset, listParent.transform.position.y, listParent.transform.position.z);
                    }
                    else
                    {
                        listParent.transform.position = new Vector3(listParent.transform.position.x, listStartingLoc + pageSnapOffset, listParent.transform.position.z);
                    }

                    isSnappedToCenter = true;
                    scrollVel = 0;
                }

                //then, if we're not snapped to center and not dragging by the user
                //keep scrolling with the current velocity
                if (!isSnappedToCenter)
                {
                    if (scrollDir == MUIListDirection.Horizontal)
                    {
                        listParent.transform.position = new Vector3(listStartingLoc + (scrollVel * MUISystem.UIDeltaTime), listParent.transform.position.y, listParent.transform.position.z);
                    }
                    else
                    {
                        listParent.transform.position = new Vector3(listParent.transform.position.x, listStartingLoc + (scrollVel * MUISystem.UIDeltaTime), listParent.transform.position.z);
                    }
                }
            }

        }

        // The callback fires every frame, whether or not the list moved.
        if (scrollCallback != null)
        {
            scrollCallback();
        }
    }
    #endregion
}
