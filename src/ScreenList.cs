/*
 * Pooled list screen whose element type is held in one static entry shared by every instance.
 * SetListType must set that entry before AddListItem spawns an element from it into the list.
 */
using UnityEngine;

[AddComponentMenu("")]
public class ScreenList : PoolScreen
{
	public MUIText title;
	public MUIList list;
	public MUIButton button_back;
	
	static JsonToMonoEntry element;
	
    public ScreenList()
        : base()
    {
        this.depth = new Depth( Depth.DepthEnum.ScreenDepth );
    }


  	public override void OnScreenSpawn()
    {

    }
    
    public override void OnDespawn()
    {
		
    }


    /// <summary>
    /// Resolves the reference to a JsonToMonoEntry; the result replaces the element type for all
    /// ScreenList instances.
    /// </summary>
    public static void SetListType(ManagedEntryRef listType)
    {
        element = listType.Get<JsonToMonoEntry>();
    }

    void AddListItem()
    {
        list.AddListElement(element.SpawnPrefab());
    }
}
