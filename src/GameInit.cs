/*
 * Holds the game's tuning values and a few session values in one singleton, read through
 * SingleClass<GameInit>.Instance. Most values are fixed by initializers behind getters or private
 * setters. They are grouped by name prefix into speeds, per-step changes, caps, intervals, and
 * position and scale limits. The settable properties carry state such as the current level and
 * fight type. It also keeps one random background number, which is chosen on request.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GameInit : SingleClass<GameInit>
{
    public float WaitIceLionBack { get;private set; } = 3.1f;

    /// <summary>
    /// The getter always returns release, and QuDaoId below always returns AppStore.
    /// </summary>
    public APKType APKtype
    {
        get
        {
            return APKType.release;
        }
    }

    public QuDaoType QuDaoId
    {
        get
        {
            return QuDaoType.AppStore;
        }
    }

    public int InFightType { get; set; }

    public int HelpTimes { get; private set; }

    public bool IsLoadIceLion { get; set; }

    public int GKType { get; set; }

    public int NowGKid { get; set; }

    public int AllMoveDownScore { get; private set; } = 32;

    public UnityEngine.GameObject UIRoot_Login { get; set; }

    public int LevelID { get; set; }

    public float CameraFarMax { get; private set; } = 1.5f;

    /// <summary>
    /// 1080 / 1080f * 100f evaluates to 100.
    /// </summary>
    public float ScreenScaleXiSu { get; private set; } = 1080 / 1080f * 100f;

    /// <summary>
    /// EventAnalyticsManager treats level IDs of 16 or more as out of range.
    /// </summary>
    public int GKNum { get; private set; } = 16;

    public int HomeScrollViewItemJanGe { get; private set; } = 60;

    /// <summary>
    /// Integer arithmetic: 1200 * 66 = 79200, divided by 12 gives 6600.
    /// </summary>
    public int HomeScrollViewItemPosY { get; private set; } = 1200 * 66 / 12;

    public float HomeScrollViewItemDownTime { get; private set; } = 0.2f;

    public float HomeScrollViewItemScaleTime { get; private set; } = 0.4f;

    public float HomeScrollViewItemChangeTimeMin { get; private set; } = 0.3f;

    public float HomeScrollViewItemChangeTimeMax { get; private set; } = 0.6f;

    public int HomeScrollViewItemStartNum { get; private set; } = 5;

    public int HomeScrollViewItemStartPosY { get; private set; } = 50;

    public int HomeScrollViewItemStartPosInitX { get; private set; } = -385;

    public int HomeScrollViewItemStartOverHowUnlock { get; private set; } = 3;

    /// <summary>
    /// Together with ScreenH this gives 1080 by 2160, a 1:2 ratio.
    /// </summary>
    public float ScreenW { get; private set; } = 1080;

    public float CamareSize { get; private set; } = 1080 / 100f;

    /// <summary>
    /// Settable and 0 until assigned, unlike the fixed CamareSize above it.
    /// </summary>
    public float CurrCamareSize { get; set; } = 0f;

    public float ScreenH { get; private set; } = 2160;

    public int GKoneGunNum { get; private set; } = 6;

    public float GKoneGunScaleXmin { get; private set; } = 0.9f;

    public float GKoneGunScaleXmax { get; private set; } = 1.1f;

    public float GKoneRenX { get; private set; } = 1.3f;

    public PostionType GKWhiteRenInitPos { get; } = PostionType.Right;

    public PostionType GKBlackRenInitPos { get; } = PostionType.Left;

    public int GKOneGunInitDownSpeed { get; } = 250;

    public int GKOneGunDownSpeedPerAdd { get; } = 8;

    public int GKOneGunDownSpeedMax { get; } = 1400;

    public float GKOneCreateGunTimeInit { get; } = 2.8f;

    public float GKOneCreateGunTimeMin { get; } = 1.3f;

    /// <summary>
    /// From 2.8, about 21 steps of -0.07 bring the interval down to the 1.3 minimum.
    /// </summary>
    public float GKOneCreateGunTimePreAdd { get; } = -0.07f;

    public int GKOneCreateGunTimeChangScore_1 { get; } = 80;

    public float GKOneCreateGunTimeChang_1 { get; } = 1.15f;

    public int GKOneCreateGunTimeChangScore_2 { get; } = 150;

    public float GKOneCreateGunTimeChang_2 { get; } = 1f;

    public int GKOneCreateGunTimeChangScore_3 { get; } = 200;

    public float GKOneCreateGunTimeChang_3 { get; } = 0.9f;

    public int GKOneCreateGunTimeChangScore_4 { get; } = 260;

    public float GKOneCreateGunTimeChang_4 { get; } = 0.8f;

    public float GKOneGunScaleXiShuPreAdd { get; } = 0.02f;

    public float GKOneGunScaleXiShuMax { get; } = 0.4f;

    private int gktowKuaiNumPerCen;
    /// <summary>
    /// Settable, with no initializer, so it reads 0 until it is assigned.
    /// </summary>
    public int GKtwoKuaiNumPerCen { get { return gktowKuaiNumPerCen; }set { gktowKuaiNumPerCen = value; } }

    public float GKtwoRenX { get; private set; } = 1.79f;

    public int GKTwoKuaiNum { get; } = 9;

    public int GKTwoKuaiInitDownSpeed { get; } = 280;

    public int GKTwoKuaiDownSpeedPerAdd { get; } = 5;

    public int GKTwoKuaiDownSpeedMax { get; } = 1200;

    public float GKTwoCreateKuaiTimeInit { get; } = 3f;

    public float GKTwoCreateKuaiTimeMin { get; } = 1.1f;

    public float GKTwoCreateKuaiTimePreAdd { get; } = -0.04f;

    public int GKTwoCreateKuaiTimeChangScore_1 { get; } = 75;

    public float GKTwoCreateKuaiTimeChang_1 { get; } = 0.95f;

    public int GKTwoCreateKuaiTimeChangScore_2 { get; } = 125;

    public float GKTwoCreateKuaiTimeChang_2 { get; } = 0.8f;

    public int GKThreeGunInitSpeed { get; } = 65;

    public float GKthreeRenX { get; private set; } = 1.3f;

    public int GKthreeGunNum { get; } = 6;

    public float GKthreeGunScaleXmin { get; private set; } = 0.9f;

    public float GKthreeGunScaleXmax { get; private set; } = 1.1f;

    public int GKthreeGunDownSpeedMax { get; } = 650;

    public int GKthreeGunDownSpeedPerAdd { get; } = 6;

    public float GKthreeGunScaleXiShuMax { get; } = 0.5f;

    public float GKthreeGunScaleXiShuPreAdd { get; } = 0.02f;

    /// <summary>
    /// 164 / 200f evaluates to 0.82.
    /// </summary>
    public float GKthreeGunChaZhi { get; } = 164 / 200f;

    public float GKfourRenX { get; private set; } = 1.79f;

    public int GKfourGunNum { get; private set; } = 6;

    /// <summary>
    /// GKfourGunMgr uses this as the slide rate, so a normal gun slide takes 1/12 s.
    /// </summary>
    public float GKfourGunInitSpeed { get; } = 12f;

    /// <summary>
    /// 57 / 200f evaluates to 0.285.
    /// </summary>
    public float GKfourGunChaZhi { get; } = 57 / 200f;

    /// <summary>
    /// Bounds of the white gun's bob in GKfourGunMgr, which switches direction on exact equality
    /// with these two values.
    /// </summary>
    public float GKfourWhiteGunHmin { get; } = -1.75f;

    public float GKfourWhiteGunHmax { get; } = 1.75f;

    /// <summary>
    /// From 0.02, twelve steps of 0.008 reach 0.116, and a thirteenth would pass the 0.12 cap.
    /// </summary>
    public float GKfourGunUpDownSpeedInit { get; } = 0.02f;

    public float GKfourGunUpDownSpeedMax { get; } = 0.12f;

    public float GKfourGunDownUpSpeedPerAdd { get; } = 0.008f;

    public float GKfiveRenX { get; private set; } = 2.4f; 

    public int GKfiveBallInitDownSpeed { get; } = 250;

    public int GKfiveBallDownSpeedPerAdd { get; } = 5;

    public int GKfiveBallDownSpeedMax { get; } = 800;

    public float GKfiveCreateBallTimeInit { get; } = 2f;

    public float GKfiveCreateBallTimeMin { get; } = 1.1f;

    public float GKfiveCreateBallTimePreAdd { get; } = -0.01f;

    public float GKsixRenX { get; private set; } = 1.8f;

    public int GKsixBallInitDownSpeed { get; } = 200;

    public int GKsixBallDownSpeedPerAdd { get; } = 3;

    public int GKsixBallDownSpeedMax { get; } = 500;

    public float GKsixCreateBallTimeInit { get; } = 2.3f;

    public float GKsixCreateBallTimeMin { get; } = 1.6f;

    public float GKsixCreateBallTimePreAdd { get; } = -0.01f;

    public float GKsixChangeBallTimeInit { get; } = 1f;

    public float GKsixChangeBallTimeMin { get; } = 0.7f;

    public float GKsixChangeBallTimePreAdd { get; } = -0.01f;

    public int GKsevenChangeGameTypeScorMin { get; } = 10;

    public int GKsevenChangeGameTypeScorMax { get; } = 20;

    /// <summary>
    /// Holds -1 until setBgRandomNum has been called.
    /// </summary>
    private int BgRandomNum = -1;
    public void setBgRandomNum()
    {
        // Integer Random.Range excludes its upper bound, so the result is 1 to 6.
        BgRandomNum = UnityEngine.Random.Range(1, 7);
    }

    public int getBgRandomNum()
    {
        return BgRandomNum;
    }
}
