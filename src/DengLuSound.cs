/*
 * Plays _10300 once when asked, then Update replays it with a pause between plays while
 * DisplayMap.mTarget is null and the source is enabled.
 */
using UnityEngine;
public class DengLuSound : MonoBehaviour
{
    private AudioSource mAudioSource;//声源
    public AudioClip _10300;
    private float looptime = 0;
    // Use this for initialization
    void Start() {
        mAudioSource = GetComponent<AudioSource>();
        mAudioSource.spatialBlend = 0;//关闭3D音效
    }
    void Update() {
    	// looptime grows only while the source is idle with _10300 loaded, so about 8 seconds pass
    	// after each play before the next Play. At 60 fps that is roughly 480 frames.
    	if (!mAudioSource.isPlaying && mAudioSource.clip == _10300 && mAudioSource.enabled && DisplayMap.mTarget == null) {
            if (looptime < 8) {
                looptime += Time.deltaTime;
            }
            else {
                looptime = 0;
                mAudioSource.Play();
            }
       }   
    }
    public void PlaySound(int ID) {
        switch (ID) {
            case 10300:
                // Looping is turned off so that Update controls the repeat and adds the gap.
                mAudioSource.loop = false;
                mAudioSource.clip = _10300;
                break;
        }
        if (mAudioSource.enabled) {
            mAudioSource.Play();
        }    
    }
}
