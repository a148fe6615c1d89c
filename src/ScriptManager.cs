/*
 * Declares the shared vocabulary of enums, callback delegates and small interfaces that the rest
 * of the program builds on; nothing here holds state or runs logic. The types are grouped by
 * region, and several enums carry meaning in their numbers: explicit codes, gaps, negative
 * sentinels and alias members that share one value. Where no value is written, C# numbers members
 * from zero or from one past the previous member, so inserting a member renumbers every member
 * after it. The two using directives supply the List used by one delegate and the GameObject used
 * by one interface.
 */
using System.Collections.Generic;
using UnityEngine;

#region core

/// <summary>
/// None is 0, so a field of this type that was never assigned reads as None.
/// </summary>
public enum ViewHideType
{
    None,
    HideAll,
    DeleteAll,
    HideTop,
    HideDialog,
}

/// <summary>
/// Values fall in three blocks with gaps between them (0 to 2, 10 to 13, 20 to 22), plus Unknown at
/// -1; casting an int from a gap, such as 5, gives an unnamed value that Enum.IsDefined rejects and
/// ToString prints as the bare number.
/// </summary>
public enum CompilePlatform
{
    Editor = 0,
    OSXEditor = 1,
    WinEditor = 2,
    Android = 10,
    iOS = 11,
    Webgl = 12,
    Standalone = 13,
    Standalone_OSX = 20,
    Standalone_Win = 21,
    Standalone_Linux = 22,
    Unknown = -1,
}

/// <summary>
/// Numbered 0 to 3 implicitly and unrelated to CompilePlatform, so a numeric cast between the two
/// changes meaning: ANDROID is 2 here, while 2 in CompilePlatform is WinEditor.
/// </summary>
public enum Platform
{
    EDITOR,
    IOS,
    ANDROID,
    PC,
}

/// <summary>
/// Requires only a parameterless Init; the interface itself does nothing to limit how many
/// instances exist.
/// </summary>
public interface Singleton
{
    void Init();
}

#endregion

#region delegate

/// <summary>
/// Shared callback signatures; each passes only the payload in its parameter list, so a handler
/// that needs more context has to capture it.
/// </summary>
public delegate void Callback();
public delegate void Callback_Double(double v);
/// <summary>
/// Passes a LitJson JsonData node as the single argument.
/// </summary>
public delegate void Callback_JsonData(LitJson.JsonData v);
public delegate void Callback_PointerEventData(UnityEngine.EventSystems.PointerEventData v);
public delegate void FrameUpdate();

/// <summary>
/// Hands over the body, the response code as a long and an error string as three separate
/// arguments, unlike the generic handler below, which receives one UnityWebResponse&lt;T&gt;.
/// </summary>
public delegate void UnityWebTextResponseHandler(string content, long responseCode, string error);
public delegate void UnityWebResponseHandler<T>(UnityWebResponse<T> response);
public delegate void UnityWebProgressHandler(float progress);

/// <summary>
/// Carries a float time step each call, whereas SecondUpdate carries a whole int count.
/// </summary>
public delegate void DeltaTimeUpdate(float unScaledeltaTime);
public delegate void SecondUpdate(int seconds);

/// <summary>
/// Hands two separate int lists back in one call, so the receiver gets both selections at once.
/// </summary>
public delegate void MultiChooseConfirm(List<int> type1, List<int> type2);
public delegate void DestroyHighlightHandler(int x, int y);

#endregion

#region dispatcher

/// <summary>
/// Promises only that an action is queued; the interface fixes neither when nor on which thread it
/// later runs.
/// </summary>
public interface IDispatcher
{
    void Enqueue(System.Action action);
}

#endregion

#region Localization

public enum Language
{
    简中,
    简中版署
}

/// <summary>
/// All is an ordinary member with value 3, not a combination of the other three, since the enum has
/// no Flags attribute and its values are sequential.
/// </summary>
public enum LanguageType
{
    Chinese,
    Janpanese,
    English,
    All,
}

#endregion


/// <summary>
/// Names are lowercase, so ToString returns strings such as "png" or "spine"; none is 0 and
/// therefore the default.
/// </summary>
public enum EmoteType
{
    none,
    png,
    gif,
    spine
}


/// <summary>
/// 拖动状态
/// </summary>
public enum DragState
{
    /// <summary>
    /// Values are written out, so reordering these lines would not renumber them; NoDrag (2) sits
    /// between Begin and Draging in value.
    /// </summary>
    None = 0,
    Begin = 1,
    NoDrag = 2,
    Draging = 3,
    End = 4,
}

public enum MultiTouchPhase
{
    None = 0,
    Began = 1,
    Stationary = 2,
    Ended = 3,
}

/// <summary>
/// Declares a void Create and a bool CheckBounds; nothing here fixes the order in which they are
/// called.
/// </summary>
public interface IAutoShow
{
    void Create();

    bool CheckBounds();
}

/// <summary>
/// Declared from Year down to Second, so larger units have smaller numbers: Year is 0 and Second is
/// 5.
/// </summary>
public enum CoolDownFill
{
    Year,
    Month,
    Day,
    Hour,
    Minute,
    Second,
}

public enum UniWebViewToolbarPosition
{
    Top,
    Bottom,
}

/// <summary>
/// None is 0 and so the default edge.
/// </summary>
public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right,
}

public enum WebLoadStatus
{
    Begin,
    Success,
    Fail,
}

#region Updater

