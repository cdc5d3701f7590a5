/*
 * Plays the boss's angry animation and the prop shake together; init must run first to look up the
 * two Animators by object name.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace talteren.game.view
{
    /// <summary>
    /// boss生气动画
    /// </summary>
	public class BossView : View
	{
		public BossView()
		{

		}
        Animator _boss_anim;
        Animator _daoju_anim;

        internal void init()
        {
            _boss_anim = GameObject.Find("boss").GetComponent<Animator>();
            _daoju_anim = GameObject.Find("daoju").GetComponent<Animator>();
        }

        public void play()
        {
            _boss_anim.Play("angry");
            // Restarts the shake from its first frame on layer 0, even if it is already playing.
            _daoju_anim.Play("shake", 0, 0);
        }
    }
}
