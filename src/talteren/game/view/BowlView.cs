/*
 * Counts the noodles landed in one bowl, raised by NoodleContainerMediator and read when the bowl
 * leaves the belt.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace talteren.game.view
{
	public class BowlView : EventView {

		int _noodle_num = 0;

		public int noodle_num {
			set {
				_noodle_num = value;
			}
			get {
				return _noodle_num;
			}
		}

		public BowlView() {

		}
	}
}