/// <summary>
/// 下载进度回调
/// </summary>
public delegate void DonwloadProgressCallBack(DownloadUnit downUnit, int curSize, int allSize);
/// <summary>
/// 下载完成回调
/// </summary>
public delegate void DonwloadCompleteCallBack(DownloadUnit downUnit);
/// <summary>
/// 下载失败回调
/// </summary>
public delegate void DonwloadErrorCallBack(DownloadUnit downUnit, string msg);
/// <summary>
/// 声明一个更新进度的委托
/// </summary>
public delegate bool UpdateDownloadFiles();

/// <summary>
/// Error (5) comes after Complete (4), so a test such as state &gt;= Complete is also true for
/// Error.
/// </summary>
public enum DownloadMacState
{
    /// <summary>
    /// 未开始
    /// </summary>
    None = 0,
    /// <summary>
    /// 重置大小
    /// </summary>
    ResetSize = 1,
    /// <summary>
    /// 下载
    /// </summary>
    Download = 2,
    /// <summary>
    /// md5检查
    /// </summary>
    Md5 = 3,
    /// <summary>
    /// 完成
    /// </summary>
    Complete = 4,
    /// <summary>
    /// 错误
    /// </summary>
    Error = 5
}

public enum ResourcesType
{
    Prefab,
    Jpeg,
    PNG,
    MP3,
    Txt,
    Json,
}

/// <summary>
/// Each member carries a Description attribute, and the values run 0 to 9 in declaration order, so
/// a numeric comparison between two states follows the listed sequence.
/// </summary>
public enum AssetUpdateState
{
    [System.ComponentModel.Description("#$4ab0d30c$#")]
    None = 0,

    [System.ComponentModel.Description("#$65b8ef0d$#")]
    CheckClientVersion = 1,

    [System.ComponentModel.Description("#$574a13eb$#")]
    CopyStreaming2Presistent = 2,

    [System.ComponentModel.Description("#$23fcbeb7$#")]
    CheckAssetVersion = 3,

    [System.ComponentModel.Description("#$4d79c2dd$#")]
    CheckFinished = 4,

    [System.ComponentModel.Description("#$95ee1d40$#")]
    CompareAssetVersion = 5,

    [System.ComponentModel.Description("#$594461b6$#")]
    DownloadFiles = 6,

    [System.ComponentModel.Description("#$53625909$#")]
    Finished = 7,

    [System.ComponentModel.Description("#$94000012$#")]
    LoadConfigs = 8,

    [System.ComponentModel.Description("#$3d4166f1$#")]
    StartGame = 9,
}

/// <summary>
/// Explicit values stop at AskDownloadList (8), so the rest count on from there: DownloadFiles is
/// 9, DownloadPercent_0 is 10 and IntoGame is 31.
/// </summary>
public enum StepApplyPoint
{
    None = 0,
    StartupViewAwake = 1,
    StartupViewStart = 2,
    OpenUpdateView = 3,
    CheckClientVersion = 4,
    CheckAssetVersion = 5,
    CompareAssetVersion = 6,
    FindDownloadList = 7,
    AskDownloadList = 8,
    DownloadFiles,
    /// <summary>
    /// The eleven percent steps are consecutive, 10 to 20, so DownloadPercent_0 + p / 10 with
    /// integer division names the step for a percentage p from 0 to 100; for p = 47 that is 10 + 4
    /// = 14, DownloadPercent_40.
    /// </summary>
    DownloadPercent_0,
    DownloadPercent_10,
    DownloadPercent_20,
    DownloadPercent_30,
    DownloadPercent_40,
    DownloadPercent_50,
    DownloadPercent_60,
    DownloadPercent_70,
    DownloadPercent_80,
    DownloadPercent_90,
    DownloadPercent_100,
    DownloadFinished,
    LoadConfigs,
    LoadConfigsFinished,
    OpenLoginAnimationView,
    OpenLoginScene,
    OpenLoginView,
    ShowNoteGo,
    CloseNoteGo,
    OnClickToStart,
    OnLoginHandler,
    IntoGame,
}

#endregion

#region Config

public interface IConfigLoader
{
    void OnCheckLoadEnded();
}

/// <summary>
/// Casting by number between this enum and StoryTag does not keep names: RoleStory is 2 here but 1
/// in StoryTag, and only MainStory (0) and ActivityStory (4) line up.
/// </summary>
public enum StoryType
{
    MainStory,
    TownStory,
    RoleStory,
    SpecialStory,
    ActivityStory,
}

public enum StoryTag
{
    MainStory,
    RoleStory,
    RoleSpecailStory,
    VELDEBEXStory,
    ActivityStory,
}

/// <summary>
/// Locked is 0, so a story state that was never set reads as Locked.
/// </summary>
public enum StoryState
{
    Locked,
    Opend,
    Done,
}

/// <summary>
/// GetConfig takes an id and returns another ISkillConfig, keeping lookups behind the interface;
/// the null default for GetConditionText's role comes from this declaration whenever a call is made
/// through the interface type.
/// </summary>
public interface ISkillConfig
{
    bool OpenState { get; }
    int GetID();
    SkillConfigType ConfigType { get; }
    string GetDescription();
    ISkillConfig GetConfig(int id);
    string GetSkillName();
    SpriteInfo GetCornerSprite();
    SpriteInfo GetTypeSprite();
    SpriteInfo GetSkillSprite();
    string GetConditionText(RoleModel role = null);
    string GetSkillTypeText();
    ConditionUnit GetOpenUnit();
}

