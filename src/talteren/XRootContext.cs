/*
 * Sets up the game's dependency-injection context. The constructor starts DOTween, and mapBindings
 * registers the shared singletons, pairs each view type with its mediator and ties the start and
 * game-over events to their commands. The XGameModel singleton is the state that commands and
 * mediators share. StarupCommand runs once when the context starts, and GameOverCommand runs on
 * each game-over event. The JSON reader and the recursive printer form a separate path that loads
 * an index file next to the data folder and logs its tree.
 */
using System;
using UnityEngine;
using System.Collections;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.context.impl;
using talteren.main.service;
using talteren.game.model;
using talteren.game.view;
using talteren.game.controller;
using strange.extensions.dispatcher.eventdispatcher.api;
using talteren.game.events;
using talteren.game.view.mediator;
using SimpleJson;
using System.Collections.Generic;
using System.IO;
using talteren.main.events;
using DG.Tweening;

namespace talteren
{
	public class XRootContext : MVCSContext
	{
        public XRootContext(MonoBehaviour view): base(view)
		{
            Debug.Log("INIT");
            // Initializes DOTween with tween recycling off and safe mode on, before any view can
            // start a tween.
            DOTween.Init(false, true);
        }

		protected override void mapBindings()
		{
            // Only the first context created binds ShareObjectService; any later context skips
            // this binding.
            if (this == Context.firstContext)
            {
                injectionBinder.Bind<ShareObjectService>().ToSingleton();
            }
            // One model instance is injected everywhere, so score, mood and combo state are shared
            // by all mediators and commands.
            injectionBinder.Bind<XGameModel>().ToSingleton();
            
            // When a bound view registers, the context creates its mediator and injects the view
            // into it.
            mediationBinder.Bind<NoodleContainerView>().To<NoodleContainerMediator>();
            mediationBinder.Bind<CookView>().To<CookMediator>();
            
            mediationBinder.Bind<BowlContainerView>().To<BowlContainerMediator>();
            mediationBinder.Bind<JieSuanView>().To<JieSuanMediator>();
            mediationBinder.Bind<BossView>().To<BossMediator>();
            mediationBinder.Bind<WarningView>().To<WarningMediator>();

            mediationBinder.BindView<GameUIView>().ToMediator<GameUIMediator>();
            mediationBinder.BindView<ScoreBarView>().ToMediator<ScoreBarMediator>();
            mediationBinder.BindView<RankPanelView>().ToMediator<RankPanelMediator>();

            // Once() unbinds the command after it first fires, so startup runs a single time.
            commandBinder.Bind(ContextEvent.START).To<StarupCommand>().Once();
            commandBinder.Bind(GameEvent.GAME_OVER).To<GameOverCommand>();

            Debug.Log("Screen size:" + Screen.width + ":" + Screen.height);
            // Camera.main is dereferenced directly, so a main camera must exist when bindings are
            // mapped.
            Camera.main.gameObject.AddComponent<CameraView>();
        }
        //读配置
        private void readJson()
        {
            // The path is the parent of Application.dataPath plus data/assets_index.json; the
            // whole file is read and parsed as a dictionary.
            string jsonPath = getRootPath() + "/data/assets_index.json";
            StreamReader sr = new StreamReader(jsonPath);
            IDictionary<string, object> dic = SimpleJson.SimpleJson.DeserializeObject(sr.ReadToEnd()) as IDictionary<string, object>;
            Debug.Log(printObject(dic));

        }

        /// <summary>
        /// Recursively formats a parsed JSON tree; idx is the nesting depth and sets how many tabs
        /// prefix each line.
        /// </summary>
        private string printObject(object obj, int idx = 0)
        {
            string ret = string.Empty;
            string t = string.Empty;
            for (int k = 0; k < idx; k++)
            {
                t += "\t";
            }
            if (obj is IDictionary<string, object>)
            {
                // Depth grows only when entering a dictionary, so the keys of nested objects are
                // indented one tab further.
                idx++;
                foreach (KeyValuePair<string, object> kv in obj as IDictionary<string, object>)
                {
                    if (kv.Value is string)
                    {
                        ret += t + kv.Key + "->" + printObject(kv.Value, idx) + "\r\n";
                    }
                    else if (kv.Value is IList)
                    {
                        // A list gets a header with its element count, then each element on its
                        // own line at the same depth.
                        int count = (kv.Value as IList).Count;
                        ret += t + kv.Key + "->[Array][" + count + "]" + "\r\n" + printObject(kv.Value, idx) + "\r\n";
                    }
                    else
                    {
                        ret += t + kv.Key + "->[Object]" + "\n" + printObject(kv.Value, idx) + "\r\n";
                    }
                }
            }
            else if (obj is string)
            {
                ret += "[String]" + obj;
            }
            else if (obj is IList)
            {
                int count = (obj as IList).Count;
                for (int i = 0; i < count; i++)
                {
                    ret += t + printObject((obj as IList)[i], idx) + "\r\n";
                }
            }
            else
            {
                // Numbers, booleans and other leaf values print as their runtime type followed by
                // the value.
                ret += "[Other]" + obj.GetType() + ">" + obj;
            }
            return ret;
        }

        private string getRootPath()
        {
            //Application.dataPath 只读的Asset目录
            string path = Application.dataPath;
            // Cuts off everything from the last slash, e.g. "/game/App_Data" gives "/game".
            return path.Substring(0, path.LastIndexOf("/"));
        }
    }
}
