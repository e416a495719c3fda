/*
 * Schedules and cancels Android local notifications for when energy or keys will be full, with
 * localized title and message text. ShootEnergy and ShootAWKey work out the seconds left from the
 * player data and pass them to Shoot, which builds the notification. Each type uses the fixed id
 * START_ID plus its enum value, so the Cancel methods and Shoot's own cancel reach the same
 * pending notification.
 */
using UnityEngine;
using SmartLocalization;

public class LocalPushShooter {
    public enum SHOOT_TYPE
    {
          NONE = 0
        , ENEGRY
        , REST_POINT
        , AW_KEY
        , OPEN_SECRET

        , MAX
    }


    /// <summary>
    /// Base of the notification ids: ENEGRY (1) maps to 23006 and AW_KEY (3) to 23008.
    /// </summary>
    static int START_ID = 23005 ;
    static readonly string TITLE_KEY = "Txt_CallOfDungeon" ;


    public static void ShootEnergy()
    {
        PlayerData playerData =  Singleton<WorldData>.Instance.m_playerData ;

        if( playerData.MaxEnergy <= playerData.Energy ){
            Debug.Log("shoot ShootEnergy is full:" );
            CancelShootEnergy() ;
            return ;
        }
        
        // Seconds until full: each missing unit after the next one adds 300 s, plus the time left
        // to the next check; with MaxEnergy 10, Energy 7 and a check 120 s away, 2 * 300 + 120 =
        // 720.
        float timeEnergy = (playerData.MaxEnergy - playerData.Energy - 1) * 300f + ( playerData.NextEnergyCheckTime - Time.realtimeSinceStartup) ;
        
        Debug.Log("shoot ShootEnergy:" + timeEnergy ) ;
        if( timeEnergy <= 0 ) return ;
        
        Shoot(LocalPushShooter.SHOOT_TYPE.ENEGRY, Mathf.CeilToInt(timeEnergy) );
    }

    public static void ShootAWKey()
    {
        PlayerData playerData =  Singleton<WorldData>.Instance.m_playerData ;
        if( 5 <= playerData.GroupKey ){
            Debug.Log("shoot ShootAWKey is full:" ) ;
            return ;
        }

        // Same scheme with a cap of 5 keys and 1800 s per key; GroupKey 3 with a check 600 s away
        // gives 1 * 1800 + 600 = 2400.
        float timeKey = (5 - playerData.GroupKey - 1) * 1800f + ( playerData.NextGroupKeyCheckTime - Time.realtimeSinceStartup) ;
        Debug.Log("shoot ShootAWKey:" + timeKey ) ;
        if( timeKey <= 0 ) return ;

        Shoot(LocalPushShooter.SHOOT_TYPE.AW_KEY, Mathf.CeilToInt(timeKey) );
    }


    public static void ShootRest()
    {
        Debug.Log("휴식모드 계산식 문제로 인해 아직 사용하지 않음" ) ;
    }

    public static void CancelShootEnergy()
    {
        Debug.Log("CancelShootEnergy");
        SA_Singleton<AndroidNotificationManager>.Instance.CancelLocalNotification((int)SHOOT_TYPE.ENEGRY + START_ID, true);
    }

    public static void CancelShootAWKey()
    {
        Debug.Log("CancelShootAWKey");
        SA_Singleton<AndroidNotificationManager>.Instance.CancelLocalNotification((int)SHOOT_TYPE.AW_KEY + START_ID, true); 
    }

    public static void CancelShootRest()
    {
        Debug.Log("휴식모드 계산식 문제로 인해 아직 사용하지 않음" ) ;
    }

    public static void Shoot(SHOOT_TYPE type, int sec)
    {
        // Nothing is scheduled or cancelled when pushes are disabled, so an earlier notification
        // of this type stays pending.
        if( Global.IS_ALLOW_PUSH == false )
        {
            Debug.Log("Global.IS_ALLOW_PUSH == false") ;
            return ;
        }

        Debug.Log("Shoot:" + type + "," + sec);  


       
       int id = (int)type + START_ID;


        string _title = LanguageManager.Instance.GetTextValue(TITLE_KEY) ;
        string _message = LanguageManager.Instance.GetTextValue(TITLE_KEY) ;
        // Types without a case here (NONE, OPEN_SECRET, MAX) keep the title text as their message.
        switch( type ){
            case SHOOT_TYPE.ENEGRY:    _message = LanguageManager.Instance.GetTextValue("code.548"); break ;
            case SHOOT_TYPE.REST_POINT:   _message = LanguageManager.Instance.GetTextValue("code.549"); break ;
            case SHOOT_TYPE.AW_KEY:    _message = LanguageManager.Instance.GetTextValue("code.550"); break ;
        }             

        AndroidNotificationBuilder nb = new AndroidNotificationBuilder( id, _title, _message, sec );

        // this will cancel previous shedule and set new
        SA_Singleton<AndroidNotificationManager>.Instance.CancelLocalNotification(id, true);
        SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(nb); 
        
    }
}
