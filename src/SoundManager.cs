/*
 * Plays looping background music and one-shot effects through two AudioSources that Awake adds to
 * this object. Clips are looked up by name in dicSoundName and loaded from the CDN or from
 * Resources/Sound. bOnBGM and bOnEffect gate playback, and cur_BGM remembers the track so TurnOn
 * can restart it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : Singleton<SoundManager>
{
    public bool bOnBGM = true;
    public bool bOnEffect = true;

    /// <summary>
    /// Every SOUND_DEFINE passed to PlayBGM or PlayEffect must have an entry, or the lookup in load
    /// throws KeyNotFoundException.
    /// </summary>
    public Dictionary<SOUND_DEFINE, string> dicSoundName = new Dictionary<SOUND_DEFINE, string>()
    {
        {SOUND_DEFINE.Button,"button"},
        {SOUND_DEFINE.Login,"LoginBGM"},
        {SOUND_DEFINE.Village,"FamilyBGM"},
        {SOUND_DEFINE.Dungeon,"DungeonBGM"},
        {SOUND_DEFINE.DayDungeonBGM,"DayDungeonBGM"},
        {SOUND_DEFINE.BossDungeonBGM,"BossDungeonBGM"},
        {SOUND_DEFINE.ArenaBGM,"ArenaBGM"},
        {SOUND_DEFINE.AllianceBattle,"AllianceBattle"},
        {SOUND_DEFINE.Dungeon_end,"Dungeon_Win"},
        {SOUND_DEFINE.Dungeon_Lose,"Dungeon_Lose"},
        {SOUND_DEFINE.Arena_Win,"Arena_Win"},
        {SOUND_DEFINE.Arena_Lose,"Arena_Lose"},
        {SOUND_DEFINE.Card,"Card"},
        {SOUND_DEFINE.item_upgrade, "item_upgrade" },
        { SOUND_DEFINE.Pet_upgrade_ing, "Pet_upgrade_ing" },
        { SOUND_DEFINE.Pet_upgrade_success, "Pet_upgrade_success" },
        { SOUND_DEFINE.Pet_upgrade_fail, "Pet_upgrade_fail" },
        { SOUND_DEFINE.Pet_evolution_ing, "Pet_evolution_ing" },
        { SOUND_DEFINE.Pet_evolution_success, "Pet_evolution_success" },
        {SOUND_DEFINE.Pet_Trencend, "Pet_Trencend" },

    };

	private AudioSource audio_Effect;
	private SOUND_DEFINE cur_Effect;
	private AudioSource audio_BGM;
	/// <summary>
	/// Holds the enum's default value until the first PlayBGM, so TurnOn(true) before that plays
	/// the default entry.
	/// </summary>
	private SOUND_DEFINE cur_BGM;

	void Awake()
	{
		if (audio_Effect == null)
		{
			audio_Effect = gameObject.AddComponent<AudioSource>();
		}
		if (audio_BGM == null)
		{
			audio_BGM = gameObject.AddComponent<AudioSource>();
		}
	}

    public void PlayBGM(SOUND_DEFINE idx)
    {
        GameUtils.GameDebug.Log("PlayBGM:" + idx);
        // load only fails when the source is missing; a clip that is not found is still assigned
        // as null and reported as success.
        if (!load(ref this.audio_BGM, idx))
        {
            GameUtils.GameDebug.Log("PlayBGM error : load fail : " + idx);
            return;
        }
        cur_BGM = idx;
        this.audio_BGM.loop = true;
        // With music off, the clip is loaded but not played, and TurnOn(true) reloads it through
        // PlayBGM.
        this.audio_BGM.mute = !bOnBGM;
        if (this.bOnBGM)
        {
            this.audio_BGM.Play();
        }
    }

    public void StopBGM()
    {
        GameUtils.GameDebug.Log("StopBGM");
        // Pause keeps the position, but a later PlayBGM restarts from the beginning because load
        // calls Stop.
        audio_BGM.Pause();
    }

    public void PlayClick()
    {
        PlayEffect(SOUND_DEFINE.Button);
    }
    public void PlayEffect(SOUND_DEFINE idx)
    {
        if (!this.bOnEffect)
        {
            return;
        }

        // Effects share one source, so a new effect cuts off the one still playing.
        if (!load(ref this.audio_Effect, idx))
        {
            GameUtils.GameDebug.Log("PlayEffect error : load fail : " + idx);
            return;
        }

        cur_Effect = idx;
        this.audio_Effect.loop = false;
        this.audio_Effect.Play();
    }


    public void TurnOn(bool on)
    {
        // Repeating the current setting does nothing, so turning music on twice does not restart
        // the track.
        if (bOnBGM == on)
            return;

        bOnBGM = on;
        if (bOnBGM)
        {
            PlayBGM(cur_BGM);
        }
        else
            audio_BGM.Pause();
    }

	/// <summary>
	/// Pauses both sources without changing bOnBGM or bOnEffect.
	/// </summary>
	public void forceStop()
	{
		audio_BGM.Pause();
		audio_Effect.Pause();
	}

	bool load(ref AudioSource refAS, SOUND_DEFINE idx)
    {
        if (refAS == null)
        {
            GameUtils.GameDebug.Log("refAS is null:" + idx);
            return false;
        }

        refAS.volume = 1;
        // Stops the source and resets volume, loop and playOnAwake before swapping the clip.
        // Callers set loop again after this returns.
        refAS.Stop();
        string szName = dicSoundName[idx];
        if(DunCallSample._VerCDN)
            refAS.clip = CDNLoadManager.LoadSoundData(szName);
        else
            refAS.clip = (AudioClip)Resources.Load("Sound/"+szName);
        refAS.loop = false;
        refAS.playOnAwake = false;
        return true;
    }
}
