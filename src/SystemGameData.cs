/*
 * Holds the game's fixed tables in static fields that any other script can read through the class
 * name. These are four upgrade-tier tables, a seven-entry plane list and a 39-entry text table
 * with six language slots per entry. When the component's Awake runs it calls five loaders. Each
 * loader builds a brand-new object in a local variable, fills every array slot from literals and
 * only then stores it in its static field. No loader reads another's result, so their order has no
 * effect, but code that reads a field before Awake sees its default value. Only Ver is set by a
 * static initializer, so it exists without the component.
 */
using UnityEngine;
/// <summary>
/// 数据集合
/// </summary>
public class SystemGameData : MonoBehaviour {
    /// <summary>
    /// A mutable static field rather than a const. It is set when the type is first initialized,
    /// whether or not any SystemGameData component exists or has run Awake, and other code can
    /// reassign it at runtime.
    /// </summary>
    public static string Ver =
        "1.8.5";

    /// <summary>
    /// Written only by LoadPlaneDate. Until that runs it holds its default value. Each call stores
    /// a newly built object instead of editing the old one, so references taken earlier keep the
    /// previous data.
    /// </summary>
    public static _PlaneData myPlaneData;
    /// <summary>
    /// Written only by LoadRenDate. Like the other tables it is replaced whole on each load, never
    /// patched in place.
    /// </summary>
    public static _RenData myRenData;
    /// <summary>
    /// Written only by LoadBulletDate. It holds four tiers, so valid element indices are 0 to 3.
    /// </summary>
    public static _BulletData myBulletData;
    /// <summary>
    /// Written only by LoadMissileDate. It holds four tiers, indices 0 to 3, with the same shape as
    /// the bullet table but its own element type.
    /// </summary>
    public static _MissileData myMissileData;
    /// <summary>
    /// Written only by LoadLanguage, which is private, so outside code cannot rebuild this table
    /// the way it can rebuild the four public ones.
    /// </summary>
    public static _TxtCommand myLanguage;

    /// <summary>
    /// Unity calls Awake once per component instance. If this component sits on more than one
    /// object, each Awake rebuilds all five tables and overwrites the shared static fields with
    /// identical content. Scripts that read these fields from their own Awake can run before this
    /// one and see defaults.
    /// </summary>
    void Awake()
    {
        // The four data loaders each touch only their own field, so reordering these calls does
        // not change the result.
        LoadPlaneDate();
        LoadRenDate();
        LoadBulletDate();
        LoadMissileDate();

        // Runs last, but nothing above depends on the text table. It is separate only because its
        // loader is the one that is not public.
        LoadLanguage();
    }

    #region 枪械数据硬编码

    /// <summary>
    /// 加载枪械数据
    /// </summary>
    public static void LoadBulletDate()
    {
        // The table is assembled in a local and published with a single assignment at the end. A
        // reader of myBulletData therefore sees either the previous complete table or the new
        // complete one, never a half-filled array.
        _BulletData data = new _BulletData();

        // Fixed length of four. A caller indexing with 4 or a negative tier gets an
        // IndexOutOfRangeException rather than a default entry, so adding a tier means raising
        // this size and filling the new slot.
        data.BulletData = new _gunLevel[4];

        // Each slot gets its own fresh element before its fields are set. Because every load
        // allocates new elements, edits made to one loaded table never leak into a later reload.
        data.BulletData[0] = new _gunLevel();
        // Money is 10 in all four tiers, so changing a uniform price means editing each entry.
        data.BulletData[0].Money = 10;
        data.BulletData[0].UpLevelOffset = 1.2f;
        // Skill values here are not on one scale across tiers (0.4, 0.2, 20, 1). A change should
        // be judged against how this specific index is read, not against its neighbours.
        data.BulletData[0].Skill = 0.4f;

        data.BulletData[1] = new _gunLevel();
        data.BulletData[1].Money = 10;
        data.BulletData[1].UpLevelOffset = 2.3f;
        data.BulletData[1].Skill = 0.2f;

        data.BulletData[2] = new _gunLevel();
        data.BulletData[2].Money = 10;
        // An integer literal here, while the other tiers use float literals. The stored value is
        // the same as 2f as long as the field is a floating type.
        data.BulletData[2].UpLevelOffset = 2;
        // Twenty is the largest Skill in this table, a hundred times the 0.2 of the tier before
        // it.
        data.BulletData[2].Skill = 20;

        data.BulletData[3] = new _gunLevel();
        data.BulletData[3].Money = 10;
        data.BulletData[3].UpLevelOffset = 3;
        data.BulletData[3].Skill = 1;


        // Assigning only after all four tiers are filled is what keeps the published table
        // complete at every moment.
        myBulletData = data;
    }
    #endregion

    #region 导弹数据硬编码
    /// <summary>
    /// Same build-then-publish pattern as the bullet loader, but public and callable at any time to
    /// reset missile tiers to these literals.
    /// </summary>
    public static void LoadMissileDate()
    {
        _MissileData data = new _MissileData();
        // Four tiers, indices 0 to 3. Reading index 4 throws rather than falling back.
        data.MissileData = new _MissileLevel[4];

        data.MissileData[0] = new _MissileLevel();
        // Every missile tier costs 50, five times the flat 10 used by each bullet tier.
        data.MissileData[0].Money = 50;
        // UpLevelOffset does not rise with the index (0.6, 1.5, 1.3, 1.5), so nothing that reads
        // this table may assume later tiers have larger offsets.
        data.MissileData[0].UpLevelOffset = 0.6f;
        // Tier 0 has Skill 5, while tiers 1 to 3 hold 0.5, 1 and 1. The first entry is an outlier
        // by a factor of five or more.
        data.MissileData[0].Skill = 5;

        data.MissileData[1] = new _MissileLevel();
        data.MissileData[1].Money = 50;
        data.MissileData[1].UpLevelOffset = 1.5f;
        data.MissileData[1].Skill = 0.5f;

        data.MissileData[2] = new _MissileLevel();
        data.MissileData[2].Money = 50;
        data.MissileData[2].UpLevelOffset = 1.3f;
        data.MissileData[2].Skill = 1f;

        data.MissileData[3] = new _MissileLevel();
        data.MissileData[3].Money = 50;
        data.MissileData[3].UpLevelOffset = 1.5f;
        data.MissileData[3].Skill = 1f;

        // Publishing last replaces any earlier missile table in one step.
        myMissileData = data;
    }
    #endregion

    #region 航班改造数据硬编码
    /// <summary>
    /// Five entries, indices 0 to 4, one more than the weapon tables. Code that shares an index
    /// across these tables must stay within the smaller range.
    /// </summary>
    public static void LoadRenDate()
    {
        _RenData data = new _RenData();
        // Sized at five. Adding a sixth entry requires changing this length as well as adding its
        // assignments.
        data.RenData = new _RenLevel[5];

        data.RenData[0] = new _RenLevel();

        // NextLevel_BV grows across the entries as 50, 200, 300, 400, 500. After the first jump
        // the step is a constant 100.
        data.RenData[0].NextLevel_BV = 50;
        // NextLevelOffset falls by 0.01 per index, from 1.1 down to 1.06. For example, entry 3
        // holds 1.1 − 3 × 0.01 = 1.07.
        data.RenData[0].NextLevelOffset = 1.1f;
        // Entry 0 has a Skill of 0.001, far below the 1, 0.2, 1 and 0.1 of the later entries.
        data.RenData[0].Skill = 0.001f;
        // Entry 0 costs nothing. Money then climbs 100, 500, 1000, 5000, so each entry after the
        // first costs more than the one before.
        data.RenData[0].Money = 0;

        data.RenData[1] = new _RenLevel();

        data.RenData[1].NextLevel_BV = 200;
        data.RenData[1].NextLevelOffset = 1.09f;
        data.RenData[1].Skill = 1;
        data.RenData[1].Money = 100;

        data.RenData[2] = new _RenLevel();

        data.RenData[2].NextLevel_BV = 300;
        data.RenData[2].NextLevelOffset = 1.08f;
        data.RenData[2].Skill = 0.2f;
        data.RenData[2].Money = 500;

        data.RenData[3] = new _RenLevel();

        data.RenData[3].NextLevel_BV = 400;
        data.RenData[3].NextLevelOffset = 1.07f;
        data.RenData[3].Skill = 1;
        data.RenData[3].Money = 1000;

        data.RenData[4] = new _RenLevel();

        data.RenData[4].NextLevel_BV = 500;
        data.RenData[4].NextLevelOffset = 1.06f;
        data.RenData[4].Skill = 0.1f;
        data.RenData[4].Money = 5000;
        // Like the other loaders, the table becomes visible only once all five entries are set.
        myRenData = data;
    }
    #endregion


