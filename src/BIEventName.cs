/// <summary>
/// Analytics event names; BIManager.Track sends the name as the event.
/// </summary>
public enum BIEventName
{
    // start page and first stage
    enter_start_page,
    exit_start_page,
    start_stage_1,
    start_stage_1_dialog,
    finish_stage_1_dialog,
    start_stage_1_enemy,
    start_stage_1_boss,
    finish_stage_1_boss,
    finish_stage_1,
    show_stage_1_complete_panel,

    // stages
    start_stage,
    stage_reward_ad,
    skip_stage_reward,
    revive_ad,
    open_redenvelope,

    // main menu
    vitality_ad,
    sign_ad,
    task_reward_ad,
    level_target,
    lottery_ad,
    online_reward_ad,
    open_box_ad,
    redenvelope_appointment,
    daily_withdraw_2,
    daily_withdraw_3,

    // helper girls
    let_girl_work,
    girl_ad,
    get_girl_reward,
    get_girl_extraReward,

    // ads
    show_ad,
    show_interstitial_ad
}
