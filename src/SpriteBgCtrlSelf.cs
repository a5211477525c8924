/*
 * Colors and animates the background sprite and keeps it across scene loads. Start reads a
 * background number, tints the sprite from an 8-entry color table and loads the matching
 * decoration set; the set's children are collected with random speeds and scattered across the
 * screen. After StartMoveOml, Update moves each piece on every unpaused frame, right for sets 5
 * and 6 and down for the rest, and wraps pieces that leave the screen to the opposite edge. Again
 * switches to the current level's set, or only recolors if the number is unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SpriteBgCtrlSelf : MonoBehaviour
{
    private int BgRandomNum;

    /// <summary>
    /// Color table indexed by the mapped background number minus 1, with matching entries in R, G
    /// and B.
    /// </summary>
    private float[] R = new float[8] { 81f, 204f, 199f, 226f, 226f, 77f, 136f, 84f };
    private float[] G = new float[8] { 193f, 204f, 178f, 168f, 162f, 77f, 121f, 185f };
    private float[] B = new float[8] { 211f, 204f, 153f, 185f, 109f, 77f, 201f, 136f };

    /// <summary>
    /// Half-width and half-height of the scatter area, so x spans -3 to 3 and y spans -7 to 7.
    /// </summary>
    private float pao_scope_x = 3f;
    private float pao_scope_y = 7f;
    /// <summary>
    /// Column width and row height per piece, set by getOml from the child count.
    /// </summary>
    private float per_x;
    private float per_y;
    private bool isMove = false;
    private float downSpeedMin = 0.003f;
    private float downSpeedMax = 0.01f;
    private float rightSpeedMin = 0.003f;
    private float rightSpeedMax = 0.01f;
    private List<float> downSpeedList = new List<float> { };
    private List<float> rightSpeedList = new List<float> { };
    private ArrayList OmlList = new ArrayList();
    private SpriteRenderer spriteRenderer;
    void Awake()
    {
        // Movement steps are per frame with no deltaTime, so drift speed follows this frame rate.
        Application.targetFrameRate = 60;
    }
    void Start()
    {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        DontDestroyOnLoad(gameObject);
        BgRandomNum = SingleClass<GameInit>.Instance.getBgRandomNum();
        // Coloring runs first because loadOrnamental rerolls numbers above 6 to 1..6, while
        // ChangeBgColor maps 7..15 to their own colors.
        ChangeBgColor();
        loadOrnamental();
    }
    // Update is called once per frame
    void Update()
    {
        if (isMove && !PausePanel.IsPause)
        {
            MoveOml();
            CheckOml();
        }
    }
    public void Again()
    {
        // If the number is unchanged, only the color is refreshed; isMove and the pieces stay as
        // they are.
        if (BgRandomNum == SingleClass<GameInit>.Instance.NowGKid)
        {
            ChangeBgColor();
            return;
        }
        // The lists are cleared because getOml appends to them; movement stops until the new set
        // is collected.
        isMove = false;
        downSpeedList.Clear();
        rightSpeedList.Clear();
        OmlList.Clear();
        BgRandomNum = SingleClass<GameInit>.Instance.NowGKid;
        ChangeBgColor();
        // The third child is taken to be the loaded decoration set. It is taken off the background
        // before it is destroyed, so the load below cannot find and reuse it.
        if (gameObject.transform.childCount == 3)
        {
            GameObject OldOrnamental = gameObject.transform.GetChild(2).gameObject;
            OldOrnamental.transform.parent = null;
            Destroy(OldOrnamental);
        }
        loadOrnamental();
        StartMoveOml();
    }
    /// <summary>
    /// 开始运作组件
    /// </summary>
    public void goOml()
    {
        getOml();
        changePosOml();
    }
    /// <summary>
    /// 获取所有组件
    /// </summary>
    void getOml()
    {
        
        Transform OldOrnamental = gameObject.transform.Find("BgOrnamental" + BgRandomNum.ToString());
        // Example: 4 children give per_x 1.5 and per_y 3.5, so child 0 scatters in x -3..-1.5,
        // child 1 in -1.5..0, and so on.
        int ChileCount = OldOrnamental.childCount;
        per_x = (pao_scope_x * 2) / ChileCount;
        per_y = (pao_scope_y * 2) / ChileCount;
        for (int i = 0; i < ChileCount; i++)
        {

            Transform OldChile = OldOrnamental.GetChild(i);
            OmlList.Add(OldChile);
            // Each piece gets its own speeds, 0.003 to 0.01 units per frame, found by its list
            // index.
            downSpeedList.Add(RandomSpeed(downSpeedMin, downSpeedMax));
            rightSpeedList.Add(RandomSpeed(rightSpeedMin, rightSpeedMax));
        }
    }
    public void loadOrnamental()
    {
        if (BgRandomNum > 6)
        {
            // Numbers above 6 are replaced by a random set from 1 to 6, since the int upper bound
            // 7 is excluded.
            BgRandomNum = UnityEngine.Random.Range(1, 7);
        }
        // The set is loaded only if no child of that name exists, so an existing one is reused;
        // goOml runs either way.
        if (gameObject.transform.Find(WindowType.BgOrnamental.ToString() + BgRandomNum.ToString()) == null)
        {
            GameObject mWindow = SingleClass<UIWindowMgr>.Instance.LoadWindow(WindowType.BgOrnamental, BgRandomNum);
            mWindow.transform.localPosition = new Vector3(0, -(SingleClass<GameInit>.Instance.CamareSize - SingleClass<GameInit>.Instance.CurrCamareSize));
            mWindow.transform.parent = gameObject.transform;

        }
        goOml();
    }
    /// <summary>
    /// 更改组件位置
    /// </summary>
    void changePosOml()
    {
        List<int> DiceList = new List<int> { };
        for (int i = 0; i < OmlList.Count; i++)
        {
            DiceList.Add(i);
        }
        for (int i = 0; i < DiceList.Count; i++)
        {
            int slot = UnityEngine.Random.Range(0, OmlList.Count - 1);
            int dice = DiceList[i];
            DiceList.RemoveAt(i);
            DiceList.Insert(slot, dice);
        }
        // Sets 5 and 6 line pieces along the bottom edge: each y puts the sprite half its height
        // above -Screen.height / ScreenScaleXiSu / 2, and x still falls in its own column.
        if (BgRandomNum == 5 || BgRandomNum == 6)
        {
            float posY = -Screen.height / SingleClass<GameInit>.Instance.ScreenScaleXiSu / 2;
            for (int i = 0; i < OmlList.Count; i++)
            {
                Transform curr = OmlList[i] as Transform;
                float size_y = curr.gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
                curr.localPosition = GetRandomPoint(i * per_x - pao_scope_x, (i + 1) * per_x - pao_scope_x, posY + (size_y / 2), posY + (size_y / 2));
            }
        }
        else
        {
            for (int i = 0; i < OmlList.Count; i++)
            {
                Transform curr = OmlList[i] as Transform;
                // Other sets scatter each piece in its own column at any height from -7 to 7.
                curr.localPosition = GetRandomPoint(i * per_x - pao_scope_x, (i + 1) * per_x - pao_scope_x, -pao_scope_y, pao_scope_y);
            }
        }
    }
    /// <summary>
    /// 移动所有组件
    /// </summary>
    void MoveOml()
    {
        for (int i = 0; i < OmlList.Count; i++)
        {
            Transform curr = OmlList[i] as Transform;
            // A destroyed piece ends the loop, so the pieces after it are not moved this frame.
            if (curr == null)
            {
                break;
            }
            if (BgRandomNum == 5 || BgRandomNum == 6)
            {
                curr.Translate(rightSpeedList[i] * Vector2.right, Space.Self);
            }
            else
            {
                curr.Translate(downSpeedList[i] * Vector2.down, Space.Self);
            }
        }
    }
    //开始移动
    public void StartMoveOml()
    {
        isMove = true;
    }
    /// <summary>
    /// 判断位置，重置坐标
    /// </summary>
    void CheckOml()
    {
        for (int i = 0; i < OmlList.Count; i++)
        {
            Transform curr = OmlList[i] as Transform;
            if (curr == null)
            {
                break;
            }
            if (BgRandomNum == 5 || BgRandomNum == 6)
            {
                // A piece wraps only once it is half its size past the right edge, and it
                // reappears fully outside the left edge at the same height, so it slides back into
                // view.
                float size_x = curr.gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
                if (curr.localPosition.x > Screen.width / SingleClass<GameInit>.Instance.ScreenScaleXiSu / 2 + (size_x / 2))
                {
                    float posY = curr.localPosition.y;
                    curr.localPosition = new Vector2(-(Screen.width / SingleClass<GameInit>.Instance.ScreenScaleXiSu / 2) - (size_x / 2), posY);
                }
            }
            else
            {
                // In downward sets, a piece half its height below the bottom edge reappears just
                // above the top, keeping its x.
                float size_y = curr.gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
                if (curr.localPosition.y < -Screen.height / SingleClass<GameInit>.Instance.ScreenScaleXiSu / 2 - (size_y / 2))
                {
                    float posX = curr.localPosition.x;
                    curr.localPosition = new Vector2(posX, (Screen.height / SingleClass<GameInit>.Instance.ScreenScaleXiSu / 2) + (size_y / 2));
                }
            }
        }
    }
    /// <summary>
    /// 获取随机位置
    /// </summary>
    Vector2 GetRandomPoint(float x_min, float x_max, float y_min, float y_max)
    {
        Vector2 randpos = new Vector2(UnityEngine.Random.Range(x_min, x_max), UnityEngine.Random.Range(y_min, y_max));
        return randpos;
    }
    float RandomSpeed(float speedMin, float speedMax)
    {
        return UnityEngine.Random.Range(speedMin, speedMax);
    }
    /// <summary>
    /// 更改背景颜色
    /// </summary>
    void ChangeBgColor()
    {
        // Example: 12 maps to 8, giving color index 7; numbers 1 to 6 use entries 0 to 5 directly.
        int TrueBgRandomNum = BgRandomNum;
        if (BgRandomNum > 6)
        {
            switch (BgRandomNum)
            {
                case 7: TrueBgRandomNum = 1; break;
                case 8: TrueBgRandomNum = 3; break;
                case 9: TrueBgRandomNum = 5; break;
                case 10: TrueBgRandomNum = 7; break;
                case 11: TrueBgRandomNum = 6; break;
                case 12: TrueBgRandomNum = 8; break;
                case 13: TrueBgRandomNum = 2; break;
                case 14: TrueBgRandomNum = 4; break;
                case 15: TrueBgRandomNum = 1; break;
                default: break;
            }
        }
        int colorIndex = TrueBgRandomNum - 1;
        spriteRenderer.color = hexColor(R[colorIndex], G[colorIndex], B[colorIndex]);
    }
    public Color hexColor(float r, float g, float b)
    {
        // Converts 0–255 channel values to Unity's 0–1 range, with alpha 1.
        Color color = new Color(r / 255f, g / 255f, b / 255f);
        return color;
    }
}