    #region 飞机数据硬编码
    /// <summary>
    /// The only loader that uses collection and object initializers, so the array length comes from
    /// the element count rather than a literal size.
    /// </summary>
    public static void LoadPlaneDate()
    {
        _PlaneData data = new _PlaneData();
        // Seven entries, indices 0 to 6. Adding an initializer extends the array automatically.
        // The list is not sorted by Price (8000, 2000, 5000, 50000, 10000, 100000, 0), so a plane
        // is identified by its position, and reordering changes what every index refers to.
        data.PlaneData = new _PlanePrice[]
            { 
                new _PlanePrice()
            {
                // Each entry sets Price, Name, Blood, Speed and Synopsis. For example, index 5
                // costs 100000 with Blood 10 and Speed 10, while index 6 costs 0 with Blood 3 and
                // Speed 2.
                Price = 8000,
            Name="F4U(海盜)",
                Blood=4,
                Speed=4,
                Synopsis="F4U Corsair",
            },

            new _PlanePrice()
            {
                Price = 2000,
            Name="KI-84(疾風)",
                Blood=3,
                Speed=5,
                Synopsis="KI-84 Franck",
            }, 
            new _PlanePrice()
            {
                Price = 5000,

            Name="P-40(戰斧)",
                Blood=5,
                Speed=3,
                Synopsis="Curtiss P-40 Fighter",
            },
            new _PlanePrice()
            {
                Price = 50000,
            Name="MD-500(小鳥)",
                Blood=5,
                Speed=10,
                Synopsis="McDonnell-Douglas MD-500"
            },
            new _PlanePrice()
            {
                Price = 10000,
            Name="P-38(閃電)",
                Blood=8,
                Speed=5,
                Synopsis="Lockheed P-38 Lightning"
            },
            new _PlanePrice()
            {
                Price = 100000,
            Name="Su-27(側衛)",
                Blood=10,
                Speed=10,
                Synopsis= "Sukhoi Su-27 Flanker"
            },
            new _PlanePrice()
            {
                Price = 0,
            Name="D-5(信天翁)",
                Blood=3,
                Speed=2,
                Synopsis="Albatros D.V"
            } 
            };
        // Assigned after the initializer completes, so myPlaneData never refers to a partly filled
        // list.
        myPlaneData = data;
    }
    #endregion

