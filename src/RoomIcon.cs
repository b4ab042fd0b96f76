/*
 * Runs a clickable room tile drawn with Unity's immediate-mode GUI. Draw is called from an owner's
 * OnGUI, and Update is called to track whether the mouse hovers over the tile. A click on an idle
 * tile plays a sound and shows the selected texture, then invokes the callback with the room index
 * after a short delay. A disabled tile plays an error sound when clicked. In timed mode, a medal
 * is drawn over the corner of idle and clicked tiles.
 */
using UnityEngine;

public class RoomIcon {

    enum eSTATUS { IDLE, CLICKED, DISABLED, CLICKED_DIS};
    private const float CLICK_DELAY = 0.3f;
	Texture texNormal;
	Texture texSelected;
	Texture texDisabled;
	Rect rct;
	eSTATUS status;
	float accumTime;
	OnRoomClick fnCb;
	Texture texMedal;
	Rect rctButton;
	private GUIStyle butStyle;
	private GUISkin gs;
	private int roomIdx;
	private bool drawHover;

	public RoomIcon( int roomIdx, Rect rct, Texture normal, Texture sel, Texture dis, GUISkin gs, Texture medal, OnRoomClick fn, bool enabled){
		this.roomIdx = roomIdx;
		this.rct = rct;
		texNormal = normal;
		texSelected = sel;
		texDisabled = dis;
		this.gs = gs;
		texMedal = medal;

		if( enabled){
			status = eSTATUS.IDLE;
		}	
		else{
			status = eSTATUS.DISABLED;
		}
		fnCb = fn;
	}

	/// <summary>
	/// Setting this also cancels a click in progress, since both branches overwrite a CLICKED
	/// status.
	/// </summary>
	public bool Enabled{
	    get{ return status != eSTATUS.DISABLED;}
	    set{
	        if( value){
	            status = eSTATUS.IDLE;
	        }
	        else{ // disable
	            status = eSTATUS.DISABLED;
	        }
	    }
	}
	
	public void Draw(bool canClick){
		// The style is fetched on first draw and cached for later passes.
		if(butStyle == null){
			butStyle = gs.GetStyle("InvisibleButton");
		}
		
	    switch( status){
		    case eSTATUS.DISABLED:
				if(texDisabled != null){
					GUI.DrawTexture(rct, texDisabled, ScaleMode.StretchToFill);
				}
				if (canClick && GUI.Button(rct, string.Empty, butStyle)){
					SoundManager.PlaySound(SoundManager.SoundID.WRONGE);
				}
		        break;
		            
		    case eSTATUS.IDLE:
				if(!drawHover){
					GUI.DrawTexture(rct, texNormal, ScaleMode.StretchToFill);
				}
				else{
					GUI.DrawTexture(rct, texSelected, ScaleMode.StretchToFill);
				}
				if(GameMode.PuzzleTimed){
					drawMedal();
				}

				if(canClick && GUI.Button(rct, string.Empty, butStyle)){
					status = eSTATUS.CLICKED;
					accumTime = 0.0f;
					SoundManager.PlaySound(SoundManager.SoundID.BUTTON_CLICK);
				}
		        break;
		            
		    case eSTATUS.CLICKED:
				if(texSelected != null){
					GUI.DrawTexture(rct, texSelected, ScaleMode.StretchToFill);
				}
				
				if(GameMode.PuzzleTimed){
					drawMedal();
				}
				
				// The callback fires after 0.3 seconds, counted in the Repaint pass only, as OnGUI
				// runs more than once per frame. The state returns to IDLE before the call, so each
				// click fires exactly once.
				if (Event.current.type == EventType.Repaint) accumTime += Time.deltaTime;
				if( accumTime >= CLICK_DELAY){
					status = eSTATUS.IDLE;
					if( fnCb != null){
						fnCb.Invoke(roomIdx);
					}
				}
		        break;
	    }	    
	}

	/// <summary>
	/// Updates the hover state from the mouse position.
	/// </summary>
	public void Update(){
		// Input.mousePosition counts y up from the bottom while GUI rects count down from the top,
		// so y is flipped: on a 480 px screen, a mouse y of 400 becomes 80.
		float flippedY = Screen.height - Input.mousePosition.y;
		if( rct.x <= Input.mousePosition.x && Input.mousePosition.x <= rct.x + rct.width){
			if( rct.y <= flippedY && flippedY <= rct.y + rct.height){
				drawHover = true;
				return;
			}
		}
		drawHover = false;
	}

	/// <summary>
	/// Draws the medal.
	/// </summary>
	void drawMedal(){
		if( texMedal != null){
			// Places the medal at the bottom-right of the normal texture, pushed 12 px past its
			// edge on both axes.
			Rect rctMedal = new Rect( rct.x + texNormal.width - texMedal.width + 12, rct.y + texNormal.height - texMedal.height + 12, texMedal.width, texMedal.height);
			GUI.DrawTexture( rctMedal, texMedal, ScaleMode.StretchToFill);
		}
	}
}
