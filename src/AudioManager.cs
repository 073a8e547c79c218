/*
 * Keeps one scene-wide audio hub, reachable through the static instance field. Awake registers the
 * first copy and destroys any later duplicate object, and Start begins the 8-bit music. Other
 * components call PlaySFX with one of the serialized clips to layer one-shot effects on a shared
 * source, and they start OnDeathPitch themselves as a coroutine. Several scripts also reach the
 * public music sources directly to play, pause or set their volume.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace MainGame
{
    public class AudioManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first AudioManager to wake; callers read it without null checks, so it must
        /// exist before they play sounds.
        /// </summary>
        public static AudioManager instance;

        [Header("------------AUDIO------------")]
        [SerializeField] AudioSource musicSource;
        [SerializeField] AudioSource SFXSource;
        public AudioSource musicSource_Orin_Theme;
        public AudioSource musicSource_Interlude;
        public AudioSource musicSource_LODH_8Bit;

        [Header("-------AUDIO CLIP SFX--------")]
        public AudioClip death;
        public AudioClip death_meow;
        public AudioClip Sign_Open;
        public AudioClip Sign_Close;
        public AudioClip jump;
        public AudioClip jump_meow;
        public AudioClip landing_High;
        public AudioClip landing_Low;
        public AudioClip dash;
        public AudioClip crystal;
        public AudioClip crystal_Respawn;
        public AudioClip trump;
        public AudioClip inverse;
        public AudioClip inverse_Variant;
        public AudioClip key_Take;
        public AudioClip key_Use;
        public AudioClip door;
        public AudioClip door_Lock;
        public AudioClip tp;
        public AudioClip respawn;
        public AudioClip recoltable_Trigger;
        public AudioClip recoltable_collect;
        public AudioClip secret_Reveal;
        public AudioClip secret_Near;

        [Header("-----------MUSIC-------------")]
        public AudioClip orin_Theme;

        private void Awake()
        {
            // A second manager destroys its whole GameObject, so instance keeps pointing at the
            // first one.
            if (instance != null)
            {
                Debug.LogWarning("Plus d'une instance de " + gameObject.name + " ! Le doublon est supprimé !");
                Destroy(gameObject);
            }
            else
            {
                instance = this;
            }
        }
        private void Start()
        {
            musicSource_LODH_8Bit.Play();
        }

        /// <summary>
        /// The caller attributes are filled in automatically at each call site, so callers pass
        /// only the clip and the missing-clip warning names the method, file and line that asked
        /// for it.
        /// </summary>
        public void PlaySFX(AudioClip clip, [CallerMemberName] string callerName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            if (clip == null)
            {
                Debug.LogWarning(string.Format("Aucun SFX ! Appelé depuis {0} ({1}, ligne {2})", callerName, callerFilePath, callerLineNumber));
                return;
            }
            SFXSource.PlayOneShot(clip);
        }
        public void PlayMusic(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogWarning("Il ny'a pas de MUSIC pour " + clip);
            }
            else
            {
                musicSource.PlayOneShot(clip);
            }
        }

        /// <summary>
        /// Must run through StartCoroutine; the pitch stays at 0.65 for 1.25 seconds of scaled
        /// time, then goes back to exactly 1 rather than to any earlier value.
        /// </summary>
        public IEnumerator OnDeathPitch()
        {
            musicSource_LODH_8Bit.pitch = 0.65f;
            yield return new WaitForSeconds(1.25f);
            musicSource_LODH_8Bit.pitch = 1;
        }
    }
}
