// Stand-in for the particle pack's DemoScript: StartCurrent puts a copy of its fire prefab at its
// object, facing its way. No particles are drawn.
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    public class DemoScript : MonoBehaviour
    {
        public GameObject firePrefab;

        public void StartCurrent()
        {
            Instantiate(firePrefab, transform.position, transform.rotation);
        }
    }
}
