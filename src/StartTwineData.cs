/*
 * Initializes an Android native library once per process: the first Awake cleans the tag and
 * token, then passes the current Unity activity twice along with both strings to a static Java
 * Init.
 */
using UnityEngine;

public class StartTwineData : MonoBehaviour
{
	public string twineDataTag = "YOUR_TWINE_DATA_TAG";
	public string twineDataToken = "YOUR_TWINE_DATA_TOKEN";

	private void Awake()
	{
		// The flag is set before the Java call, so a failed call is not retried.
		if (!StartTwineData.isInited)
		{
			Init();
		}	
	}
	
	
	private static bool isInited = false;
	
	
	private  void Init()
	{
		
		isInited = true;
		
		twineDataTag = TrimAndReplace(twineDataTag);
		twineDataToken = TrimAndReplace(twineDataToken);
		
		try
		{
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			
					using (AndroidJavaClass userData = new AndroidJavaClass("com.userdata.UserData"))
					{
						userData.CallStatic("Init",currentActivity,currentActivity,twineDataTag,twineDataToken);
					}             
				}
		}catch(System.Exception e)
		{
			Debug.Log(e.Message);
		}
	}
	
	private string TrimAndReplace(string value)
	{
		// Trim removes only leading and trailing spaces; the Replace calls strip tabs, carriage
		// returns and line feeds anywhere in the string, together with their two-character
		// backslash forms.
		return value.Trim(new char[] { ' ' }).Replace ("\t", string.Empty).Replace("\\t",string.Empty).Replace("\r",string.Empty).Replace("\\r",string.Empty).Replace("\n",string.Empty).Replace("\\n",string.Empty);
	}
}
