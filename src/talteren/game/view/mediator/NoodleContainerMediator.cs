/*
 * Turns shoot commands into noodle launches and scores the results. onShootCmd clamps the launch
 * angle to 10–90 degrees and caps the force. onNoodleHit classifies a hit by the hit object's
 * name. A missing object or "land" counts as waste and may anger the boss. "bowl1" to "bowl3"
 * raise the bowl's noodle count, refresh its look and get a score from the model. Each handled hit
 * ends with SHOW_TIP until "model_game_over" arrives, after which hits are ignored.
 */
using System;
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;
using strange.extensions.command.api;
using talteren.game.events;
using talteren.model.vo;
using talteren.game.model;

namespace talteren.game.view.mediator
{
    public class NoodleContainerMediator : EventMediator
    {
        [Inject]
        public NoodleContainerView view
        {
            get;
            set;
        }
        [Inject]
        public XGameModel gModel {
            get;
            set;
        }

        /// <summary>
        /// Set once by onGameOver and never cleared here, so all later hits are dropped.
        /// </summary>
        bool is_gameover = false;

        public override void OnRegister()
        {
            view.init();
            dispatcher.AddListener(GameEvent.SHOOTE_NOODLE, onShootCmd);

            gModel.dispatcher.AddListener ("model_game_over", onGameOver);

            view.dispatcher.AddListener(NoodleContainerView.NOODLE_HIT_EVENT, onNoodleHit);
        }

        void onGameOver (strange.extensions.dispatcher.eventdispatcher.api.IEvent evt) {
            is_gameover = true;
        }

        public override void OnRemove() {
            gModel.dispatcher.RemoveListener ("model_game_over", onGameOver);
        }

        void onNoodleHit(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            if (is_gameover) {
                return;
            }
            string key = string.Empty;
            object[] arra = evt.data as object[];
            // The data is {GameObject, Vector3} from a trigger hit, or null from a noodle that
            // fell out. Null leaves m_name empty, which counts as waste.
            GameObject go = arra != null && arra[0] is GameObject ? arra[0] as GameObject : null;

            string m_name = string.Empty;
            float pan = 0;
            if (go != null) {
                m_name = go.name;
                Vector3 vec = (Vector3)arra [1];
                // Example: a hit at world x 3.335 gives a pan of 0.5.
                pan = vec.x / 6.67f;
            }

            Hashtable ht = new Hashtable ();
            // Type 1 marks a waste or other tip. A bowl hit switches it to 0 and adds the score.
            ht.Add ("type", 1);

            if (go != null) {
                ht.Add ("position", arra[1]);
            }

            switch (m_name)
            {
            case "":
            case "land":
                gModel.noodleWasteNum(1);
                view.playNoodelSound(false, pan);
                dispatcher.Dispatch(GameEvent.NOODLE_WASTE);

                // Once the model's run of consecutive wasted noodles reaches the threshold, each
                // further waste asks for the angry boss.
                if(gModel.noodleContinuousWasteNum >= GameConst.BOSS_ANGRY_CONTINUOUS_WASTE_NOODLE_NUM){
                    dispatcher.Dispatch(GameEvent.SHOW_BOSS_ANGRY);
                }

                break;
            case "bowl1":
            case "bowl2":
            case "bowl3":
                view.playNoodelSound(true,pan);
                go.GetComponent<Animator>().Play("glow");
                go.GetComponent<BowlView>().noodle_num++;
                updateBowlImage(go, go.GetComponent<BowlView>().noodle_num);
                // The digit after the "bowl" prefix picks the bowl kind: "bowl2" gives
                // Substring(4, 1) = "2", so 2.
                int num = Convert.ToInt32(m_name.Substring(4, m_name.Length - 4));
                int score = gModel.noodle_into_bowl(num, go.GetComponent<BowlView>().noodle_num);
                ht["type"] = 0;
                ht.Add ("score", score);
                break;
            default:
                break;
            }

            dispatcher.Dispatch(GameEvent.SHOW_TIP, ht);
        }

        /// <summary>
        /// The model decides fullness from the bowl kind and count. A full bowl switches to the
        /// "img/wan{num}f" sprite unless its current name already contains "f". A non-full bowl
        /// with noodles goes back to "img/wan{num}" when its name contains "e". The wanyanwu child
        /// is shown once full and is never hidden here.
        /// </summary>
        void updateBowlImage(GameObject bowl, int noodle_num)
        {
            string m_name = bowl.name;
            int num = Convert.ToInt32(m_name.Substring(4, m_name.Length - 4));
            bool is_full = gModel.isFull(num, noodle_num);
            SpriteRenderer sr = bowl.GetComponent<SpriteRenderer>();
            string img_name = sr.sprite.name;
            if (is_full && img_name.IndexOf("f") < 0)
            {
                sr.sprite = Resources.Load("img/wan" + num + "f", typeof(Sprite)) as Sprite;
            }
            else if (!is_full && noodle_num > 0 && img_name.IndexOf("e") >= 0)
            {
                sr.sprite = Resources.Load("img/wan" + num, typeof(Sprite)) as Sprite;
            }

            GameObject wan = bowl.transform.FindChild("wanyanwu").gameObject;
            if (is_full && !wan.activeSelf)
            {
                wan.SetActive(true);
            }
        }

        void onShootCmd(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            if (evt.data is ShootInfoStruct)
            {
                ShootInfoStruct sis = (ShootInfoStruct)evt.data;
                // Example: direct (1, 1) gives 45° and is kept, (1, 0) or (1, -1) is raised to
                // 10°, and (-1, 1), at 135°, is lowered to 90°.
                float ang = Mathf.Atan2(sis.direct.y, sis.direct.x);
                if (ang / Mathf.PI * 180 > 90)
                {
                    ang = Mathf.PI * 0.5f;
                }
                else if (ang / Mathf.PI * 180 < 10)
                {
                    ang = 10f / 180 * Mathf.PI;
                }

                if (sis.v > 0)
                {
                    Vector2 force;
                    force = new Vector2();
                    // Magnitude is v / 10, capped at 680: v = 5000 gives 500, and v = 9000 gives
                    // 680. Nothing is shot or counted when v is not positive.
                    float fv = Mathf.Min(sis.v / 10f, 680);
                    force.y = Mathf.Sin(ang) * fv;
                    force.x = Mathf.Cos(ang) * fv;

                    view.shootNoodle(force);
                    gModel.noodleNum++;
                }
            }
        }
    }
}
