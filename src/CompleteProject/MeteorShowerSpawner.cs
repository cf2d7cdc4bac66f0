/*
 * Spawns a meteor prefab above the arena every TimeBetweenMeteors seconds and passes this
 * spawner's Damage to the meteor's collision script.
 */
using UnityEngine;

namespace CompleteProject
{
    public class MeteorShowerSpawner : MonoBehaviour
    {
        public float TimeBetweenMeteors;
        public GameObject Meteor;
        private float timer;
        public int Damage;

        // Update is called once per frame
        void Update()
        {
            timer += Time.deltaTime;
            if (timer >= TimeBetweenMeteors)
            {
                Debug.Log("Spawn Meteor");
                // Resetting to zero rather than subtracting the interval drops any overshoot, so
                // the gaps between spawns run slightly longer than set.
                timer = 0;
                GameObject newMet = Instantiate(Meteor);
                newMet.GetComponent<meteorcolision>().Damage = Damage;
                // Integer Random.Range excludes its maximum, so x falls in -14..15 and z in -9..5,
                // always at height 25.
                newMet.transform.position = new Vector3(Random.Range(-14, 16), 25, Random.Range(-9, 6));
            }
        }
    }
}
