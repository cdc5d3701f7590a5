/*
 * Builds the in-game HUD from named child objects and turns its button clicks into string events
 * on the view's dispatcher, which a mediator listens to. init must run before the other members,
 * because they use the references it looks up. Pausing sets Time.timeScale to 0 and shows the
 * button panel, and resuming sets it back to 1. The elapsed-time counter is started and stopped
 * through HourMeter and redrawn in FixedUpdate from Time.time. PlayStatusChecker, on the ready-go
 * object, reports when its run ends, and only then does the view show the pause and sound
 * controls.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;


namespace talteren.game.view
{
    public class GameUIView : EventView
    {


        /// <summary>
        /// GameUIMediator subscribes with the same literal strings, so changing any of these values
        /// breaks that link.
        /// </summary>
        public const string READY_GO_COMPLETE = "ready_go_complete";
        public const string GAME_PAUSED = "game_paused";
        public const string GAME_MUTE = "game_mute";
        public const string GAME_RESET = "game_reset";
        public const string GAME_GOTO_WELCOME_SCENE = "game_goto_welcome_scene";

        private GameObject _mask;
        private Animator _combo_anim_ctrl;
        private Animator baoji_anim_ctrl;
        private Text _combo_num;
        private Text _time_;
        private GameObject __jia_tip;
        private Button _pause_btn;
        private GameObject _reset_btn;
        private GameObject _goto_welcome_btn;
        private GameObject _resume_btn;
        private Toggle voice_btn;
        private GameObject _btn_container;
        /// <summary>
        /// True while the elapsed-time counter is running.
        /// </summary>
        private bool _time_start;
        /// <summary>
        /// Time.time when the counter was last started; the counter shows seconds since this
        /// moment.
        /// </summary>
        private float _ck_time;

        public GameUIView()
        {
        }

        internal void init()
        {
            this._mask = this.gameObject.transform.FindChild("mask").gameObject;
            GameObject _readyGo = this.gameObject.transform.FindChild("readyGo").gameObject;
            _pause_btn = this.gameObject.transform.FindChild("pause_btn").gameObject.GetComponent<Button>();
            // The button is made non-interactable, so it cannot fire again until a resume turns it
            // back on; false here means pause.
            _pause_btn.onClick.AddListener(delegate () {
                _pause_btn.interactable = false;
                onPauseBtnClicked(false);
            });
            // Stays hidden until onReayGoPlayComplete shows it.
            _pause_btn.gameObject.SetActive(false);
            _btn_container = this.gameObject.transform.FindChild("btn_container").gameObject;
            _reset_btn = _btn_container.gameObject.transform.FindChild("reset_btn").gameObject;
            _goto_welcome_btn = _btn_container.gameObject.transform.FindChild("gohome_btn").gameObject;
            _resume_btn = _btn_container.gameObject.transform.FindChild("resume_btn").gameObject;
            _reset_btn.GetComponent<Button>().onClick.AddListener(delegate () {
                this.dispatcher.Dispatch(GAME_RESET);
            });
            _resume_btn.GetComponent<Button>().onClick.AddListener(delegate () {
                onPauseBtnClicked(true);
            });
            _goto_welcome_btn.GetComponent<Button>().onClick.AddListener(delegate () {
                this.dispatcher.Dispatch(GAME_GOTO_WELCOME_SCENE);
            });
            // These appear only while paused, through onPauseBtnClicked.
            this._reset_btn.SetActive(false);
            this._goto_welcome_btn.SetActive(false);

            // The prefab is loaded once here and cloned for each tip in showNoodleHitTip.
            __jia_tip = Resources.Load("+") as GameObject;

            voice_btn = this.transform.FindChild("shengyin").gameObject.GetComponent<Toggle>();
            voice_btn.gameObject.SetActive(false);
            // The new value is ignored here; the mediator reads voiceButtonOn back when GAME_MUTE
            // arrives. Setting isOn from code also raises this when the value changes.
            voice_btn.onValueChanged.AddListener(delegate (bool value) {
                this.dispatcher.Dispatch(GAME_MUTE);
            });

            // The checker sends this event with the ready-go object as its data.
            _readyGo.GetComponent<PlayStatusChecker>().dispatcher.AddListener(PlayStatusChecker.PLAY_COMPLETE_EVENT, onReayGoPlayComplete);

            GameObject _combo = this.gameObject.transform.FindChild("combo_IMG").gameObject;
            this._combo_anim_ctrl = _combo.GetComponent<Animator>();
            _combo_num = _combo.transform.FindChild("Text").gameObject.GetComponent<Text>();
            baoji_anim_ctrl = this.gameObject.transform.FindChild("baoji_IMG").gameObject.GetComponent<Animator>();

            //time_txt
            _time_ = this.gameObject.transform.FindChild("time_txt").gameObject.GetComponent<Text>();

            // A value of 0 hides the combo image at start.
            this.ShowCombo(0);
            _time_.gameObject.SetActive(false);
            _btn_container.SetActive(false);
        }

        public bool voiceButtonOn
        {
            get { return this.voice_btn.isOn; }
            set { this.voice_btn.isOn = value; }
        }

        /// <summary>
        /// true resumes and false pauses. While timeScale is 0, Time.time does not advance and
        /// FixedUpdate does not run, so paused time is left out of the counter.
        /// </summary>
        void onPauseBtnClicked(bool is_on)
        {
            Time.timeScale = is_on?1:0;
            _btn_container.SetActive(!is_on);
            showMaskBg = !is_on;
            _reset_btn.SetActive(!is_on);
            _goto_welcome_btn.SetActive(!is_on);
            if (!is_on)
            {
                this.dispatcher.Dispatch(GAME_PAUSED);
            }else
            {
                _pause_btn.interactable = true;
                _pause_btn.gameObject.SetActive(true);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Only type 0 with a positive int in data makes a tip; for example, data 3 gives "+3". Any
        /// other type, a missing score or 0 shows nothing. The position is set before parenting, so
        /// the world position is kept, and sibling index 0 draws the tip behind the other HUD
        /// elements.
        /// </summary>
        public void showNoodleHitTip(int type, Vector3 pos,object data = null)
        {
            GameObject _tip = null;
            switch (type)
            {
                case 0:
                    if (data is int && (int)data > 0)
                    {
                        _tip = Instantiate(this.__jia_tip) as GameObject;
                        _tip.name = "+";
                        _tip.GetComponent<Text>().text = "+" + ((int)data).ToString();
                    }
                    
                    break;
            }
            if (_tip != null)
            {
                _tip.transform.position = pos;
                _tip.transform.parent = this.gameObject.transform;
                _tip.GetComponent<RectTransform>().SetSiblingIndex(0);
            }
        }

        /// <summary>
        /// Destroys the ready-go object carried in the event, hides the mask and reveals the pause
        /// and sound controls before telling listeners the round can begin.
        /// </summary>
        public void onReayGoPlayComplete(IEvent evt)
        {
            Destroy(evt.data as GameObject);
            this.showMaskBg = false;
            this._pause_btn.gameObject.SetActive(true);
            this.voice_btn.gameObject.SetActive(true);
            this.dispatcher.Dispatch(READY_GO_COMPLETE);
        }

        void onTipPlayComplete(IEvent evt)
        {
            Destroy(evt.data as GameObject);
            evt = null;
        }

        public bool showMaskBg
        {
            get { return _mask.activeSelf; }
            set { _mask.SetActive(value); }
        }
        /// <summary>
        /// Only a change of state does anything, so a second start while the counter runs keeps the
        /// first origin. Stopping leaves the last drawn value. Example: started at Time.time 12.4,
        /// at 47.9 the text reads "35".
        /// </summary>
        public void HourMeter(bool time_start)
        {
            if (time_start != _time_start)
            {
                if (time_start)
                {
                    this._ck_time = Time.time;
                }
                this._time_start = time_start;
            }
        }

        public void gameOver()
        {
            // Unity's overloaded bool test also treats destroyed objects as absent, so this is
            // skipped after the HUD is torn down.
            if (this._pause_btn && this._pause_btn.gameObject && _pause_btn.gameObject.activeSelf)
            {
                _pause_btn.gameObject.SetActive(false);
            }
        }

        public void FixedUpdate()
        {
            if (this._time_start)
            {
                // The cast truncates to whole seconds, so 9.99 shows "9".
                this._time_.text = ((int)(Time.time - this._ck_time)).ToString();
            }
        }

        public void showBaoJi()
        {
            this.baoji_anim_ctrl.Play("baoji");
        }

        public void showNoodleHitTip(int type,Vector2 pos)
        {
        }

        public void showRankUI()
        {
            // RankPanelView looks for "mask" in its parent, so it relies on being placed under
            // this view.
            GameObject _Panel = Instantiate(Resources.Load("paihang")) as GameObject;
            _Panel.AddComponent<RankPanelView>(); 
            _Panel.transform.SetParent(this.transform);
            
        }

        /// <summary>
        /// A positive value shows the image, sets the number and plays "combo" from the start. Zero
        /// or a negative value hides it.
        /// </summary>
        public void ShowCombo(int val)
        {
            if (val > 0)
            {
                if (!this._combo_anim_ctrl.gameObject.activeSelf)
                {
                    this._combo_anim_ctrl.gameObject.SetActive(true);
                }
                this._combo_num.text = val.ToString();
                this._combo_anim_ctrl.Play("combo");
            }
            else if (this._combo_anim_ctrl.gameObject.activeSelf)
            {
                this._combo_anim_ctrl.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sits on the ready-go object and announces the end of its run to listeners such as
    /// GameUIView.
    /// </summary>
    public class PlayStatusChecker : EventView
    {
        public const string PLAY_COMPLETE_EVENT = "Play_Complete_Event";
        private bool eventAdded;
        public PlayStatusChecker()
        {
        }

        void Start()
        {
            this.eventAdded = false;
        }

        /// <summary>
        /// Sends its own GameObject as event data, then destroys that object.
        /// </summary>
        void onPlayComplete()
        {
            if (dispatcher != null)
            {
                dispatcher.Dispatch(PLAY_COMPLETE_EVENT, this.gameObject);
            }

            Destroy(this.gameObject);
        }

    }
    

}
