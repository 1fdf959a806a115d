/*
 * The pop-up screens that UIPanelManager loads from UIPanel/<name>, plus None for "no screen".
 * The numbers are fixed: UIRoot.mtype is a serialized field, so views store the number.
 */
public enum PanelType
{
    None = 0,
    HelperPanel = 1,
    VideoPanel = 2,
    MapPanel = 3,
    InvestPanel = 4,
    CarShopPanel = 5,
    WealPanel = 6,
    SettingPanel = 7,
    WithdrawPanel = 8,
    ConvertCoinGetPanel = 9,
    AddCoinPanel = 10,
    AddCoinsAdPanel = 11,
    AddFlowerPanel = 12,
    RedPackPanel = 13,
    SurpriseBox = 14,
    UpPeopleLvPanel = 15,
    LuckyWheelView = 16,
    TaskView = 17,
    MergeTargetPanel = 18,
    WalletPanel = 19,
    SpeedUpView = 20,
    FreeUpgrade = 21,
    ContinueInverstPanel = 22,
    RedpackRain = 23,
    OffLinePanel = 24,
    QuitPanel = 25,
}