public interface IStoryConfig
{
    int get_id();
    int get_role_id();
    string GetConditionTip();
    bool CanEnter();
    string get_file_name();
    string get_name();
    Reward get_reward();
    Cost get_cost();
    CommonAttribute get_attribute();
    int get_step();
}

#endregion

#region TileMap

public enum TilemapDesignPage
{
    None,
    Floor,
    Road,
    Decorative,
    Building,
}

/// <summary>
/// NoError is 0 and the five error codes are consecutive, 10200102 to 10200106; any other int cast
/// to this type is an unnamed value.
/// </summary>
public enum TilemapBrushError
{
    NoError = 0,
    BuildingBlock = 10200102,
    RiverBlock = 10200103,
    TileOutside = 10200104,
    RoadDrawNotAtEnd = 10200105,
    UnknowData = 10200106,
}

#endregion

#region View

/// <summary>
/// Implicitly numbered 0 to 5 in the listed order, with MasterView as the default.
/// </summary>
public enum ViewQueue
{
    MasterView, // 主界面
    CommonView, // 普通界面
    NeedCommonView, // 有普通界面 (主界面)
    ViewPage, // viewpage
    DialogView, // 弹窗界面
    GuideView, // 教学 
}

/// <summary>
/// Declares began and ended hooks for both opening and closing; the interface itself does not
/// enforce that they are called in pairs or in that order.
/// </summary>
public interface IViewAnimation
{
    void OnViewOpenBegan();
    void OnViewOpenEnded();
    void OnViewCloseBegan();
    void OnViewCloseEnded();
}

public enum LoadingType
{
    Common,
    Battle,
}

public enum UIGuideType
{
    Btn,
    TabIndex,
    Cell,
    CellIndex,
    CellBtn,
    CellIndexBtn,
    Drag,
    AVG,
    Show,
}

#endregion

#region Global

public enum FriendlyShowState
{
    None = 0,
    Show = 1,
    ShowEnd = 2,
}

public enum TransAniType
{
    Once,
    PingPong,
    Loop,
}

/// <summary>
/// Values are written out but the enum has no Flags attribute, so Icon and Text are not bits to
/// combine: 3 would be an unnamed value.
/// </summary>
public enum RewardShowState
{
    None = 0,
    Icon = 1,
    Text = 2,
}

/// <summary>
/// Lowercase names, so ToString returns strings such as "role_exp"; implicit values run from ap (0)
/// to rolecoin (13).
/// </summary>
public enum RewardType
{
    ap,
    gold,
    faith,
    soul,
    item,
    mat,
    role,
    trump,
    memory,
    skin,
    exp,
    role_exp,
    friendly,
    rolecoin,
}

/// <summary>
/// Shares the name role_exp with RewardType but not its value: 3 here against 11 there, so the two
/// can't be cast into each other.
/// </summary>
public enum CommonAttributeType
{
    hp,
    attack,
    speed,
    role_exp,
    love,
    food_offset,
    mood,
}

public enum CharactorPosType
{
    Detail,
    Full,
}

/// <summary>
/// Both methods take the target GameObject as their only input and return nothing.
/// </summary>
public interface ISys
{
    void RefreshEnabled(GameObject target);

    void RefreshCDTime(GameObject target);
}

/// <summary>
/// Unknown is 0, so a response type that was never set reads as Unknown rather than Success.
/// </summary>
public enum ResponseType
{
    Unknown,
    Success,
    Error,
    ServerError,
    Custom,
}

public enum ShareShowType
{
    None,
    Text,
    Text_Image,
    Text_Url,
}

/// <summary>
/// ToString returns the member name, such as G2144, not the Description string; reading the
/// lowercase token needs reflection on the field's Description attribute. Default is 0 and the
/// others run 1 to 7.
/// </summary>
public enum YLChannel
{
    [System.ComponentModel.Description("default")]
    Default = 0,

    [System.ComponentModel.Description("2144")]
    G2144 = 1,

    [System.ComponentModel.Description("bilibili")]
    Bilibili = 2,

    [System.ComponentModel.Description("oppo")]
    Oppo = 3,

    [System.ComponentModel.Description("vivo")]
    Vivo = 4,

    [System.ComponentModel.Description("huawei")]
    HuaWei = 5,

    [System.ComponentModel.Description("kkgame")]
    KKGame = 6,

    [System.ComponentModel.Description("imgo")]
    Imgo = 7,
}

#endregion

#region Resource

#region Login
/// <summary>
/// Numbering starts at 1, so default(LoginState), which is 0, matches no named member.
/// </summary>
public enum LoginState
{
    InviteCode = 1, // 邀请码验证
    SetNickName = 2, // 设置昵称
    HaveNickName = 3 // 已有昵称
}

public enum LoginViewState
{
    Note, // 公告面板
    ServerStop, // 维护公告
    LoginStart, // 登录前面板
}

/// <summary>
/// Values 0 to 4 are written out, with None as the default.
/// </summary>
public enum MessageErroeType
{
    None = 0, // 无
    Tip = 1, // 只有确定
    OkAndCanel = 2, // 确定和取消
    SwichScene = 3, // 切换场景
    Comfirm = 4,// 自定义
}

