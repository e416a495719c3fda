/*
 * Shows a cooldown by driving a sprite's fill amount. Awake caches the sprite and creates the
 * timer. startCoolTimeDo begins the timer and a coroutine that, every COOL_UPDATE_TIME seconds,
 * refreshes the fill through updateCoolTime, which starts the next coroutine, until the timer
 * times out. C_START marks a running cooldown and gates is_UseableDo.
 */
using UnityEngine;
using System.Collections;

public class SpriteCoolTime : MonoBehaviour {

    private UISprite IC_CooltimeCheck;
    protected UISprite Back_Sprite;
    private StopwatchTimer C_Timer;

    protected float m_coolTimeLen = 0.5f;   //쿨타임 초
    protected float COOL_UPDATE_TIME = 0.05f;
    private float MAX_FILL_AMOUNT = 1f;
    
    private bool C_START = false;


    void Awake()
    {
        initData();
    }

    protected virtual void initData()
    {
        IC_CooltimeCheck = transform.GetComponent<UISprite>();
        C_Timer = new StopwatchTimer();

        // The child named Back is optional; when it is absent, changeBackColor does nothing.
        Transform tmBack = transform.FindChild("Back");

        if(tmBack != null)
        {
            Back_Sprite = tmBack.GetComponent<UISprite>();
        }
    }

    //뒷배경을 눌러서 버튼 터치를 활성/비활성 상태를 보여준다.
    public void changeBackColor(float in_val)
    {
        if(Back_Sprite == null)
            return;

        // The same value for red, green and blue gives a grey level, so 1 is white.
        Back_Sprite.color = new Color(in_val, in_val, in_val);
    }

    //남은시간을 문자열로 반환한다.
    public string getTimeStr()
    {
        string temp_str = string.Empty;

        if(C_Timer == null)
            return temp_str;
        
        // The cast truncates toward zero: 2.7 seconds left gives "2", and under one second gives
        // an empty string.
        int temp_val = (int)C_Timer.GetTimeLeft();

        if(temp_val > 0)
        {
            temp_str = temp_val.ToString();
        }

        return temp_str;
    }

    public bool is_UseableDo()
    {
        if(C_START == false)
            return true;

        return false;
    }

    //쿨타임 시작
    public virtual bool startCoolTimeDo()
    {
        // Coroutines cannot start on an inactive object, so this returns false without marking the
        // cooldown as started.
        if(gameObject.activeInHierarchy == false)
        {
            return false;
        }
        
        if(C_Timer == null)
        {
            return false;
        }

        C_START = true;
        C_Timer.Begin(m_coolTimeLen);

        updateFill();

        StartCoroutine(skillCoolTime());

        return true;
    }

	//스킬 쿨 차징시간
	IEnumerator skillCoolTime()
	{
        if(C_Timer == null || IC_CooltimeCheck == null)
            yield break;
        
        // On timeout the flag clears, so the chain stops after the wait. The fill stays at its
        // last value unless finishCoolTime sets it to full.
        if (C_Timer.IsStarted () && C_Timer.IsTimedOut () == true) 
        {
            endCoolTime();
        }

        yield return new WaitForSeconds(COOL_UPDATE_TIME);

        if(C_START == true)
        {
            updateCoolTime();
        }
    }

    private void updateFill()
    {
        float temp_timeRate = C_Timer.GetTimeProgressRate();            
        setFillAmount(temp_timeRate);
    }
    public virtual void updateCoolTime()
    {
        updateFill();
        StartCoroutine(skillCoolTime());
    }

    public virtual void endCoolTime()
    {
        C_Timer.Stop();
        C_START = false;
    }

    public void finishCoolTime()
    {
        endCoolTime();
        setMaxFillAmount();
    }

    public void setMaxFillAmount()
    {
        setFillAmount(MAX_FILL_AMOUNT);
    }

    public void setFillAmount(float in_fillRate)
    {
        if(IC_CooltimeCheck == null)
            return;

        IC_CooltimeCheck.fillAmount = in_fillRate;
    }
}
