/*
 * Moves bowls along a scrolling conveyor and settles each one as it leaves. Each physics step
 * shifts every child of bowl_container and the conveyor tiles right by v. A bowl past x 6.67 is
 * destroyed and reported through BOWL_KILL_EVENT with its noodle count and name. Update raises the
 * difficulty k by one after each levelTime, up to 9. Each rise sets _tag; six seconds later
 * FixedUpdate places a tag object and calls updateVars to recompute timing and speed from the new
 * k. init has to run first, because FixedUpdate uses the container and resources it creates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using talteren.game.events;
using strange.extensions.dispatcher.eventdispatcher.api;
namespace talteren.game.view
{
    public class BowlContainerView : EventView
    {
        internal const string BOWL_KILL_EVENT = "Bowl_Kill_Event";

        /// <summary>
        /// Time of the last bowl placement. Update also resets it on a level rise, which restarts
        /// the placement countdown.
        /// </summary>
        float t;
        GameObject bowl_container;
        GameObject conveyor_container;
        Sprite lvdai_img;

        public float levelTime;
        public float bowlPlaceInterval;

        /// <summary>
        /// Step added to x on every FixedUpdate for both bowls and conveyor; updateVars replaces
        /// this default with GameMathLib.getSpeed(k).
        /// </summary>
        public float v = 0.02f;

        /// <summary>
        /// Difficulty level fed to every GameMathLib call; Update stops raising it once it reaches
        /// 9.
        /// </summary>
        public float k= 1f;
        /// <summary>
        /// Absolute Time.time after which Update may raise k; updateVars counts it from the moment
        /// it runs.
        /// </summary>
        float gameTimeNextLevel;

        /// <summary>
        /// True from a level rise until placeTag and updateVars have run; while it is set, Update
        /// cannot raise k again.
        /// </summary>
        bool _tag;
        /// <summary>
        /// Time of the latest level rise, 0 before the first one; FixedUpdate uses it to hold back
        /// bowl placement after each rise.
        /// </summary>
        float _tag_time;
        /// <summary>
        /// Cleared through the pause property; FixedUpdate does nothing while it is false.
        /// </summary>
        bool _playing;

        AudioSource _bowl_full;
        AudioSource _bowl_empty;

		Object _res_bowl1;
		Object _res_bowl2;
		Object _res_bowl3;
		Object _res_tag;

        /// <summary>
        /// The conveyor sprite is loaded before initConveyor, which sizes the belt from its rect.
        /// updateVars runs before placeBowl so timing exists when the first bowl appears
        /// immediately.
        /// </summary>
        internal void init()
        {
            t = Time.time;
            _playing = true;
            bowl_container = new GameObject();
            bowl_container.name = "bowl_container";


			_res_bowl1 = Resources.Load("bowl1");
			_res_bowl2 = Resources.Load("bowl2");
			_res_bowl3 = Resources.Load("bowl3");
			_res_tag = Resources.Load("tag");
            _bowl_full = gameObject.AddComponent<AudioSource>();
            _bowl_full.clip = Resources.Load("voice/full", typeof(AudioClip)) as AudioClip;

            _bowl_empty = gameObject.AddComponent<AudioSource>();
            _bowl_empty.clip = Resources.Load("voice/empty", typeof(AudioClip)) as AudioClip;

            conveyor_container = new GameObject();
            lvdai_img = Resources.Load("img/lvdai", typeof(Sprite)) as Sprite;
            conveyor_container.name = "conveyor_container";
            bowl_container.transform.parent = gameObject.transform;
            conveyor_container.transform.parent = gameObject.transform;
            initConveyor();
            // The tiles are parented before this move, so the whole belt shifts together to its
            // start x of -12.
            conveyor_container.transform.localPosition = new Vector3(-12, -1.6f, 102.1f);
            updateVars();
            placeBowl();

        }

        /// <summary>
        /// Every timing value is derived from k. gameTimeNextLevel is set relative to now, so after
        /// a rise the next level is measured from when the tag is placed, six seconds after k
        /// changed.
        /// </summary>
        void updateVars()
        {
            levelTime = GameMathLib.getLevelTime(k);
            bowlPlaceInterval = GameMathLib.placeBowlTime(k);
            gameTimeNextLevel = Time.time + levelTime;
            v = GameMathLib.getSpeed(k);
            Debug.Log("K=" + k + "参数:v:" + v);
        }

        public void Update()
        {
            // Example: with k = 1, once Time.time passes gameTimeNextLevel, k becomes 2 and _tag
            // is set. No further rise can happen until FixedUpdate clears _tag and updateVars sets
            // a new gameTimeNextLevel.
            if (!_tag && Time.time > gameTimeNextLevel && k < 9)
            {
                k++;
                Debug.Log("难度升级:" + k);
                t = Time.time;
                _tag = true;
                _tag_time = Time.time;
            }else if (k >= 9)
            {
                // Once k reaches 9, this branch logs on every frame.
                Debug.Log("难度己达最大:" + k);
            }
        }
        /// <summary>
        /// Inverse view of _playing: setting pause to true stops FixedUpdate's movement and
        /// spawning.
        /// </summary>
        public bool pause
        {
            set
            {
                _playing = !value;
            }
            get
            {
                return !_playing;
            }
        }
        public void FixedUpdate()
        {
            if (!_playing)
                return;
            // A bowl is placed only when the interval has elapsed and, after any level rise, more
            // than GameConst.TAG_WAIT_TIME_SEC have passed since that rise. t is not reset while
            // placement waits, so a bowl appears as soon as the wait ends.
            if (Time.time - t > bowlPlaceInterval)
            {
				if (_tag_time <= 0 || Time.time - _tag_time > GameConst.TAG_WAIT_TIME_SEC) {
					t = Time.time;
					placeBowl ();
				}
            }
            // Six seconds after a rise, the tag is placed and the new k's interval and speed take
            // effect.
            if(_tag && (Time.time - _tag_time) > 6)
            {
                placeTag();
                updateVars();
                _tag = false;
            }
            // The children include both bowls and tags. Items whose next x would exceed 6.67 are
            // collected instead of moved, and are handled after the loop.
            if (bowl_container.transform.childCount > 0)
            {
                List<GameObject> cacheList = new List<GameObject>();
                for (int i = 0; i < bowl_container.transform.childCount; ++i)
                {
                    Vector3 vec = bowl_container.transform.GetChild(i).transform.localPosition;
                    vec.x += v;
                    if (vec.x > 6.67f)
                    {
                        cacheList.Add(bowl_container.transform.GetChild(i).gameObject);
                    }
                    else
                    {
                        bowl_container.transform.GetChild(i).transform.localPosition = vec;
                    }
                }
                while(cacheList.Count > 0)
                {
                    GameObject bowl = cacheList[0];

                    // Only objects whose name contains "bowl" are reported, so tags leave
                    // silently. Example: "bowl2" holding 3 noodles dispatches {noodle_num: 3,
                    // bowl_type: "bowl2"}.
                    if(bowl.name.IndexOf("bowl") >= 0)
                    {
                        Hashtable ht = new Hashtable();
                        int noodle_num = bowl.GetComponent<BowlView>().noodle_num;
                        ht.Add("noodle_num", noodle_num);
                        ht.Add("bowl_type", bowl.name);
                        Debug.Log("碗结算:" + noodle_num + "," + bowl.name);
                        dispatcher.Dispatch(BOWL_KILL_EVENT, ht);
                    }
                    Destroy(bowl);
                    cacheList.RemoveAt(0);
                }
            }
            // The belt wraps around: once x reaches -7 it jumps back 5 units. Starting from -12,
            // it crawls to -7 and then returns to about -12.
            if (conveyor_container != null)
            {
                Vector3 cVec = conveyor_container.transform.localPosition;
                cVec.x += v;
                if (cVec.x >= -7)
                {
                    cVec.x -= 5;
                }
                conveyor_container.transform.localPosition = cVec;
            }
        }

        /// <summary>
        /// The tag is parented to bowl_container, so it rides the belt and is removed at the exit
        /// like a bowl, but without an event.
        /// </summary>
        void placeTag()
        {
            GameObject m_tag = Instantiate(_res_tag) as GameObject;
            m_tag.transform.SetParent(bowl_container.transform);
        }

        /// <summary>
        /// Plays the full or empty clip that init attached to this GameObject.
        /// </summary>
        public void playMusic(bool is_full)
        {
            AudioSource ad = is_full ? _bowl_full : _bowl_empty;
            ad.Play();
        }

        /// <summary>
        /// Tile count is ceil(StageWidth / sprite width) + 10, and the &lt;= loop adds one more.
        /// Example: a stage 1136 wide with a 200-wide sprite gives 6 + 10 = 16, so 17 tiles at x =
        /// 0, 2, 4, and so on.
        /// </summary>
        void initConveyor()
        {
            int count = Mathf.CeilToInt(SystemConst.StageWidth / (lvdai_img.rect.width)) + 10;
            for (int i = 0; i <= count; i++)
            {
                GameObject go = creatLvdaiItem();
                Vector3 vec = go.transform.localPosition;

                vec.x = (i * lvdai_img.rect.width) / 100;
                go.transform.localPosition = vec;
                // Assigning parent keeps the tile's world position, so its offset is relative to
                // where conveyor_container sits now, before init moves it.
                go.transform.parent = conveyor_container.transform;
            }
        }

        GameObject creatLvdaiItem()
        {
            GameObject go = new GameObject();
            Vector3 vec = go.transform.localPosition;
            SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
            sr.sprite = lvdai_img;
            return go;
        }

        /// <summary>
        /// The bowl type depends on k through GameMathLib.randomBowlType. SetParent keeps the world
        /// position that creatBowl set.
        /// </summary>
        void placeBowl()
        {
            int bowlType = GameMathLib.randomBowlType(k);
            GameObject bowlGO = creatBowl(bowlType);
            bowlGO.transform.SetParent(bowl_container.transform);
            BowlCheck bc = bowlGO.GetComponent<BowlCheck>();
        }

        /// <summary>
        /// Types 0, 1 and 2 map to the prefabs named "bowl1" to "bowl3". Each starts at x -8 with
        /// its own height. The digit in the name is later parsed by NoodleContainerMediator, and
        /// the "bowl" prefix is matched by FixedUpdate.
        /// </summary>
        GameObject creatBowl(int bowl_type)
        {
            GameObject go = null;
            switch (bowl_type)
            {
                case 0:
					go = Instantiate(_res_bowl1) as GameObject;
                    go.AddComponent<BowlView>();
                    go.name = "bowl" + (1);
                    go.transform.localPosition = new Vector3(-8, -1.3f, 102f);

                    break;
                case 1:
					go = Instantiate(_res_bowl2) as GameObject;
                    go.transform.localPosition = new Vector3(-8, -1.211f, 102f);
                    go.AddComponent<BowlView>();
                    go.name = "bowl" + (2);
                    break;
                case 2:
					go = Instantiate(_res_bowl3) as GameObject;
                    go.transform.localPosition = new Vector3(-8, -1.118f, 102f);
                    go.AddComponent<BowlView>();
                    go.name = "bowl" + (3);
                    break;
                default:
                    break;
            }
            // The wanyanwu child starts hidden; NoodleContainerMediator.updateBowlImage shows it
            // once the bowl is full.
            go.transform.FindChild("wanyanwu").gameObject.SetActive(false);
            go.AddComponent<BowlCheck>();
            return go;
        }

        /// <summary>
        /// Destroys the GameObject carried by the event, if there is one.
        /// </summary>
        public void onNoodleHit(IEvent evt)
        {
            if(evt.data is GameObject)
            {
                Destroy((GameObject)evt.data);
            }
        }
    }
}