/// <summary>
/// Implicitly numbered 0 to 23, so MainToFriendTown is 16 and TownToFriendTown 17, while members of
/// the same names in TownNavigationState are 2 and 4; the two enums are not interchangeable by
/// number.
/// </summary>
public enum SceneSwitchState
{
    Normal, // 无任何状态
    QuestToBattle,//冒险到战斗
    QuestToAvgToBattle, //冒险 到AVG 战斗
    EncounterToBattle, // 地图奇遇到战斗
    EncounterToAvgToBattle,//地图奇遇到AVG奇遇到战斗
    BattleToAvgToQuest, //战地切换
    BattleToRoleList, // 战斗场景到角色选择
    BattleToTrumpList, // 战斗场景到宝具选择
    BattleToLotteryView, // 战斗场景到抽卡场景
    MultyBossToBattle, // 多人boss自动切战斗
    MainToLottery, // 主到抽卡的切换
    NormalStoryToAvg, // 普通剧情切入对话
    SpecialStoryToAvg, // 特殊剧情切入对话 
    ActivityStoryToAvg, // 活动剧情切入对话
    StoryListToAvg, //列表剧情切入对话
    BookToAvg,//图鉴中的对话
    MainToFriendTown,//主城页面跳转友人城镇
	TownToFriendTown,//总动员跳转友人城镇
    MemoryLotteryToEffect,//回忆结算到特效结算
    MemoryLotteryToAvg, //回忆结算到回忆剧情
    BossActivityToBattle,//多人悬赏切战斗
    WorldBossActivityToBattle,//世界讨伐切战斗
    StoreToAvg,
    MysteryShopToAvg,
}

/// <summary>
/// Twenty members in alternating y_ and c_ pairs: each y_ member is even and its c_ partner is the
/// next odd value, so value ^ 1 gives the partner; y_skill is 10 and c_skill 11.
/// </summary>
public enum VoiceType
{
    y_attack,
    c_attack,
    y_battle_init,
    c_battle_init,
    y_battle_lose,
    c_battle_lose,
    y_battle_win,
    c_battle_win,
    y_hitting,
    c_hitting,
    y_skill,
    c_skill,
    y_walk_h_01,
    c_walk_h_01,
    y_walk_nm,
    c_walk_nm,
    y_duizhang,
    c_duizhang,
    y_tiqu,
    c_tiqu,
}

/// <summary>
/// None is -1 while death is 0, so an unassigned field reads as death, not None; Enum.GetValues
/// sorts by unsigned magnitude and lists None last.
/// </summary>
public enum BattleSpineAnimName
{
    death,
    death2,
    show,
    run,
    walk,
    win,
    win2,
    skill,
    skill1,
    skill2,
    skill3,
    skill4,
    skill5,
    skill6,
    attack,
    attack2,
    buff,
    hurt,
    charge,
    vertigo,
    hurt2,
    idle2,
    idle,
    None = -1,
}

public enum DamageAnimType
{
    DamageAnim_normal,
    DamageAnim_single,
    DamageAnim_multy,
    DamageAnim_sum,
    DamageAnim_crit,
    DamageAnim_miss,
}
#endregion

#region Audio
public enum MusicType
{
    BGMusic,
    VoiceMusic,
    EffectMusic,
    UIMusic,
}

public enum AudioEffet
{
    None,
    FadeIn,
    FadeOut,
    Once
}
#endregion

#region Battle

/// <summary>
/// Shares member names with ParamType but not their numbers: Hp is 0 here and 1 there, Speed 2 here
/// and 0 there.
/// </summary>
public enum BasicAttribute
{
    Hp = 0,
    Attack,
    Speed,
    Quest,
    Production,
}

public enum EvolutionType
{
    Role = 0,
    Trump,
    Equip,
}

public enum OperationType
{
    Strengthen = 0,
    Evolution ,
    Breakthrough,
}

public enum BuildingBookTabType
{
    Function = 0,
    Decorate,
}

public enum TrumpTag
{
    Trump,
    Broken,
    Sell,
    Helper,
}

/// <summary>
/// Each plain kind has an even value and its IMAGE_ variant the next odd one, so VALUE is 0 and
/// IMAGE_VALUE 1, up to CDTIME 4 and IMAGE_CDTIME 5.
/// </summary>
public enum BAR_TEXT_TYPE
{
    VALUE,
    IMAGE_VALUE,
    PERC,
    IMAGE_PERC,
    CDTIME,
    IMAGE_CDTIME,
}

public enum EffectDamagePlay
{
    普通,
}

