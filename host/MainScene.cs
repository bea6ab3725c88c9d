/*
 * Builds the main-menu scene in code. Register hands Build to Engine under "MainScene", and Build
 * creates each GameObject, adds its components, then assigns the fields and button listeners those
 * components read. The helpers Child, Button, Badged and Texts make named, parented children with
 * the active state given here. BuildWorker and BuildStagePanel return the pieces Build keeps: the
 * worker later gets the same gold text as MainUIManager, and the stage panel root is stored on the
 * manager. Creation order matters, because a listener or field can only point at a component that
 * already exists.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "MainScene": the main menu. MainUIManager's canvas holds the main panel and the stage panel (both
/// start hidden; MainUIManager.Start shows the default one), the popup and tips containers, the award
/// panel, the gift box, online gift and helper-girl panels; beside it the plane model, the fly-icon
/// layer, the banner and the AlertManager. Buttons that Unity wires in the inspector are wired here
/// to the same public methods.
/// </summary>
public static class MainScene
{
    public static void Register()
    {
        // This name is the key for loading the scene; Program loads "StartScene" unless a scene
        // name is given on the command line.
        Engine.RegisterScene("MainScene", Build);
    }

    static void Build()
    {
        GameObject ui = new GameObject("MainUI");
        // MainUIManager sits on the root, so every object built below with ui as parent is a child
        // of it.
        MainUIManager manager = ui.AddComponent<MainUIManager>();
        // The same camera is handed to FlyIconManager further down.
        manager.UICamera = Child("UICamera", ui).AddComponent<Camera>();

        // Awake before the main panel's first OnEnable, which calls giftBoxTime.Instance and
        // worker.Instance.
        GameObject giftBox = Child("GiftBox", ui);
        giftBox.AddComponent<giftBoxTime>();
        Texts(giftBox, "num", "time");
        Child("icon1", giftBox);
        Child("icon2", giftBox);
        GameObject onLine = Child("OnLineGift", ui);
        onLineGift online = onLine.AddComponent<onLineGift>();
        // onBtn is wired to the button on the OnLineGift object itself, so the whole object is the
        // tap target.
        Button(onLine).onClick.AddListener(online.onBtn);
        // The worker is built before the main panel; its goldTxt is filled in later, once the top
        // bar's diamond text exists.
        worker girls = BuildWorker(ui);

        // Made inactive, so the controller added next does not get OnEnable while the panel is
        // still being filled.
        GameObject main = Child("MainPanel", ui, false);
        MainPanelController panel = main.AddComponent<MainPanelController>();
        // The gift box lives outside the main panel, but its tap goes to the panel controller, so
        // this listener can only be added once that controller exists.
        Button(giftBox).onClick.AddListener(panel.onClickBox);

        GameObject top = Child("Top", main);
        GameObject diamond = Child("Diamond", top);
        Button(diamond).onClick.AddListener(panel.onClickWithdraw);
        // Texts returns the last text it made; with one name that is TextDiamond, which later
        // becomes both the manager's and the worker's goldTxt.
        TMP_Text gold = Texts(diamond, "TextDiamond");
        Texts(Child("Rank", top), "TextRank");
        GameObject photo = Child("Photo", top);
        Button(photo).onClick.AddListener(panel.onClickUserInfo);
        Child("ImagePhoto", Child("mask", photo)).AddComponent<Image>();
        GameObject rankUp = Child("ButtonRankUpGrade", Child("TopMiddle", top));
        Button(rankUp).onClick.AddListener(panel.onTargetTask);
        // The rank-up badge starts hidden.
        Child("red", rankUp, false);

        GameObject middle = Child("Middle", main);
        GameObject redPacket = Child("ButtonRedPacket", middle);
        Button(redPacket).onClick.AddListener(panel.onClicSubscribe);
        Child("hand", redPacket, false);
        Texts(redPacket, "txt");
        // Badged adds the "icon" child with its tween and a hidden "red" child before the button
        // goes on the parent.
        Button(Badged("ButtonNewbieGift", middle)).onClick.AddListener(panel.onClickWelfare);
        Button(Badged("ButtonDaily", middle)).onClick.AddListener(panel.onTask);
        Button(Child("ButtonPrize", middle)).onClick.AddListener(panel.onClickPrize);

        GameObject newGuide = Child("NewGuide", main, false);
        // The guide overlay's tap goes to the same withdraw handler as the top bar's diamond
        // button.
        Button(newGuide).onClick.AddListener(panel.onClickWithdraw);
        Texts(Child("Diamond", newGuide), "TextDiamond");

        GameObject cash = Child("CashProgress", main, false);
        Texts(cash, "TextTaskDes");
        Texts(Child("ImageRightRedEnvelope", cash), "TextRightCash");
        Texts(Child("ImageLeftRedEnvelope", cash), "TextLeftCash");
        Child("ImageCashProgressMask", cash);

        panel.topPanel = top.transform;
        panel.MiddlePanel = middle.transform;
        panel.newGuide = newGuide.transform;
        panel.CashProgress = cash.transform;

        manager.mainPanel = main;
        // BuildStagePanel returns the stage panel root, which starts inactive.
        manager.stagePanel = BuildStagePanel(ui);
        manager.PopupPanel = Child("PopupPanel", ui).transform;
        manager.alertContainer = Child("AlertContainer", ui).transform;

        GameObject award = Child("AwardPanel", ui, false);
        // Makes "gold" then "txt"; the returned "txt" text is not kept.
        Texts(award, "gold", "txt");
        Button(Child("ButtonClose", award)).onClick.AddListener(manager.closeAwardPanel);
        manager.awardPanel = award.transform;
        manager.goldTxt = gold.transform;
        // Both fields hold the same Transform, the diamond text made under the top bar.
        girls.goldTxt = manager.goldTxt;

        GameObject fly = Child("FlyIconManager", ui);
        // Resources.Load gives null when no clip exists at that path, leaving the source with no
        // clip.
        fly.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sound/Diamond");
        fly.AddComponent<FlyIconManager>().uiCamera = manager.UICamera;
        Child("FlyIconContainer", fly);

        // The plane model is a root object, not a child of MainUI.
        GameObject plane = new GameObject("PlaneModel");
        plane.AddComponent<PlaneModelController>();
        Child("Plane_6", plane);

        new GameObject("Banner").AddComponent<AppoBanner>();

        AlertManager alert = new GameObject("AlertManager").AddComponent<AlertManager>();
        // The waiting panel is a hidden child of the AlertManager object.
        alert.waitingPanel = Child("WaitingPanel", alert.gameObject, false);
        alert.waitingPanel.AddComponent<WaitingPanelController>();
    }

    /// <summary>
    /// The helper girls' list: a hidden row template that setWorkerList copies into Content, and
    /// the extra-reward popup.
    /// </summary>
    static worker BuildWorker(GameObject ui)
    {
        GameObject go = Child("Worker", ui);
        worker girls = go.AddComponent<worker>();
        GameObject content = Child("Content", go);
        // The row template starts hidden, so only the copies made from it are seen.
        GameObject item = Child("item", content, false);
        Button(Child("ButtonWork", item));
        Child("bar", Child("mask", Child("ButtonWorking", item))).AddComponent<DOTweenAnimation>();
        Child("workOver", item);
        GameObject getAward = Child("getAward", item);
        Button(getAward);
        Child("th", getAward);
        Child("1", getAward);
        Child("2", getAward);
        Button(Child("getPower", item));
        // All three texts are made; the returned TextName is not kept.
        Texts(item, "TextCola", "TextPrice", "TextName");
        Child("ImageGirl", item).AddComponent<Image>();
        Child("hand", item, false);

        GameObject extra = Child("worker_extra", go, false);
        Texts(extra, "gold", "txt");
        Button(Child("ButtonGet", extra)).onClick.AddListener(girls.onBtn);
        Button(Child("ButtonClose", extra)).onClick.AddListener(girls.closeWorkerExtra);

        girls.item = item.transform;
        girls.Content = content.transform;
        girls.worker_extra = extra.transform;
        return girls;
    }

    /// <summary>
    /// The stage panel: mapContent holds one page per world, each a StageMapRenderController with
    /// seven stage buttons (selected mark, white and black number) and seven connecting lines
    /// (child "1" reachable, "2" locked); then the four mission flags with their texts.
    /// </summary>
    static GameObject BuildStagePanel(GameObject ui)
    {
        GameObject go = Child("StagePanel", ui, false);
        StagePanelController stagePanel = go.AddComponent<StagePanelController>();
        GameObject mapContent = Child("MapContent", go);
        // Integer division gives whole pages only; a MAX_STAGE_INDEX of 70 gives 10 pages, and a
        // remainder below 7 adds no page.
        for (int world = 1; world <= DataManager.MAX_STAGE_INDEX / 7; world++)
        {
            GameObject page = Child("Map" + world, mapContent);
            StageMapRenderController map = page.AddComponent<StageMapRenderController>();
            // Only lineList gets a new list here; the other lists are added to as they stand on
            // the component.
            map.lineList = new List<RectTransform>();
            for (int stage = 1; stage <= 7; stage++)
            {
                GameObject button = Child("Stage" + stage, page);
                map.buttonStageList.Add(Button(button));
                map.imageButtonStageList.Add(button.AddComponent<Image>());
                map.selectButtonStageList.Add(Child("Selected", button).AddComponent<Image>());
                map.textWhiteList.Add(Texts(button, "TextWhite"));
                map.textBlackList.Add(Texts(button, "TextBlack"));
                GameObject line = Child("Line" + stage, page);
                Child("1", line);
                // Each line starts with its "1" child shown and its "2" child hidden.
                Child("2", line, false);
                map.lineList.Add((RectTransform)line.transform);
            }
        }
        stagePanel.mapContent = (RectTransform)mapContent.transform;
        stagePanel.imageMissonCompleteFlagList = new List<Image>();
        stagePanel.taskList = new List<TMP_Text>();
        // Mission1 to Mission4 are added in order, so list index 0 is Mission1.
        for (int i = 1; i <= 4; i++)
        {
            GameObject mission = Child("Mission" + i, go);
            stagePanel.imageMissonCompleteFlagList.Add(mission.AddComponent<Image>());
            stagePanel.taskList.Add(Texts(mission, "Text"));
        }
        return go;
    }

    static GameObject Child(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Passing false makes the child take the parent as its origin instead of keeping a world
        // position.
        go.transform.SetParent(parent.transform, false);
        // An active child under an inactive parent still stays hidden until every parent is
        // active.
        go.SetActive(active);
        return go;
    }

    static Button Button(GameObject go)
    {
        // The button has no graphic of its own; it is returned so callers can add listeners
        // straight away.
        return go.AddComponent<Button>();
    }

    /// <summary>A button with its shaking "icon" and hidden "red" badge, as the badge updates expect.</summary>
    static GameObject Badged(string name, GameObject parent)
    {
        GameObject go = Child(name, parent);
        Child("icon", go).AddComponent<DOTweenAnimation>();
        Child("red", go, false);
        return go;
    }

    /// <summary>Text children of the given names; returns the last.</summary>
    static TMP_Text Texts(GameObject parent, params string[] names)
    {
        // Stays null when no names are given.
        TMP_Text text = null;
        foreach (string name in names)
        {
            // Each pass replaces the result; for example, Texts(award, "gold", "txt") makes both
            // texts and returns "txt".
            text = Child(name, parent).AddComponent<TextMeshProUGUI>();
        }
        return text;
    }
}
