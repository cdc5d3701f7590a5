/*
 * Drives the leaderboard popup. It opens the shared mask if it was closed, slides the panel to
 * local y 0 with an elastic ease, and closes when the mask is clicked. Rows are cloned from a
 * template row under the list, reused across setListData calls, one per entry, and the container
 * is resized to fit. Closing removes the click-listener component, closes the mask only if this
 * panel opened it, and destroys the panel.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using DG.Tweening;
using UnityEngine.UI;

namespace talteren.game.view
{
    public class RankPanelView : EventView
    {
        private Button _close_btn;
        private Transform _mask;
        /// <summary>
        /// Records whether this panel switched the mask on, so closing leaves a mask that was
        /// already open, such as the pause mask, still showing.
        /// </summary>
        private bool _mask_is_self_open = false;

        private GameObject item;
        private GameObject item_container;
        public RankPanelView()
        {

        }

        internal void  init()
        {
            _mask = this.transform.parent.FindChild("mask");
            if (_mask && !_mask.gameObject.activeSelf)
            {
                _mask.gameObject.SetActive(true);
                _mask_is_self_open = true;
            }

            // The click listener is attached only after the slide ends, so clicks during the
            // animation do not close the panel.
            this.gameObject.transform.DOLocalMoveY(0f, .7f).SetEase(Ease.OutElastic).OnComplete(delegate ()
            {
                if (_mask)
                _mask.gameObject.AddComponent<talteren.welcome.view.UI_TouchChecker>().dispatcher.AddListener("PointClick_Event", onClick);
            });

            // The template row is also the first displayed row and counts in the container's
            // childCount.
            item = this.transform.Find("paihangBG/list_mask/Panel/rank_item").gameObject;
            item_container = item.transform.parent.gameObject;
        }

        private void onClick(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            // Click events without a GameObject as data are ignored.
            if (evt.data is GameObject)
            {
                GameObject.Destroy(_mask.gameObject.GetComponent<talteren.welcome.view.UI_TouchChecker>());
                if (_mask_is_self_open)
                {
                    this._mask.gameObject.SetActive(false);
                }
                GameObject.Destroy(this.gameObject);
            }
        }

        private void emptyItem(GameObject _item)
        {

            // rank -1, a null name and score -1 blank every text field.
            setItemInfo(_item, -1,null, -1);
        }

        private void setItemInfo(GameObject _item,int rank,string name,long score)
        {
            // Only objects whose name contains "rank_item" are filled; clones named "rank_item"
            // plus an index pass this check.
            if (_item && _item.name.IndexOf("rank_item") >= 0)
            {
                // Ranks and scores of 0 or less are shown blank.
                _item.transform.FindChild("rank_txt").GetComponent<Text>().text = rank > 0 ? rank.ToString() : string.Empty;
                _item.transform.FindChild("name_txt").GetComponent<Text>().text = name != null ? name : string.Empty;
                _item.transform.FindChild("score_txt").GetComponent<Text>().text =score >0 ? score.ToString() : string.Empty;
            }
        }



        private GameObject creatNewItem(int idx)
        {
            GameObject _item = Instantiate(item) as GameObject;
            _item.name = "rank_item"+idx.ToString();
            Vector2 _pos = _item.GetComponent<RectTransform>().anchoredPosition;
            // Rows are stacked 50 units apart from the template's x; for example, idx 3 gives y
            // -150.
            _item.GetComponent<RectTransform>().anchoredPosition = new Vector2(_pos.x, idx * -50);
            // worldPositionStays false keeps the anchored position set above, relative to the
            // container.
            _item.transform.SetParent(item_container.transform, false);
            return _item;
        }

        public void setListData(main.model.vo.UserInfoVo[] userInfos)
        {
            // A null list leaves the current rows unchanged.
            if (userInfos == null || item_container == null || item_container.transform == null)
            {
                return;
            }

            int _c = userInfos.Length;
            if (_c > 0)
            {
                
                // Removes extra rows from the end; 5 rows and 3 entries remove 2. Detaching before
                // Destroy lowers childCount at once, because Destroy only takes effect later, and
                // without it the loop would not end.
                while (item_container.transform.childCount > _c)
                {
                    Transform _last = item_container.transform.GetChild(item_container.transform.childCount - 1);
                    _last.SetParent(null);
                    GameObject.Destroy(_last.gameObject);
                }

                int ii = 0;
                foreach(main.model.vo.UserInfoVo vo in userInfos)
                {
                    GameObject _i = null;
                    // Reuses the child at index ii if one exists, otherwise clones a new row at
                    // that index.
                    if (item_container.transform.childCount < ii+1)//creat
                    {
                        _i = creatNewItem(ii);
                    }
                    else {
                        _i = item_container.transform.GetChild(ii).gameObject;
                    }
                    setItemInfo(_i, vo.rank, vo.name, vo.score);
                    ii++;
                }
            }
            else {
                //yep empty
               while (item_container.transform.childCount > 1)
                {
                    Transform _last = item_container.transform.GetChild(item_container.transform.childCount - 1);
                    _last.SetParent(null);
                    GameObject.Destroy(_last.gameObject);
                }
                // The loop above keeps one child, the template row, which is then blanked instead
                // of removed.
                emptyItem(item);
            }


            // The height is 50 per row, the row spacing. With zero entries the height is 0.
            item_container.GetComponent<RectTransform>().sizeDelta = new Vector2(0,50 * _c);
        }

    }
}