/// <summary>
/// Values run without gaps from attack (0) to none (57), so none is not the default:
/// default(BuffType) is attack.
/// </summary>
public enum BuffType
{
    /// <summary>
    /// Pairs such as attack and attack_rate, defense and defense_rate, hp and hp_rate, and speed
    /// and speed_rate carry the same Description string.
    /// </summary>
    [System.ComponentModel.Description("11400003")]
    attack = 0,
    [System.ComponentModel.Description("11400003")]
    attack_rate = 1,
    [System.ComponentModel.Description("11400004")]
    element_1_attack = 2,
    [System.ComponentModel.Description("11400005")]
    element_2_attack = 3,
    [System.ComponentModel.Description("11400006")]
    element_3_attack = 4,
    [System.ComponentModel.Description("11400007")]
    element_4_attack = 5,
    [System.ComponentModel.Description("11400008")]
    element_5_attack = 6,
    [System.ComponentModel.Description("11400009")]
    defense = 7,
    [System.ComponentModel.Description("11400009")]
    defense_rate = 8,
    [System.ComponentModel.Description("11400010")]
    element_1_defense = 9,
    [System.ComponentModel.Description("11400011")]
    element_2_defense = 10,
    [System.ComponentModel.Description("11400012")]
    element_3_defense = 11,
    [System.ComponentModel.Description("11400013")]
    element_4_defense = 12,
    [System.ComponentModel.Description("11400014")]
    element_5_defense = 13,
    [System.ComponentModel.Description("11400015")]
    hp = 14,
    [System.ComponentModel.Description("11400015")]
    hp_rate = 15,
    [System.ComponentModel.Description("11400016")]
    speed = 16,
    [System.ComponentModel.Description("11400016")]
    speed_rate = 17,
    /// <summary>
    /// From here to smoke_skill, and on several later members, there is no Description attribute,
    /// so a lookup for it on these members finds none.
    /// </summary>
    heal = 18,
    damage = 19,
    heal_rate = 20,
    recover_rate = 21,
    buff_time = 22,
    buff_time_rate = 23,
    debuff_time = 24,
    debuff_time_rate = 25,
    dot = 26,
    hot = 27,
    absorbed = 28,
    reflect = 29,
    shield = 30,
    suck = 31,
    stop_chance = 32,
    damage_rate = 33,
    tag = 34,
    smoke_attack = 35,
    smoke_skill = 36,
    [System.ComponentModel.Description("11400017")]
    crit = 37,
    [System.ComponentModel.Description("11400018")]
    crit_damage = 38,
    debuff_resist = 39,
    boss_resist = 40,
    relieve_debuff = 41,
    relieve_buff = 42,
    trump_power = 43,
    trump_power_rate = 44,
    hit_down_rate = 45,
    [System.ComponentModel.Description("11400019")]
    miss = 46,
    [System.ComponentModel.Description("11400020")]
    skill_rate = 47,
    knockback = 48,
    noskill = 49,
    damage_tag_rate = 50,
    src_tag_damage_rate = 51,
    immunity_tag = 52,
    taunt = 53,
    product_rate = 54,
    build_time_rate = 55,
    auto_quest_rate = 56,
    none = 57,
}

/// <summary>
/// Adding is an alias for Add (both 1); ToString on that value may print either name, and a switch
/// can't list both as separate cases.
/// </summary>
public enum SkillOperateType
{
    Replace,
    Add,
    Adding = Add,
}

/// <summary>
/// Numbering starts at 1, so 0, the default, is not a named config type.
/// </summary>
public enum SkillConfigType
{ 
    TrumpSkill = 1,
    RoleSkill = 2,
    MasterSubSkill = 3,
    TrumpSubSkill = 4,
    RoleSubSkill = 5,
    ProductSkill = 6,
    QuestSkill = 7,
}

public enum SkillActivityType
{
    None = -1,
    building = 0,
}

/// <summary>
/// None is -1, so a field left at its default reads as autoquest_rate (0), not None;
/// SkillActivityType above likewise defaults to building.
/// </summary>
public enum SkillEffectType
{
    None = -1,
    autoquest_rate = 0,
    product_rate = 1,
    build_cd_rate = 2,
    attack_times = 3,
}

/// <summary>
/// Values are written out and run from 0 to 81 without gaps, giving 82 condition kinds; a new kind
/// appended at the end keeps that run unbroken as 82.
/// </summary>
public enum ConditionType
{
    Share = 0,
    MultiInviteNum = 1,
    MultiSupportNum = 2,
    BossActCount = 3,
    BossActFloor = 4,//金圆杯打到x层
    BossActNum = 5,//金圆杯打到第几个副本
    Role = 6,
    Skin = 7,
    RoleNum = 8,
    RoleSupLv = 9,
    RoleEupLv = 10,
    RoleBupLv = 11,
    RoleAwakeLv = 12,
    RoleAwakeNumLv = 13,
    RoleEupStory = 14,
    RoleLove = 15,
    RoleEndingNum = 16,
    RoleCompleteNum = 17,
    Memory = 18,
    TownLv = 19,
    UserLv = 20,
    TrumpGallery = 21,
    Map = 22,
    MapExplore = 23,
    MapEvent = 24,
    Infinity = 25,
    RoleStoryComplete = 26,//完成剧情主线
    RoleStoryDone = 27,//角色剧情完成
    MainTrump = 28,
    DamageElement = 29,
    HpLargeRate = 30,//血量大于多少
    HpSmallRate = 31,//血量小于多少
    RoleElement = 32,
    RoleElementMore = 33,
    RoleElements = 34,
    BuildingSkill = 35,
    MapElement = 36,
    RoleEupNum = 37,
    RoleSupNum = 38,
    TownLike = 39,
    LoginDays = 40,//登录天数
    Gacha = 41,
    Cook = 42,
    TrumpMake = 43,
    MapEventNum = 44,
    MapEventCount = 45,
    MapEventCounts = 46,
    MapSearch = 47,
    TrumpEupNum = 48,//n星宝具达到m级
    TaskComplete = 49,
    CurrentRoleEup = 50,
    CurrentRoleSup = 51,
    CurrentRoleBup = 52,
    CurrentRoleEnd = 53,
    CurrentRoleSupMax = 54,
    CurrentRoleAwakeLv = 55,
    BuildLv = 56,
    BossLv = 57,
    BuildLvEqual = 58,//？级角色有几个
    BoudiorRoleNum = 59,
    HaveNotBuild = 60,
    StoryNotDone = 61,
    StoryDone = 62,
    HaveNotRole = 63,
    HaveNotTrump = 64,
    Trump = 65, // 需要宝具
    TeamRoleNum = 66, // 队伍角色大于数量
    TeamTrumpNum = 67, // 队伍角色大于数量
    HaveNotMapEvent = 68, // 不是位于地图的奇遇
    HaveNotItem = 69,//item需要不包含x
    ItemMoreThan = 70,//道具大于
    GuideNotFinished = 71,//未完成引导不能跳转
    WorldCollectValue = 72,
    UserCollectValue = 73,
    WorldCollectLevel = 74,
    ItemCollectLevel = 75,
    WorldWorldBossHurt = 76,
    UserWorldBossHurt = 77,
    WorldCollectCount = 78,
    UserCollectCount = 79,
    WorldWorldBossFightCount = 80,
    UserWorldBossFightCount = 81,
}
#endregion

