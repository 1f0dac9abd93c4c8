// Stand-in for the Bones2D skeletal animation library (not available here).
using UnityEngine;

namespace Bones2D
{
    public class Armature : MonoBehaviour
    {
        public Animator animator { get { return GetComponent<Animator>(); } }
    }
}
