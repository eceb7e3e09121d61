/*
 * Fades a sprite's color toward a target over a given time: ToColor records the current color as
 * the start and resets the clock, and Update lerps by elapsed over total each frame; ToDefault
 * targets the color captured in Awake.
 */
using UnityEngine;

public class TChangeColor : MonoBehaviour
{
    private SpriteRenderer FSpriteRenderer;
    private Color FDefault_Color;

    private Color FFrom_Color;
    private Color FTo_Color;
    private float FChangeTime0; //改變時間
    private float FChangeTime1;

    private void Awake()
    {
        FSpriteRenderer = GetComponent<SpriteRenderer>();
        FDefault_Color = FSpriteRenderer.color;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Example: a 1 s change at 0.25 s frames applies fractions 0, 0.25, 0.5 and 0.75, then
        // stops once elapsed reaches 1.
        if (FChangeTime0 > 0 && FChangeTime1 < FChangeTime0)
        {
            FSpriteRenderer.color = Color.Lerp(FFrom_Color, FTo_Color, FChangeTime1 / FChangeTime0);
            FChangeTime1 += Time.deltaTime;
        }
    }

    // 改變成指定顏色
    public void ToColor(Color _toColor, float _t)
    {
        // Asking for the current target again is ignored, so repeated calls do not restart the
        // fade.
        if (FTo_Color == _toColor)
            return;

        FFrom_Color = FSpriteRenderer.color;
        FTo_Color = _toColor;
        if (FFrom_Color == FTo_Color)
        {
            _t = 0;
        }
        else
        {
            FChangeTime0 = _t;
            FChangeTime1 = 0;
        }

        if (FChangeTime0 == 0)
            FSpriteRenderer.color = FTo_Color;
    }

    // 改變成預設顏色
    public void ToDefault(float _t)
    {
        ToColor(FDefault_Color, _t);
    }
}
