// Stand-in for Cinemachine (not the package itself): the virtual cameras, their confiners and the
// brain that picks the live one.
using System.Linq;
using UnityEngine;

namespace Cinemachine
{
    public interface ICinemachineCamera
    {
        GameObject VirtualCameraGameObject { get; }
    }

    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineVirtualCamera : MonoBehaviour, ICinemachineCamera
    {
        public LensSettings m_Lens;
        public GameObject VirtualCameraGameObject => gameObject;
    }

    public class CinemachineConfiner : MonoBehaviour
    {
        public Collider m_BoundingVolume;
    }

    public class CinemachineBrain : MonoBehaviour
    {
        // The live camera is the virtual camera whose GameObject is active.
        public ICinemachineCamera ActiveVirtualCamera => Engine.Active<CinemachineVirtualCamera>().FirstOrDefault();
    }
}
