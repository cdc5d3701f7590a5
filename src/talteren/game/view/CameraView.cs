/*
 * Fits the orthographic camera to the screen. When the aspect is narrower than 16:9, it enlarges
 * the view size so the visible width stays the same as at 16:9.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
namespace talteren.game.view
{
	public class CameraView : EventView
	{
        private float _sw, _sh;
        float normal_size;
        Camera self;
        public CameraView()
		{

		}

        void Awake()
        {
            normal_size = 3.75f;
            self = gameObject.GetComponent<Camera>();
            // Called once here so the size is right before the first frame; after that it
            // recomputes only when the screen size changes.
            this.Update();
        }

		void Update()
        {
            if (_sw != Screen.width || _sh != Screen.height)
            {
                _sw = Screen.width;
                _sh = Screen.height;
                // Example: a 4:3 screen gives (1.778 / 1.333) × 3.75 = 5.0, while 16:9 or wider
                // keeps 3.75.
                if (_sw / _sh < 16.0f / 9.0f)
                {
                    //原来的比例是16:9，
                    self.orthographicSize = (16.0f / 9.0f) / (_sw / _sh) * normal_size;
                }
                else
                {
                    self.orthographicSize = normal_size;
                }
            }
        }
        private void Resize()
        {

        }
	}
}
