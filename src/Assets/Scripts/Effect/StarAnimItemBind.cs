/*
 * Animates a ring of child items that spreads outward from a point and fades. Awake hides every
 * child and keeps child 0 as the item template. StartPlay sets the colour and radius and builds
 * the ring once. After that, Update moves the ring outward every frame and restarts it every
 * resetInterval seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StarAnimItemBind : MonoBehaviour
{
    private int count;
    private float angle;
    private int changeAngle = 30;
    private float r = 50f;
    public Color starColor;
    private float startR = 50f;
    private float oneCircleTime = 1f;
    private bool _startPlay;
    private bool _isStartNew;
    private float _time;
    float rSpeed = 0.8f;
    private float resetInterval = 1.2f;
    private float itemStartScale = 0.12f; //发射item的开始大小
    public RectTransform circleTemplete;

    /// <summary>
    /// Called once per frame. With changeAngle 30 there are 360 / 30 = 12 items, named item_0 to
    /// item_11. Each call adds 12 × 30 = 360 to angle, so every item gets the same direction each
    /// frame. r grows by rSpeed once per call: with startR 25, after ten frames r is 25 + 10 × 0.8
    /// = 33.
    /// </summary>
    void InitCircle(bool isStart)
    {
        if (isStart)
        {
            r = startR;
        }

        //圆圈个数
        count = 360 / changeAngle;
        for (int i = 0; i < count; i++)
        {
            var pos = GetComponent<RectTransform>().anchoredPosition;
            //从池中拿物体
            var item = transform.Find("item_" + i);
            // On a restart, missing items are cloned from the template. Each item is then reset to
            // a small scale and its colour, and its old tweens are killed before new fade and
            // scale tweens start. On other frames the items are only found by name and moved.
            if (isStart)
            {
                if (transform.Find("item_" + i) == null)
                {
                    item = GameObject.Instantiate(circleTemplete);
                    item.name = "item_" + i;
                }


                item.gameObject.SetActive(true);
                item.DOKill();
                item.GetComponent<Image>().DOKill();
                item.SetParent(transform, true);
                item.localScale = Vector3.one * itemStartScale;
                Logger.Log("重新播放动画 i=" + i);

                item.DOKill();
                var img = item.GetComponent<Image>();
                img.DOFade(0.1f, oneCircleTime);
                img.color = starColor;
                item.GetComponent<RectTransform>().DOScale(0.1f, oneCircleTime);
            }


            //计算出角度
            var radian = angle / 180 * Mathf.PI;
            float x = pos.x + r * Mathf.Cos(radian);
            float y = pos.y + r * Mathf.Sin(radian);

            item.GetComponent<RectTransform>().anchoredPosition = new Vector3(x, y, 0);

            angle += changeAngle;
        }

        r += rSpeed;

    }


    private void Awake()
    {
        circleTemplete = transform.GetChild(0).GetComponent<RectTransform>();
        //先隐藏里面所有物体
        for (var i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds the ring at once with the new radius, so it shows on the first frame. Update will not
    /// reset it again until resetInterval has passed.
    /// </summary>
    public void StartPlay(Color color, float startR)
    {
        starColor = color;
        this.startR = startR;
        _startPlay = true;
        _isStartNew = true;
        InitCircle(_isStartNew);
        _isStartNew = false;
    }


    private void Update()
    {
        if (_startPlay)
        {
            // Every 1.2 seconds _time goes back to zero and the next InitCircle call resets the
            // radius and the tweens.
            _time += Time.deltaTime;
            if (_time > resetInterval)
            {
                _time = 0;
                _isStartNew = true;
            }
            InitCircle(_isStartNew);
            _isStartNew = false;
        }

    }
}
