/*
 * Shows a scrollable, clipped list of pooled elements that sit under a child "ListParent" object,
 * whose combined bounds are tracked by an MUIMultiBounds. The list moves that parent relative to a
 * BoxCollider viewport. DoEvent records the drag start and sets dragging. In play mode each Update
 * then runs the scrolling for the list's axis: the list follows the pointer with rubber-banding
 * while dragging, and after release it moves on its own velocity with drag and spring-back.
 * RefreshItems then hides elements outside the clip rectangle and gives the visible ones that
 * rectangle. Horizontal lists also keep a page index, which subclasses snap to a neighbouring page
 * on drag end, and changes are reported through OnPageChanged. Init runs once per spawn, from
 * OnEnable or AddListElement, and OnDespawn resets it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent (typeof (BoxCollider))]
[RequireComponent (typeof (MUIDepthSpacer))]
[ExecuteInEditMode]
[AddComponentMenu("")]
public class MUIList : MUIInputBase
{
	/// <summary>
	/// Raised by OnPageChanged with the new page index; SetPage, drag-end snapping, RemoveChildAt
	/// and PrepareListClean all reach it through that method.
	/// </summary>
	public event Action<int> MUIListPageChanged;
	/// <summary>
	/// Multiplies the frame time when drag velocity is estimated, so a given pointer movement gives
	/// a quarter of the raw speed.
	/// </summary>
	protected const float MOBILE_SENSITIVITY_REDUCTION_FACTOR = 4;
	/// <summary>
	/// Assets added as list elements by DestroyChildren, only in the editor outside play mode, so
	/// the layout can be seen while editing.
	/// </summary>
	[RequireType (typeof(GameObject))]
	public AssetManagerRef[] PreviewElements = new AssetManagerRef[0];
	
	/// <summary>
	/// Viewport size in world units; UpdateColliderSize writes it into the BoxCollider and
	/// ApplyScale multiplies it.
	/// </summary>
	public		float	width = 5;
	public		float	height=5;
	/// <summary>
	/// Backing field for boundsObject, created by CreateListParent the first time it is needed.
	/// </summary>
	public		MUIMultiBounds _boundsObject;
	public		MUIListDirection	scrollDirection;
	public	bool		focusOnNewElement;
	public	bool		allowClipping	= true;
	
	
	/// <summary>
	/// Weight of the drag velocity smoothing: each frame keeps (SmoothingFrames-1)/SmoothingFrames
	/// of the previous velocity, which is 4/5 with the default of 5.
	/// </summary>
	protected	int		SmoothingFrames = 5;
	/// <summary>
	/// Released-scroll friction: linearDrag removes a share of the velocity proportional to the
	/// velocity, and invLinearDrag removes a term proportional to 1/velocity, which grows as the
	/// list slows.
	/// </summary>
	protected	float	linearDrag		= 1;
	protected	float	invLinearDrag	= 10;
	/// <summary>
	/// Speed along the list axis in world units per second; a positive value moves listParent
	/// toward +x or +y.
	/// </summary>
	protected	float	scrollVel		= 0;
	/// <summary>
	/// Spring constant that pulls an overscrolled list back. The dampening is 2*sqrt(200), about
	/// 28.3, the critical damping for unit mass, so the spring returns the list without
	/// oscillating.
	/// </summary>
	protected	const float	springForce		= 200;
	protected	float	springDampening = 2 * Mathf.Sqrt(200);
	/// <summary>
	/// Gap below which the spring stops working and the list is placed exactly on the viewport
	/// edge.
	/// </summary>
	public		float	snappingThresh = 0.01f;
	/// <summary>
	/// When set, GetOffsetToPage shortens page offsets so the list's far edge does not pass inside
	/// the viewport edge.
	/// </summary>
	public		bool		limitScrollToVisElems;

	
	/// <summary>
	/// Chooses which point of a page (left edge, centre or right edge) is lined up with the same
	/// point of the viewport when paging.
	/// </summary>
	public 		MUIListElementAlign elementAlign;
	/// <summary>
	/// Signed horizontal drag distance that DragEnd checks against snapDistance: positive turns
	/// toward the previous page, negative toward the next.
	/// </summary>
	protected 	float pageDragOffset = 0;
	/// <summary>
	/// Pending x offset to a target page, produced by GetOffsetToPage or at DragEnd; SetPage clears
	/// it before choosing a new page.
	/// </summary>
	protected 	float pageSnapOffset = 0;
	protected 	int pageIndex = 0;
	protected 	bool dragging;
	/// <summary>
	/// Pointer position in world space from the previous frame, used for the per-frame velocity
	/// estimate.
	/// </summary>
	protected 	Vector3 lastMouseLoc;
	/// <summary>
	/// The pointer position and the list position are both taken at DragBegin, so each frame's drag
	/// position is measured from the start and small errors do not add up.
	/// </summary>
	protected 	Vector3 initialMouseLoc;
	protected 	Vector3 initialElementPosition;
	/// <summary>
	/// Where ResetListParent last put the parent; RemoveChildAt returns the list here when the
	/// remaining content fits the viewport.
	/// </summary>
	protected 	Vector3 initialListPosition;
	
				
	/// <summary>
	/// Fraction of the current page's half-width that a drag must pass to turn a page. With
	/// extents.x of 2 the threshold is 0.8 units.
	/// </summary>
	protected	float pageSnapPct = 0.4f;
	protected float initialPageDragOffset;
	/// <summary>
	/// Release speed above which a page turns even when the drag was shorter than the snap
	/// distance.
	/// </summary>
	protected	float pageTurnVelThreshold = 10;
	/// <summary>
	/// Called at the end of every axis scroll update, which runs only in play mode while
	/// isScrollable is true.
	/// </summary>
	public		MUICallback scrollCallback;
	public		MUICallback addNewElementCallback;
	public		GameObject listParent;
	public		Rect oldClipRect;
	/// <summary>
	/// Guards Init so it runs once until OnDespawn clears the flag.
	/// </summary>
	protected	bool	isInitialized = false;
	/// <summary>
	/// Reading this property creates the list parent and its bounds object when they do not exist
	/// yet, so callers can use it before Init.
	/// </summary>
	public		MUIMultiBounds boundsObject
	{
		get 
		{
			if (_boundsObject == null)
			{
				CreateListParent();
			}
			return _boundsObject;
		}
		
	}
	/// <summary>
	/// When false, Update returns at once and scroll-wheel events are ignored.
	/// </summary>
	protected	bool isScrollable = true;
	
	/// <summary>
	/// Multiplies width by scale.x and height by scale.y: 5 x 5 with scale (2, 0.5, 1) becomes 10 x
	/// 2.5. The collider only changes size when UpdateColliderSize runs.
	/// </summary>
	public void ApplyScale(Vector3 scale)
	{
		float widthRes = width * scale.x;
		float heightRes = height * scale.y;
		if (width != widthRes)
		{
			width = widthRes;
		}
		if (height != heightRes)
		{
			height = heightRes;
		}
	}
	
	protected virtual void Init()
	{
		if (isInitialized == true) return;
		ResetDefaultValues();
		// The flag is set before the rest of the method runs, so AddListElement calls made from
		// inside it (preview elements, the JSON initializer) call Init, see the flag and return,
		// with no recursion and no wipe of elements just added.
		isInitialized = true;
		
		if (boxCollider == null)
		{
			boxCollider = (BoxCollider)GetComponent(typeof(BoxCollider));
			if (boxCollider == null)
				boxCollider = (BoxCollider)gameObject.AddComponent(typeof(BoxCollider));
		}
		// The collider defines the viewport and is driven by width and height, so it is kept out
		// of the inspector.
		boxCollider.hideFlags = HideFlags.HideInInspector;
		visibleObjects.Clear();
		// The collider has to be sized before CreateListParent, because ResetListParent places the
		// parent from the collider's world bounds.
		UpdateColliderSize();
		// Input only accepts drags along the list's scroll axis.
		if (scrollDirection == MUIListDirection.Horizontal)
			inputFlags = MUIInputFlags.DraggableHorizontal;
		else
			inputFlags = MUIInputFlags.DraggableVertical;
		
		CreateListParent();
		DestroyChildren();
		JsonListInitializer initializer= GetComponent<JsonListInitializer>();
		if (initializer != null)
		initializer.CreateList();
	}
	
	
	
	/// <summary>
	/// Destroys each child of listParent, places the parent back at its start position, empties the
	/// bounds list and, when editing outside play mode, adds the PreviewElements again. Does
	/// nothing when listParent is null.
	/// </summary>
	public void DestroyChildren()
	{
		if (listParent != null)
		{
			while( listParent.transform.childCount > 0)
			{
				if (Application.isEditor == false)
				{
					GeneratedPlugin.DebugLogWarning("list destroying preview elements - this should only happen in editor");
				}
				// DestroyImmediate takes the child away at once, so childCount falls and the loop
				// ends; Unity's deferred Destroy would leave the count unchanged within the loop.
				// The second argument allows destroying asset objects.
				MonoBehaviour.DestroyImmediate(listParent.transform.GetChild(0).gameObject, true);
			}
			ResetListParent();
			boundsObject.Clear();
			
			if (Application.isEditor && !Application.isPlaying)
			{
			
			
				// Each preview asset is spawned through PoolObject.Preseed at the origin with a
				// zero rotation and then added like any other element.
				foreach (AssetManagerRef element in PreviewElements)
				{
					AddListElement( PoolObject.Preseed(element, new Vector3(), new Quaternion()) );
				}
			}
		}
	}
	
	/// <summary>
	/// Puts the physics and paging fields back to their initial values. Layout fields such as
	/// width, height and scrollDirection are left as they are.
	/// </summary>
	private void ResetDefaultValues()
	{
		scrollVel			= 0;
		SmoothingFrames		= 5;
		linearDrag			= 1;
		invLinearDrag		= 10;
		springDampening		= 2 * Mathf.Sqrt(springForce);
		snappingThresh 		= 0.01f;
		
		initialPageDragOffset 	= 0;
		pageDragOffset = 0;
		pageSnapOffset = 0;
		pageIndex = 0;
		pageSnapPct 			= 0.4f;
		pageTurnVelThreshold 	= 10;
	}
	
	//////////
	// PAGING METHODS
	public int GetPage()
	{
		return pageIndex;
	}
	
	/// <summary>
	/// One page per element, so the page count is the element count.
	/// </summary>
	public int GetNumPages()
	{
		return boundsObject.boundsObjects.Count;
	}
	
	public void SetPage(int idx)
	{
		SetPage(idx, false);
	}
	
	public void SetPage(int idx, bool scrollToPage)
	{
		// Keeps the index within the elements: asking for page 7 with 5 elements gives page 4.
		idx = Mathf.Clamp(idx, 0, boundsObject.GetNumObjects()-1);
		if (idx != pageIndex)
		{
			// Momentum and any pending snap are dropped before moving, so they cannot carry the
			// list past the chosen page.
			scrollVel = 0;
			pageSnapOffset = 0;
			
			// With scrollToPage the offset is only stored in pageSnapOffset; otherwise JumpToPage
			// moves the parent at once.
			if (scrollToPage)
			{
				ScrollToPage(idx);
			}
			else 
			{
				JumpToPage(idx);
			}
			// Changed only after the offset is computed, because GetOffsetToPage measures from the
			// current pageIndex.
			pageIndex = idx;
			OnPageChanged(pageIndex);
		}
	}
	
	/// <summary>
	/// Stores the offset to the page without moving anything.
	/// </summary>
	private void ScrollToPage(int page)
	{
		pageSnapOffset = GetOffsetToPage(page);
	}
	
	private void JumpToPage(int page)
	{
		// This only moves x, so it is meaningful for horizontal lists. The offset is measured from
		// the current page, so it is applied to the current position.
		listParent.transform.position = new Vector3(listParent.transform.position.x + GetOffsetToPage(page), listParent.transform.position.y, listParent.transform.position.z);
	}
	
	/// <summary>
	/// Works out the x distance to move listParent so the target page lines up with the viewport.
	/// First the current page's chosen point is lined up with the collider's (leftElemOffset); then
	/// each step between pages adds extents(i)+extents(i+1), which is the distance between
	/// neighbouring centres. For example, if page 0 with extents 1 is already left-aligned and
	/// every page has extents 1, going to page 2 gives 0-(1+1)-(1+1) = -4. If page equals pageIndex
	/// the result is 0.
	/// </summary>
	private float GetOffsetToPage(int page)
	{
		float offset = 0;
		Vector3 extents = boundsObject.GetExtentsForObject(pageIndex);
		Vector3 worldCenter = boundsObject.GetCenterForObject(pageIndex);
		float leftElemOffset = 0;
		
		// Each case compares the collider's matching point in world space with the current page's
		// edge or centre.
		switch (elementAlign)
		{
			case MUIListElementAlign.Left:
				float leftLocalX = worldCenter.x - extents.x;
				float colliderLeftWorld = collider.bounds.center[0] - collider.bounds.extents[0];
				leftElemOffset = colliderLeftWorld - leftLocalX;
				break;
			
			case MUIListElementAlign.Center:
				float centerLocalX = worldCenter.x;
				float colliderCenterWorld = collider.bounds.center[0];
				leftElemOffset = colliderCenterWorld - centerLocalX;
				break;
			
			case MUIListElementAlign.Right:
				float rightLocalX = worldCenter.x + extents.x;
				float colliderRightWorld = collider.bounds.center[0] + collider.bounds.extents[0];
				leftElemOffset = colliderRightWorld - rightLocalX;
				break;
		}
		
		// Going forward moves the list toward -x, so the width of each page is subtracted.
		if (pageIndex < page)
		{
			offset = leftElemOffset;
			for (int idx = pageIndex; idx < page; idx++)
			{
				offset -= boundsObject.GetExtentsForObject(idx).x + boundsObject.GetExtentsForObject(idx+1).x;			}
			
			// check if this goes out bounds
			if (limitScrollToVisElems)
			{
				// additionalOffset is where the whole list's right edge would end up. If that
				// falls inside the collider's right edge, the offset is reduced so the two edges
				// meet.
				float additionalOffset = boundsObject.bounds.center[0] + boundsObject.bounds.extents[0] + offset;
				float horizBoundRight = collider.bounds.center[0] + collider.bounds.extents[0];
				if (additionalOffset < horizBoundRight)
				{
					offset += horizBoundRight - additionalOffset;
				}
			}
		}
		else if (pageIndex > page)
		{
			offset = leftElemOffset;
			for (int idx = page; idx < pageIndex; idx++)
			{
				offset += boundsObject.GetExtentsForObject(idx).x + boundsObject.GetExtentsForObject(idx+1).x;
			}
			
			if (limitScrollToVisElems)
			{			
				// The mirror check for going back: the list's left edge may not end up right of
				// the collider's left edge.
				float additionalOffset = boundsObject.bounds.center[0] - boundsObject.bounds.extents[0] + offset;
				float horizBoundLeft = collider.bounds.center[0] - collider.bounds.extents[0];
				if (additionalOffset > horizBoundLeft)
				{
					offset += horizBoundLeft - additionalOffset;
				}
			}
		}
		
		return offset;
	}
	
	/// <summary>
	/// The order differs by direction because both clip helpers do nothing while allowClipping is
	/// false. Enabling sets the flag before the refresh, and disabling clears the rectangles before
	/// the flag is dropped.
	/// </summary>
	public void SetClippingEnabled( bool enabled)
	{
		if (allowClipping != enabled)
		{
			if (enabled == true)
			{
				allowClipping = enabled;
				RefreshClipRectangles();
			}
			else 
			{
				RemoveClipRectangles();
				allowClipping = enabled;
			}
		}
	}
	
	public bool GetClippingEnabled()
	{
		return allowClipping;
	}
	
	public int GetDynamicLength()
	{
		return boundsObject.GetNumObjects();
	}
	public PoolRef GetDynamicElement(int index)
	{
		// Indexes the bounds list directly, so an index out of range throws.
		return boundsObject.boundsObjects[index].obj;
	}
	/// <summary>
	/// Runs Init (which does nothing after the first run), adds the element to the bounds along the
	/// scroll axis, gives it the current clip rectangle, can focus it, then notifies.
	/// </summary>
	public virtual void AddListElement( PoolRef newListElement )
	{
		Init();
		boundsObject.AddBoundsObject(newListElement, (scrollDirection == MUIListDirection.Vertical));
		if (allowClipping == true)
		{
			RefreshClipRectangle (newListElement.gameObject, GetClipRect());
		}
				
		// With disregardBounds true, a vertical list lines up the new element's bottom with the
		// viewport bottom, and a horizontal list makes it the current page.
		if (focusOnNewElement) PrepareListClean(newListElement, true);
		OnElementsModified();
		if (addNewElementCallback != null)
			addNewElementCallback();
	}
	
    /// <summary>
    /// One flag per element, matched to boundsObjects by index, recording whether RefreshItems last
    /// showed it. RefreshItems and RemoveChildAt keep the two lists in step.
    /// </summary>
    private List<bool> visibleObjects = new List<bool>();
	
	
	public virtual PoolRef RemoveChildAt(int index)
	{
		PoolRef oldChild = GetDynamicElement(index);
		// The removed element gets an empty Rect (this only acts while clipping is enabled) before
		// it leaves the list.
		RefreshClipRectangle(oldChild.gameObject, new Rect());
		
		if (scrollDirection == MUIListDirection.Horizontal)
		{
			// is this horizontal, and is this page currently greater than zero?
			if (pageIndex != 0 && index <= pageIndex)
			{
				// because the size of the container is only affected by the remaining list items,
				// if we remove an item at or before the current page, we will need to go back one page.
				// the previous page index will automatically be increased by the size of the object which is
				// about to be removed, due to the way the list calculates the current page
				listParent.transform.position += new Vector3( boundsObject.boundsObjects[pageIndex].bounds.extents.x*2, 0, 0);
				pageIndex--;
				OnPageChanged(pageIndex);
			}
		}
		
		// The bounds are rebuilt without the element, and its visibility flag is removed so later
		// indices still match.
		boundsObject.RemoveBoundsObjectAt(index, (scrollDirection == MUIListDirection.Vertical));
		if (index < visibleObjects.Count)
			visibleObjects.RemoveAt (index);
		
		if (scrollDirection == MUIListDirection.Vertical)
		{
			// When the remaining content fits within the viewport along the scroll axis, there is
			// nothing to scroll, so the list returns to its start position and stops.
			if (boundsObject.bounds.size.y <= collider.bounds.size.y)
			{
				listParent.transform.position = initialListPosition;
				boundsObject.Update();
				scrollVel = 0;
				RefreshItems();
			}
		}
		else
		{
			if (boundsObject.bounds.size.x <= collider.bounds.size.x)
			{
				listParent.transform.position = initialListPosition;
				boundsObject.Update();
				scrollVel = 0;
				RefreshItems();
			}
		}
		OnElementsModified();
		return oldChild;
	}	
	 
	public void RemoveChild(PoolRef obj)
	{
		// Finds the element's index; if it is not in the list, logs an error and leaves everything
		// unchanged.
		int boundsIndex = boundsObject.FindObjectIndex(obj);
		if (boundsIndex == -1)
		{
			GeneratedPlugin.DebugLogError("Failed to remove list element because it cannot be found.");
			return;
		}
		RemoveChildAt(boundsIndex);
	}
	
	// Percentage to scroll should be a % of the distance from the colliders widths, disregarding the
	// scroll widths, since our list bound might not be the same as our collider bounds.
	public void ScrollTo(float percentage)
	{
		// Every value here is measured along y, so this scrolls vertically whatever the names say.
		// Percentage 0 lines up the list's bottom with the collider's bottom, and 1 shifts the
		// list by colliderWidth - listWidth further, which lines up the tops. Example: list height
		// 10, collider height 4 and 0.5 give the bottom-aligned position minus 3. Does nothing
		// when the list fits.
		float listWidth = boundsObject.bounds.extents.y * 2;
		float listLeft = boundsObject.bounds.center.y - boundsObject.bounds.extents.y;
		float colliderWidth = collider.bounds.extents.y * 2;
		float colliderLeft = collider.bounds.center.y - collider.bounds.extents.y;
		float currPos = listParent.transform.position.y;
		
		if (listWidth > colliderWidth)
		{
			listParent.transform.position = new Vector3( listParent.transform.position.x,
																	currPos + colliderLeft - listLeft + percentage * (colliderWidth - listWidth),
																	listParent.transform.position.z);
			
			boundsObject.Update();
			scrollVel = 0;
			RefreshItems();
		}
	}
	
	
	public void ScrollAmount(float scroll)
	{
		// Also along y: moves the list down by a positive scroll and up by a negative one. The
		// move is limited so the list's edge stops on the viewport edge: with the list top 3 above
		// the viewport top, a scroll of 5 moves only 3.
		float listRight = boundsObject.bounds.center.y + boundsObject.bounds.extents.y;
		float listLeft = boundsObject.bounds.center.y - boundsObject.bounds.extents.y;
		float colliderRight = collider.bounds.center.y + collider.bounds.extents.y;
		float colliderLeft = collider.bounds.center.y - collider.bounds.extents.y;
		if (listRight - listLeft > colliderRight - colliderLeft)
		{
			if (colliderRight < listRight && scroll > 0)
			{
				scroll = Mathf.Min(scroll, listRight - colliderRight);
				listParent.transform.position = new Vector3( listParent.transform.position.x,
																		listParent.transform.position.y - scroll,
																		listParent.transform.position.z);
				boundsObject.Update();
			}
			else if (colliderLeft > listLeft && scroll < 0)
			{
				scroll = Mathf.Max(scroll, listLeft - colliderLeft);
				listParent.transform.position = new Vector3( listParent.transform.position.x,
																		listParent.transform.position.y - scroll,
																		listParent.transform.position.z);
				boundsObject.Update();
			}
		}
	}
	
	/// <summary>
	/// Handles drag start and end and the scroll wheel, then always passes the event to the base
	/// class.
	/// </summary>
	public override bool DoEvent(MUIEvent ev)
	{
		switch (ev)
		{
			case MUIEvent.DragBegin:
				// Both pointer anchors start at the same world point, so the first velocity sample
				// measures only movement after the press.
				lastMouseLoc = MUISystem.instance.camera.ScreenToWorldPoint(InputEx.mousePosition);
				initialMouseLoc = MUISystem.instance.camera.ScreenToWorldPoint(InputEx.mousePosition);
				initialElementPosition = listParent.transform.position;
				// Keeps the negated pending snap from when the drag began.
				initialPageDragOffset = -pageSnapOffset;
				dragging = true;
				break;
			case MUIEvent.DragEnd:
				// Page snapping runs only for horizontal lists whose runtime type derives from
				// MUIList; a plain MUIList only clears dragging here.
				if (scrollDirection == MUIListDirection.Horizontal && GetType() != typeof(MUIList))
				{
					// implement snapping here
					if (pageIndex < boundsObject.boundsObjects.Count)
					{
						Vector3 extents = boundsObject.GetExtentsForObject(pageIndex);
						// Example: a page with extents.x of 2 and pageSnapPct of 0.4 needs a drag
						// of more than 0.8 units, or a fast enough release.
						float snapDistance = extents.x * pageSnapPct;
					
						// By default the pending snap undoes the drag, so without a page turn the
						// list returns to the current page; a turn replaces it through
						// ScrollToPage.
						pageSnapOffset = -pageDragOffset;
						if (pageDragOffset > 0)
						{
							// A drag toward +x, or a fast release toward +x, turns back one page;
							// nothing happens on page 0.
							if (pageDragOffset > snapDistance || scrollVel > pageTurnVelThreshold)
							{
								// will go to the left if offset was to right
								if (pageIndex > 0)
								{
									
									int prevPage = pageIndex-1;
									switch (elementAlign)
									{
										case MUIListElementAlign.Left:
											float leftEdge = collider.bounds.center[0] - collider.bounds.extents[0];
											// Left alignment searches backward from the previous
											// page for the first page whose left edge is already
											// left of the viewport's left edge, so several narrow
											// pages can be skipped. If none is found the target
											// stays pageIndex-1.
											for (int idx = prevPage; idx >= 0; idx--)
											{
												float localObjLeft = boundsObject.GetCenterForObject(idx).x - boundsObject.GetExtentsForObject(idx).x;
												if (localObjLeft < leftEdge)
												{
													prevPage = idx;
													break;
												}
											}
											break;
										
										case MUIListElementAlign.Center:
											// Center alignment runs the same search, comparing
											// page centres with the viewport centre.
											float switchoverPoint = (collider.bounds.center[0]);
											for (int idx = prevPage; idx >= 0; idx--)
											{
												float localObjectCenter = boundsObject.GetCenterForObject(idx).x;
												if (localObjectCenter < switchoverPoint)
												{
													prevPage = idx;
													break;
												}
											}
											break;
										
										case MUIListElementAlign.Right:
										default:
											break;
											
									}
									// ScrollToPage runs before pageIndex changes, because the
									// offset is measured from the old page.
									ScrollToPage(prevPage);
									pageIndex = prevPage;
									OnPageChanged(pageIndex);
								}
							}
						}
						else if (pageDragOffset < 0)
						{
							// The mirror case: a drag or fast release toward -x turns forward one
							// page, unless the current page is the last.
							if (pageDragOffset < -snapDistance || scrollVel < -pageTurnVelThreshold)
							{
								// increment to the right if offset was to left
								if (pageIndex < boundsObject.GetNumObjects()-1)
								{
									int prevPage = pageIndex+1;
									switch (elementAlign)
									{
										// Left alignment takes the next page directly.
										case MUIListElementAlign.Left:
											break;
										
										case MUIListElementAlign.Center:
											
											float switchoverPoint = collider.bounds.center[0];
											// The search stops before the last element. If no
											// centre lies past the viewport centre, the target
											// stays pageIndex+1.
											for (int idx = prevPage; idx < boundsObject.GetNumObjects()-1; idx++)
											{
												float localObjectCenter = boundsObject.GetCenterForObject(idx).x;
												if (localObjectCenter > switchoverPoint)
												{
													prevPage = idx;
													break;
												}
											}
											break;
										
										case MUIListElementAlign.Right:
											float rightEdge = collider.bounds.center[0] + collider.bounds.extents[0];
											for (int idx = prevPage; idx < boundsObject.GetNumObjects()-1; idx++)
											{
												float localObjRight = boundsObject.GetCenterForObject(idx).x + boundsObject.GetExtentsForObject(idx).x;
												if (localObjRight > rightEdge)
												{
													prevPage = idx;
													break;
												}
											}
											break;
									}
									ScrollToPage(prevPage);
									pageIndex = prevPage;
									OnPageChanged(pageIndex);
								}
							}
						}
					}
					else
					{
						// The break here leaves the switch, so on this path scrollVel and dragging
						// are not reset.
						GeneratedPlugin.DebugLog("Horizontal scrolling MUIList error with pageIndex: " + pageIndex + " with extents count: " + boundsObject.boundsObjects.Count);
						break;
					}
					// Velocity is cleared so the released drag does not keep coasting while a snap
					// is pending.
					scrollVel = 0;
				}
				
				dragging = false;
				break;
			case MUIEvent.ScrollDown:
			case MUIEvent.ScrollUp:
				if (isScrollable)
				{
					// The wheel axis is scaled by 5 and applied through ScrollAmount.
					ScrollAmount(InputEx.GetAxis("Mouse ScrollWheel") * 5);
				}
				break;
		}
		return base.DoEvent(ev);
	}
	
	/// <summary>
	/// Brings an element into view. A horizontal list jumps to it as a page through SetPage. A
	/// vertical list moves so the element's bottom meets the viewport bottom when it hangs below,
	/// or its top meets the viewport top when it sticks out above. disregardBounds always takes the
	/// first branch. Bounds are updated before, for accurate positions, and after, so later reads
	/// see the move.
	/// </summary>
	public virtual void PrepareListClean(PoolRef selectedListElement, bool disregardBounds = false)
	{
		boundsObject.Update();
		if ( selectedListElement.gameObject != null && boundsObject.GetNumObjects() > 0 )
		{
			// If the element is not in the list, FindIndex returns -1 and the indexer on the next
			// line throws.
			int elementIndex = boundsObject.boundsObjects.FindIndex(s => s.obj.gameObject == selectedListElement.gameObject);
			Bounds elementBounds = MUIMultiBounds.GetBoundsFromObject(boundsObject.boundsObjects[elementIndex].obj);
			
			if (scrollDirection == MUIListDirection.Horizontal)
			{
				// SetPage already raises OnPageChanged when the page changes, so listeners can
				// receive the same index twice here.
				SetPage(elementIndex);
				OnPageChanged(elementIndex);
				
			}
			else
			{		
				float elementTop 		= elementBounds.center.y + elementBounds.extents.y;
				float elementBottom 	= elementBounds.center.y - elementBounds.extents.y;
				float boundsTop 		= collider.bounds.center.y + collider.bounds.extents.y;
				float boundsBottom 		= collider.bounds.center.y - collider.bounds.extents.y;
				
				// stuff is below bounds
				if (elementBottom < boundsBottom || disregardBounds)
				{
					listParent.transform.position = new Vector3( listParent.transform.position.x,
						listParent.transform.position.y + boundsBottom - elementBottom,
						listParent.transform.position.z);
				// stuff is above bounds
				}
				else if (elementTop > boundsTop || disregardBounds)
				{
					listParent.transform.position = new Vector3( listParent.transform.position.x,
						listParent.transform.position.y + boundsTop - elementTop,
						listParent.transform.position.z);
				}
			}
		}
		
		boundsObject.Update();
	}
	
	// Next page equivalent for lists perhaps?
	public void PrepareList(PoolRef selectedListElement)
	{
		// Update bounds first to make sure that they are accurate.
		boundsObject.Update();
		// These use the collider's local center and size; only their difference, the collider's
		// local width, is used below.
		float colliderLeft 	= boxCollider.center.x - boxCollider.size.x/2;
		float colliderRIght 	= boxCollider.center.x + boxCollider.size.x/2;
		float colliderWidth	= colliderRIght - colliderLeft;
		
		// Step 1 - Move the selected list to the first item so that it is centered.
		if ( selectedListElement.gameObject != null && boundsObject.GetNumObjects() > 1 )
		{
			
			// Assumes even spacing taken from the first two centres, and moves the parent left by
			// index times that spacing plus the first element's half-width. Example: centres 0 and
			// 3, extents 1, index 2 gives a move of 7 to the left.
			int elementIndex = boundsObject.boundsObjects.FindIndex(s => s.obj.gameObject == selectedListElement.gameObject);
			float elementWidth = boundsObject.GetCenterForObject(1).x - boundsObject.GetCenterForObject(0).x;
			float initWidth = boundsObject.GetExtentsForObject(0).x;
			listParent.transform.position -= Vector3.right * (elementWidth * elementIndex + initWidth);
			boundsObject.Update();
		}
		
		// Step 2 - Provided that the object/total boundsObject widths are less than the collider width, 
		// position the whole local scale so that the front element is left-aligned to the collider.
		float boundsLeft 	= boundsObject.bounds.center.x - boundsObject.bounds.extents.x;
		float boundsRight 	= boundsObject.bounds.center.x + boundsObject.bounds.extents.x;
		float boundsWidth 	= boundsRight - boundsLeft;
		// Only content no wider than the viewport is lined up so its left edge meets the
		// collider's left edge.
		if (boundsWidth <= colliderWidth)
		{
			listParent.transform.position += Vector3.right * ((collider.bounds.center.x - collider.bounds.extents.x) - boundsLeft);
		}
	}
	
	/// <summary>
	/// Runs only when there is no bounds object. It makes a child named ListParent under this
	/// object, places it, and adds the bounds tracker and a depth component that follows this
	/// transform.
	/// </summary>
	public virtual void CreateListParent()
	{
		if (_boundsObject == null)
		{
			listParent = new GameObject();
			listParent.transform.parent = transform;
			listParent.name = "ListParent";
			ResetListParent();
			_boundsObject = (MUIMultiBounds)listParent.AddComponent(typeof(MUIMultiBounds));
			MUIDepthCustom depth = (MUIDepthCustom)listParent.AddComponent(typeof(MUIDepthCustom));
			depth.depthReference = transform;
		}
	}
	
	/// <summary>
	/// Puts the parent at the top-centre of the collider for vertical lists, or the left-centre for
	/// horizontal ones, and moves it 0.005 past this object's z. It records that spot as
	/// initialListPosition. Because it reads the collider's world bounds, the collider should
	/// already have its size.
	/// </summary>
	public virtual void ResetListParent()
	{
		listParent.transform.localScale = Vector3.one;
		if (scrollDirection == MUIListDirection.Vertical)
		{
			listParent.transform.position = collider.bounds.center 
				+ new Vector3(0, collider.bounds.extents.y, 0);
		}
		else
		{
			listParent.transform.position = collider.bounds.center
				- new Vector3(collider.bounds.extents.x, 0, 0);
		}
		listParent.transform.position = new Vector3(listParent.transform.position.x, listParent.transform.position.y, transform.position.z + 0.005f);
		listParent.transform.localRotation = Quaternion.identity;
		initialListPosition = listParent.transform.position;
	}
	
	/// <summary>
	/// Empties the bounds and visibility flags and resets physics and paging. The old clip
	/// rectangle is reset, so the next RefreshItems sees any non-empty clip as changed and gives it
	/// to every visible element again.
	/// </summary>
	virtual public void Clear()
	{
		
		if (listParent == null)
		{
			CreateListParent();
		}
		else 
		{
			ResetListParent();
		}
		_boundsObject.Clear();
		visibleObjects.Clear();
		ResetDefaultValues();
		oldClipRect = new Rect();
	}
	
	/// <summary>
	/// The collider has no depth. Clip rectangles come from the collider size, so they are sent
	/// again after a resize.
	/// </summary>
	public void UpdateColliderSize()
	{
		if (boxCollider != null)
		{
			boxCollider.size = new Vector3(width, height, 0);
			RefreshClipRectangles();
		}
	}

	
	///////
	// Update()
	// Only called when playing
	// Determines whether or not the list has to be scrolled.
	// Handles physics, used for snapping back into the container and using the scroll wheel to update items, etc.
	// Also handles mouse events which will drag the list against the physics
	virtual public void Update()
	{
		
		// In edit mode nothing moves; only play mode runs scrolling physics.
		if (Application.isPlaying == false || isScrollable == false)
		{
			return;
		}
		
		if (scrollDirection == MUIListDirection.Vertical)
		{
			UpdateVerticalScrolling();
		}
		else
		{
			UpdateHorizontalScrolling();
		}
		
		// Visibility and clipping are updated every frame after the list has moved.
		RefreshItems();
	}
	
	/// <summary>
	/// Updates the bounds, matches the visibility flags to the element count, and shows or hides
	/// each element by whether it overlaps the clip rectangle.
	/// </summary>
	public virtual void RefreshItems(bool recalculateEachBounds = false)
	{
		if (recalculateEachBounds)
		{
			boundsObject.RefreshBounds((scrollDirection == MUIListDirection.Vertical));
		}
		
		// Get a good update of the current element bounds
		boundsObject.Update();
		Rect clipRect = GetClipRect();
		
		// make sure we have the correct amount of visibleObjects to check
		for (int idx = visibleObjects.Count; idx < boundsObject.GetNumObjects(); idx++)
		{
			visibleObjects.Add (true);
			RefreshClipRectangle(boundsObject.boundsObjects[idx].obj.gameObject, clipRect);
		}
		
		// idx never changes; each RemoveAt makes the list shorter until the counts match.
		for (int idx = boundsObject.GetNumObjects(); idx < visibleObjects.Count;)
		{
			visibleObjects.RemoveAt(idx);
		}
		
		// True when the viewport moved or changed size since the last call; then every visible
		// element gets the new rectangle, not only those that just became visible.
		bool refreshClip = clipRect != oldClipRect;
		
		oldClipRect = clipRect;
		// Update visibility
		for (int idx = 0; idx < boundsObject.GetNumObjects(); idx++)
		{
			Vector3 center = boundsObject.GetCenterForObject(idx);
			Vector3 extents = boundsObject.GetExtentsForObject(idx);
			
			// quick bounds check to ensure that the element is in this objects clip space.
			float left = center.x - extents.x,
			right = center.x + extents.x,
			top = center.y + extents.y,
			bottom = center.y - extents.y;
			
			// No overlap on either axis means off screen. Example: a clip spanning x 0 to 5 and an
			// element spanning 5.5 to 6.5 gives left > xMax, so it is hidden.
			bool offScreen = right < clipRect.xMin || left > clipRect.xMax || top < clipRect.yMin || bottom > clipRect.yMax;
			if (offScreen)
			{
				// Hiding happens only when the state changes, so hidden elements are not hidden
				// again every frame.
				if (visibleObjects[idx] == true)
				{
					boundsObject.HideBoundsObject(idx);
					visibleObjects[idx] = false;
				}
			}
			else if (visibleObjects[idx] == false || refreshClip)
			{
				
				boundsObject.ShowBoundsObject(idx);
				if (allowClipping == true)
				{
					RefreshClipRectangle (boundsObject.boundsObjects[idx].obj.gameObject, clipRect);
				}
				else 
				{
					RefreshClipRectangle (boundsObject.boundsObjects[idx].obj.gameObject, new Rect());
				}
				visibleObjects[idx] = true;
			}
		}
	}
	
	/// <summary>
	/// Runs only when the content is wider than the viewport. While dragging, the list follows the
	/// pointer with rubber-banding and estimates velocity. After release it applies friction, a
	/// spring at the edges, snapping and movement. The callback runs in both cases, and also when
	/// the content fits.
	/// </summary>
	protected virtual void UpdateHorizontalScrolling()
	{
		float listRight = boundsObject.bounds.center.x + boundsObject.bounds.extents.x;
		float listLeft = boundsObject.bounds.center.x - boundsObject.bounds.extents.x;
		float colliderRight = collider.bounds.center.x + collider.bounds.extents.x;
		float colliderLeft = collider.bounds.center.x - collider.bounds.extents.x;
		if (listRight - listLeft > colliderRight - colliderLeft)
		{
			float currPos = listParent.transform.position.x;
			if (dragging)
			{
				// set new offset based on mouse movement, and velocity here
				Vector3 currentMousePos = MUISystem.instance.camera.ScreenToWorldPoint(InputEx.mousePosition);
				float posDiff = currentMousePos.x - initialMouseLoc.x;
				// The position is set from the drag start each frame, not added to, so it cannot
				// drift.
				listParent.transform.position = (initialElementPosition) + new Vector3(1,0,0) * posDiff;
				
				boundsObject.Update();

				// Fix the new offset based on what would
				listRight = boundsObject.bounds.center.x + boundsObject.bounds.extents.x;
				listLeft = boundsObject.bounds.center.x - boundsObject.bounds.extents.x;
				if (listRight < colliderRight)
				{
					float rightDelta = colliderRight - listRight;
					// Rubber-band: an overshoot d is shown as Lerp(d, sqrt d, d), and Lerp clamps
					// t to 0..1, so for d of 1 or more the list shows sqrt(d). Pulling 4 units
					// past the edge shows only 2.
					float right = colliderRight-Mathf.Lerp(rightDelta, Mathf.Sqrt(rightDelta), rightDelta);
					listParent.transform.position = new Vector3( listParent.transform.position.x + (right-listRight),
						                                          listParent.transform.position.y,
						                                          listParent.transform.position.z);
				}
				else if (listLeft > colliderLeft)
				{
					float leftDelta = listLeft - colliderLeft;
					float left = colliderLeft+Mathf.Lerp(leftDelta, Mathf.Sqrt(leftDelta), leftDelta);
					listParent.transform.position = new Vector3( listParent.transform.position.x + (left-listLeft),
						                                          listParent.transform.position.y,
						                                          listParent.transform.position.z);
				}
				
				// Approximates the current velocity for more natural feeling scroll release physics.
				float dT = MUISystem.UIDeltaTime;
				dT *= MOBILE_SENSITIVITY_REDUCTION_FACTOR;
				// The estimate is displacement/(dT*4) plus 0.8 of the old velocity. Example: a 0.1
				// move over a 0.02 s frame adds 0.1/0.08 = 1.25.
				scrollVel = ( currentMousePos.x - lastMouseLoc.x) / dT + scrollVel * (SmoothingFrames-1)/SmoothingFrames;
				lastMouseLoc = currentMousePos;
			}
			else
			{
				// Linear drag
				if (Mathf.Abs(scrollVel) > 0)
				{
					if (scrollVel > 0)
					{
						
						// Example: v = 10 and dt = 0.02 give 10 - 0.2 - 0.02 = 9.78. The clamp
						// stops the 1/v term from reversing the direction when the list is slow.
						scrollVel = scrollVel - scrollVel*linearDrag*MUISystem.UIDeltaTime - 1/scrollVel*MUISystem.UIDeltaTime*invLinearDrag;
						scrollVel = Mathf.Max(0, scrollVel);
					}
					else
					{
						scrollVel = scrollVel - scrollVel*linearDrag*MUISystem.UIDeltaTime - 1/scrollVel*MUISystem.UIDeltaTime*invLinearDrag;
						scrollVel = Mathf.Min(0, scrollVel);
					}
				}
				
				
				bool	hitWall = false;
				// For whatever reason - either a slow scroll, or from mobile touch input - the list is beyond the bounds.
				// We must keep it within spring-back distance (or close) at all times.
				if (listRight < colliderRight)
				{
					// spring force to get list visible.
					scrollVel += springForce * (colliderRight - listRight) * MUISystem.UIDeltaTime - scrollVel*springDampening*MUISystem.UIDeltaTime;
					// When the list is moving toward the edge and is within snappingThresh of it,
					// it is placed exactly on the edge and stops.
					if (scrollVel > 0 && colliderRight - listRight < snappingThresh)
					{
						listParent.transform.position = new Vector3( currPos + colliderRight - listRight, 
							listParent.transform.position.y,
							listParent.transform.position.z);
						hitWall = true;
						scrollVel = 0;
					}
				}
				else if (listLeft > colliderLeft)
				{
					// spring force to get list visible.
					scrollVel += springForce * (colliderLeft - listLeft) * MUISystem.UIDeltaTime - scrollVel*springDampening*MUISystem.UIDeltaTime;
					if (scrollVel < 0 && listLeft - colliderLeft < snappingThresh)
					{
						listParent.transform.position = new Vector3( currPos + colliderLeft - listLeft, 
							listParent.transform.position.y,
							listParent.transform.position.z);
						hitWall = true;
						scrollVel = 0;
					}
				}
				
				// scroll within bounds. 
				if (hitWall == false)
				{
					// Movement is applied only when no snap placed the list this frame.
					listParent.transform.position = new Vector3( currPos + scrollVel*MUISystem.UIDeltaTime, 
						listParent.transform.position.y,
						listParent.transform.position.z);
				}
			}
		}
		if (scrollCallback != null)
			scrollCallback();
	}
	
	
	/// <summary>
	/// Does the same as the horizontal update along y, with the list's top and bottom in place of
	/// its right and left edges.
	/// </summary>
	protected virtual void UpdateVerticalScrolling()
	{
		float listTop = boundsObject.bounds.center.y + boundsObject.bounds.extents.y;
		float listBottom = boundsObject.bounds.center.y - boundsObject.bounds.extents.y;
		float colliderTop = collider.bounds.center.y + collider.bounds.extents.y;
		float colliderBottom = collider.bounds.center.y - collider.bounds.extents.y;
		
		if (listTop - listBottom > colliderTop - colliderBottom)
		{
			float currPos = listParent.transform.position.y;
			if (dragging)
			{
				Vector3 currentMousePos = MUISystem.instance.camera.ScreenToWorldPoint(InputEx.mousePosition);
				float posDiff = currentMousePos.y - initialMouseLoc.y;
				listParent.transform.position = (initialElementPosition) + Vector3.up * posDiff;
				
				boundsObject.Update();
				
				listTop = boundsObject.bounds.center.y + boundsObject.bounds.extents.y;
				listBottom = boundsObject.bounds.center.y - boundsObject.bounds.extents.y;
				if (listTop < colliderTop)
				{
					float topDelta = colliderTop - listTop;
					// The same rubber-band rule: an overshoot of 4 shows as 2.
					float top = colliderTop-Mathf.Lerp(topDelta, Mathf.Sqrt(topDelta), topDelta);
					listParent.transform.position = new Vector3( listParent.transform.position.x,
						listParent.transform.position.y + (top - listTop), listParent.transform.position.z);
				}
				else if (listBottom > colliderBottom)
				{
					float botDelta = listBottom - colliderBottom;
					float bot = colliderBottom+Mathf.Lerp(botDelta, Mathf.Sqrt(botDelta), botDelta);
					listParent.transform.position = new Vector3( listParent.transform.position.x,
						listParent.transform.position.y + (bot - listBottom), listParent.transform.position.z);
				}
					
				float dT = MUISystem.UIDeltaTime;
				dT *= MOBILE_SENSITIVITY_REDUCTION_FACTOR;
				
				// The same smoothed estimate, measured on the pointer's y movement.
				scrollVel = ( currentMousePos.y - lastMouseLoc.y) / dT + scrollVel * (SmoothingFrames-1)/SmoothingFrames;
				lastMouseLoc = currentMousePos;
			}
			else
			{
				// Linear drag
				if (Mathf.Abs(scrollVel) > 0)
				{
					if (scrollVel > 0)
					{
						
						scrollVel = scrollVel - scrollVel*linearDrag*MUISystem.UIDeltaTime - 1/scrollVel*MUISystem.UIDeltaTime*invLinearDrag;
						scrollVel = Mathf.Max(0, scrollVel);
						
					}
					else
					{
						scrollVel = scrollVel - scrollVel*linearDrag*MUISystem.UIDeltaTime - 1/scrollVel*MUISystem.UIDeltaTime*invLinearDrag;
						scrollVel = Mathf.Min(0, scrollVel);
					}
				}
				
				
				bool	hitWall = false;
				// For whatever reason - either a slow scroll, or from mobile touch input - the list is beyond the bounds.
				// We must keep it within spring-back distance (or close) at all times.
				if (listTop < colliderTop)
				{
					// spring force to get list visible.
					scrollVel += springForce * (colliderTop - listTop) * MUISystem.UIDeltaTime - scrollVel*springDampening*MUISystem.UIDeltaTime;
					if (scrollVel > 0 && colliderTop - listTop < snappingThresh)
					{
						listParent.transform.position = new Vector3( listParent.transform.position.x, 
							currPos + colliderTop - listTop, 
							listParent.transform.position.z);
						hitWall = true;
						scrollVel = 0;
					}
				}
				else if (listBottom > colliderBottom)
				{
					// spring force to get list visible.
					scrollVel += springForce * (colliderBottom - listBottom) * MUISystem.UIDeltaTime - scrollVel*springDampening*MUISystem.UIDeltaTime;
					if (scrollVel < 0 && listBottom - colliderBottom < snappingThresh)
					{
						listParent.transform.position = new Vector3( listParent.transform.position.x, 
							currPos + colliderBottom - listBottom, 
							listParent.transform.position.z);
						hitWall = true;
						scrollVel = 0;
					}
				}
				
				// scroll within bounds. 
				if (hitWall == false)
				{
					listParent.transform.position = new Vector3( listParent.transform.position.x, 
						currPos + scrollVel*MUISystem.UIDeltaTime, 
						listParent.transform.position.z);
				}
			}
		}
		if (scrollCallback != null)
			scrollCallback();
	}
	
	/// <summary>
	/// Gives every element an empty Rect. It has to run while allowClipping is still true, because
	/// RefreshClipRectangle does nothing otherwise.
	/// </summary>
	void RemoveClipRectangles()
	{
		foreach (BoundObject obj in boundsObject.boundsObjects)
		{
			if (obj.obj.gameObject != null)
			{
				RefreshClipRectangle(obj.obj.gameObject, new Rect());
			}
		}
	}
	
	/// <summary>
	/// Sends the current clip rectangle to every element whose game object is not null.
	/// </summary>
	void RefreshClipRectangles()
	{
		if (allowClipping == false)
		{
			return;
		}
		
		Rect clipRect = GetClipRect();
		foreach (BoundObject obj in boundsObject.boundsObjects)
		{
			if (obj.obj.gameObject != null)
			{
				RefreshClipRectangle (obj.obj.gameObject, clipRect);
			}
		}
	}
	
	/// <summary>
	/// Collects the MUIBase components on the object and its children and gives each one the
	/// rectangle; it does nothing while clipping is disabled.
	/// </summary>
	protected void RefreshClipRectangle(GameObject GO, Rect clipRect)
	{
		if (allowClipping == false)
		{
			return;
		}
		
		List<MUIBase> muiElements = new List<MUIBase>();
		muiElements.AddRange(GO.GetComponents<MUIBase>());
		muiElements.AddRange(GO.GetComponentsInChildren<MUIBase>());
		foreach (MUIBase element in muiElements)
		{
			element.SetClipRect(clipRect);
		}
	}
	
	protected Rect GetClipRect()
	{
		// A world rectangle from this object's position plus the collider centre and size;
		// rotation and scale are not applied. Example: position (10, 0), centre 0 and size 5 x 5
		// give x from 7.5 to 12.5 and y from -2.5 to 2.5.
		float xMin = transform.position.x + boxCollider.center.x - boxCollider.size.x/2;
		float xMax = transform.position.x + boxCollider.center.x + boxCollider.size.x/2;
		
		float yMin = transform.position.y + boxCollider.center.y - boxCollider.size.y/2;
		float yMax = transform.position.y + boxCollider.center.y + boxCollider.size.y/2;
		return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
	}
	
	////////////
	// Exposed to be overriden
	virtual public void OnEnable()
	{
		 // Enabling a list runs Init, which does nothing if it already ran in this spawn.
		 Init();
	}
	
	virtual public void OnDisable()
	{
	}
	
	override public void OnDespawn()
	{
		// The flag is cleared first so the next OnEnable runs Init fully again after the reset.
		isInitialized = false;
		Clear();
	}
	
	/// <summary>
	/// Can be overridden; the base version raises MUIListPageChanged when it has listeners.
	/// </summary>
	virtual public void OnPageChanged(int pageIndex)
	{
		if (MUIListPageChanged != null)
		{
			MUIListPageChanged(pageIndex);
		}
	}
	
	/// <summary>
	/// Called after each add and remove; can be overridden to react to changes in the element list.
	/// </summary>
	virtual public void OnElementsModified()
	{
	}
}
