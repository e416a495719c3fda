/*
 * Loads the cooldown length and fill-update interval from a CoolTimeManager at Start, keeping the
 * SpriteCoolTime defaults when none is returned.
 */
using UnityEngine;

public class GlobalCoolTime : SpriteCoolTime {

	protected CoolTimeManager coolTimeManager;

	void Start()
    {
        startInit();
    }

    protected virtual void startInit()
    {
        coolTimeManager = getCoolTimeManager();

        if(coolTimeManager != null)
        {
            COOL_UPDATE_TIME = coolTimeManager.G_COOL_UPDATE_TIME;
            m_coolTimeLen = coolTimeManager.G_COOL_TIME_LEN;
        }
	}

    /// <summary>
    /// Overrides supply the manager; this base returns null, so the defaults stay.
    /// </summary>
    public virtual CoolTimeManager getCoolTimeManager()
    {
        return null;
    }
}
