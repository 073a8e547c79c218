/*
 * Builds one small test level entirely in code, creating GameObjects and components and wiring
 * them together as the Unity scene would. The constructor first calls Engine.Reset, which clears
 * every GameObject, coroutine, touching pair and input, so each new Level starts from nothing. It
 * then lays out the solids and creates the audio sources and clips, the GameManager with its
 * managers, the rooms and virtual cameras, the player, then the pickups, hazards, victory trigger,
 * slider and block markers. Private serialized fields are filled by name through Engine.SetField.
 * No script runs here: Awake and Start wait for the first Engine.Step, so every reference must be
 * in place by then.
 */
using System.Linq;
using System.Reflection;
using Cinemachine;
using MainGame;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Does the scene's part: builds one small level in code and joins the scripts as the Unity
    /// scene does. Units are Unity's, a block is 0.16; the floor's top is at y = 0.
    /// </summary>
    public class Level
    {
        /// <summary>
        /// Solid puts each wall and floor on this layer, and the player's mask is 1 &lt;&lt; 8 =
        /// 256. OverlapCircle tests layerMask &amp; (1 &lt;&lt; layer), so the ground and wall
        /// checks only see these solids.
        /// </summary>
        const int groundLayer = 8;

        public readonly GameObject player, wall, blackScreen, victoryCanvas, lava, spikes, deathZone, vcam1, vcam2;
        public readonly PlayerControlScript control;
        public readonly PlayerAnimationManager animation;
        public readonly PlayerInventory inventory;
        public readonly AudioManager audio;
        public readonly AudioSource sfx;
        public readonly SpiritManager spiritManager;
        public readonly CameraManager cameraManager;
        public readonly Key[] keys;
        public readonly Door_Locked door;
        public readonly SignCS sign;
        public readonly Spirit[] spirits;
        public readonly ROOMManager[] rooms;
        public readonly Slider slider;
        public readonly AudioParamater audioParamater;
        public readonly Bloc_Reference blocReference;

        public Level()
        {
            Engine.Reset();
            // The arguments are centre x and y, then width and height. This floor spans x -1 to 5
            // with its top at -0.08 + 0.08 = 0, and the next one spans 5.3 to 9. That leaves a 0.3
            // gap over the death zone.
            Solid("Floor", 2f, -0.08f, 6f, 0.16f);
            Solid("Floor after the gap", 7.15f, -0.08f, 3.7f, 0.16f);
            Solid("Left wall", -1.08f, 0.5f, 0.16f, 1.2f);
            Solid("Right wall", 9.08f, 0.5f, 0.16f, 1.2f);
            // This is kept in a field so that the door's event can deactivate it. It spans x 2.12
            // to 2.28 and y 0 to 0.6, which blocks the path just past the door trigger.
            wall = Solid("Door wall", 2.2f, 0.3f, 0.16f, 0.6f);

            audio = new GameObject("AudioManager").AddComponent<AudioManager>();
            sfx = Source("SFX");
            // SetField finds the field by name with reflection. A name with no such field makes
            // GetField return null and the call throw.
            Engine.SetField(audio, "SFXSource", sfx);
            Engine.SetField(audio, "musicSource", Source("Music"));
            audio.musicSource_Orin_Theme = Source("Orin Theme");
            audio.musicSource_Interlude = Source("Interlude");
            audio.musicSource_LODH_8Bit = Source("LODH 8Bit");
            // Each public AudioClip field gets a clip named after the field, so PlayOneShot prints
            // the field's own name.
            foreach (FieldInfo field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            {
                field.SetValue(audio, new AudioClip { name = field.Name });
            }

            // ROOMManager.Start looks this object up by the name "GameManager" to get its
            // CameraManager, so the name must stay exactly this.
            GameObject gameManager = new GameObject("GameManager");
            spiritManager = gameManager.AddComponent<SpiritManager>();
            PlayerSpawnManager spawnManager = gameManager.AddComponent<PlayerSpawnManager>();
            spawnManager.actualSpawnPoint = Marker("Spawn point", 0f, 0.08f);
            cameraManager = gameManager.AddComponent<CameraManager>();

            // The brain's live camera is the first active virtual camera, which is why only one
            // camera of the pair stays active.
            new GameObject("Main Camera").AddComponent<CinemachineBrain>();
            // Room 1 spans x -1.1 to 4.3 and Room 2 spans 4.3 to 11.2. With the player 0.12 wide,
            // Room 2's trigger is entered once the player's centre passes 6.75 - (4.9 + 0.12) / 2
            // = 4.24. The rooms must exist before VirtualCamera runs, because it reads rooms[0].
            rooms = new[] { Room("Room 1", 1.6f, 5.4f, 0.9f), Room("Room 2", 6.75f, 4.9f, 1.2f) };
            vcam1 = VirtualCamera("VCam 1");
            vcam2 = VirtualCamera("VCam 2");
            vcam2.SetActive(false);
            Engine.SetField(cameraManager, "VCamera1", vcam1);
            Engine.SetField(cameraManager, "VCamera2", vcam2);
            blackScreen = new GameObject("Black screen");
            blackScreen.SetActive(false);

            // The box is 0.12 by 0.16 with its centre at y 0.08, so its bottom rests on the floor
            // top at 0. That is where the ground check point, 0.08 below the centre, lands.
            player = Box("Player", 0f, 0.08f, 0.12f, 0.16f, false);
            player.tag = "Player";
            player.AddComponent<Rigidbody2D>();
            control = player.AddComponent<PlayerControlScript>();
            // Without this mask the default of 0 matches no layer, and the player would never be
            // grounded.
            Engine.SetField(control, "groundLayer", (LayerMask)(1 << groundLayer));
            animation = player.AddComponent<PlayerAnimationManager>();
            // These are the references the scene's inspector would set. PlayerAnimationManager
            // gets no lookups of its own here.
            animation.playerTransform = player.transform;
            animation.playerCS = control;
            animation.spawnManager = spawnManager;
            animation.blackScreen = blackScreen;
            animation.boxCol = player.GetComponent<BoxCollider2D>();
            animation.animator = player.AddComponent<Animator>();
            animation.sprite = player.AddComponent<SpriteRenderer>();
            inventory = player.AddComponent<PlayerInventory>();

            // Both keys lie on the path before the door at x 2, and the door wants keyNumber 2, so
            // the player must collect both.
            keys = new[] { Key(0.5f), Key(0.8f) };
            sign = Box("Sign", 1.3f, 0.08f, 0.3f, 0.3f, true).AddComponent<SignCS>();
            sign.showSign = new GameObject("Sign text");
            sign.arrow = new GameObject("Sign arrow");
            // The door trigger spans x 1.92 to 2.08, just in front of the door wall at 2.12.
            door = Box("Door", 2f, 0.16f, 0.16f, 0.32f, true).AddComponent<Door_Locked>();
            Engine.SetField(door, "keyNumber", 2);
            door.unityEvent = new UnityEvent();
            // Invoking the door's event deactivates the wall. Physics and the ground checks only
            // consider active boxes, so the path then opens.
            door.unityEvent.AddListener(() => wall.SetActive(false));
            // The three spirits sit between the door wall's edge at 2.28 and the lava at 3.7.
            spirits = new[] { Spirit(2.7f), Spirit(2.95f), Spirit(3.2f) };

            // The lava and spikes are triggers, so the player walks into them rather than standing
            // on them.
            lava = Box("Lava", 3.7f, 0.02f, 0.16f, 0.04f, true);
            lava.AddComponent<Lava>();
            spikes = Box("Spikes", 4.7f, 0.04f, 0.16f, 0.08f, true);
            spikes.AddComponent<PickBehavior>();
            // This strip spans x -2 to 10 at about y -1.2, below the whole level, so it catches a
            // fall through the gap.
            deathZone = Box("Death zone", 4f, -1.2f, 12f, 0.2f, true);
            deathZone.AddComponent<DeathZone>();

            victoryCanvas = new GameObject("Victory canvas");
            // The Victory trigger sits on the far floor, and it is handed the canvas that it is to
            // show.
            Engine.SetField(Box("Victory", 8.4f, 0.2f, 0.6f, 0.4f, true).AddComponent<Victory>(), "victory_Canva", victoryCanvas);

            GameObject sliderObject = new GameObject("Music slider");
            slider = sliderObject.AddComponent<Slider>();
            slider.value = 1f;
            audioParamater = sliderObject.AddComponent<AudioParamater>();
            // Program's volume command sets the slider and then calls HandleChangeValue by hand.
            Engine.SetField(audioParamater, "musicSlider", slider);

            blocReference = new GameObject("Bloc reference").AddComponent<Bloc_Reference>();
            // The two markers are 0.48 apart, which is three blocks of 0.16.
            blocReference.ref_1 = Marker("Marker 1", 0f, 0f);
            blocReference.ref_2 = Marker("Marker 2", 0.48f, 0f);
        }

        /// <summary>
        /// Places the object's centre at (x, y) with z 0 and gives it a box of the given size
        /// centred there. A trigger is passed through by bodies and reported instead.
        /// </summary>
        static GameObject Box(string name, float x, float y, float width, float height, bool trigger)
        {
            GameObject go = new GameObject(name);
            go.transform.position = new Vector3(x, y, 0f);
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            box.isTrigger = trigger;
            return go;
        }

        /// <summary>
        /// Makes a non-trigger box on groundLayer, so it both blocks bodies and counts for the
        /// player's ground and wall checks.
        /// </summary>
        static GameObject Solid(string name, float x, float y, float width, float height)
        {
            GameObject go = Box(name, x, y, width, height, false);
            go.layer = groundLayer;
            return go;
        }

        static Transform Marker(string name, float x, float y)
        {
            Transform marker = new GameObject(name).transform;
            marker.position = new Vector3(x, y, 0f);
            return marker;
        }

        static AudioSource Source(string name) => new GameObject(name).AddComponent<AudioSource>();

        static ROOMManager Room(string name, float x, float width, float size)
        {
            // Makes a trigger box 2 high centred at y 0.5, so it spans y -0.5 to 1.5.
            GameObject room = Box(name, x, 0.5f, width, 2f, true);
            // This 3D Collider is the bounding volume that ROOMManager hands to the virtual
            // camera's confiner.
            room.AddComponent<Collider>();
            ROOMManager manager = room.AddComponent<ROOMManager>();
            manager.SizeVC = size;
            return manager;
        }

        GameObject VirtualCamera(string name)
        {
            GameObject vcam = new GameObject(name);
            vcam.AddComponent<CinemachineVirtualCamera>();
            // Both virtual cameras start confined to Room 1.
            vcam.AddComponent<CinemachineConfiner>().m_BoundingVolume = rooms[0].GetComponent<Collider>();
            return vcam;
        }

        static Key Key(float x)
        {
            // Sets the follow settings for when the key trails the player after pickup.
            Key key = Box("Key", x, 0.08f, 0.1f, 0.1f, true).AddComponent<Key>();
            Engine.SetField(key, "followTime", 0.15f);
            Engine.SetField(key, "maxSpeed", 3f);
            Engine.SetField(key, "offsetDistance", 0.12f);
            return key;
        }

        static Spirit Spirit(float x)
        {
            // Spirits use the same follow settings as keys but with a smaller offset, plus a
            // one-second ground timer.
            Spirit spirit = Box("Spirit", x, 0.1f, 0.1f, 0.1f, true).AddComponent<Spirit>();
            spirit.groundTimer = 1f;
            spirit.offsetDistance = 0.1f;
            spirit.followTime = 0.15f;
            spirit.maxSpeed = 3f;
            return spirit;
        }
    }
}
