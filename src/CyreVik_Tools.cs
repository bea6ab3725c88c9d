/*
 * Holds static helpers for the game: texture recolouring, time and number formatting, lookup of
 * localised text, animated counters on UI Text, coin spawning and a small Vector3Int helper.
 * Formatting reads the language from SystemSaveMain.mySave.LanguageID, and ShowTime adds the text
 * from GetLanguageText(16) as a suffix. Create_GoldStars splits an amount into power-of-ten coins
 * and hands each one to InitMoney, which uses weishu to size the scatter radius.
 */
using UnityEngine;
using UnityEngine.UI;

public class CyreVik_Tools : MonoBehaviour {

    public static Texture2D BlackWhitePicSetColor(Texture2D Input_Img, Color myColor_K, Color myColor_W) {
        //处理图片 指定颜色的黑白照
        Texture2D output_Img = new Texture2D(Input_Img.width, Input_Img.height, TextureFormat.ARGB32, false);
        // GetPixel needs a readable texture. Each pixel becomes one of two colours based on its
        // grayscale, split at 0.5 (0.6 picks myColor_W, 0.4 picks myColor_K), and keeps its own
        // alpha.
        for (int i = 0; i < Input_Img.width; i++) {
            for (int j = 0; j < Input_Img.height; j++) {
                Color temp;
                if (Input_Img.GetPixel(i, j).grayscale > 0.5f)
                    temp = myColor_W;
                else
                    temp = myColor_K;
                temp.a = Input_Img.GetPixel(i, j).a;
                output_Img.SetPixel(i, j, temp);
            }
        }
        output_Img.Apply(false);
        return output_Img;
    }
    //图片变灰白  死掉
    public static Sprite PicToBlackWhite(Sprite Input_Img) {
        // The grey pixels are written back into the sprite's own texture, and the new sprite wraps
        // the whole texture with a centred pivot.
        Texture2D output_Img = Input_Img.texture;
        for (int i = 0; i < output_Img.width; i++) {
            for (int j = 0; j < output_Img.height; j++) {
                Debug.Log("aaaaaaaa");
                float temp_Grayscale = output_Img.GetPixel(i, j).grayscale;
                Color32 temp = new Color(temp_Grayscale, temp_Grayscale, temp_Grayscale, output_Img.GetPixel(i, j).a);
                output_Img.SetPixel(i, j, temp);
            }
        }
        output_Img.Apply(false);
        return Sprite.Create(output_Img, new Rect(0, 0, output_Img.width, output_Img.height), new Vector2(0.5f, 0.5f));
    }

    public static string ShowTime(float TimeSecond) {
        string tempShow = "";
        // Example: 3725 s gives h = 1, m = 2 and 5 s left over, shown as "1:02:05" plus the
        // suffix. Hours are shown only when above 0, and anything of 48 hours or more shows the
        // placeholder.
        float sum = Mathf.Floor(TimeSecond);
        float h = Mathf.Floor(sum / 3600);
        sum = sum % 3600;
        float m = Mathf.Floor(sum / 60);
        sum = sum % 60;
        if (h < 48) {
            if (h > 0) {
                tempShow += h + ":";
            }
            if (m > 0) {
                if (m < 10) {
                    tempShow += 0 + "" + m;
                }
                else {
                    tempShow += m;
                }
                tempShow += ":";
            }
            if (sum < 10) {
                tempShow += 0 + "" + sum + GetLanguageText(16);
            }
            else {
                tempShow += sum + GetLanguageText(16);
            }
        }
        else {
            tempShow = "--:--:--" + GetLanguageText(16);
        }
        return tempShow;
    }

    //判断数字的位数  用于设置金币显示
    public static int weishu(float fl) {
        // Counts the digits of fl + 1 by integer-dividing by 10 for at most 20 steps. Examples: 1
        // becomes 2 and gives 1; 10 becomes 11 and gives 2; 1000000 gives 7; 9 becomes 10 and
        // gives 2.
        fl++;
        int i = 0;
        float a;

        for (int t = 0; t < 20; t++) {
            a = (int)fl / 10;
            if (a == 0) {
                break;
            }
            else {
                i += 1;
                fl = fl / 10;
            }
        }
        i += 1;

        return i;
    }

