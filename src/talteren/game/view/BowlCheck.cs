/*
 * Logs the name of any 2D collider that enters this object's trigger; nothing else in the class
 * reacts to the contact.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using talteren.main.service;

namespace talteren.game.view
{
    /// <summary>
    /// 碗碰到边缘检测
    /// </summary>
	public class BowlCheck : EventView
	{
		internal const string HIT_NOODLE = "Hit_Noodle";
		public BowlCheck()
		{
		}

		void Start()
		{
		}

		void Update()
		{

		}

		void OnTriggerEnter2D(Collider2D other)
		{
            Debug.Log("Bowl OnTriggerEnter>>" + other.name);
        }
	}
}
