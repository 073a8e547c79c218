/*
 * Tracks spirits the player has picked up but not yet collected. AddCollectible pushes each new
 * spirit onto a stack, to chain it behind the latest one, and onto a queue, so Collect removes
 * spirits oldest first and points the next one at the player. The dictionary keeps each spirit's
 * pickup position, so ResetPosAllCollectible can send all of them back after a death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MainGame
{
    public class SpiritManager : MonoBehaviour
    {
        private PlayerControlScript playerCS;

        public Dictionary<GameObject, Vector3> collectibles = new Dictionary<GameObject, Vector3>();

        public Stack<GameObject> spiritStack = new Stack<GameObject>();

        public Queue<GameObject> spiritQueue = new Queue<GameObject>();

        void Start()
        {
            playerCS = GameObject.Find("Player").GetComponent<PlayerControlScript>();
        }

        public void AddCollectible(GameObject collectible, Vector3 pos)
        {

            if (spiritStack.Count > 0)
            {
                collectible.GetComponent<Spirit>().target = spiritStack.Peek().transform;
            }
            spiritStack.Push(collectible);
            spiritQueue.Enqueue(collectible);

            // A spirit is recorded only if no entry already holds the same position. Picking a
            // spirit up again after a reset finds its own position and skips Add, which throws on
            // a duplicate key.
            if (!collectibles.ContainsValue(pos))
            {
                collectibles.Add(collectible, pos);
            }

        }
        public void Collect()
        {
            if (spiritQueue.Count > 1)
            {
                spiritQueue.Peek().SetActive(false);
                spiritQueue.Dequeue();
                spiritQueue.Peek().GetComponent<Spirit>().target = GameObject.Find("Player").transform;
            }
            else if (spiritQueue.Count == 1)
            {
                spiritQueue.Peek().SetActive(false);
                spiritQueue.Dequeue();
                // With the last spirit gone the stack is emptied too, so the next pickup is not
                // retargeted and keeps its player target.
                spiritStack.Clear();
            }
            AudioManager.instance.PlaySFX(AudioManager.instance.recoltable_collect);
        }

        public void ResetPosAllCollectible()
        {
            spiritStack.Clear();
            spiritQueue.Clear();
            foreach (KeyValuePair<GameObject, Vector3> collectAr in collectibles)
            {
                GameObject go = collectAr.Key;
                go.GetComponent<Spirit>().canFollow = false;
                go.transform.position = collectAr.Value;
                go.GetComponent<Spirit>().target = GameObject.Find("Player").transform;
            }
        }
    }
}
