/*
 * Creates and launches noodles. shootNoodle instantiates the "noodle" prefab under this object,
 * adds a CollisionCheck, listens to its events, and pushes it with the given force. A landing
 * destroys the noodle here. Any other hit is forwarded unchanged as NOODLE_HIT_EVENT for
 * NoodleContainerMediator to score. init loads the prefab and the in and out sounds, and must run
 * before the first shot.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using talteren.game.events;


namespace talteren.game.view
{
    public class NoodleContainerView : EventView
    {
        internal const string NOODLE_HIT_EVENT = "NOODLE_HIT";

        AudioSource noodle_in;
        AudioSource noodle_out;

        GameObject noodle_ins;

        internal void init()
        {
            noodle_ins = Resources.Load("noodle") as GameObject;
            AudioClip ac_n_in = Resources.Load("voice/noodlein", typeof(AudioClip)) as AudioClip;
            AudioClip ac_n_out = Resources.Load("voice/noodleout", typeof(AudioClip)) as AudioClip;
            noodle_in = gameObject.AddComponent<AudioSource>();
            noodle_out = gameObject.AddComponent<AudioSource>();
            // Both sources are created at runtime, so playOnAwake is turned off to keep them
            // silent until playNoodelSound is called.
            noodle_in.playOnAwake = false;
            noodle_out.playOnAwake = false;
            noodle_in.clip = ac_n_in;
            noodle_out.clip = ac_n_out;
        }

        /// <summary>
        /// The stereo pan is set just before playing, so each sound sounds from where the noodle
        /// hit. The mediator passes x / 6.67.
        /// </summary>
        public void playNoodelSound(bool is_in, float pan)
        {
            AudioSource ad = is_in ? noodle_in : noodle_out;
            if (ad)
            {
                ad.pan = pan;
                ad.Play();
            }
        }


        public void shootNoodle(Vector2 force)
        {
            GameObject noodle = creatNoodle(transform);
            noodle.AddComponent<CollisionCheck>();
            CollisionCheck cc = noodle.GetComponent<CollisionCheck>();
            // Subscribes on the noodle's own CollisionCheck dispatcher, so each noodle's events
            // reach this view separately.
            cc.dispatcher.AddListener(CollisionCheck.COLLISION_ENTER, onCollision);
            cc.dispatcher.AddListener(CollisionCheck.BOX_HIT, onNoodleHit);

            if (noodle)
            {
                Rigidbody2D rb = noodle.GetComponent<Rigidbody2D>();
                // The point is in world coordinates, so unless the noodle sits there, the push
                // also spins it.
                rb.AddForceAtPosition(force, new Vector2(-.1f, 0.0001f));
                BoxCollider2D box2D = noodle.GetComponent<BoxCollider2D>();
            }
        }


        /// <summary>
        /// The data is either {hit object, position} from a trigger or null from a fall-out, and it
        /// is passed through untouched.
        /// </summary>
        public void onNoodleHit(IEvent evt)
        {
            dispatcher.Dispatch(NOODLE_HIT_EVENT, evt.data);
        }

        /// <summary>
        /// Handles a landing by destroying the noodle that CollisionCheck passed along.
        /// </summary>
        public void onCollision(IEvent evt)
        {
            if (evt.data is GameObject)
            {
                Destroy((GameObject)evt.data);
            }
        }

        void OnCollisionEnter2D(Collision2D collision)
        {

        }

        GameObject creatNoodle(Transform parent)
        {
            GameObject go = Instantiate(noodle_ins) as GameObject;
            go.name = "noodle";
            go.transform.SetParent(parent);
            return go;
        }
    }
}
