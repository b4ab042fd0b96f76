/// <summary>
/// Holds only constants for Facebook sharing: four portrait picture addresses, the app page address
/// and LVL_FIRST_ACH, which is the scene name Level1-5.
/// </summary>
public class FacebookProps{
	public const string PIC_LINK_1 = "http://www.studio.example/psychoban/lite/fb-psychoban-portrait1.png";
	public const string PIC_LINK_2 = "http://www.studio.example/psychoban/lite/fb-psychoban-portrait2.png";
	public const string PIC_LINK_3 = "http://www.studio.example/psychoban/lite/fb-psychoban-portrait3.png";
	public const string PIC_LINK_4 = "http://www.studio.example/psychoban/lite/fb-psychoban-portrait4.png";
	public const string APP_LINK = "http://apps.facebook.com/psychoban/";
	public const string LVL_FIRST_ACH = "Level1-5";
}
