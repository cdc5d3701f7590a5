/*
 * Shows or hides the alarm animation through speed: a value below 1 plays the hide state, and 1 or
 * more plays the show state at that playback rate. Hiding leaves the animator speed unchanged, so
 * the getter returns the last show speed.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace talteren.game.view
{
    public class WarningView : View
    {
        private Animator _alert_anim;
        public WarningView()
        {
        }
        internal void init()
        {
            _alert_anim = this.gameObject.GetComponent<Animator>();
        }

        public float speed
        {
            get { return this._alert_anim.speed; }
            set
            {
                if (value < 1f)
                {
                    _alert_anim.Play("baojing_hide");
                }else
                {
                    _alert_anim.Play("baojing_show");
                    _alert_anim.speed = value;
                }

            }
        }


    }

}
