/*
 * Fills a player info panel from PlayerInfo data and downloads the player's avatar into it. Start
 * runs init, which writes the text fields and wires the head button, then starts the avatar
 * download coroutine. The head button counts clicks, and every 88th click increments and saves a
 * stored device ID. onBtn and onClose both end by destroying the panel's GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;
using TMPro;

public class userInfo : MonoBehaviour
{
    public Transform infoPanel;
    private Button buttonHead;
    /// <summary>
    /// Reset in OnEnable, so the count only grows while the panel stays enabled.
    /// </summary>
    private int buttonHeadClickTimes;
    // Start is called before the first frame update
    void Start()
    {
        init();
        StartCoroutine(DownSprite());
    }
    /// <summary>
    /// Uses the URL from PlayerInfo and sets the downloaded texture as the sprite of the
    /// head/mask/icon Image; on a network error the icon is left unchanged.
    /// </summary>
    IEnumerator DownSprite()
    {
        UnityWebRequest wr = new UnityWebRequest(PlayerInfo.Instance.wxImgUrl);
        DownloadHandlerTexture texD1 = new DownloadHandlerTexture(true);
        wr.downloadHandler = texD1;
        yield return wr.SendWebRequest();
        if (!wr.isNetworkError)
        {
            Texture2D myTexture = texD1.texture;
            // The rect covers the whole texture, and the pivot sits at its center.
            Sprite sp1 = Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height), new Vector2(0.5f, 0.5f));
            transform.GetChildByName("head").GetChildByName("mask").GetChildByName("icon").GetComponent<Image>().sprite = sp1;
        }
    }
    private void OnEnable() {
        buttonHeadClickTimes = 0;
    }
    // Update is called once per frame
    void Update()
    {
       
    }

    private void init()
    {
        Transform id = infoPanel.GetChildByName("id");
        Transform name = infoPanel.GetChildByName("name");
        Transform lv = infoPanel.GetChildByName("lv").GetChildByName("txt");
        Transform gold = transform.GetChildByName("gold").GetChildByName("num");
        Transform money = transform.GetChildByName("money").GetChildByName("num");
        buttonHead = transform.GetChildByName("ButtonHead").GetComponent<Button>();
        // Removed again in OnDestroy, so the button holds no listener for a destroyed panel.
        buttonHead.onClick.AddListener(OnButtonHeadClick);
        TextMeshProUGUI versionTxt = transform.GetChildByName("vs").GetComponent<TextMeshProUGUI>();
        id.GetComponent<TextMeshProUGUI>().text = "id: " + PlayerInfo.Instance.user_uid;
        name.GetComponent<TextMeshProUGUI>().text = PlayerInfo.Instance.fullName;
        //等级称号
        string level = PlayerInfo.Instance.getUserData("level");
        string levelName = PlayerInfo.Instance.gameCfg["level_name"].ToString();
        Dictionary<string, string> data = PlayerInfo.Instance.getCfgData(levelName);
        // A level with no config entry gets a fixed suffix in place of a title.
        if(data.ContainsKey(level))
        {
            // Drops the first and last characters of the entry, e.g. "(Gold)" becomes "Gold", so
            // level 3 shows "Lv.3Gold".
            string txt = data[level].Remove(0, 1);
            string txt1 = txt.Remove(txt.Length - 1, 1);

            lv.GetComponent<TextMeshProUGUI>().text = "Lv." + level + txt1;
        }
        else
        {
            lv.GetComponent<TextMeshProUGUI>().text = "Lv." + level + "超神";
        }

        gold.GetComponent<TextMeshProUGUI>().text = StaticFunction.Instance.FormatFloatDot2(PlayerInfo.Instance.gold) + "元";
        int price_scale = int.Parse(PlayerInfo.Instance.gameCfg["price_scale"].ToString());
        // Two decimals, e.g. 3.5 shows as "3.50".
        money.GetComponent<TextMeshProUGUI>().text = (PlayerInfo.Instance.gold).ToString("#0.00");
        versionTxt.text = DataManager.Instance.appVersion;

    }

    public void onBtn ()
    {
        MainPanelController.Instance.onClickWithdraw();
        // Withdraw is requested first, then the panel destroys itself.
        onClose ();
    }
    public void onClose()
    {
        Destroy(gameObject);
    }

    private void OnButtonHeadClick()
    {
        buttonHeadClickTimes++;
        // On the 88th click the counter restarts at zero, and the stored ID is loaded, incremented
        // by one, saved and shown in a tip.
        if(buttonHeadClickTimes >= 88)
        {
            buttonHeadClickTimes = 0;
            int num = PlayerInfo.Instance.LoadSecretDeviceID();
            num++;
            PlayerInfo.Instance.SaveSecretDeviceID(num);
            AlertManager.Instance.ShowTips("device ID 已更新，当前ID为" + num);

        }
    }
    private void OnDestroy()
    {
        buttonHead.onClick.RemoveListener(OnButtonHeadClick);
    }
}