#region FriendList

/// <summary>
/// Has the same members in the same order as FriendInfoFrom, so a numeric cast between the two maps
/// each member to its same-named partner.
/// </summary>
public enum FriendViewPage
{
    Concerned,
    Fans,
    Black,
    LookFor,
}

public enum FriendInfoFrom
{
    Concerned,
    Fans,
    Black,
    LookFor,
}

/// <summary>
/// Stranger is an alias of None (0), and All is the plain value 3, not Follow combined with Fans.
/// </summary>
public enum FriendRelation
{
    None,
    Follow,
    Fans,
    All,
    InMyBlack,
    InOtherBlack,
    Stranger = None,
}

public enum FeedType
{
    Food,
    Gift,
}

/// <summary>
/// None is the last member (5), so the default is Favor rather than None.
/// </summary>
public enum FeedRecordType
{
    Favor,
    Like,
    Commmon,
    NotLike,
    Hate,
    None,
}
#endregion

#region Player
/// <summary>
/// Numbering starts at 1, so 0 names no resource.
/// </summary>
public enum PlayerResource
{
    TrumpSoul1 = 1,
    TrumpSoul2 = 2,
    TrumpSoul3 = 3,
    TrumpSoul4 = 4,
    TrumpSoul5 = 5,
    TrumpEffectSoul = 6,
}
#endregion

#region RoleList

public enum RoleStoryType
{
    Unknow = 0,
    Line = 1,
    Other = 2,
    Special = 3,
}

public enum RoleStoryPropertyIcon
{
    yangda = 0,
    yangxiao = 1,
    yinda = 2,
    yinxiao = 3,
    zhongyongda = 4,
    zhongyongxiao = 5
}
#endregion

#region RoleDetails
public enum RoleDetailsBookTab
{
    Brief = 0,
    Skill = 1,
    Appearance = 2,
    Voice = 3,
}
#endregion

#region Team

public enum TrumpChooseFrom
{
    None = 0,
    Team = 1,
    PlayerElementTrump = 2,
    PlayerMainElementTrump = 3,
}

public enum TeamEditState
{
    Role = 0,
    Trump,
}

public enum TeamShowState
{
    None,
    Detail,
}
#endregion

#region Town

public enum VELDEBEXTownType
{
    Self = 0,
    Friend,
}

/// <summary>
/// None is 0; the named routes start at 1.
/// </summary>
public enum TownNavigationState
{
    None,
    MainToTown, // 从主页进入自己的城镇
    MainToFriendTown, // 从主页进入好友的城镇
    MainFriendTownToFriendTown, // 从主页的好友城镇进入好友的冒险地图中的城镇
    TownToFriendTown,//总动员跳转友人城镇
    FriendTownToFriendTown, // 从好友城镇进入好友地图中的城镇
    TownProsperityToFriendTown,//从城镇繁荣度 好友排行 进入好友城镇区域
    TownBuildRankToFriendTown, // 从城镇排行 建造排行 进区域
}

#endregion

#region Building
public enum BuildingType
{
    //功能
    None = 0,   //无
    Function = 1,   //功能
    Resource = 2,   //资源
    WareHouse = 3,  //仓库
    Addition = 4,   //加成
    Decoration = 5,//装饰
    Floor = 6,  //地板
    Road = 7,   //道路
    Wall = 8,   //墙壁
    Rubber = 9, //橡皮
    NotOpen = 10,// 未开放
    MergeMat = 11, // 合成材料
}

/// <summary>
/// Numbered 0 to 9 with None as 0 and the default.
/// </summary>
public enum BuildingProductType
{
    None = 0,
    Gold = 1,
    Soul = 2,
    Vegetables = 3,
    Meat = 4,
    Material = 5,
    Metal = 6,
    Plant = 7,
    Mine = 8,
    BuildMat = 9,
}

/// <summary>
/// Shares names with BuffType but not values: attack is 1 here and 0 there, hp is 3 here and 14
/// there.
/// </summary>
public enum BuildingEffectType
{
    trump_limit = 0,
    attack = 1,
    attack_rate = 2,
    hp = 3,
    hp_rate = 4,
    product = 5,
    product_rate = 6,
    autoquest = 7,
    autoquest_rate = 8,
    battle_prob = 9, // 战斗随机概率
    awake_lv_max = 10, //主角觉醒等级上限
    boudoir_down_time = 11,//闺房挂机时间加速
    item = 12,
}

public enum BuildingDestoryType
{
    Disable = 0,
    Able = 1,
}

public enum BuildingState
{
    None = 0,//初始状态
    Creating = 1,//建造状态
    ConfirmCreate = 2,//确认建造按钮显示状态
    Upgrading = 3,//升级状态
    ConfirmUpgrade = 4,//确认升级按钮显示状态
    /// <summary>
    /// The four aliases share values: Building with Creating (1), Lvuping with Upgrading (3),
    /// BuildingSuccessed with ConfirmCreate (2) and UplvSuccessed with ConfirmUpgrade (4), so
    /// comparisons treat each pair as equal and a switch naming both members of a pair fails to
    /// compile.
    /// </summary>
    Building = Creating,
    Lvuping = Upgrading,
    BuildingSuccessed = ConfirmCreate,
    UplvSuccessed = ConfirmUpgrade,
}

