using UnityEngine;

/// <summary>
/// This class is used to mark an object for preview and editing.  It doesn't do anything at runtime, but it can be queried by scripts
/// in the editor to manage object spawning and editing much more intuitively.
/// </summary>
[ExecuteInEditMode]
public class MUIPreview : MonoBehaviour
{
    [HideInInspector]
    public GameObject previewedObject = null;
    [RequireType(typeof(GameObject))]
    public AssetManagerRef previewAsset;
    public bool inheritScale = false;

    private PoolRef spawnedObject;

    /// <summary>
    /// Initialize our preview object if it exists
    /// </summary>
    public void Awake()
    {
        // A preview that was saved with the scene is destroyed on load; in a build this also logs
        // a warning.
        if ( previewedObject != null )
        {
            if ( !Application.isEditor )
            {
				GeneratedPlugin.DebugLogWarning("deleting preview object in build " + name );
            }

            DestroyImmediate( previewedObject );
            previewedObject = null;
        }

        // Previews are only made in edit mode, so at runtime nothing is shown until Spawn is
        // called.
        if ( !Application.isPlaying )
        {
            PoolRef previewRef = PoolObject.Preseed(previewAsset, transform.position, transform.rotation);
            previewedObject = previewRef.gameObject;

            if (inheritScale == true)
            {
                previewedObject.transform.localScale = transform.localScale;
            }

            // Parented after the scale is copied, so localScale matches the preview's own
            // localScale rather than being made relative to it.
            previewedObject.transform.parent = transform;

            // Preview objects get a custom depth that follows this transform
            MUIDepthCustom customDepth = previewedObject.AddComponent<MUIDepthCustom>();
            customDepth.depthReference = transform;
        }
    }

    /// <summary>
    /// Spawn the previewed object and parents it to the preview
    /// </summary>
    public T Spawn<T>() where T : PoolObject
    {
        // clean up the existing one (if it's there) so we don't leave stragglers
        Despawn();

        // Spawn and set up the target object
        spawnedObject = PoolObject.Spawn(previewAsset, transform.position, transform.rotation, null);

        if (inheritScale == true)
        {
            spawnedObject.transform.localScale = transform.localScale;
        }
        
        return spawnedObject.GetPoolObject<T>();
    }

    public T Spawn<T>(JsonToMonoEntry entry) where T : PoolJson
    {
        return Spawn<T>(entry, this.transform);
    }

    // avatar specific spawn and parenting method
    public T Spawn<T>(JsonToMonoEntry entry, Transform parent) where T : PoolJson
    {
        // clean up the existing one (if it's there) so we don't leave stragglers
        Despawn();

        // Spawn and set up the target object
        spawnedObject = entry.SpawnPrefab();
        spawnedObject.transform.position = transform.position;
        spawnedObject.transform.rotation = transform.rotation;

        if (inheritScale == true)
        {
            spawnedObject.transform.localScale = transform.localScale;
        }

        // Parented after the scale is copied, as in Awake, so the scale is not applied on top of the parent's.
        spawnedObject.transform.parent = parent;

        return spawnedObject.GetPoolObject<T>();
    }

    /// <summary>
    /// Clean up the spawned object when disabled
    /// </summary>
    public void OnDisable()
    {
        // The object is unparented before despawning, so it is not left under this transform while
        // it sits in the pool.
        if ( spawnedObject.gameObject != null )
        {
            spawnedObject.transform.parent = null;
        }

        spawnedObject.Despawn(false);
    }

    /// <summary>
    /// Manually clean up the spawned object
    /// </summary>
    public void Despawn()
    {
        if (spawnedObject.gameObject != null)
        {
            spawnedObject.transform.parent = null;
        }

        spawnedObject.Despawn(false);
    }
}
