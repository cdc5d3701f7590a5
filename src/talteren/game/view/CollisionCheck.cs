/*
 * Rides on each shot noodle and reports what it meets through its own dispatcher. Touching an
 * object named "land" sends COLLISION_ENTER with the noodle. Entering a trigger not named "Cook"
 * or "noodle" sends BOX_HIT with the hit object and the noodle's position, then destroys the
 * noodle. Falling below local y -9 destroys it and sends BOX_HIT with null.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace talteren.game.view
{
    public class CollisionCheck : EventView
    {
        internal const string COLLISION_ENTER = "collision_enter";

        internal const string BOX_HIT = "box_hit";

        private Rigidbody2D rigidbody2D;

        private void OnCollisionEnter2D(Collision2D Coll2D)
        {
            Debug.Log("Coll2D.gameObject>>" + Coll2D.gameObject);
            if (Coll2D.gameObject.name == "land")
            {
                dispatcher.Dispatch(COLLISION_ENTER, gameObject);
            }
        }

        void Start()
        {
            rigidbody2D = GetComponent<Rigidbody2D>();
        }

        void Update()
        {
            if (gameObject.transform.localPosition.y < -9f)
            {
                Destroy(gameObject);
                // Null data leaves NoodleContainerMediator without a hit object, so it counts the
                // noodle as wasted.
                dispatcher.Dispatch(BOX_HIT, null);
            }
        }
        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.name != "Cook" && other.name != "noodle")
            {
                dispatcher.Dispatch(BOX_HIT, new object[] { other.gameObject, gameObject.transform.position });
                Destroy(gameObject);
            }
        }
    }
}