public enum SourceType
{
    none,
    source_build,
    source_map_event,
    source_map_explore,
}

public enum MergeType
{
    Material,
    Item,
    Trump,
}

#endregion

#region MapExplore
public enum MapType
{
    Main,
    Explore,
    Activity,
}

public enum JumpSourceBuildingFrom
{
    Item,
    Task,
}
#endregion

#region Memory
public enum MemoryViewType
{
    None = 0,
    RoleMemory,
}

public enum MemorySortType
{
    CreateTime,
    RoleId,
}
#endregion

#region Quest
/// <summary>
/// None is 1, not 0, so default(MissionRefreshType) is an unnamed 0 rather than None.
/// </summary>
public enum MissionRefreshType
{
    None = 1, // 不刷新
    Daily = 2,// 每日刷新
    Weekly = 3,// 每周刷新
}
#endregion

#region Star
#region RoleList
public enum RoleSortType
{
    CreateTime,
    Element,
    Rare,
    Evo,
    Level,
    Atk,
    Hp,
    Speed,
    Love,
    Mood,
    QuestAbility,
    PrdAbility,
    Attribute,
    AwakeLv,
    /// <summary>
    /// ID_Earliest is an alias of CreateTime (0), so both compare equal and ToString may print
    /// either name.
    /// </summary>
    ID_Earliest = CreateTime,
}
#endregion

#region TrumpList
public enum TrumpSortType
{
    CreateTime,
    Element,
    Rare,
    Evo,
    Atk,
    Hp,
    Speed,
    Attribute,
    SubSkillLevel,
}
#endregion

#region EquipList
public enum EquipSortType
{
    CreateTime,
    Element,
    Rare,
    Level,
    ParamsSum,
    Atk,
    Hp,
    Speed,
    Count,
    Name,
}
#endregion

#region WareHouse
#endregion
#endregion

#region 邮件
public enum MailTagType
{
    Common,
    LimitTime,
    Record
}

/// <summary>
/// All is 0, so an unset rarity filter reads as All.
/// </summary>
public enum MailRarity
{
    All = 0,
    N = 1,
    R = 2,
    SR = 3,
    SSR = 4,
}

public enum MailResType
{
    all = 0,
    trump = 1,
    equip = 2,
    item = 3,
    res = 4,
}
#endregion

#region Book
/// <summary>
/// Role through Monster are 1 to 4 in both this enum and BookTabType, but beyond that the numbers
/// part ways: 5 is Prop here and Story_Main there.
/// </summary>
public enum BookType
{
    Role = 1,
    Building = 2,
    Trump = 3,
    Monster = 4,
    Prop = 5,
    Gift = 6,
    Story = 7,
    Memory = 8,
}

/// <summary>
/// None is -1, so the default 0 is an unnamed value rather than None; values are not in declaration
/// order either, with Item_Common (23) listed before Item_Recipes (21) and Memory (14) after
/// Gift_Dish.
/// </summary>
public enum BookTabType
{
    None = -1,
    Role = 1,
    Building = 2,
    Trump = 3,
    Monster = 4,

    Story_Main = 5,
    Story_Role = 6,
    Story_Special = 7,
    Story_Activity = 8,

    Story_Explore_Main = 9,
    Story_Explore_Free = 10,
    Story_BYTown = 11,

    Item_Common = 23,
    Item_Recipes = 21,
    Gift = 24,
    Gift_Dish = 25,

    Memory = 14,

    Building_Function = 26,
    Building_Decorate = 27,

    Story_Activity_Main = 30,
}
#endregion

#region Shop
/// <summary>
/// Numbering starts at 1 and each member carries a Description attribute; 0 is not a named shop
/// type.
/// </summary>
public enum ShopType
{
    [System.ComponentModel.Description("#$108ce345$#")]
    UseProps = 1,

    [System.ComponentModel.Description("#$2ca40d$#")]
    Faqi = 2,

    [System.ComponentModel.Description("#$5c1e3792$#")]
    PlayerSkin = 3,

    [System.ComponentModel.Description("#$5800cfb3$#")]
    Blueprint = 4,

    [System.ComponentModel.Description("#$355b10$#")]
    Material = 5,

    [System.ComponentModel.Description("#$28a8f8$#")]
    Other = 6,
}
#endregion

#region 属性
public enum ParamType
{
    Speed = 0,
    Hp = 1,
    Attack = 2,
}
#endregion

#region Login
/// <summary>
/// Done is -1, so Getting (0) is the default state.
/// </summary>
public enum LoginRewardState
{
    Done = -1,
    Getting = 0,
    Next = 1,
    After = 2,
}

public enum LoginRewardOpenState
{
    ShowGetingAni = 0,
    LookOver = 1,
}

public enum LoginPageType
{
    Common = 1,
    Activity = 2,
}
#endregion

#region ShareState
public enum ChooseRoleFor
{
    None = 0,
    Team = 1,
    Town = 2,
    Quest = 3,
    Boudoir = 4,
}

/// <summary>
/// Team and Town have quite different numbers here (303, 302) and in ChooseRoleFor (1, 2), so the
/// two can't be cast into each other.
/// </summary>
public enum RoleUseFor
{
    None,
    AutoQuest = 301,
    Town = 302,
    Team = 303,
}

