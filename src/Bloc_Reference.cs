/*
 * Each frame, measures the offset between two reference transforms in blocks of 0.16 world units,
 * so an x offset of 0.48 gives 3.
 */
using UnityEngine;

namespace MainGame
{
    public class Bloc_Reference : MonoBehaviour
    {

        public Transform ref_1;
        public Transform ref_2;

        float bloc = 0.16f;


        public Vector3 distance;

        private void Update()
        {
            BlocDistance();
        }

        private void BlocDistance()
        {
            Vector3 pos = ref_2.position - ref_1.position;
            distance = pos / bloc;
        }
    }
}
