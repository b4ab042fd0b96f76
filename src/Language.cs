using System.Runtime.InteropServices;

public class Language
{
	#if UNITY_IPHONE
	[DllImport("__Internal")]
	public static extern void iLanguageGetFromPreferences();	
	#endif
	
	public static void GetFromDashboard ()
	{
		#if UNITY_IPHONE
		iLanguageGetFromPreferences();
		#endif
	}
}
