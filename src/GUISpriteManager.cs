using UnityEngine;

/// <summary>
/// Cuts a sprite sheet into one texture per frame at Start; others may read frameCount and the
/// sizes only after that.
/// </summary>
public class GUISpriteManager : MonoBehaviour {
	
	// Sprite definitions are held here
	public Texture2D texSprite;
	
	public int rows;
	public int cols;
	
	public int sprAreaOffX;
	public int sprAreaOffY;
	public int sprAreaWidth;
	public int sprAreaHeight;
	
	public int frameCount;
	public int sprWidth;
	public int sprHeight;
		
	private Texture2D[] texs;
	
	// Use this for initialization
	void Start () {
		
		// Check texture area
		if(sprAreaWidth == 0)
			sprAreaWidth = texSprite.width;
		if(sprAreaHeight == 0)
			sprAreaHeight = texSprite.height;
			
		// Calculate sprite metrics
		sprWidth = sprAreaWidth / cols;
		sprHeight = sprAreaHeight / rows;
		
		// A set frameCount must not exceed cols * rows, or the reads go past the area.
		if(frameCount == 0)
		{
			// Total sprites number not specified. Take 'em all
			frameCount = cols * rows;
		}
	
		// Now, create textures
		createTexs();
	}
	
	void createTexs() {
		
		texs = new Texture2D[frameCount];
		
		for(int i = 0; i < frameCount; i++)
		{
			// The source texture must be readable for GetPixels.
			texs[i] = new Texture2D(sprWidth, sprHeight, TextureFormat.ARGB32, false);
		
			int iX = sprAreaOffX + (i % cols) * sprWidth;
			// Texture rows count from the bottom, so row 0 of the grid is read at the top of the
			// sheet.
			int iY = texSprite.height - sprHeight - sprAreaOffY - (i / cols) * sprHeight; // Read y from bottom up, so flip it
			Color[] pix = texSprite.GetPixels(iX, iY, sprWidth, sprHeight);
			texs[i].SetPixels(pix);
			texs[i].Apply();
		}
			
	}
	
	public Texture GetTex(int curFrame) {
		return texs[curFrame];
	}
	
	public void DrawSprite(float x, float y, int curFrame) {
		GUI.DrawTexture(new Rect(x, y, sprWidth, sprHeight), texs[curFrame]);
	}
}
