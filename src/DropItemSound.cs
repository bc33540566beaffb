/*
 * Plays a clip chosen by ID on this object's 2D AudioSource, and ignores requests while a clip is
 * still playing.
 */
using UnityEngine;
public class DropItemSound : MonoBehaviour
{
    private AudioSource mAudioSource;//声源
    // Use this for initialization
    void Start() {
        mAudioSource = GetComponent<AudioSource>();
        mAudioSource.spatialBlend = 0;//关闭3D音效
    }
    public void PlaySound(int ID) {
        if (mAudioSource.enabled && !mAudioSource.isPlaying) {
            switch (ID) {
                case 1:
                    // The clip is loaded from Resources again on every call with ID 1.
                    mAudioSource.clip = Resources.Load("Audio/tulongaudio/dropitem", typeof(AudioClip)) as AudioClip;
                    break;
                default:
                    // Any other ID clears the clip and returns without playing.
                    mAudioSource.clip = null;
                    return;
            }
            mAudioSource.Play();
        }
    }
}
