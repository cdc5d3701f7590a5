/*
 * Adds the finished game's score, carried as a boxed int in the event data, to ScoreRankModel.
 */
using UnityEngine;
using strange.extensions.command.impl;
using talteren.main.model;

namespace talteren.main.controller{
	public class GameOverCommand : EventCommand{
		[Inject] public ScoreRankModel srModel{get;set;}
		public override void Execute ()
		{
			srModel.addScore((int)evt.data);
		}
	}
}