public enum RoleViewFor
{
    None,
    Helper,
    Browse,
}
#endregion

#region MultiBoss
#region Activity
#endregion
#endregion

#region 队伍推荐
public enum SearchType
{
    None = 0,
    Id = 1,
    NickName = 2
}
#endregion

#region Item
/// <summary>
/// Others (5) and Other (14) are distinct members with different values.
/// </summary>
public enum ItemModelType
{
    None,
    Cost,
    Evo,
    Weapon,
    Food,
    Others,
    Gift,
    Material,
    Chip,
    UpgradeStuff,
    Fragment,
    Enhance,
    GiftBox,
    Key,
    Other,
}

#endregion

#region Redpoint
/// <summary>
/// Groups sit in blocks of a hundred, so value / 100 gives the block: RoleConfigure is 301, so 3;
/// Story, Store, Mission, Message, Mail and MultiBoss all share block 2.
/// </summary>
public enum RedDotMold
{
    None,
    // Town
    VELDEBEXTown = 100,
    Explore = 101,
    Summon = 102,
    Trump = 103,

    // Story
    Story = 200,

    //Store
    Store = 201,

    //Quest
    Mission = 202,
    Message = 203,
    Mail = 204,
    MultiBoss = 205,

    // 门派
    VELDEBEXUpgrade = 300,
    RoleConfigure = 301,
    NewBuildBluePrint = 302,

    // MainStory
    TownMainStory = 400,
    RoleStory = 401,
    ExtraRoleStory = 402,
    TownStory = 403,
    ActivityStory = 404,

    //活动
    ExploreActivityTask = 900
}
#endregion

#region 红点监听委托
/// <summary>
/// Passes the dot key with its old and new counts in one call, so a listener can react to the
/// change, not only the new value.
/// </summary>
public delegate void EventListenerDelegate(RedDotMold key, int oldValue, int newValue);
#endregion

#region 数字
/// <summary>
/// Numbering starts at 1, up to AVGSpeedType at 17; the member MemorySortType is reached as
/// SortType.MemorySortType, apart from the enum of the same name.
/// </summary>
public enum SortType
{
    Role = 1,
    Trump = 2,
    Equip = 3,
    Element = 4,
    Team = 5,
    UpDown = 6,
    MailType = 7,
    MailRarity = 8,
    Friend = 9,
    MultiElement = 10,
    BuildType = 11,
    ProductType = 12,
    BuildEffect = 13,
    BuildTypeTitle = 14,
    BuildingDestory = 15,
    MemorySortType = 16,
    AVGSpeedType = 17,
}
#endregion

#region 充值
/// <summary>
/// Values jump from exchange (5) to activities (100), leaving 6 to 99 unnamed.
/// </summary>
public enum ShopTag
{
    gold = 1,
    faith = 2,
    friend = 3,
    rolecoin = 4,
    exchange = 5,
    activities = 100,
}
#endregion

#region 无Asset的情况Localization的热更新
/// <summary>
/// Numbered implicitly from Account (0) to BoudoirRoleId (59); from BoudoirChooseRoleSortType (2)
/// through StrengthenChooseEquipIncrease (23) each SortType key is even and its Increase partner is
/// the next odd value. Adding keys only at the end keeps every existing number, such as MusicVolume
/// at 44.
/// </summary>
public enum LocalDataType
{
    Account,
    Password,
    BoudoirChooseRoleSortType,
    BoudoirChooseRoleIncrease,
    TownChooseRoleSortType,
    TownChooseRoleIncrease,
    QuestChooseRoleSortType,
    QuestChooseRoleIncrease,
    TeamChooseRoleSortType,
    TeamChooseRoleIncrease,
    TeamChooseTrumpSortType,
    TeamChooseTrumpIncrease,
    RoleChooseEquipSortType,
    RoleChooseEquipIncrease,
    HelperRoleSortType,
    HelperRoleIncrease,
    StrengthenRoleSortType,
    StrengthenRoleIncrease,
    StrengthenTrumpSortType,
    StrengthenTrumpIncrease,
    StrengthenEquipSortType,
    StrengthenEquipIncrease,
    StrengthenChooseEquipSortType,
    StrengthenChooseEquipIncrease,
    TeamElement,
    TeamProperty,
    FriendConcerned,
    FriendFans,
    FriendBlack,
    PlayerChooseTrumpSortType,
    PlayerChooseTrumpIncrease,
    ServerSetData,
    WareHouseTrumpSortType,
    WareHouseTrumpIncrease,
    WareHouseEquipSortType,
    WareHouseEquipIncrease,
    LastBattleSpeedLevel,
    RoleListSortType,
    RoleListIncrease,
    ItemRoleSortType,
    ItemRoleIncrease,
    EmoteGroupSort,
    MemorySortType,
    MemoryIncrease,
    //Option
    MusicVolume,
    VoiceVolume,
    EffectVolume,
    AVGSpeed,
    PrintCount,
    NewBuildBluePrintCount,//门派蓝图查收数量
    HavedBuildBluePrintArray,//已经解锁的门派蓝图编号列表
    NewBuildBluePrintGuide,//门派蓝图引导优先级记录
    MysteryShopSystemEnabled,//是否开启神秘商店系统
    ModuleUnlockEffect,
    LocalizationLanguage,//多语言
    StepApplyUserId,
    StepApplyLocalStep,
    CopyStreaming2Presistent,
    OpendActivityStoryId,
    BoudoirRoleId,
}
#endregion
#endregion
