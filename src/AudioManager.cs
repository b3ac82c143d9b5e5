/*
 * Keeps one audio object alive across scene loads and exposes it through the static Instance that
 * other scripts use for music and one-shot effects. Awake registers the instance. Start then finds
 * or adds the AudioSource that plays background clips.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager instance = null;
    public static AudioManager Instance
    {
        get
        {
            return instance;
        }
    }

    public AudioSource bg_Source;
    public float _bgVolume = 0;
    public float EffectValume;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public float BgVolume
    {
        get
        {
            return _bgVolume;
        }
        set
        {
            _bgVolume = value;
            bg_Source.volume = _bgVolume;
        }
    }

    private void Start()
    {

        bg_Source = GetComponent<AudioSource>();
        if (bg_Source == null)
        {
            bg_Source = this.gameObject.AddComponent<AudioSource>();
        }
        bg_Source.volume = this.BgVolume;
    }

    public void PlayBG(string bgName)
    {
        // A name with no matching clip under Resources leaves the previous clip in place, which is
        // then replayed.
        AudioClip clip = Resources.Load<AudioClip>("Music/Main/" + bgName);
        if (clip != null)
        {
            bg_Source.clip = clip;
        }
        bg_Source.Play();
    }

   
    public void PlayEffectAudio(string effectName)
    {
        AudioClip clip = Resources.Load<AudioClip>("Music/Effect/" + effectName);
        // The sound plays at the main camera's position at EffectValume, which StartManager sets
        // to 0 when muted and to 1 otherwise.
        AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position,EffectValume);
    }


}
