using System.Collections.Generic;
using UnityEngine;

namespace MainGame
{
    /// <summary>
    /// Keys the player carries, in pickup order.
    /// </summary>
    public class PlayerInventory : MonoBehaviour
    {
        public List<Key> Keys = new List<Key>();
    }
}
