/*
 * Lazily created singleton that spawns star burst effects. InitInstance stores the
 * StarGroupItemBind template and the RectTransform layer that hosts the effects, and it must run
 * before playStarEffect, which clones the template onto that layer and starts it.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class EffectMgr
    {
        private static EffectMgr _instance = null;
        private StarGroupItemBind starTemplete;
        private RectTransform rectLayerTop;

        public static EffectMgr instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EffectMgr();
                }
                return _instance;
            }
        }


        public void InitInstance(StarGroupItemBind starTemplete, RectTransform rectLayerTop)
        {
            this.starTemplete = starTemplete;
            this.rectLayerTop = rectLayerTop;
        }

        /// <summary>
        /// The copy is activated and parented with worldPositionStays false, so it lives in the
        /// layer's local space. Its scale is reset to one, so the layer's scale decides its size;
        /// pos is then applied as its anchoredPosition by StartPlay.
        /// </summary>
        public void playStarEffect(Vector2 pos, Color color)
        {
            var star = GameObject.Instantiate(starTemplete);
            star.gameObject.SetActive(true);
            star.transform.SetParent(rectLayerTop, false);
            star.transform.localScale = Vector3.one;
            star.StartPlay(pos, color);
        }

    }
}
