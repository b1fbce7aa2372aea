/*
 * Keeps one persistent sound player in which each clip group has its own audio source, and a call
 * plays the clip picked by group and index on that group's source, replacing whatever it was
 * playing. Background music runs on a separate looping source. Awake must build the lists before
 * any play call, and Start then applies the saved volumes from AppGlobal.
 */
using UnityEngine;

/// <summary>
/// 사운드 관리. 종류별 클립 목록에서 인덱스로 재생한다.
/// </summary>
public class SoundLogic : MonoBehaviour
{
    public static SoundLogic self = null;

    // 클립 목록의 종류 (audioKindForData 로 인스펙터에 저장된다)
    public enum AUDIOKIND
    {
        AUDIOFX,
        AUDIOTITLE,
        AUDIOCARFX,
        AUDIORUN,
        AUDIOVOICE,
        AUDIOITEM,
        AUDIOBOLT,
        AUDIOCOIN,
        AUDIOPITIN,
        AUDIOMANDLGO
    }

    // 배경음 인덱스 (SoundPlayOneShot.audioIndexForData 에서 캐스팅)
    public enum AUDIOBGM
    {
    }

    // AUDIOKIND.AUDIOFX 의 클립 인덱스
    public enum AUDIOFX
    {
        OPEN_GEM_SHOP
    }

    // AUDIOKIND.AUDIOFX 의 클립 인덱스
    public enum SOUND_FX_NAME
    {
        SND_FX_LEVEL_UP
    }

    // AUDIOKIND.AUDIOTITLE 의 클립 인덱스
    public enum SOUND_TITLE_NAME
    {
        SND_TITLE_CLICK2
    }

    // 종류별 클립 (AUDIOKIND 순서)
    public AudioClip[] clipFX;
    public AudioClip[] clipTitle;
    public AudioClip[] clipCarFX;
    public AudioClip[] clipRun;
    public AudioClip[] clipVoice;
    public AudioClip[] clipItem;
    public AudioClip[] clipBolt;
    public AudioClip[] clipCoin;
    public AudioClip[] clipPitin;
    public AudioClip[] clipMandlgo;
    public AudioClip[] clipBGM;

    private AudioClip[][] clipList;
    private AudioSource[] audioSourceList;
    private AudioSource audioSourceBGM;

    private float volumeBGM = 1f;
    private float volumeFX = 1f;

    public float VolumeBGM { get { return volumeBGM; } }
    public float VolumeFX { get { return volumeFX; } }

    void Awake()
    {
        if (self == null)
        {
            self = this;
            // 씬이 변경되어도 파괴되지 않도록 만듬
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            // A duplicate returns before building any lists, so its Start has to bail out as well.
            return;
        }

        // Order must match AUDIOKIND, since Play and Stop index this array and audioSourceList by
        // the enum value; clipBGM stays out because music has its own source.
        clipList = new AudioClip[][] { clipFX, clipTitle, clipCarFX, clipRun, clipVoice, clipItem, clipBolt, clipCoin, clipPitin, clipMandlgo };

        audioSourceList = new AudioSource[clipList.Length];
        for (int i = 0; i < audioSourceList.Length; i++)
        {
            // One source per group means a new clip in a group cuts off the previous one of that
            // group, while clips of different groups overlap.
            audioSourceList[i] = gameObject.AddComponent<AudioSource>();
        }

        audioSourceBGM = gameObject.AddComponent<AudioSource>();
        audioSourceBGM.loop = true;
    }

    void Start()
    {
        if (self != this)
            return;

        // 저장된 옵션 적용
        SetVolumeBGM(AppGlobal.self.SoundBGM);
        SetVolumeFX(AppGlobal.self.SoundFX);
    }

    public void Play(AUDIOKIND kind, int index)
    {
        AudioClip[] clips = clipList[(int)kind];
        // A missing group, an out-of-range index or an empty slot is silently ignored, e.g. index
        // 3 on a three-clip group.
        if (clips == null || index < 0 || index >= clips.Length || clips[index] == null)
            return;

        AudioSource source = audioSourceList[(int)kind];
        source.clip = clips[index];
        source.volume = volumeFX;
        source.Play();
    }

    public void Play(AUDIOKIND kind, SOUND_FX_NAME name)
    {
        Play(kind, (int)name);
    }

    public void Play(AUDIOKIND kind, SOUND_TITLE_NAME name)
    {
        Play(kind, (int)name);
    }

    public void PlayBGM(AUDIOBGM bgm)
    {
        int index = (int)bgm;
        // AUDIOBGM has no members, so values arrive only by casting stored data and are
        // range-checked against clipBGM the same way.
        if (clipBGM == null || index < 0 || index >= clipBGM.Length || clipBGM[index] == null)
            return;

        audioSourceBGM.clip = clipBGM[index];
        audioSourceBGM.volume = volumeBGM;
        audioSourceBGM.Play();
    }

    public void Stop(AUDIOKIND kind)
    {
        audioSourceList[(int)kind].Stop();
    }

    // 모든 사운드 정지
    public void ResetAll()
    {
        for (int i = 0; i < audioSourceList.Length; i++)
        {
            audioSourceList[i].Stop();
        }
        audioSourceBGM.Stop();
    }

    public void SetVolumeBGM(float volume)
    {
        volumeBGM = volume;
        audioSourceBGM.volume = volumeBGM;
    }

    public void SetVolumeFX(float volume)
    {
        volumeFX = volume;
        // Applies to every group source at once, so sounds already playing change volume too.
        for (int i = 0; i < audioSourceList.Length; i++)
        {
            audioSourceList[i].volume = volumeFX;
        }
    }
}
