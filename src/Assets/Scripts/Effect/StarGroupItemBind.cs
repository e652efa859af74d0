/*
 * Places a two-ring star burst at the given position and gives both rings the colour. star2 starts
 * at once with radius 20, star1 starts 0.4 seconds later with radius 25, and the whole group is
 * destroyed 0.4 + 3 = 3.4 seconds after the call.
 */
using DG.Tweening;
using UnityEngine;

public class StarGroupItemBind : MonoBehaviour
{
    public Color starColor;
    public StarAnimItemBind star1;
    public StarAnimItemBind star2;

    public void StartPlay(Vector2 pos, Color color)
    {

        GetComponent<RectTransform>().anchoredPosition = pos;
        starColor = color;
        var sq = DOTween.Sequence();
        sq.AppendInterval(0.4f);
        sq.AppendCallback(() =>
        {
            star1.StartPlay(starColor, 25f);
        });
        star2.StartPlay(starColor, 20f);
        sq.AppendInterval(3f);
        sq.AppendCallback(() =>
        {
            Destroy(gameObject);
        });
    }

}
