/*
 * Copies the music slider's value into the 8-bit music source's volume each time the UI calls
 * HandleChangeValue.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MainGame
{
    public class AudioParamater : MonoBehaviour
    {
        [SerializeField] Slider musicSlider;

        public void HandleChangeValue()
        {
            AudioManager.instance.musicSource_LODH_8Bit.volume = musicSlider.value;
        }
    }
}
