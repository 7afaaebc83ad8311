/// <summary>
/// Holds the game's audio clips and one AudioSource, and publishes the instance in the static go
/// field during Awake so other scripts can play sounds without a reference. PlaySound hands a clip
/// to PlayOneShot on that source, so overlapping sounds all play. GetRandomHitSFX throws on an
/// empty HitSFX list, since Range(0, 0) returns 0.
/// </summary>
public class AudioManager : UnityEngine.MonoBehaviour
{

    //Reference to the audio manager.
    public static AudioManager go;

    [UnityEngine.Header("Mixer")]
    public UnityEngine.AudioSource MainMixer;

    [UnityEngine.Header("SFX")]
    public System.Collections.Generic.List<UnityEngine.AudioClip> HitSFX = new System.Collections.Generic.List<UnityEngine.AudioClip>();

    [UnityEngine.Header("Stings")]
    public UnityEngine.AudioClip GameFinish;
    public UnityEngine.AudioClip GameStart;
    public UnityEngine.AudioClip LevelFinish;
    public UnityEngine.AudioClip LevelStart;
    public UnityEngine.AudioClip LevelStartGong;
    public UnityEngine.AudioClip OutOfLives;
    public UnityEngine.AudioClip TimeExpires;
    public UnityEngine.AudioClip MonsterHit;
    public UnityEngine.AudioClip Miss;
    public UnityEngine.AudioClip UINegative;
    public UnityEngine.AudioClip UIPositive;

    //Instantiate audio manager.
    private void Awake()
    {
        go = this;
    }

    public UnityEngine.AudioClip GetRandomHitSFX()
    {
        return HitSFX[UnityEngine.Random.Range(0, HitSFX.Count)];
    }

    public static void PlaySound(UnityEngine.AudioClip audioClip)
    {
        go.MainMixer.PlayOneShot(audioClip);
    }
}
