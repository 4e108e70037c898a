using UnityEngine;

/// <summary>
/// Sits on the bike prefab's body: the tuning the race physics reads, the transforms it moves,
/// the finish trigger, the engine sound and the bike's sprite animations.
/// </summary>
public class BikeController : MonoBehaviour
{
    public float maxPower;
    public float maxAcceleration;
    public float maxBreaking;
    public float c;

    public Transform bodyTFM;
    public Transform frontWheelTFM;
    public Transform backWheelTFM;

    /// <summary>
    /// Set only on the player's bike; ghosts leave it null.
    /// </summary>
    public UnityEngine.Events.UnityAction onFinish;

    bool aniResumed;

    // The stage's flag is the only trigger the bike meets.
    void OnTriggerEnter2D(Collider2D other)
    {
        if (onFinish != null)
        {
            onFinish();
        }
    }

    public void PlayAudio()
    {
        AudioManager.PlaySound("engine", true, false);
    }

    public void AniPause()
    {
        TweenSprite[] anis = GetComponentsInChildren<TweenSprite>();
        for (int i = 0; i < anis.Length; i++)
        {
            // One that does not play by itself has no tween to pause before AniResume starts it.
            if (anis[i].isStartPlay || aniResumed)
            {
                anis[i].Pause();
            }
        }
    }

    public void AniResume()
    {
        aniResumed = true;
        TweenSprite[] anis = GetComponentsInChildren<TweenSprite>();
        for (int i = 0; i < anis.Length; i++)
        {
            anis[i].Resume();
        }
    }

    public void Crash()
    {
        AudioManager.StopSound("engine");
        AniPause();
    }
}
