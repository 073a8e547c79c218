using UnityEngine;

namespace MainGame
{
    /// <summary>
    /// Where the player comes back after a death; set in the scene.
    /// </summary>
    public class PlayerSpawnManager : MonoBehaviour
    {
        public Transform actualSpawnPoint;
    }
}
