using UnityEngine;

/// <summary>
/// Button handlers that forward the clips set in the Inspector to AudioManager. Each PlayMusic or
/// PlaySfx method uses only its matching field.
/// </summary>
public class AudioExample : MonoBehaviour {

    /// <summary>
    /// An unassigned clip is passed on to AudioManager as null.
    /// </summary>
    [SerializeField]
    private AudioClip music1;
    [SerializeField]
    private AudioClip music2;
    [SerializeField]
    private AudioClip music3;

    [SerializeField]
    private AudioClip sfx1;
    [SerializeField]
    private AudioClip sfx2;
    [SerializeField]
    private AudioClip sfx3;

    /// <summary>
    /// Switch music on or off
    /// </summary>
    /// <param name="switchOn"></param>
    public void SwitchMusic(bool switchOn)
    {
        // Music and sound effects are switched separately, so one can be off while the other
        // plays.
        AudioManager.Instance.SwitchMusic(switchOn);
    }


    /// <summary>
    /// Switch sound effects on or off
    /// </summary>
    /// <param name="switchOn"></param>
    public void SwitchSfx(bool switchOn)
    {
        AudioManager.Instance.SwitchSfx(switchOn);
    }

    /// <summary>
    /// Play music with first clip
    /// </summary>
    public void PlayMusic1()
    {
        AudioManager.Instance.PlayMusic(music1);
    }

    /// <summary>
    /// Play music with second clip
    /// </summary>
    public void PlayMusic2()
    {
        AudioManager.Instance.PlayMusic(music2);
    }

    /// <summary>
    /// Play music with third clip
    /// </summary>
    public void PlayMusic3()
    {
        AudioManager.Instance.PlayMusic(music3);
    }

    /// <summary>
    /// Play first sfx 
    /// </summary>
    public void PlaySfx1()
    {
        AudioManager.Instance.PlaySfx(sfx1);
    }

    /// <summary>
    /// Play second sfx
    /// </summary>
    public void PlaySfx2()
    {
        AudioManager.Instance.PlaySfx(sfx2);
    }

    /// <summary>
    /// Play third sfx
    /// </summary>
    public void PlaySfx3()
    {
        AudioManager.Instance.PlaySfx(sfx3);
    }
}