    public static string NumberSet(float Value) {  //优化显示 100亿 100w 100k
        string temp;
        // Language IDs 1, 2 and 3 use the 亿/万 units. Example: 2,500,000,000 gives "25亿", 150000
        // gives "15万", and anything below 100000 is shown whole.
        if (SystemSaveMain.mySave.LanguageID == 1 || SystemSaveMain.mySave.LanguageID == 2 || SystemSaveMain.mySave.LanguageID == 3) {    //中文
            if (Value / 1000000000 >= 1) {
                temp = (Mathf.FloorToInt(Value / 100000000)) + "亿";
            }
            else if (Value / 100000 >= 1) {
                temp = (Mathf.FloorToInt(Value / 10000)) + "万";
            }
            else {
                temp = "" + (Mathf.FloorToInt(Value));
            }
        }

        else {
            // Other languages use K and M: 12,345,678 gives "12M", 15000 gives "15K", and anything
            // below 10000 is shown whole.
            if (Value / 10000000 >= 1) {
                temp = (Mathf.FloorToInt(Value / 1000000)) + "M";
            }
            else if (Value / 10000 >= 1) {
                temp = (Mathf.FloorToInt(Value / 1000)) + "K";
            }
            else {
                temp = "" + (Mathf.FloorToInt(Value));
            }
        }

        return temp;
    }

    public static float FloatDot2(float Value) {
        // Truncates, not rounds, to two decimals: 3.14159 gives 3.14 and -1.005 gives -1.01.
        return Mathf.FloorToInt(Value * 100) * 0.01f;
    }
    public static string Float100Dot2(float Value) {
        // Turns a fraction into a percentage truncated to two decimals: 0.12345 gives "12.34%".
        return Mathf.FloorToInt(Value * 10000) * 0.01f + "%";
    }

    public static string GetLanguageText(int ID) {
        // Indexes the command table by ID and then that entry's translations by the saved language
        // ID.
        return SystemGameData.myLanguage.TxtCommand[ID].txtLanguage[SystemSaveMain.mySave.LanguageID].mytxt;
    }

    public static bool NumberAdd(Text txtOBJ, float GoTo) {  //10000-》20000
        if (txtOBJ != null) {
            SetNumberAdd temp_SetNumberAdd = txtOBJ.gameObject.GetComponent<SetNumberAdd>();
            if (temp_SetNumberAdd != null) {   //当前对象正在计算显示
                Destroy(temp_SetNumberAdd);     //摧毁原来的计算
            }
            // int.Parse throws if the label does not hold a plain integer, for example after
            // NumberSet added a unit suffix.
            float nowValue = int.Parse(txtOBJ.text) * 1f;
            // A negative difference means the value goes up. Example: text "100" and GoTo 150 give
            // -50, shown as a green "+50".
            float temp = nowValue - GoTo;
            if (temp != 0) {    //显示变更结果
                GameObject temp_OBJ = Instantiate(txtOBJ.gameObject);
                // The clone is first parented to the label so that the local offset of 10 up and
                // unit scale are relative to it; the later reparent keeps that world placement
                // under the label's parent.
                temp_OBJ.transform.parent = txtOBJ.gameObject.transform;
                temp_OBJ.transform.localPosition = Vector3.zero + Vector3.up * 10;
                temp_OBJ.transform.localScale = Vector3.one;
                Text temp_txt = temp_OBJ.GetComponent<Text>();
                temp_OBJ.name = "AddMoeney";
                if (temp < 0) {
                    temp_txt.text = "+" + Mathf.Abs(temp);
                    temp_txt.color = Color.green;
                }
                else {
                    temp_txt.text = "-" + Mathf.Abs(temp);
                    temp_txt.color = Color.red;
                }
                temp_OBJ.AddComponent<UI_AddMoeneyShow>();
                // Any earlier SetNumberAdd on this label was removed above, so only this one, with
                // start value nowValue and target GoTo, is attached.
                SetNumberAdd temp2 = txtOBJ.gameObject.AddComponent<SetNumberAdd>();
                temp2.Value = nowValue;
                temp2.GoTo = GoTo;
                temp_OBJ.transform.parent = txtOBJ.gameObject.transform.parent;    //播放下落动画之前把提示字母放到最会移除的位置
            }
        }
        return txtOBJ != null;
    }

