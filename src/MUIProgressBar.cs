using System;

using UnityEngine;

/// <summary>
/// Used for manging a progress bar, which is essentially a 9 slice sprite scaling on one axis
/// that is set by a percentage scalar
/// </summary>
[RequireComponent(typeof(MUIImage))]
[AddComponentMenu("")]
public class MUIProgressBar : MUIBase
{
	// Set to .1 for 10% animations, 1 for 100% animations and 2 for 200% etc
	public float animationSpeed = 1f;
	
	public ProgressBarDirection direction;
	
	private MUIImage image;					// The graphic used to control the progress bar
	private Transform imageTransform;
	
	[Range( 0f, 1f )]
	public float initialPct;
	
	private float originalWidth;
	private float originalHeight;
	
	private Vector3 originalPosition = Vector3.zero;

	private float curPct = -1f;

	[Range(0f, 1f)]
	public float idealPct;
	public bool animate;
	private bool isInitialized;
	
	public override void Start()
	{
		base.Start();
		
		Init();
	}
	
	/// <summary>
	/// Set the progress to a specified percentage, either instantly
	/// or if 'ignoreAnimation' is false and animation is on, animating over time
	/// </summary>
	public void SetProgress( float pct )
	{
		SetProgress( pct, false );
	}
		
	public void SetProgress( float pct, bool ignoreAnimation )
	{
		// check 9 slice stuff to avoid awkward alignment
		// if we have something that's scaling on the progress direction and we set it to a value below the holder, the edges will get messed up
		float scale9HorizontalOffset = 0f;

		Init();
		
		if ( image.isScale9 )
		{
			if ( direction == ProgressBarDirection.Right ||
				direction == ProgressBarDirection.Left )
			{
				// The minimum percentage keeps the bar at least as wide as its two 9-slice
				// borders, e.g. borders of 10+10 on a width of 200 give 20/200 = 0.1.
				scale9HorizontalOffset = ( image.scale9borderLeft + image.scale9borderRight ) / originalWidth;
			}
			else
			{
				scale9HorizontalOffset = ( image.scale9borderTop + image.scale9borderBottom ) / originalHeight;
			}
		}
		
		if ( pct < scale9HorizontalOffset )
		{
			pct = scale9HorizontalOffset;
		}
		
		idealPct = pct;

		// With animation on, only the target is stored and Update moves toward it.
		if (!animate || ignoreAnimation)
			SetSize(idealPct);
	}

	void Init()
	{
		if (isInitialized)
			return;

		image = GetComponent<MUIImage>();
		imageTransform = image.transform;

		originalWidth = image.width;
		originalHeight = image.height;
		originalPosition = image.transform.localPosition;

		isInitialized = true;

		// The bar starts at initialPct.
		SetSize(initialPct);
	}
	
	private void SetSize( float pct )
	{
		if ( !Application.isPlaying )
		{
			//Some systems will try to invoke this function before our MUIImage is ready to go.
			//We should just early-out until the game's initialized.
			return;
		}
		
		Init();		
		
		curPct = Mathf.Clamp01( pct );
		// At zero the image is hidden and the size is left unchanged.
		if (curPct == 0f && image.IsVisible())
		{
			image.Hide();
			return;
		}

		if (curPct > 0f && !image.IsVisible())
		{
			image.Show();
		}

		float newX = originalPosition.x;
		float newY = originalPosition.y;

		switch ( direction )
		{
		case ProgressBarDirection.Right:
			image.SetWidth( curPct * originalWidth );
			// The size shrinks around the centre, so the position shifts by half the lost size to
			// keep one edge fixed: width 100 at 40% moves left by 50*0.6 = 30.
			newX = originalPosition.x - ( ( originalWidth * 0.5f ) * ( 1f - curPct ) );
			break;
			
		case ProgressBarDirection.Left:
			image.SetWidth( curPct * originalWidth );
			newX = originalPosition.x + ( ( originalWidth * 0.5f ) * ( 1f - curPct ) );
			break;
			
		case ProgressBarDirection.Up:
			image.SetHeight( curPct * originalHeight );
			newY = originalPosition.y - ( ( originalHeight * 0.5f ) * ( 1f - curPct ) );
			break;
			
		case ProgressBarDirection.Down:
			image.SetHeight( curPct * originalHeight );
			newY = originalPosition.y + ( ( originalHeight * 0.5f ) * ( 1f - curPct ) );
			break;
		}
		
		Vector3 newPosition = originalPosition;
		newPosition.x = newX;
		newPosition.y = newY;
		imageTransform.localPosition = newPosition;
	}

	void Update()
	{
		// curPct starts at -1, so Update always runs at least once after an idealPct is set.
		if (!Application.isPlaying || !animate || idealPct == curPct)
			return;

		float deltaPct = idealPct - Mathf.Clamp01(curPct);
		float sign = Mathf.Sign(deltaPct);
		float deltaPerFrame = sign * animationSpeed * MUISystem.UIDeltaTime;

		// enfoce the ideal pct
		if (Mathf.Abs(deltaPerFrame) >= Mathf.Abs(deltaPct))
		{
			SetSize(idealPct);
			return;
		}

		SetSize(curPct + deltaPerFrame);
	}
}
