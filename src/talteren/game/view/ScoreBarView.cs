/*
 * Animates the score text and a heart marker on a mood bar. score tweens the shown number from its
 * current text to the new value over half a second. moodScore clamps the mood, plays laugh or cry
 * on a rise or fall, and slides the heart along x. init must run first and expects a scene object
 * named "score" with a Text component.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


namespace talteren.game.view {
    public class ScoreBarView : strange.extensions.mediation.impl.View {
        private const float scoreBar_length = 2f;
        private int _temp_mood = 0;  //情绪分数
        private Text score_txt;
        private Transform heartTF;
        private Object heart_sprite;
        private Animator _cry_anim;
        private Animator _laugh_anim;

        public ScoreBarView()
        {        
        }

        
        
        internal void init()
        {
            this.heartTF = this.gameObject.transform.FindChild("heart");
            this._cry_anim = this.gameObject.transform.FindChild("cry").gameObject.GetComponent<Animator>();
            this._laugh_anim = this.gameObject.transform.FindChild("laugh").gameObject.GetComponent<Animator>();
            this.score_txt = GameObject.Find("score").GetComponent<Text>();
            this.heart_sprite = Resources.Load("heart");
        }


        public int score
        {
            set
            {
                int _v = 0;
                // The tween writes into _v and OnUpdate copies it to the text. The start value is
                // parsed from the current text, which must therefore be numeric, or float.Parse
                // throws.
                DOTween.To((float n)=> {
                    _v = (int)n;
                }, float.Parse(this.score_txt.text), value, .5f)
                .SetEase(Ease.InOutQuart)
                .OnUpdate(new TweenCallback(()=> {
                    if (this.score_txt != null)
                    {
                        this.score_txt.text = _v.ToString();
                    }
                }));
                
            }
        }

        public void playHeartFly()
        {

            // Each call clones the heart, flies it to a fixed world point over one second and
            // destroys it on arrival.
            GameObject _heart = Instantiate(this.heart_sprite) as GameObject;
            _heart.transform.SetParent(this.transform.parent);
            _heart.transform.DOMove(new Vector3(2.3f, 2.92f), 1f)
                .SetEase(Ease.InOutExpo)
                .OnComplete(delegate ()
                {
                    Destroy(_heart);
                });
                
        }

        public int moodScore
        {
            set
            {

                // Clamps to 0..200; 250 becomes 200 and -5 becomes 0.
                int mood = Mathf.Max(0, Mathf.Min(200, value));

                // A rise plays the heart and laugh animations only when the previous mood was
                // above 0, so the first rise from 0 is silent. Any fall plays cry, and an equal
                // value plays nothing.
                if (this._temp_mood > 0 && this._temp_mood < mood)
                {
                    this.heartTF.gameObject.GetComponent<Animator>().Play("play");
                    this._laugh_anim.Play("play",0,0);
                }
                else if (this._temp_mood > mood)
                {
                    this._cry_anim.Play("play", 0, 0);
                }
                this._temp_mood = mood;

                // Mood 100 maps to world x 0, 0 to -2 and 200 to 2; for example, 150 gives 1.
                this.heartTF.DOMoveX(((mood - 100) / 100f) * scoreBar_length, 1f); 
            }

        }
    }
}
