/*
 * Spawns copies of a hidden template in a ring around the template's position, parented under this
 * object, each turned toward the centre.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 光圈特效
/// </summary>
public class Circle : MonoBehaviour
{
    public GameObject circleModel;
    private int count;
    private float angle;
    private int changeAngle = 40;
    private float r = 20f;

    public void Awake()
    {
        circleModel.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        //圆圈个数
        count = 360 / changeAngle;
        // With a 40-degree step, 360 / 40 gives 9 copies at 0, 40, … 320 degrees.
        for (int i = 0; i < count; i++)
        {
            var pos = circleModel.transform.position;
            var item = GameObject.Instantiate(circleModel);
            item.SetActive(true);
            item.transform.SetParent(this.transform);

            //计算出角度
            var radian = angle / 180 * Mathf.PI;
            float x = pos.x + r * Mathf.Cos(radian);
            float y = pos.y + r * Mathf.Sin(radian);

            item.transform.position = new Vector3(x, y, 0);
            // Forward axis points at the centre; z is forced to 0 above.
            item.transform.LookAt(pos);

            angle += changeAngle;
        }
    }
}