    public static void Create_GoldStars(int myMemony, Vector3 Pos, int MaxSatrs) {   //钱币位数显示
        // Splits the amount greedily into powers of ten, using only units not larger than
        // MaxSatrs. Example: 2345 with MaxSatrs 1000 gives 2×1000, 3×100, 4×10 and 5×1 coins. If a
        // unit is skipped, the remainder is left for the smaller units, so 2345 with MaxSatrs 100
        // gives 23×100, 4×10 and 5×1.
        if ((myMemony / 1000000) >= 1 && MaxSatrs >= 1000000) {
            for (int i = 0; i < Mathf.FloorToInt(myMemony / 1000000); i++) {
                InitMoney(1000000, Pos);
            }
            myMemony %= 1000000;
        }
        if ((myMemony / 100000) >= 1 && MaxSatrs >= 100000) {
            for (int i = 0; i < Mathf.FloorToInt(myMemony / 100000); i++) {
                InitMoney(100000, Pos);
            }
            myMemony %= 100000;
        }

        if ((myMemony / 10000) >= 1 && MaxSatrs >= 10000) {
            for (int i = 0; i < Mathf.FloorToInt(myMemony / 10000); i++) {
                InitMoney(10000, Pos);
            }
            myMemony %= 10000;
        }
        if ((myMemony / 1000) >= 1 && MaxSatrs >= 1000) {
            for (int i = 0; i < Mathf.FloorToInt(myMemony / 1000); i++) {
                InitMoney(1000, Pos);
            }
            myMemony %= 1000;
        }
        if ((myMemony / 100) >= 1 && MaxSatrs >= 100) {
            for (int i = 0; i < Mathf.FloorToInt(myMemony / 100); i++) {
                InitMoney(100, Pos);
            }
            myMemony %= 100;
        }
        if ((myMemony / 10) >= 1 && MaxSatrs >= 10) {
            for (int i = 0; i < Mathf.FloorToInt(myMemony / 10); i++) {
                InitMoney(10, Pos);
            }
            myMemony %= 10;
        }

        if (myMemony >= 1) {
            for (int i = 0; i < myMemony; i++) {
                InitMoney(1, Pos);
            }
            myMemony = 0;
        }
    }

    public static void InitMoney(int i, Vector3 Pos) {
        // The prefab is found by unit value in Resources; if there is no prefab for that unit, no
        // coin is spawned.
        Object temp = Resources.Load("GoldCoin/GoldCoin_" + i);
        if (temp != null) {
            GameObject tempObj = (GameObject)Instantiate(temp, Pos, Quaternion.identity);
            // The scatter radius grows with the unit's digit count: 1 gives 0.7 and 1000000 gives
            // 1.9. The target is dropped to y = 0 before it is passed to MiniItween.MoveTo.
            Vector3 temp2 = Pos + Random.insideUnitSphere * (0.5f + weishu(i) * 0.2f);
            temp2.y = 0;
            MiniItween.MoveTo(tempObj, temp2, 0.5f, MiniItween.EasingType.easeOutElastic, true);
        }
    }

    public static Vector3Int ColorIDGet(Vector3Int v3Input) {  //三维减去最小数
        int ID = 10000;
        // The 10000 start value is always replaced by the smaller of x and y, and then by z if
        // that is smaller. Example: (5,3,7) has minimum 3 and returns (2,0,4).
        if (v3Input.x <= v3Input.y) {
            ID = v3Input.x;
        }
        else {
            ID = v3Input.y;
        }

        if (ID >= v3Input.z) {
            ID = v3Input.z;
        }

        return v3Input - Vector3Int.one * ID;


    }

}
