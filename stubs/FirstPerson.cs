// Stand-in for the Standard Assets' first-person controller: behaviours with nothing of their own.
// The host moves the player (its `go` command).
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour { }

    public class RigidbodyFirstPersonController : MonoBehaviour { }

    public class HeadBob : MonoBehaviour { }
}
