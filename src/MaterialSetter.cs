/*
 * Runs in edit and play mode. On Awake it gives each source material its texture and records the
 * highest floor-tile height in the room, which then selects a material colour by height band.
 * Index 0 of materialsSource is the selection material; the entries from index 1 hold the height
 * colours.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MaterialSetter : MonoBehaviour
{
	public Material[] materialsSource;
	public Texture[] texturesToApply;

	private static MaterialSetter instance;
	private static float maxHeightValue;
	
	void Awake()
	{
		instance = this;
		ApplyChangesToMaterial();
		FindMinMaxHeights();
	}
	
	public static void ApplyChangesToMaterial()
	{
		if ( instance != null )
		{
			// texturesToApply needs at least as many entries as materialsSource.
			for ( int i = 0; i < instance.materialsSource.Length; i++ )
			{
				instance.materialsSource[i].mainTexture = instance.texturesToApply[i];
			}
		}
	}
	
	public static void FindMinMaxHeights()
	{
		// collect floor tiles
		Component[] comps = GameObject.FindGameObjectWithTag("RoomRoot").GetComponentsInChildren(typeof(TileFloor));
		GameObject[] flores = new GameObject[comps.Length];
		for(int i=0; i < comps.Length; i++) 
		{
			flores[i] = comps[i].gameObject;
		}
		
		// find maximum height
		
		maxHeightValue = flores[0].transform.position.y;
		
		// Expects at least one TileFloor under the RoomRoot-tagged object, because the first tile
		// seeds the maximum.
		for ( int i = 1; i < flores.Length; i++)
		{
			if (flores[i].transform.position.y > maxHeightValue)
			{
				maxHeightValue = flores[i].transform.position.y;
			}
		}
		
	}
	
	public static Color GetMaterialColorForHeight(float height)
	{
		int length = instance.materialsSource.Length;
		// Bands are 40 units tall, counted down from maxHeightValue + 2. With four materials and a
		// maximum of 100, the thresholds are 22, 62 and 102. Height 10 gives index 3, 50 gives 2,
		// 90 gives 1, and 200 falls through to index 1.
		for (int i= length-2; i >= 0; i--)
		{
			if (height < maxHeightValue - 40 * i + 2f + 0f)
			{
				return instance.materialsSource[i+1].color;
			}
		}
		return instance.materialsSource[1].color;
	}
	
	public static Material GetSelMaterial()
	{
		return instance.materialsSource[0];
	}
	
	
}
