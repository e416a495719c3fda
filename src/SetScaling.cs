/*
 * Scales a GameObject uniformly by a factor chosen from the screen's reduced width:height ratio.
 * The factor is computed once into the static current_scale, which every instance shares. Each
 * instance applies it to its transform at most once, guarded by isScaled. Awake calls
 * SetScale(true); a later call, such as from SetScalingListManager, only updates isCalledByThis.
 */
using UnityEngine;

public class SetScaling : MonoBehaviour {
	public static readonly float Scale100 = 1.0f;
	public static readonly float Scale75 = 0.75f;
	public static readonly float Scale94 = 0.94f;
	public static readonly float Scale96 = 0.96f;
	public static readonly float Scale90 = 0.9f;
	public static readonly float Scale84 = 0.84f;
	public static readonly float Scale95 = 0.95f;
	
	public static float current_scale = float.NaN;
	
	static int war;
	static int har;
	
	bool isScaled = false;
	
	public bool isCalledByThis = false;
	
	//받은 디폴트 해상도는 WVGA HD WXGA
	
	void Awake()
	{
		SetScale(true);
	}
	
	/// <summary>
	/// Reduces width and height by their greatest common divisor using Euclid's algorithm. For
	/// 1920x1080 the pairs go 1080,1920 then 1920,1080 then 1080,840 then 840,240 then 240,120, and
	/// the loop stops at 120. That gives war 16 and har 9, so the scale is 1.0.
	/// </summary>
	void calculate_scale()
	{
		int width = Screen.width;
		int height = Screen.height;
		
		int startValue, endValue;
		
		if(width < height)
		{
			startValue = width;
			endValue = height;
		}
		else
		{
			startValue = height;
			endValue = width;
		}
		
		while(true)
		{
			if(startValue % endValue == 0)
				break;
			else
			{
				int temp = startValue % endValue;
				startValue = endValue;
				endValue = temp;
			}
		}
        
		int gcm = endValue;
		
		war = width/gcm;
		har = height/gcm;
		
		// Ratios are matched in width:height order, so a portrait 1080x1920 gives 9:16, matches no
		// case and gets the default 0.94 along with a log message.
		if(war == 16 && har == 9)             //1.0
		{
			current_scale = Scale100;
		}
		else if(war == 4 && har == 3)		  //0.75
		{
			current_scale = Scale75;
		}
		else if(war == 5 && har == 3)		  //0.94
		{
			current_scale = Scale94;
		}
		else if(war == 16 && har == 10)		  //0.9
		{
			current_scale = Scale90;
		}
		else if(war == 128 && har == 75)	  //~1.0
		{
			current_scale = Scale96;
		}
		else if(war == 8 && har == 5)		  //0.9
		{
			current_scale = Scale90;
		}
		else if(war == 427 && har == 240)	  //~1.0
		{
			current_scale = Scale100;
		}
		else if(war == 71 && har == 40)		  //~1.0
		{
			current_scale = Scale100;
		}
		else if(war == 3 && har == 2) 		  //0.84
		{
			current_scale = Scale84;
		}
		else if(war == 440 && har == 261)	  //0.95
		{
			GameUtils.GameDebug.Log("Mobile Device Model : LG G2");
			current_scale = Scale95;
		}
		else if(war == 640 && har == 383)
		{
			current_scale = Scale94;
		}
		else
		{
			GameUtils.GameDebug.Log("작업이 안된 해상도이다."+war+" : "+har);

			current_scale = Scale94;
		}
	}
	
	public void SetScale(bool in_isCalledByThis)
	{
		isCalledByThis = in_isCalledByThis;
		
		// 패널의 크기를 접속할때나 리소스를 불러올때가 아닌 실제로 불러올때 계산하도록 수정.
		// 다국어에서 너무 늦게 계산될 경우 UI 가 벗어나는 현상을 방지하기 위함.
		if(float.IsNaN(current_scale))
			calculate_scale();
		
		if(isScaled == true)
			return;
		
		isScaled = true;
		transform.localScale = new Vector3(current_scale,current_scale,current_scale);	
	}

}
