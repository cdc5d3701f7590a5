/*
 * Requests the leaderboard when a rank panel registers and fills the view when data arrives. A
 * loading spinner under the context root, if found, is shown during the request and hidden on
 * data, on a network error or on removal. Both error events raise a notify event with a fixed
 * message.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace talteren.game.view.mediator
{
    public class RankPanelMediator : EventMediator
    {
        private GameObject s_loading; 
        public RankPanelMediator()
        {

        }

        [Inject]
        public RankPanelView view { get; set;}

        [Inject]
        public talteren.main.model.ScoreRankModel srModel { get; set; }

        [Inject(strange.extensions.context.api.ContextKeys.CONTEXT_VIEW)]
        public GameObject root_view { get; set; }

        public override void OnRegister()
        {
            Debug.Log("初始化:RankPanelMediator");
            this.view.init();
            // Listeners are added before getRankList, so a reply dispatched during that call still
            // reaches them.
            srModel.dispatcher.AddListener("remote_rank_info_update_event", onDataUpdate);
            srModel.dispatcher.AddListener("io_error_remote_rank_info",onIOError);
            srModel.dispatcher.AddListener("io_error_remote_role_info", onIOError);
            var tf = root_view.transform.FindChild("s_loading");
            if(tf != null)
            {
                s_loading = tf.gameObject;
                s_loading.SetActive(true);
            }
            srModel.getRankList();
        }

        private void onIOError(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            if (s_loading && s_loading.activeSelf)
            {
                s_loading.SetActive(false);
            }
            Debug.Log("网络错误:"+evt.type);
            main.model.vo.NotifyVo vo;
            vo = new main.model.vo.NotifyVo();
            vo.title = "网络错误";
            vo.message = "获取排行榜相关信息失败！请检查网络。";
            vo.btn_label = "ok";
            dispatcher.Dispatch(main.events.XMainEvent.NOTIFY, vo);
        }

        public override void OnRemove()
        {
            Debug.Log("删除了RankPanelMediator");
            this.srModel.dispatcher.RemoveListener("remote_rank_info_update_event", onDataUpdate);
            this.srModel.dispatcher.RemoveListener("io_error_remote_rank_info", onIOError);
            this.srModel.dispatcher.RemoveListener("io_error_remote_role_info", onIOError);
            Debug.Log("移除了ScoreRankModel的事件!");
            // Hides the spinner if the panel is removed while the request is still pending.
            if (s_loading && s_loading.activeSelf)
            {
                s_loading.SetActive(false);
            }
        }

        private void onDataUpdate(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            // Data only fills the list while the spinner is still showing, so an update that arrives
            // after an error or a second update is ignored. Without a spinner every update fills it.
            if (!s_loading || s_loading.activeSelf)
            {
                if (s_loading)
                    s_loading.SetActive(false);
                view.setListData(srModel.rankList);
            }
        }


    }
}
