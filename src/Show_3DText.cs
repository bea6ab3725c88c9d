/*
 * A floating 3D text popup. Start sets its text, size and motion. After FlashTime the colour
 * blends from white toward myColor, and after ShowTime the text fades out and destroys itself.
 * Each destroy lowers GameMainData's All3DTextNum count.
 */
using UnityEngine;

public class Show_3DText : MonoBehaviour {
    public enum Show3DTextMoveType
    {
        Stop,
        SceneMove,
        UpMove,
        Blast
    }
    public string ShowTxt;
    public TextMesh txt_OBJ;
    public float MoveSpeed;
    public Color myColor;
    public float ShowTime;
    public float FlashTime = 0.5f;
    bool Down_Key;
    bool Flash_Key;
    public float txtSize = 0.08f;
    public Show3DTextMoveType MoveType;
    // Use this for initialization
    void Start () {
        txt_OBJ.text = ShowTxt;
        txt_OBJ.color = Color.white;
        txt_OBJ.characterSize = txtSize;
        // Fading needs both timers: the alpha drop starts only once Go2 has also set Flash_Key,
        // even when ShowTime is shorter.
        Invoke("Go", ShowTime);
        Invoke("Go2", FlashTime);
        switch (MoveType)
        {
            case Show3DTextMoveType.SceneMove:
                // SceneMove hands motion to ScreenOBJMove, and UpMove tweens the text MoveSpeed
                // units along +z over ShowTime. Blast tweens it to a random point within 0.5
                // units, flattened to y = 0, and Stop leaves it in place.
                gameObject.AddComponent<ScreenOBJMove>();
                break;
            case Show3DTextMoveType.UpMove:
                MiniItween.MoveTo(gameObject, transform.position + (Vector3.forward * MoveSpeed), ShowTime, MiniItween.EasingType.QuadInOut, true);
                break;
            case Show3DTextMoveType.Blast:
                Vector3 UppPos = Random.insideUnitSphere * 0.5f;
                Vector3 UppPos2 = transform.position + UppPos;
                UppPos2.y = 0;
                MiniItween.MoveTo(gameObject, UppPos2, ShowTime, MiniItween.EasingType.QuadInOut, true);
                break;

        }
    }
    private void Update()
    {
        if (Flash_Key)
        {
            if (Down_Key)
            {
                // Alpha is multiplied by 0.9 each frame, so from 1 it falls below 0.01 after 44
                // frames; the rgb jumps straight to myColor.
                myColor = new Color(myColor.r, myColor.g, myColor.b, Mathf.Lerp(0f, myColor.a, 0.9f));
                txt_OBJ.color = myColor;
                if (myColor.a < 0.01f)
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                // Moves 10% of the way toward myColor each frame.
                txt_OBJ.color = Color.Lerp(myColor, txt_OBJ.color, 0.9f);
            }
        }
    }

    void Go()
    {
        Down_Key = true;
    }

    void Go2()
    {
        Flash_Key = true;
    }

    void OnDestroy()
    {
        GameMainData.Instance.All3DTextNum--;
    }
}
