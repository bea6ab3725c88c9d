/*
 * Drives flying-icon effects on a UI canvas: FlyIcon staggers a burst of icons with vp_Timer, and
 * FlySingleIcon takes each icon from PoolManager, parents it under the FlyIconContainer child and
 * tweens it along a three-point DOTween path before returning it to the pool. Awake sets the
 * static Instance and the AudioSource that plays at every launch and landing. The container found
 * in Start must exist before any icon flies. FlyRedEnvelopeIcon saves its target and amount for
 * floating text shown two seconds later.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// ICON抛出管理下面这里是整个ICON抛出的主体下面含有具体这个ICON的各个参数
/// 
/// </summary>
public class FlyIconManager : MonoBehaviour
{
	public static FlyIconManager Instance;
    private string flyIconDir = "Prefabs/FlyIcon/FlyIcon";
    private string flyTextDir = "Prefabs/FlyIcon/FlyText";
    private RectTransform flyIconContainer;
    public Camera uiCamera; 

    public AudioSource diamondAudio;

    /// <summary>
    /// FlyRedEnvelopeIcon saves these for the delayed text; a second call within two seconds
    /// overwrites them before the first text shows.
    /// </summary>
    private Vector2 flyRedEnvelopeEndPosition=Vector2.zero;
    private float flyRedEnvelopeCount;

    private void Awake()
    {
        Instance = this;
        diamondAudio = gameObject.GetComponent<AudioSource>();
    }

    void Start ()
	{
        flyIconContainer = transform.GetChildByName("FlyIconContainer") as RectTransform;
    }
    /// <summary>
    /// 抛出Icon的具体接口到整个Icon管理器
    /// </summary>
    /// <param name="iconSprite">icon图片</param>
    /// <param name="iconSize">icon大小</param>
    /// <param name="startPosition">icon的相对抛出点</param>
    /// <param name="endPosition">icon最终被相对的点</param>
    /// <param name="duration">动画时间</param>
    /// <param name="iconNum">抛向的数量</param>
    /// <param name="range">总体上抛出的范围占用绝对最大这个范围退化到无</param>
    public void FlyIcon(Sprite iconSprite, Vector2 iconSize, Vector2 startPosition, Vector2 endPosition, float duration, int iconNum,float range = 0.3f)
    {
		
        // The side offset depends on i mod 4: with range 0.3, icons 0 to 3 get 0.9, -0.3, 0.3 and
        // -0.9, repeating, so the initial 0.5 is always replaced.
        for (int i = 0; i < iconNum; i++)
        {
            float ran = 0.5f;
            if (i % 4 == 0)
            {
                ran = range * 3;
            }
            else if (i % 4 == 1)
            {
                ran = -range;
            }
            else if (i % 4 == 2)
            {
                ran = range;
            }
            else if (i % 4 == 3)
            {
                ran = -range * 3;
            }
            // ran is declared per iteration, so each delegate keeps its own offset; launches are
            // 0.05 s apart, so with 20 icons the last starts at 0.95 s.
            vp_Timer.Handle Timer = new vp_Timer.Handle();
			vp_Timer.In (0.05f*i, delegate()
            {
				Timer.Cancel();
                FlySingleIcon(iconSprite, iconSize, startPosition, endPosition, duration, ran);
            }, Timer);
           
        }
    }
    /// <summary>
    /// 单个icon的
    /// </summary>
    private void FlySingleIcon(Sprite iconSprite, Vector2 iconSize, Vector2 startPosition, Vector2 endPosition, float duration, float range)
    {
        PlayDiamodAudio();


        GameObject flyIcon = PoolManager.Instance.GetObject(flyIconDir);

        flyIcon.transform.SetParent(flyIconContainer);
        flyIcon.transform.localPosition = Vector3.zero;
        flyIcon.transform.localScale = Vector3.one;

        flyIcon.GetComponent<Image>().sprite = iconSprite;
        (flyIcon.transform as RectTransform).sizeDelta = iconSize;
        (flyIcon.transform as RectTransform).anchoredPosition = startPosition;

        Vector3[] path = new Vector3[3];
        path[0] = transform.localPosition;
        float s = UnityEngine.Random.Range(-range, range);
        // The middle waypoint takes the vertical midpoint and shifts the horizontal one by range:
        // from (0,0) to (200,100), range 0.9 gives (190,50) and -0.9 gives (10,50), so the icons
        // fan out on alternating sides.
        path[1] = new Vector3(path[0].x + (endPosition.x - path[0].x) * (1 + range) / 2, (endPosition.y + path[0].y) / 2, 0);
        path[2] = new Vector3(endPosition.x, endPosition.y, 0);

        flyIcon.transform.DOLocalPath(path, duration, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).OnComplete(() =>
        {
            FlyIconEnd(flyIcon);
        });
    }
    /// <summary>
    /// Icon飞到目标位置销毁后的函数
    /// </summary>
    /// <param name="flyIcon"></param>
    private void FlyIconEnd(GameObject flyIcon)
    {
        PlayDiamodAudio();
        PoolManager.Instance.ReturnObject(flyIcon);
    }

    /// <summary>
    /// Goes from world to screen through uiCamera, then into this manager's local rectangle
    /// coordinates.
    /// </summary>
    public Vector2 WorldToUIPosition(Vector3 worldPosition)
    {
        Vector2 ScreenPoint = RectTransformUtility.WorldToScreenPoint(uiCamera, worldPosition);
        Vector2 UIPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, ScreenPoint, uiCamera, out UIPosition);

        return UIPosition;
    }

    public Vector2 ScreenToUIPosition(Vector2 screenPosition)
    {
        Vector2 UIPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, screenPosition, uiCamera, out UIPosition);

        return UIPosition;
    }

    /// <summary>
    /// 抛出红包Icon
    /// </summary>
    public void FlyRedEnvelopeIcon(Vector2 targetScreenPosition,float redEnvelopeCount=0)
    {
        //将屏幕坐标转化为UI坐标
        Vector2 targetUIPosition = Instance.ScreenToUIPosition(targetScreenPosition);
        Vector2 startPos =Vector3.zero;
        flyRedEnvelopeEndPosition = targetUIPosition;
        flyRedEnvelopeCount = redEnvelopeCount;
        Sprite sprite = ResourceManager.Instance.GetSprite("Texture/Icon/redPacket");

        // Twenty 70 by 80 icons fly for 0.8 s each; the last lands at about 1.75 s, before the
        // text appears at 2 s.
        FlyIcon(sprite, new Vector2(70f, 80f), startPos, targetUIPosition, 0.8f, 20,0.3f);

        Invoke("ShowRedEnvelopeIconFlyText", 2f);
    }

    private void ShowRedEnvelopeIconFlyText()
    {
        // With an amount of 5 the label reads +5元; the default amount 0 shows nothing.
        if(flyRedEnvelopeCount>0)
        {
            ShowFlyText(flyRedEnvelopeEndPosition, "+" + flyRedEnvelopeCount + "元", new Color(1f, 0.8f, 0f, 1f));
        }   
    }

    private void PlayDiamodAudio()
    {
        this.diamondAudio.Play();
    }

    /// <summary>
    /// 在指定界面位置显示飞行出去的数字
    /// </summary>
    /// <param name="position">界面位置</param>
    /// <param name="text">要显示的数字</param>
    public void ShowFlyText(Vector2 position,string text,Color textColor)
    {
        Debug.LogError("ShowFlyText");
        // The FlyTextController on the pooled text animates it and returns it to the pool once its
        // alpha reaches zero.
        GameObject flyText = PoolManager.Instance.GetObject(flyTextDir);

        flyText.transform.SetParent(flyIconContainer);
        flyText.transform.localPosition = Vector3.zero;
        (flyText.transform as RectTransform).anchoredPosition = position;
        flyText.transform.localScale = Vector3.one;
        
        flyText.GetComponent<FlyTextController>().SetText(text, textColor);
    }
}