    #region 语言硬编码
    /// <summary>
    /// Builds a jagged lookup read as TxtCommand[entry].txtLanguage[slot].mytxt. Judging by the
    /// stored text, slot 0 is English, 1 Simplified Chinese, 2 Traditional Chinese, 3 Japanese, 4
    /// Portuguese or Spanish, and 5 Russian. For example, TxtCommand[10].txtLanguage[3].mytxt is
    /// the Japanese new-record label.
    /// </summary>
    static void LoadLanguage()
    {
        // The table is filled through this local and published only at the end of the method.
        _TxtCommand Data = new _TxtCommand();

        // Thirty-nine entries, indices 0 to 38, each of which must be filled below. The bare brace
        // pairs that follow are ordinary statement blocks that only group each entry's
        // assignments; they change nothing at runtime.
        Data.TxtCommand = new _TxtLanguage[39];
        {
            Data.TxtCommand[0] = new _TxtLanguage();

            // Six slots per entry, one per language. Every block below fills all six, so any slot
            // index from 0 to 5 resolves for every entry.
            Data.TxtCommand[0].txtLanguage = new _Txt[6];

            Data.TxtCommand[0].txtLanguage[0] = new _Txt();
            Data.TxtCommand[0].txtLanguage[0].mytxt = "Are you sure you want to delete all game archives?";
            Data.TxtCommand[0].txtLanguage[1] = new _Txt();
            // This slot adds a line break and an extra warning line that the English slot does not
            // have, so the label must allow two lines.
            Data.TxtCommand[0].txtLanguage[1].mytxt = "是否删除所有存档？\n-此步骤不可逆-";
            Data.TxtCommand[0].txtLanguage[2] = new _Txt();
            Data.TxtCommand[0].txtLanguage[2].mytxt = "您確認删除所有的\n存檔數據？";
            Data.TxtCommand[0].txtLanguage[3] = new _Txt();
            Data.TxtCommand[0].txtLanguage[3].mytxt = "すべてのゲームのファイルを削除？";
            Data.TxtCommand[0].txtLanguage[4] = new _Txt();
            Data.TxtCommand[0].txtLanguage[4].mytxt = "TEM certeza que deseja apagar todos OS arquivos do Jogo?";
            Data.TxtCommand[0].txtLanguage[5] = new _Txt();
            Data.TxtCommand[0].txtLanguage[5].mytxt = "вы уверены, что хотите удалить все игры архивов?";
        }

        {
            // Entry 1 is a one-word price label. Slots 0 and 4 both hold the same English word.
            Data.TxtCommand[1] = new _TxtLanguage();

            Data.TxtCommand[1].txtLanguage = new _Txt[6];

            Data.TxtCommand[1].txtLanguage[0] = new _Txt();
            Data.TxtCommand[1].txtLanguage[0].mytxt = "Free";
            Data.TxtCommand[1].txtLanguage[1] = new _Txt();
            Data.TxtCommand[1].txtLanguage[1].mytxt = "免费";
            Data.TxtCommand[1].txtLanguage[2] = new _Txt();
            Data.TxtCommand[1].txtLanguage[2].mytxt = "免費";
            Data.TxtCommand[1].txtLanguage[3] = new _Txt();
            Data.TxtCommand[1].txtLanguage[3].mytxt = "無料";
            Data.TxtCommand[1].txtLanguage[4] = new _Txt();
            Data.TxtCommand[1].txtLanguage[4].mytxt = "Free";
            Data.TxtCommand[1].txtLanguage[5] = new _Txt();
            Data.TxtCommand[1].txtLanguage[5].mytxt = "бесплатно";
        }

        {
            // Entry 2 is a sell-confirmation prompt that ends in a colon with no number, so the
            // reader has to append the amount after this text.
            Data.TxtCommand[2] = new _TxtLanguage();

            Data.TxtCommand[2].txtLanguage = new _Txt[6];

            Data.TxtCommand[2].txtLanguage[0] = new _Txt();
            Data.TxtCommand[2].txtLanguage[0].mytxt = "80% selling of plane,\nGive you GoldStar:";
            Data.TxtCommand[2].txtLanguage[1] = new _Txt();
            Data.TxtCommand[2].txtLanguage[1].mytxt = "是否要8折卖出当前飞机？\n卖出将获得星星:";
            Data.TxtCommand[2].txtLanguage[2] = new _Txt();
            // Unlike slots 0, 1, 3 and 4 of this entry, the Traditional Chinese slot has no \n, so
            // it renders on one line unless the label wraps it.
            Data.TxtCommand[2].txtLanguage[2].mytxt = "是否要8折賣出當前飛機？賣出將獲得星星:";
            Data.TxtCommand[2].txtLanguage[3] = new _Txt();
            Data.TxtCommand[2].txtLanguage[3].mytxt = "8割引で現在の飛行機を売りますか？\n飛行機を売って星を獲得する:";
            Data.TxtCommand[2].txtLanguage[4] = new _Txt();
            Data.TxtCommand[2].txtLanguage[4].mytxt = "80% a Venda do avião,\nDer estrella de oro:";
            Data.TxtCommand[2].txtLanguage[5] = new _Txt();
            Data.TxtCommand[2].txtLanguage[5].mytxt = "Нужно ли продать этот самолет со скидкой в 80%?продаются Золотые звезды:";
        }

        {
            // Entries 3 to 8 are longer help texts whose length differs widely between slots. For
            // example, the Simplified Chinese slot here adds a sentence not present in the others.
            Data.TxtCommand[3] = new _TxtLanguage();

            Data.TxtCommand[3].txtLanguage = new _Txt[6];

            Data.TxtCommand[3].txtLanguage[0] = new _Txt();
            Data.TxtCommand[3].txtLanguage[0].mytxt = "Use the GoldStar to buy an airplane.";
            Data.TxtCommand[3].txtLanguage[1] = new _Txt();
            Data.TxtCommand[3].txtLanguage[1].mytxt = "使用星星购买新飞机。从免费到昂贵的都有, 速度与护甲性能都不相同。";
            Data.TxtCommand[3].txtLanguage[2] = new _Txt();
            Data.TxtCommand[3].txtLanguage[2].mytxt = "使用星星購買飛機。";
            Data.TxtCommand[3].txtLanguage[3] = new _Txt();
            Data.TxtCommand[3].txtLanguage[3].mytxt = "星を使って飛行機を買う。";
            Data.TxtCommand[3].txtLanguage[4] = new _Txt();
            Data.TxtCommand[3].txtLanguage[4].mytxt = "Use a Goldstar para comprar um avião.";
            Data.TxtCommand[3].txtLanguage[5] = new _Txt();
            Data.TxtCommand[3].txtLanguage[5].mytxt = "звезды, которые используют Золотые звезды, купили самолет.";
        }

        {
            // Entry 4 is help text for selling the current plane for stars.
            Data.TxtCommand[4] = new _TxtLanguage();

            Data.TxtCommand[4].txtLanguage = new _Txt[6];

            Data.TxtCommand[4].txtLanguage[0] = new _Txt();
            Data.TxtCommand[4].txtLanguage[0].mytxt = "Sell the plane and get the GoldStar.";
            Data.TxtCommand[4].txtLanguage[1] = new _Txt();
            Data.TxtCommand[4].txtLanguage[1].mytxt = "把当前飞机和武器，变卖成星星，可以购买更高性能的飞机。";
            Data.TxtCommand[4].txtLanguage[2] = new _Txt();
            Data.TxtCommand[4].txtLanguage[2].mytxt = "賣掉飛機，得到星星。";
            Data.TxtCommand[4].txtLanguage[3] = new _Txt();
            Data.TxtCommand[4].txtLanguage[3].mytxt = "飛行機を売って、星を得ます。";
            Data.TxtCommand[4].txtLanguage[4] = new _Txt();
            Data.TxtCommand[4].txtLanguage[4].mytxt = "Vender el avión y obtener la estrella de oro.";
            Data.TxtCommand[4].txtLanguage[5] = new _Txt();
            Data.TxtCommand[4].txtLanguage[5].mytxt = "Продай самолет, чтобы получить золотую звезду.";
        }

        {
            // Entry 5 is help text tying plane color customization to having a missile installed.
            Data.TxtCommand[5] = new _TxtLanguage();

            Data.TxtCommand[5].txtLanguage = new _Txt[6];

            Data.TxtCommand[5].txtLanguage[0] = new _Txt();
            Data.TxtCommand[5].txtLanguage[0].mytxt = "When the missile is installed, the aircraft color can be customized.";
            Data.TxtCommand[5].txtLanguage[1] = new _Txt();
            Data.TxtCommand[5].txtLanguage[1].mytxt = "当安装导弹后，就可以开启飞机颜色自定义。";
            Data.TxtCommand[5].txtLanguage[2] = new _Txt();
            Data.TxtCommand[5].txtLanguage[2].mytxt = "當安裝飛彈後，就可以開啟飛機顏色自定義。";
            Data.TxtCommand[5].txtLanguage[3] = new _Txt();
            Data.TxtCommand[5].txtLanguage[3].mytxt = "ミサイルをインストールすると、飛行機の色のカスタマイズが可能です。";
            Data.TxtCommand[5].txtLanguage[4] = new _Txt();
            Data.TxtCommand[5].txtLanguage[4].mytxt = "Quando o míssil é instalado, a aeronave de cor Pode ser personalizada.";
            Data.TxtCommand[5].txtLanguage[5] = new _Txt();
            Data.TxtCommand[5].txtLanguage[5].mytxt = "когда ракета установлена, самолет цвет можно настроить.";
        }

        {
            // Entry 6 is help text for the weapon upgrade area.
            Data.TxtCommand[6] = new _TxtLanguage();

            Data.TxtCommand[6].txtLanguage = new _Txt[6];

            Data.TxtCommand[6].txtLanguage[0] = new _Txt();
            Data.TxtCommand[6].txtLanguage[0].mytxt = "Strengthen your weapons here, but you must prepare many Goldstar.";
            Data.TxtCommand[6].txtLanguage[1] = new _Txt();
            Data.TxtCommand[6].txtLanguage[1].mytxt = "飞机太弱了？这里的工具，可以打造具有洪荒之力的，超级武器！(有星星才会开启)";
            Data.TxtCommand[6].txtLanguage[2] = new _Txt();
            Data.TxtCommand[6].txtLanguage[2].mytxt = "在這裡加强你的武器，但是你一定要準備很多星星";
            Data.TxtCommand[6].txtLanguage[3] = new _Txt();
            Data.TxtCommand[6].txtLanguage[3].mytxt = "ここではあなたの武器を強化するが、あなたはきっと多くの星を用意しなければならない。";
            Data.TxtCommand[6].txtLanguage[4] = new _Txt();
            Data.TxtCommand[6].txtLanguage[4].mytxt = "Reforçar as Armas aqui, MAS você deve se preparar muitos estrella de oro.";
            Data.TxtCommand[6].txtLanguage[5] = new _Txt();
            Data.TxtCommand[6].txtLanguage[5].mytxt = "усилийте свое оружие здесь, но вы должны быть готовы к большому золотому звезду.";
        }

        {
            // Entry 7 holds help text. Slots 0 and 4 embed a \n at a fixed point, so the line
            // break stays where it is written regardless of label width.
            Data.TxtCommand[7] = new _TxtLanguage();

            Data.TxtCommand[7].txtLanguage = new _Txt[6];

            Data.TxtCommand[7].txtLanguage[0] = new _Txt();
            Data.TxtCommand[7].txtLanguage[0].mytxt = "You can always go back to base to \nsave Goldstar.";
            Data.TxtCommand[7].txtLanguage[1] = new _Txt();
            Data.TxtCommand[7].txtLanguage[1].mytxt = "飞机红了?敌人进攻太猛烈了?赶快撤退,连同星星带回家，存起来.";
            Data.TxtCommand[7].txtLanguage[2] = new _Txt();
            Data.TxtCommand[7].txtLanguage[2].mytxt = "您可以隨時返航。這樣就可以把得到的星星，帶回基地保存。";
            Data.TxtCommand[7].txtLanguage[3] = new _Txt();
            Data.TxtCommand[7].txtLanguage[3].mytxt = "いつでもお帰りできます。それは、手に入れた星を、基地に持ち帰って保存することができる。";
            Data.TxtCommand[7].txtLanguage[4] = new _Txt();
            Data.TxtCommand[7].txtLanguage[4].mytxt = "Você sempre Pode Voltar para a base para \nsave estrella de oro.";
            Data.TxtCommand[7].txtLanguage[5] = new _Txt();
            Data.TxtCommand[7].txtLanguage[5].mytxt = "Вы можете вернуться в полярные места в любое время, чтобы сохранить Золотые звезды.";
        }

        {
            // Entry 8 holds help text.
            Data.TxtCommand[8] = new _TxtLanguage();

            Data.TxtCommand[8].txtLanguage = new _Txt[6];

            Data.TxtCommand[8].txtLanguage[0] = new _Txt();
            Data.TxtCommand[8].txtLanguage[0].mytxt = "Kill it,you can go to double Goldstar.";
            Data.TxtCommand[8].txtLanguage[1] = new _Txt();
            Data.TxtCommand[8].txtLanguage[1].mytxt = "直升机会抢走玩家的星星。打爆它双倍吐出星星。";
            Data.TxtCommand[8].txtLanguage[2] = new _Txt();
            Data.TxtCommand[8].txtLanguage[2].mytxt = "直升機會搶奪玩家的星星，擊毀它，就會把星星雙倍返還。";
            Data.TxtCommand[8].txtLanguage[3] = new _Txt();
            Data.TxtCommand[8].txtLanguage[3].mytxt = "ヘリコプターはプレーヤーの星を奪い取って、それを破壊して、星の倍を返します。";
            Data.TxtCommand[8].txtLanguage[4] = new _Txt();
            Data.TxtCommand[8].txtLanguage[4].mytxt = "Mátalo, usted puede ir a doble estrella de oro.";
            Data.TxtCommand[8].txtLanguage[5] = new _Txt();
            Data.TxtCommand[8].txtLanguage[5].mytxt = "убивая его, ты получишь двойную золотую звезду.";
        }

        {
            // Entry 9 is a credits block. Slots 0, 4 and 5 hold the same English text, and its
            // spacing relies on \n and \t escapes.
            Data.TxtCommand[9] = new _TxtLanguage();

            Data.TxtCommand[9].txtLanguage = new _Txt[6];

            Data.TxtCommand[9].txtLanguage[0] = new _Txt();
            Data.TxtCommand[9].txtLanguage[0].mytxt = "Indie game producer：\n\t            PixelPilot\n\nContact me：\n  The QQ group:000000000";
            Data.TxtCommand[9].txtLanguage[1] = new _Txt();
            // A verbatim @ string, so every line break typed in the source, with whatever
            // line-ending characters the source file uses, becomes part of the text. Re-indenting
            // these lines would also add spaces to what is displayed.
            Data.TxtCommand[9].txtLanguage[1].mytxt = @"独立游戏制作人：PixelPilot
IOS编译：SampleGames
辅助程序：陈一
辅助策划：周二
飞机模型制作：
吴三  郑四 冯五 蒋六
场景模型制作：韩七

感谢：
示例游戏工作室 -  杨八
对本游戏的大力支持。

游戏反馈交流QQ群：000000000";
            Data.TxtCommand[9].txtLanguage[2] = new _Txt();
            Data.TxtCommand[9].txtLanguage[2].mytxt = "独立游戏制作人：\n\t            PixelPilot\n\n聯系我：\n  QQ群:000000000";
            Data.TxtCommand[9].txtLanguage[3] = new _Txt();
            Data.TxtCommand[9].txtLanguage[3].mytxt = "独立ゲームプロデューサー：\n\t            PixelPilot\n\n私に連絡してください：\n  QQ群:000000000";
            Data.TxtCommand[9].txtLanguage[4] = new _Txt();
            Data.TxtCommand[9].txtLanguage[4].mytxt = "Indie game producer：\n\t            PixelPilot\n\nContact me：\n  The QQ group:000000000";
            Data.TxtCommand[9].txtLanguage[5] = new _Txt();
            Data.TxtCommand[9].txtLanguage[5].mytxt = "Indie game producer：\n\t            PixelPilot\n\nContact me：\n  The QQ group:000000000";
        }

        {
            // Entries 10 to 15 are short single-word or short-phrase labels.
            Data.TxtCommand[10] = new _TxtLanguage();

            Data.TxtCommand[10].txtLanguage = new _Txt[6];

            Data.TxtCommand[10].txtLanguage[0] = new _Txt();
            Data.TxtCommand[10].txtLanguage[0].mytxt = "New Record";
            Data.TxtCommand[10].txtLanguage[1] = new _Txt();
            Data.TxtCommand[10].txtLanguage[1].mytxt = "新纪录!!";
            Data.TxtCommand[10].txtLanguage[2] = new _Txt();
            Data.TxtCommand[10].txtLanguage[2].mytxt = "新紀錄!!";
            Data.TxtCommand[10].txtLanguage[3] = new _Txt();
            Data.TxtCommand[10].txtLanguage[3].mytxt = "新記録!!";
            Data.TxtCommand[10].txtLanguage[4] = new _Txt();
            Data.TxtCommand[10].txtLanguage[4].mytxt = "Novo recorde";
            Data.TxtCommand[10].txtLanguage[5] = new _Txt();
            Data.TxtCommand[10].txtLanguage[5].mytxt = "новый рекорд";
        }

        {
            // In entry 11, slots 1, 2 and 3 hold identical text.
            Data.TxtCommand[11] = new _TxtLanguage();

            Data.TxtCommand[11].txtLanguage = new _Txt[6];

            Data.TxtCommand[11].txtLanguage[0] = new _Txt();
            Data.TxtCommand[11].txtLanguage[0].mytxt = "Default";
            Data.TxtCommand[11].txtLanguage[1] = new _Txt();
            Data.TxtCommand[11].txtLanguage[1].mytxt = "原色";
            Data.TxtCommand[11].txtLanguage[2] = new _Txt();
            Data.TxtCommand[11].txtLanguage[2].mytxt = "原色";
            Data.TxtCommand[11].txtLanguage[3] = new _Txt();
            Data.TxtCommand[11].txtLanguage[3].mytxt = "原色";
            Data.TxtCommand[11].txtLanguage[4] = new _Txt();
            Data.TxtCommand[11].txtLanguage[4].mytxt = "Default";
            Data.TxtCommand[11].txtLanguage[5] = new _Txt();
            Data.TxtCommand[11].txtLanguage[5].mytxt = "По умолчанию";
        }

        {
            Data.TxtCommand[12] = new _TxtLanguage();

            Data.TxtCommand[12].txtLanguage = new _Txt[6];

            Data.TxtCommand[12].txtLanguage[0] = new _Txt();
            Data.TxtCommand[12].txtLanguage[0].mytxt = "Pat";
            Data.TxtCommand[12].txtLanguage[1] = new _Txt();
            Data.TxtCommand[12].txtLanguage[1].mytxt = "图案";
            Data.TxtCommand[12].txtLanguage[2] = new _Txt();
            Data.TxtCommand[12].txtLanguage[2].mytxt = "圖案";
            Data.TxtCommand[12].txtLanguage[3] = new _Txt();
            Data.TxtCommand[12].txtLanguage[3].mytxt = "図案";
            Data.TxtCommand[12].txtLanguage[4] = new _Txt();
            Data.TxtCommand[12].txtLanguage[4].mytxt = "Padrão";
            Data.TxtCommand[12].txtLanguage[5] = new _Txt();
            Data.TxtCommand[12].txtLanguage[5].mytxt = "рисунок";
        }

        {
            // Entry 13 holds short labels.
            Data.TxtCommand[13] = new _TxtLanguage();

            Data.TxtCommand[13].txtLanguage = new _Txt[6];

            Data.TxtCommand[13].txtLanguage[0] = new _Txt();
            Data.TxtCommand[13].txtLanguage[0].mytxt = "Tex";
            Data.TxtCommand[13].txtLanguage[1] = new _Txt();
            Data.TxtCommand[13].txtLanguage[1].mytxt = "花纹";
            Data.TxtCommand[13].txtLanguage[2] = new _Txt();
            Data.TxtCommand[13].txtLanguage[2].mytxt = "花紋";
            Data.TxtCommand[13].txtLanguage[3] = new _Txt();
            Data.TxtCommand[13].txtLanguage[3].mytxt = "模様";
            Data.TxtCommand[13].txtLanguage[4] = new _Txt();
            Data.TxtCommand[13].txtLanguage[4].mytxt = "Textura";
            Data.TxtCommand[13].txtLanguage[5] = new _Txt();
            Data.TxtCommand[13].txtLanguage[5].mytxt = "узоры";
        }

        {
            Data.TxtCommand[14] = new _TxtLanguage();

            Data.TxtCommand[14].txtLanguage = new _Txt[6];

            Data.TxtCommand[14].txtLanguage[0] = new _Txt();
            Data.TxtCommand[14].txtLanguage[0].mytxt = "Nothing";
            Data.TxtCommand[14].txtLanguage[1] = new _Txt();
            Data.TxtCommand[14].txtLanguage[1].mytxt = "无";
            Data.TxtCommand[14].txtLanguage[2] = new _Txt();
            Data.TxtCommand[14].txtLanguage[2].mytxt = "無";
            Data.TxtCommand[14].txtLanguage[3] = new _Txt();
            Data.TxtCommand[14].txtLanguage[3].mytxt = "無";
            Data.TxtCommand[14].txtLanguage[4] = new _Txt();
            Data.TxtCommand[14].txtLanguage[4].mytxt = "Nada";
            Data.TxtCommand[14].txtLanguage[5] = new _Txt();
            Data.TxtCommand[14].txtLanguage[5].mytxt = "ничего";
        }

        {
            // Entry 15 is the purchased-state label.
            Data.TxtCommand[15] = new _TxtLanguage();

            Data.TxtCommand[15].txtLanguage = new _Txt[6];

            Data.TxtCommand[15].txtLanguage[0] = new _Txt();
            Data.TxtCommand[15].txtLanguage[0].mytxt = "bought";
            Data.TxtCommand[15].txtLanguage[1] = new _Txt();
            Data.TxtCommand[15].txtLanguage[1].mytxt = "已购";
            Data.TxtCommand[15].txtLanguage[2] = new _Txt();
            Data.TxtCommand[15].txtLanguage[2].mytxt = "已買";
            Data.TxtCommand[15].txtLanguage[3] = new _Txt();
            Data.TxtCommand[15].txtLanguage[3].mytxt = "購入済み";
            Data.TxtCommand[15].txtLanguage[4] = new _Txt();
            Data.TxtCommand[15].txtLanguage[4].mytxt = "Compro";
            Data.TxtCommand[15].txtLanguage[5] = new _Txt();
            Data.TxtCommand[15].txtLanguage[5].mytxt = "купил";
        }

        {
            // Entries 16, 17 and 18 are time unit suffixes for seconds, minutes and hours. Slots 4
            // and 5 use one-letter Latin abbreviations, while slots 1 to 3 use one character each.
            Data.TxtCommand[16] = new _TxtLanguage();

            Data.TxtCommand[16].txtLanguage = new _Txt[6];

            Data.TxtCommand[16].txtLanguage[0] = new _Txt();
            Data.TxtCommand[16].txtLanguage[0].mytxt = "sec";
            Data.TxtCommand[16].txtLanguage[1] = new _Txt();
            Data.TxtCommand[16].txtLanguage[1].mytxt = "秒";
            Data.TxtCommand[16].txtLanguage[2] = new _Txt();
            Data.TxtCommand[16].txtLanguage[2].mytxt = "秒";
            Data.TxtCommand[16].txtLanguage[3] = new _Txt();
            Data.TxtCommand[16].txtLanguage[3].mytxt = "秒";
            Data.TxtCommand[16].txtLanguage[4] = new _Txt();
            Data.TxtCommand[16].txtLanguage[4].mytxt = "s";
            Data.TxtCommand[16].txtLanguage[5] = new _Txt();
            Data.TxtCommand[16].txtLanguage[5].mytxt = "s";
        }

        {
            Data.TxtCommand[17] = new _TxtLanguage();

            Data.TxtCommand[17].txtLanguage = new _Txt[6];

            Data.TxtCommand[17].txtLanguage[0] = new _Txt();
            Data.TxtCommand[17].txtLanguage[0].mytxt = "min";
            Data.TxtCommand[17].txtLanguage[1] = new _Txt();
            Data.TxtCommand[17].txtLanguage[1].mytxt = "分";
            Data.TxtCommand[17].txtLanguage[2] = new _Txt();
            Data.TxtCommand[17].txtLanguage[2].mytxt = "分";
            Data.TxtCommand[17].txtLanguage[3] = new _Txt();
            Data.TxtCommand[17].txtLanguage[3].mytxt = "分";
            Data.TxtCommand[17].txtLanguage[4] = new _Txt();
            Data.TxtCommand[17].txtLanguage[4].mytxt = "m";
            Data.TxtCommand[17].txtLanguage[5] = new _Txt();
            Data.TxtCommand[17].txtLanguage[5].mytxt = "m";
        }

        {
            Data.TxtCommand[18] = new _TxtLanguage();

            Data.TxtCommand[18].txtLanguage = new _Txt[6];

            Data.TxtCommand[18].txtLanguage[0] = new _Txt();
            Data.TxtCommand[18].txtLanguage[0].mytxt = "hr";
            Data.TxtCommand[18].txtLanguage[1] = new _Txt();
            Data.TxtCommand[18].txtLanguage[1].mytxt = "时";
            Data.TxtCommand[18].txtLanguage[2] = new _Txt();
            Data.TxtCommand[18].txtLanguage[2].mytxt = "时";
            Data.TxtCommand[18].txtLanguage[3] = new _Txt();
            Data.TxtCommand[18].txtLanguage[3].mytxt = "时";
            Data.TxtCommand[18].txtLanguage[4] = new _Txt();
            Data.TxtCommand[18].txtLanguage[4].mytxt = "h";
            Data.TxtCommand[18].txtLanguage[5] = new _Txt();
            Data.TxtCommand[18].txtLanguage[5].mytxt = "h";
        }

        {
            // Entries 19 to 28 are bracketed field labels, except entry 22. Each ends with a
            // space, so a value appended straight after it is separated from the bracket.
            Data.TxtCommand[19] = new _TxtLanguage();

            Data.TxtCommand[19].txtLanguage = new _Txt[6];

            Data.TxtCommand[19].txtLanguage[0] = new _Txt();
            Data.TxtCommand[19].txtLanguage[0].mytxt = "<Level> ";
            Data.TxtCommand[19].txtLanguage[1] = new _Txt();
            Data.TxtCommand[19].txtLanguage[1].mytxt = "<等级> ";
            Data.TxtCommand[19].txtLanguage[2] = new _Txt();
            Data.TxtCommand[19].txtLanguage[2].mytxt = "<等級> ";
            Data.TxtCommand[19].txtLanguage[3] = new _Txt();
            Data.TxtCommand[19].txtLanguage[3].mytxt = "<等級> ";
            Data.TxtCommand[19].txtLanguage[4] = new _Txt();
            Data.TxtCommand[19].txtLanguage[4].mytxt = "<Nível> ";
            Data.TxtCommand[19].txtLanguage[5] = new _Txt();
            Data.TxtCommand[19].txtLanguage[5].mytxt = "<уровень> ";
        }

        {
            Data.TxtCommand[20] = new _TxtLanguage();

            Data.TxtCommand[20].txtLanguage = new _Txt[6];

            Data.TxtCommand[20].txtLanguage[0] = new _Txt();
            Data.TxtCommand[20].txtLanguage[0].mytxt = "<Target of killing> ";
            Data.TxtCommand[20].txtLanguage[1] = new _Txt();
            Data.TxtCommand[20].txtLanguage[1].mytxt = "<歼灭目标> ";
            Data.TxtCommand[20].txtLanguage[2] = new _Txt();
            Data.TxtCommand[20].txtLanguage[2].mytxt = "<殲滅目標> ";
            Data.TxtCommand[20].txtLanguage[3] = new _Txt();
            Data.TxtCommand[20].txtLanguage[3].mytxt = "<撃殺目標> ";
            Data.TxtCommand[20].txtLanguage[4] = new _Txt();
            Data.TxtCommand[20].txtLanguage[4].mytxt = "<Alvo de matar> ";
            Data.TxtCommand[20].txtLanguage[5] = new _Txt();
            Data.TxtCommand[20].txtLanguage[5].mytxt = "<уничтожить цель> ";
        }

        {
            Data.TxtCommand[21] = new _TxtLanguage();

            Data.TxtCommand[21].txtLanguage = new _Txt[6];

            Data.TxtCommand[21].txtLanguage[0] = new _Txt();
            Data.TxtCommand[21].txtLanguage[0].mytxt = "<Friendship> ";
            Data.TxtCommand[21].txtLanguage[1] = new _Txt();
            Data.TxtCommand[21].txtLanguage[1].mytxt = "<亲密> ";
            Data.TxtCommand[21].txtLanguage[2] = new _Txt();
            Data.TxtCommand[21].txtLanguage[2].mytxt = "<親密> ";
            Data.TxtCommand[21].txtLanguage[3] = new _Txt();
            Data.TxtCommand[21].txtLanguage[3].mytxt = "<友情> ";
            Data.TxtCommand[21].txtLanguage[4] = new _Txt();
            Data.TxtCommand[21].txtLanguage[4].mytxt = "<Amizade> ";
            Data.TxtCommand[21].txtLanguage[5] = new _Txt();
            Data.TxtCommand[21].txtLanguage[5].mytxt = "<дружба> ";
        }

        {
            // Unlike its neighbours, entry 22 has no brackets and no trailing space, so it is
            // meant to stand on its own rather than prefix a value.
            Data.TxtCommand[22] = new _TxtLanguage();

            Data.TxtCommand[22].txtLanguage = new _Txt[6];

            Data.TxtCommand[22].txtLanguage[0] = new _Txt();
            Data.TxtCommand[22].txtLanguage[0].mytxt = "Full";
            Data.TxtCommand[22].txtLanguage[1] = new _Txt();
            Data.TxtCommand[22].txtLanguage[1].mytxt = "满血";
            Data.TxtCommand[22].txtLanguage[2] = new _Txt();
            Data.TxtCommand[22].txtLanguage[2].mytxt = "滿血";
            Data.TxtCommand[22].txtLanguage[3] = new _Txt();
            Data.TxtCommand[22].txtLanguage[3].mytxt = "血が満ちている";
            Data.TxtCommand[22].txtLanguage[4] = new _Txt();
            Data.TxtCommand[22].txtLanguage[4].mytxt = "Lleno";
            Data.TxtCommand[22].txtLanguage[5] = new _Txt();
            Data.TxtCommand[22].txtLanguage[5].mytxt = "полное";
        }

        {
            // Entries 23 to 27 keep the same bracket-and-space form, so their values can be
            // concatenated the same way.
            Data.TxtCommand[23] = new _TxtLanguage();

            Data.TxtCommand[23].txtLanguage = new _Txt[6];

            Data.TxtCommand[23].txtLanguage[0] = new _Txt();
            Data.TxtCommand[23].txtLanguage[0].mytxt = "<Blood filling speed> ";
            Data.TxtCommand[23].txtLanguage[1] = new _Txt();
            Data.TxtCommand[23].txtLanguage[1].mytxt = "<回血速度> ";
            Data.TxtCommand[23].txtLanguage[2] = new _Txt();
            Data.TxtCommand[23].txtLanguage[2].mytxt = "<補血速度> ";
            Data.TxtCommand[23].txtLanguage[3] = new _Txt();
            Data.TxtCommand[23].txtLanguage[3].mytxt = "<補血速度> ";
            Data.TxtCommand[23].txtLanguage[4] = new _Txt();
            Data.TxtCommand[23].txtLanguage[4].mytxt = "<Velocidade de enchimento De Sangue> ";
            Data.TxtCommand[23].txtLanguage[5] = new _Txt();
            Data.TxtCommand[23].txtLanguage[5].mytxt = "<скорость возврата крови> ";
        }

        {
            Data.TxtCommand[24] = new _TxtLanguage();

            Data.TxtCommand[24].txtLanguage = new _Txt[6];

            Data.TxtCommand[24].txtLanguage[0] = new _Txt();
            Data.TxtCommand[24].txtLanguage[0].mytxt = "<Blood increase> ";
            Data.TxtCommand[24].txtLanguage[1] = new _Txt();
            Data.TxtCommand[24].txtLanguage[1].mytxt = "<血槽上限> ";
            Data.TxtCommand[24].txtLanguage[2] = new _Txt();
            Data.TxtCommand[24].txtLanguage[2].mytxt = "<血格上限> ";
            Data.TxtCommand[24].txtLanguage[3] = new _Txt();
            Data.TxtCommand[24].txtLanguage[3].mytxt = "<血の上限> ";
            Data.TxtCommand[24].txtLanguage[4] = new _Txt();
            Data.TxtCommand[24].txtLanguage[4].mytxt = "<Aumento De Sangue> ";
            Data.TxtCommand[24].txtLanguage[5] = new _Txt();
            Data.TxtCommand[24].txtLanguage[5].mytxt = "<верхний предел крови> ";
        }

        {
            Data.TxtCommand[25] = new _TxtLanguage();

            Data.TxtCommand[25].txtLanguage = new _Txt[6];

            Data.TxtCommand[25].txtLanguage[0] = new _Txt();
            Data.TxtCommand[25].txtLanguage[0].mytxt = "<Speed lifting> ";
            Data.TxtCommand[25].txtLanguage[1] = new _Txt();
            Data.TxtCommand[25].txtLanguage[1].mytxt = "<提升速度> ";
            Data.TxtCommand[25].txtLanguage[2] = new _Txt();
            Data.TxtCommand[25].txtLanguage[2].mytxt = "<速度提升> ";
            Data.TxtCommand[25].txtLanguage[3] = new _Txt();
            Data.TxtCommand[25].txtLanguage[3].mytxt = "<スピードが上がる> ";
            Data.TxtCommand[25].txtLanguage[4] = new _Txt();
            Data.TxtCommand[25].txtLanguage[4].mytxt = "<Velocidade de elevação> ";
            Data.TxtCommand[25].txtLanguage[5] = new _Txt();
            Data.TxtCommand[25].txtLanguage[5].mytxt = "<повышение скорости> ";
        }

        {
            Data.TxtCommand[26] = new _TxtLanguage();

            Data.TxtCommand[26].txtLanguage = new _Txt[6];

            Data.TxtCommand[26].txtLanguage[0] = new _Txt();
            Data.TxtCommand[26].txtLanguage[0].mytxt = "<Firepower lifting> ";
            Data.TxtCommand[26].txtLanguage[1] = new _Txt();
            Data.TxtCommand[26].txtLanguage[1].mytxt = "<火力加强> ";
            Data.TxtCommand[26].txtLanguage[2] = new _Txt();
            Data.TxtCommand[26].txtLanguage[2].mytxt = "<火力加强> ";
            Data.TxtCommand[26].txtLanguage[3] = new _Txt();
            Data.TxtCommand[26].txtLanguage[3].mytxt = "<火力が強い> ";
            Data.TxtCommand[26].txtLanguage[4] = new _Txt();
            Data.TxtCommand[26].txtLanguage[4].mytxt = "<Potencia de elevación> ";
            Data.TxtCommand[26].txtLanguage[5] = new _Txt();
            Data.TxtCommand[26].txtLanguage[5].mytxt = "<усилие огня> ";
        }

        {
            Data.TxtCommand[27] = new _TxtLanguage();

            Data.TxtCommand[27].txtLanguage = new _Txt[6];

            Data.TxtCommand[27].txtLanguage[0] = new _Txt();
            Data.TxtCommand[27].txtLanguage[0].mytxt = "<Income addition> ";
            Data.TxtCommand[27].txtLanguage[1] = new _Txt();
            Data.TxtCommand[27].txtLanguage[1].mytxt = "<收益加成> ";
            Data.TxtCommand[27].txtLanguage[2] = new _Txt();
            Data.TxtCommand[27].txtLanguage[2].mytxt = "<收入新增> ";
            Data.TxtCommand[27].txtLanguage[3] = new _Txt();
            Data.TxtCommand[27].txtLanguage[3].mytxt = "<収入が増える> ";
            Data.TxtCommand[27].txtLanguage[4] = new _Txt();
            Data.TxtCommand[27].txtLanguage[4].mytxt = "<Rendimento além> ";
            Data.TxtCommand[27].txtLanguage[5] = new _Txt();
            Data.TxtCommand[27].txtLanguage[5].mytxt = "<доходы того> ";
        }

        {
            // Entry 28 labels the following level and also ends in a space.
            Data.TxtCommand[28] = new _TxtLanguage();

            Data.TxtCommand[28].txtLanguage = new _Txt[6];

            Data.TxtCommand[28].txtLanguage[0] = new _Txt();
            Data.TxtCommand[28].txtLanguage[0].mytxt = "<Next level> ";
            Data.TxtCommand[28].txtLanguage[1] = new _Txt();
            Data.TxtCommand[28].txtLanguage[1].mytxt = "<下一级> ";
            Data.TxtCommand[28].txtLanguage[2] = new _Txt();
            Data.TxtCommand[28].txtLanguage[2].mytxt = "<下一級> ";
            Data.TxtCommand[28].txtLanguage[3] = new _Txt();
            Data.TxtCommand[28].txtLanguage[3].mytxt = "<次のレベル> ";
            Data.TxtCommand[28].txtLanguage[4] = new _Txt();
            Data.TxtCommand[28].txtLanguage[4].mytxt = "<Próximo nível> ";
            Data.TxtCommand[28].txtLanguage[5] = new _Txt();
            Data.TxtCommand[28].txtLanguage[5].mytxt = "<следующий уровень> ";
        }

        {
            // Entries 29, 30 and 31 are color-channel labels with no brackets or trailing space.
            Data.TxtCommand[29] = new _TxtLanguage();

            Data.TxtCommand[29].txtLanguage = new _Txt[6];

            Data.TxtCommand[29].txtLanguage[0] = new _Txt();
            Data.TxtCommand[29].txtLanguage[0].mytxt = "Back Color";
            Data.TxtCommand[29].txtLanguage[1] = new _Txt();
            Data.TxtCommand[29].txtLanguage[1].mytxt = "底色";
            Data.TxtCommand[29].txtLanguage[2] = new _Txt();
            Data.TxtCommand[29].txtLanguage[2].mytxt = "底色";
            Data.TxtCommand[29].txtLanguage[3] = new _Txt();
            Data.TxtCommand[29].txtLanguage[3].mytxt = "底の色";
            Data.TxtCommand[29].txtLanguage[4] = new _Txt();
            Data.TxtCommand[29].txtLanguage[4].mytxt = "A cor do Fundo";
            Data.TxtCommand[29].txtLanguage[5] = new _Txt();
            Data.TxtCommand[29].txtLanguage[5].mytxt = "нижний цвет";
        }

        {
            Data.TxtCommand[30] = new _TxtLanguage();

            Data.TxtCommand[30].txtLanguage = new _Txt[6];

            Data.TxtCommand[30].txtLanguage[0] = new _Txt();
            Data.TxtCommand[30].txtLanguage[0].mytxt = "Main Color";
            Data.TxtCommand[30].txtLanguage[1] = new _Txt();
            Data.TxtCommand[30].txtLanguage[1].mytxt = "主色";
            Data.TxtCommand[30].txtLanguage[2] = new _Txt();
            Data.TxtCommand[30].txtLanguage[2].mytxt = "主色";
            Data.TxtCommand[30].txtLanguage[3] = new _Txt();
            Data.TxtCommand[30].txtLanguage[3].mytxt = "主の色";
            Data.TxtCommand[30].txtLanguage[4] = new _Txt();
            Data.TxtCommand[30].txtLanguage[4].mytxt = "Cor principal";
            Data.TxtCommand[30].txtLanguage[5] = new _Txt();
            Data.TxtCommand[30].txtLanguage[5].mytxt = "главный цвет";
        }

        {
            Data.TxtCommand[31] = new _TxtLanguage();

            Data.TxtCommand[31].txtLanguage = new _Txt[6];

            Data.TxtCommand[31].txtLanguage[0] = new _Txt();
            Data.TxtCommand[31].txtLanguage[0].mytxt = "SecondColor";
            Data.TxtCommand[31].txtLanguage[1] = new _Txt();
            Data.TxtCommand[31].txtLanguage[1].mytxt = "辅色";
            Data.TxtCommand[31].txtLanguage[2] = new _Txt();
            Data.TxtCommand[31].txtLanguage[2].mytxt = "輔色";
            Data.TxtCommand[31].txtLanguage[3] = new _Txt();
            Data.TxtCommand[31].txtLanguage[3].mytxt = "次の色";
            Data.TxtCommand[31].txtLanguage[4] = new _Txt();
            Data.TxtCommand[31].txtLanguage[4].mytxt = "A segunda cor";
            Data.TxtCommand[31].txtLanguage[5] = new _Txt();
            Data.TxtCommand[31].txtLanguage[5].mytxt = "второй цвет";
        }

        {
            // Entries 32, 33 and 34 are finish names wrapped in parentheses with no trailing
            // space, so the reader must add any separator itself.
            Data.TxtCommand[32] = new _TxtLanguage();

            Data.TxtCommand[32].txtLanguage = new _Txt[6];

            Data.TxtCommand[32].txtLanguage[0] = new _Txt();
            Data.TxtCommand[32].txtLanguage[0].mytxt = "(Extinction)";
            Data.TxtCommand[32].txtLanguage[1] = new _Txt();
            Data.TxtCommand[32].txtLanguage[1].mytxt = "(哑光)";
            Data.TxtCommand[32].txtLanguage[2] = new _Txt();
            Data.TxtCommand[32].txtLanguage[2].mytxt = "(消光)";
            Data.TxtCommand[32].txtLanguage[3] = new _Txt();
            Data.TxtCommand[32].txtLanguage[3].mytxt = "(つや消し)";
            Data.TxtCommand[32].txtLanguage[4] = new _Txt();
            Data.TxtCommand[32].txtLanguage[4].mytxt = "(Extinção)";
            Data.TxtCommand[32].txtLanguage[5] = new _Txt();
            Data.TxtCommand[32].txtLanguage[5].mytxt = "(немой свет)";
        }

        {
            Data.TxtCommand[33] = new _TxtLanguage();

            Data.TxtCommand[33].txtLanguage = new _Txt[6];

            Data.TxtCommand[33].txtLanguage[0] = new _Txt();
            Data.TxtCommand[33].txtLanguage[0].mytxt = "(Gloss)";
            Data.TxtCommand[33].txtLanguage[1] = new _Txt();
            Data.TxtCommand[33].txtLanguage[1].mytxt = "(光泽)";
            Data.TxtCommand[33].txtLanguage[2] = new _Txt();
            Data.TxtCommand[33].txtLanguage[2].mytxt = "(光澤)";
            Data.TxtCommand[33].txtLanguage[3] = new _Txt();
            Data.TxtCommand[33].txtLanguage[3].mytxt = "(光沢)";
            Data.TxtCommand[33].txtLanguage[4] = new _Txt();
            Data.TxtCommand[33].txtLanguage[4].mytxt = "(Brilho)";
            Data.TxtCommand[33].txtLanguage[5] = new _Txt();
            Data.TxtCommand[33].txtLanguage[5].mytxt = "(блеск)";
        }

        {
            Data.TxtCommand[34] = new _TxtLanguage();

            Data.TxtCommand[34].txtLanguage = new _Txt[6];

            Data.TxtCommand[34].txtLanguage[0] = new _Txt();
            Data.TxtCommand[34].txtLanguage[0].mytxt = "(Metal)";
            Data.TxtCommand[34].txtLanguage[1] = new _Txt();
            Data.TxtCommand[34].txtLanguage[1].mytxt = "(金属)";
            Data.TxtCommand[34].txtLanguage[2] = new _Txt();
            Data.TxtCommand[34].txtLanguage[2].mytxt = "(金屬)";
            Data.TxtCommand[34].txtLanguage[3] = new _Txt();
            Data.TxtCommand[34].txtLanguage[3].mytxt = "(アルミ)";
            Data.TxtCommand[34].txtLanguage[4] = new _Txt();
            Data.TxtCommand[34].txtLanguage[4].mytxt = "(Metal)";
            Data.TxtCommand[34].txtLanguage[5] = new _Txt();
            Data.TxtCommand[34].txtLanguage[5].mytxt = "(металл)";
        }

        {
            // Entry 35 ends in a colon so a reward amount can be appended. Slot 4 ends with a
            // colon followed by a space, while the other slots end at the colon itself.
            Data.TxtCommand[35] = new _TxtLanguage();

            Data.TxtCommand[35].txtLanguage = new _Txt[6];

            Data.TxtCommand[35].txtLanguage[0] = new _Txt();
            Data.TxtCommand[35].txtLanguage[0].mytxt = "Thank you for watching the full video.\n Reward GoldStar:";
            Data.TxtCommand[35].txtLanguage[1] = new _Txt();
            Data.TxtCommand[35].txtLanguage[1].mytxt = "感谢观看完整的视频。\n 奖励星星：";
            Data.TxtCommand[35].txtLanguage[2] = new _Txt();
            Data.TxtCommand[35].txtLanguage[2].mytxt = "感謝觀看完整的視頻。\n 獎勵星星：";
            Data.TxtCommand[35].txtLanguage[3] = new _Txt();
            Data.TxtCommand[35].txtLanguage[3].mytxt = "完全なビデオを見ることに感謝します。\n 奨励星星：";
            Data.TxtCommand[35].txtLanguage[4] = new _Txt();
            Data.TxtCommand[35].txtLanguage[4].mytxt = "Gracias por ver el video completo.\nRecompensa estrella de oro: ";
            Data.TxtCommand[35].txtLanguage[5] = new _Txt();
            Data.TxtCommand[35].txtLanguage[5].mytxt = "Спасибо за просмотр полных видео.\nнаграды за звезды:";
        }

        {
            // Entries 36 and 37 carry identical text in every slot, so either index yields the
            // same message.
            Data.TxtCommand[36] = new _TxtLanguage();

            Data.TxtCommand[36].txtLanguage = new _Txt[6];

            Data.TxtCommand[36].txtLanguage[0] = new _Txt();
            Data.TxtCommand[36].txtLanguage[0].mytxt = "The film is not full and can't be rewarded.";
            Data.TxtCommand[36].txtLanguage[1] = new _Txt();
            Data.TxtCommand[36].txtLanguage[1].mytxt = "影片未播放完整，\n 无法奖励。";
            Data.TxtCommand[36].txtLanguage[2] = new _Txt();
            Data.TxtCommand[36].txtLanguage[2].mytxt = "影片未播放完整，\n 無法獎勵。";
            Data.TxtCommand[36].txtLanguage[3] = new _Txt();
            Data.TxtCommand[36].txtLanguage[3].mytxt = "映画は完全に放送されていない、奨励できない。";
            Data.TxtCommand[36].txtLanguage[4] = new _Txt();
            Data.TxtCommand[36].txtLanguage[4].mytxt = "La película completa sin jugar, no recompensa.";
            Data.TxtCommand[36].txtLanguage[5] = new _Txt();
            Data.TxtCommand[36].txtLanguage[5].mytxt = "фильм невоспроизведен и не может быть поощрен.";
        }

        {
            Data.TxtCommand[37] = new _TxtLanguage();

            Data.TxtCommand[37].txtLanguage = new _Txt[6];

            Data.TxtCommand[37].txtLanguage[0] = new _Txt();
            Data.TxtCommand[37].txtLanguage[0].mytxt = "The film is not full and can't be rewarded.";
            Data.TxtCommand[37].txtLanguage[1] = new _Txt();
            Data.TxtCommand[37].txtLanguage[1].mytxt = "影片未播放完整，\n 无法奖励。";
            Data.TxtCommand[37].txtLanguage[2] = new _Txt();
            Data.TxtCommand[37].txtLanguage[2].mytxt = "影片未播放完整，\n 無法獎勵。";
            Data.TxtCommand[37].txtLanguage[3] = new _Txt();
            Data.TxtCommand[37].txtLanguage[3].mytxt = "映画は完全に放送されていない、奨励できない。";
            Data.TxtCommand[37].txtLanguage[4] = new _Txt();
            Data.TxtCommand[37].txtLanguage[4].mytxt = "La película completa sin jugar, no recompensa.";
            Data.TxtCommand[37].txtLanguage[5] = new _Txt();
            Data.TxtCommand[37].txtLanguage[5].mytxt = "фильм невоспроизведен и не может быть поощрен.";
        }

        {
            // Entry 38 is the last entry and fills index 38, the final slot of the 39-entry array.
            // Adding entry 39 needs the size above raised first, or its assignment throws.
            Data.TxtCommand[38] = new _TxtLanguage();

            Data.TxtCommand[38].txtLanguage = new _Txt[6];

            Data.TxtCommand[38].txtLanguage[0] = new _Txt();
            Data.TxtCommand[38].txtLanguage[0].mytxt = "Version";
            Data.TxtCommand[38].txtLanguage[1] = new _Txt();
            Data.TxtCommand[38].txtLanguage[1].mytxt = "版本";
            Data.TxtCommand[38].txtLanguage[2] = new _Txt();
            Data.TxtCommand[38].txtLanguage[2].mytxt = "版本";
            Data.TxtCommand[38].txtLanguage[3] = new _Txt();
            Data.TxtCommand[38].txtLanguage[3].mytxt = "バージョン";
            Data.TxtCommand[38].txtLanguage[4] = new _Txt();
            Data.TxtCommand[38].txtLanguage[4].mytxt = "Version";
            Data.TxtCommand[38].txtLanguage[5] = new _Txt();
            Data.TxtCommand[38].txtLanguage[5].mytxt = "версия";
        }

        // Publishing the finished table in one assignment means readers of myLanguage see all 39
        // entries at once or none.
        myLanguage = Data;
    }
    #endregion
}
