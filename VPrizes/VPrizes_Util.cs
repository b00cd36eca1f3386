/*
 * Helpers that scale GUI elements from a reference height to the current screen, push them along z
 * by VPrizes' index, and parse hex colours.
 */
using UnityEngine;

public class VPrizes_Util : MonoBehaviour {
	
	public static void FixZOrder(GameObject g) {
		g.transform.Translate(new Vector3(0f, 0f, VPrizes.GetZindex()));
	}

	public static void AdaptGraphicPixel(GUITexture graphic, float xpos, float ypos, float realHeight, float ratio ){
		// Every inset value is multiplied by ratio, then the offsets are added. For example,
		// (-320,-132,640,117) at ratio 2 becomes (-640,-264,1280,234).
		graphic.pixelInset = new Rect(xpos+(graphic.pixelInset.x*ratio), ypos+(graphic.pixelInset.y*ratio), graphic.pixelInset.width*ratio, graphic.pixelInset.height*ratio);
	}
	
	public static void AdaptFont(GUIText gtext, float realHeight, float ratio){
		gtext.pixelOffset = new Vector2( gtext.pixelOffset.x*ratio, gtext.pixelOffset.y*ratio );
		// The font size is truncated to an int, so size 30 at ratio 0.75 gives 22.
		gtext.fontSize = (int)(gtext.fontSize*ratio);
	}
	
	/// <summary>
	/// Reads the first six hex digits as RRGGBB, with no '#'. Alpha is always 1.
	/// </summary>
	public static Color HexToRGB(string hexColor) {
		float r = (float)int.Parse(hexColor.Substring(0, 2), System.Globalization.NumberStyles.HexNumber) / 255;
		float g = (float)int.Parse(hexColor.Substring(2, 2), System.Globalization.NumberStyles.HexNumber) / 255;
		float b = (float)int.Parse(hexColor.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier) / 255;
		
		return new Color(r, g, b, 1f);
	}
	
	/// <summary>
	/// Portrait screens use width over realHeight, except widths 768 and 1536, which give 1 and 2.
	/// Landscape screens use height over realHeight; 1080x1920 with realHeight 640 gives 1.6875.
	/// Widths 1024 and 2048 then override the result to 1 and 2 in either orientation.
	/// </summary>
	public static float UpdateRatio( float realHeight ) {
		float _ratio = 1;
		
		if ( Screen.width < Screen.height )
		{
			float widthBasedOnHeight;
			if ( Screen.width == 768 ) // iPad 1 and 2
			{
				widthBasedOnHeight = realHeight;
			}
			else if ( Screen.width == 1536 ) // iPad 3 and 4
			{
				widthBasedOnHeight = realHeight*2f;
			}
			else
			{
				widthBasedOnHeight = Screen.width;
			}
			
			
			_ratio = widthBasedOnHeight / realHeight;
		}
		else 
		{
			_ratio = Screen.height / realHeight; 
		}
		
		if ( Screen.width == 1024 ) // ipad 1 and 2
    	{
    		_ratio = 1;
    	}
    	else if (Screen.width == 2048) // ipad 3 and 4
    	{
    		_ratio = 2;
    	}
		return _ratio;
	}
}
