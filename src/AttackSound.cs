/*
 * Plays a fixed 2D clip by numeric ID through the AudioSource on the same object. Start must run
 * before PlaySound because Start caches that source.
 */
using UnityEngine;
public class AttackSound : MonoBehaviour
{
    private AudioSource mAudioSource;//声源
    public AudioClip _1201;
    // Use this for initialization
    void Start()
    {
        mAudioSource = GetComponent<AudioSource>();
        mAudioSource.spatialBlend = 0;//关闭3D音效
    }
    public void PlaySound(int ID)
    {
        // An ID with no case keeps the current clip, so Play replays whatever clip was last
        // assigned.
        switch (ID)
        {
            case 1201:
                mAudioSource.clip = _1201;
                break;
        }
        if (mAudioSource.enabled)
        {
            mAudioSource.Play();
        }
    }
}
