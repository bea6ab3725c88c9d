using UnityEngine;
using DG.Tweening;
using TMPro;

/// <summary>
/// 每一个飞出的文字的控制
/// 
/// </summary>
public class FlyTextController : MonoBehaviour
{
    private TMP_Text text;

    /// <summary>
    /// Counts frames since the text was last set and drives the grow, then rise-and-fade phases.
    /// </summary>
    private int frameCount = 0;

    // Use this for initialization
    void Awake ()
	{
        text = gameObject.GetComponent<TMP_Text>();
	}

    public void SetText(string str,Color textColor)
    {
        text.text = str;
        text.color = textColor;
        frameCount = 0;
    }

	/// <summary>
	/// 帧渲染更新文字的放大、上移和淡出
	/// </summary>
	void Update ()
	{
        // Frames 0 to 20 each add 0.01 to the scale, 0.21 in total.
        if(frameCount<=20)
        {
            transform.localScale = transform.localScale + new Vector3(0.01f, 0.01f, 0.01f);
        }
        else
        {
            (transform as RectTransform).anchoredPosition = (transform as RectTransform).anchoredPosition + new Vector2(0, 1);

            // Alpha drops by 0.01 per frame, so fading from 1 takes about 100 frames while the
            // text rises 1 unit a frame.
            if (text.color.a > 0)
            {
                text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a - 0.01f);
            }
            else
            {
                // Goes back to the pool once fully transparent, not destroyed.
                PoolManager.Instance.ReturnObject(gameObject);
            }
        }

        frameCount = frameCount + 1;
    }
}
