using Cinemachine;
using UnityEngine;

namespace MainGame
{
    /// <summary>
    /// A room and its camera size; when the player enters, the other virtual camera of the pair
    /// takes this room's bounds and becomes the live one.
    /// </summary>
    public class ROOMManager : MonoBehaviour
    {
        public float SizeVC;

        CameraManager cameraManager;

        void Start()
        {
            cameraManager = GameObject.Find("GameManager").GetComponent<CameraManager>();
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player"))
            {
                cameraManager.virtualCameraToSwitch.GetComponent<CinemachineConfiner>().m_BoundingVolume = GetComponent<Collider>();
                cameraManager.SwitchCamera();
            }
        }
    }
}
