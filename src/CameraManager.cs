/*
 * Follows which Cinemachine virtual camera is live and sets its orthographic size. Start finds the
 * brain and the player's components by object name. Each frame, Update then reads the brain's
 * active camera and records the other of the two serialized cameras as the switch target. It
 * applies the size from the room that owns the confiner's bounding volume, and replaces it with a
 * close-up size while the player taunts. SwitchCamera toggles which of the two cameras is active,
 * and the brain then moves to it.
 */
using Cinemachine;
using MainGame;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace MainGame
{
    public class CameraManager : MonoBehaviour
    {
        /// <summary>
        /// Values handled by CameraHandleState: confiner, taunt and feedBackKonami change the lens,
        /// while libre and cinematic do nothing.
        /// </summary>
        public enum CameraState
        {
            confiner,
            libre,
            cinematic,
            taunt,
            feedBackKonami
        }

        [SerializeField]
        GameObject VCamera1;

        [SerializeField]
        GameObject VCamera2;
        public GameObject VCamera11 { get => VCamera1; set => VCamera1 = value; }

        public GameObject currentCamera;
        public GameObject virtualCameraToSwitch;
        public CinemachineBrain brain;
        public CinemachineVirtualCamera cameraCineMachine;
        public PlayerControlScript playerCS;
        public PlayerAnimationManager animationCS;

        /// <summary>
        /// The confiner case needs the current camera to carry a CinemachineConfiner whose bounding
        /// volume sits under a ROOMManager; if either is absent, the lookup dereferences null.
        /// </summary>
        public void CameraHandleState(CameraState state)
        {
            switch (state)
            {
                case CameraState.confiner:
                    Debug.Log("confiner !");
                    Debug.Log(currentCamera.GetComponent<CinemachineConfiner>().m_BoundingVolume.GetComponentInParent<ROOMManager>().SizeVC);
                    cameraCineMachine.m_Lens.OrthographicSize = currentCamera.GetComponent<CinemachineConfiner>().m_BoundingVolume.GetComponentInParent<ROOMManager>().SizeVC;
                    break;
                case CameraState.libre:
                    break;
                case CameraState.cinematic:
                    break;
                case CameraState.taunt:
                    cameraCineMachine.m_Lens.OrthographicSize = 0.35f;
                    break;
                // Besides zooming in, this state turns off moving, jumping and dashing on the
                // player.
                case CameraState.feedBackKonami:
                    playerCS.canMove = false;
                    playerCS.canJump = false;
                    playerCS.canDash = false;
                    cameraCineMachine.m_Lens.OrthographicSize = 0.35f;
                    break;
                default:
                    Debug.LogError("La Camera n'est pas dans une state spécifier !");
                    break;
            }
        }

        void Start()
        {
            brain = GameObject.Find("Main Camera").GetComponent<CinemachineBrain>();
            playerCS = GameObject.Find("Player").GetComponent<PlayerControlScript>();
            animationCS = GameObject.Find("Player").GetComponent<PlayerAnimationManager>();
            currentCamera = brain.ActiveVirtualCamera.VirtualCameraGameObject;
            virtualCameraToSwitch = currentCamera;
            cameraCineMachine = currentCamera.GetComponent<CinemachineVirtualCamera>();
        }

        void Update()
        {
            //get current camera
            currentCamera = brain.ActiveVirtualCamera.VirtualCameraGameObject;

            // If the active camera is neither of the two, the switch target keeps its previous
            // value.
            if (currentCamera == VCamera1)
            {
                virtualCameraToSwitch = VCamera2;
            }
            else if (currentCamera == VCamera2)
            {
                virtualCameraToSwitch = VCamera1;
            }

            cameraCineMachine = currentCamera.GetComponent<CinemachineVirtualCamera>();

            // The confiner size is applied first every frame, so the taunt size below lasts only
            // while isTaunting stays true; the frame after it clears, the room size returns.
            CameraHandleState(CameraState.confiner);

            if (animationCS.isTaunting)
            {
                CameraHandleState(CameraState.taunt);
            }
        }
        public void SwitchCamera()
        {
            if (VCamera1.activeSelf)
            {
                VCamera1.SetActive(false);
                VCamera2.SetActive(true);
            }
            else
            {
                VCamera2.SetActive(false);
                VCamera1.SetActive(true);
            }
        }
    }
}
