/*
 * Plays the s_ani10 sound effect through SoundControl whenever playSE is called.
 */
using UnityEngine;

public class EventAnim10 : MonoBehaviour {

    void playSE()
    {
        SoundControl.Instance.playSE("s_ani10"); 
    }
}
