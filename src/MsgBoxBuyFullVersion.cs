/*
 * Fixed-size upgrade prompt drawn by its owner from OnGUI. Show stores a message and two callbacks
 * and makes the prompt visible. Each Draw call renders the backdrop, the icon, the message and two
 * buttons. Pressing either button hides the prompt and then calls the matching callback: _onBuy
 * for the buy button and _onClose for the other.
 */
using UnityEngine;

//////////////////////////////////////////////////////////////////////////////////
////
////  MsgBoxBuyFullVersion
////
//////////////////////////////////////////////////////////////////////////////////
public class MsgBoxBuyFullVersion : MonoBehaviour
{
	private const int WIN_WIDTH = 338;
	private const int WIN_HEIGHT = 156;
	private const int BUTTON_WIDTH = 140;
	private const int BUTTON_HEIGHT = 38;
	
	public Texture backdrop;
	public Texture icon;
	public Texture texBuyButton;
	public GUISkin gs;

	private event OnCloseMsgBox _onBuy;
	private event OnCloseMsgBox _onClose;

	private string msgt;
	private bool isEnabled;

	public void Draw()
	{
		if(isEnabled)
		{
			// Centers on WIN_WIDTH, not the backdrop width. On an 800-pixel screen, px = 400 - 169
			// = 231.
			float px = (Screen.width >> 1) - (WIN_WIDTH / 2);

			GUI.DrawTexture(new Rect(px, 80, backdrop.width, backdrop.height), backdrop, ScaleMode.StretchToFill);
			GUI.DrawTexture(new Rect(px+20, 100, icon.width, icon.height), icon);

			float buttonY = 130;
			float buttonLeftX = px+20;
			// Buttons sit at y 176 (130 + 46). The left one starts at px+20 and the right one at
			// px+186, so the right one ends at px+326, inside the 338-pixel window.
			float buttonRightX = px + 46 + BUTTON_WIDTH;
			
			//Dibujo el texto del buy full version
			GUI.DrawTexture(new Rect(buttonLeftX, buttonY+46, BUTTON_WIDTH, BUTTON_HEIGHT),texBuyButton);
			// The message starts to the right of the icon and is drawn twice, with the background
			// style offset 1 pixel, to give it a shadow.
			GUI.Label(new Rect(px+20+icon.width + 11, 101, 218, Screen.height), msgt, gs.GetStyle("mainMenuLabelBkg"));	
			GUI.Label(new Rect(px+20+icon.width + 10, 100, 218, Screen.height), msgt, gs.GetStyle("mainMenuLabel"));	

			//Boton Buy
			if( GUI.Button(new Rect(buttonLeftX,buttonY+46,BUTTON_WIDTH,BUTTON_HEIGHT),"",gs.GetStyle("InvisibleButton")) )
			{
				// The prompt is hidden before the callback, so a callback may call Show again.
				isEnabled = false;
				SoundManager.PlaySound(SFX.CLICK);
				if( _onBuy != null )
				{
					_onBuy();
				}
			}
			GUI.Label(new Rect(buttonLeftX+1,buttonY+46,BUTTON_WIDTH,BUTTON_HEIGHT), Strings.Get(StringConsts.MENU_BUY_IT_NOW), gs.GetStyle("optionLabelBk"));
			GUI.Label(new Rect(buttonLeftX,buttonY+45,BUTTON_WIDTH,BUTTON_HEIGHT), Strings.Get(StringConsts.MENU_BUY_IT_NOW), gs.GetStyle("optionLabelWhite"));

			//Boton Cancel & close
			if( GUI.Button(new Rect(buttonRightX,buttonY+46,BUTTON_WIDTH,BUTTON_HEIGHT),"") )
			{
				// Same order as the buy button: hide, play the sound, then call _onClose if it is
				// set.
				isEnabled = false;
				SoundManager.PlaySound(SFX.CLICK);
				if( _onClose != null )
				{
					_onClose();
				}
			}
			GUI.Label(new Rect(buttonRightX+1,buttonY+46,BUTTON_WIDTH,BUTTON_HEIGHT), Strings.Get(StringConsts.MENU_BUY_CLOSE), gs.GetStyle("optionLabelBk"));
			GUI.Label(new Rect(buttonRightX,buttonY+45,BUTTON_WIDTH,BUTTON_HEIGHT), Strings.Get(StringConsts.MENU_BUY_CLOSE), gs.GetStyle("optionLabelWhite"));
		}
	}

	/// <summary>
	/// Assigning replaces any earlier handlers, so only the latest pair of callbacks fires.
	/// </summary>
	public void Show(string msg, OnCloseMsgBox onBuy, OnCloseMsgBox onClose)
	{
		_onBuy = onBuy;
		_onClose = onClose;
		msgt = msg;
		
		enabled = true;
		isEnabled = true;
	}
}
