/*
 * Prepares the save database at startup. It opens test.db, creates and seeds the FaillTimes,
 * HelpTimes, GK and GameData tables when they are missing, and re-marks the levels in unLockLevels
 * as unlocked when GK already exists. It then has GameDataManager, GKDataManager and
 * FaillTimesDataManager load their data, rechecks GameData when that table already existed, and
 * calls Go to flag the logo object that data handling is done.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserDataInit : SingleClass<UserDataInit>
{
    private int IsHaveCloudDate;

    private string WjsonPath = string.Empty;



   
    /// <summary>
    /// 0时刷新数据 游戏第一次进入调用  1充值成功刷新数据
    /// </summary>
    /// <param name="type"></param>
    public void Init(int type = 0)
    {
        const string SecondUserFileName = "cloud archive not exist"; // 如果云端没有存档的话，下载的就是这个。  
        WjsonPath = Application.persistentDataPath + "/"; // 当前存档目录  


        SingleClass<GameInit>.Instance.setBgRandomNum();

        //初始化sqlite
        //判断 如果数据表不存在 就创建并且插入初始数据 否则判别是否读取existdata进行初始化数据
        string str = "data source=" + Application.persistentDataPath + "/" + "test.db";
       
        Debug.Log(str);
        SQLiteHelper sh = new SQLiteHelper(str);
        
       
        //闯关游戏
        bool  returnbool = sh.IsExist("FaillTimes");
        if (returnbool == false)
        {
            sh.CreateTable("FaillTimes", FaillTimesData.colNames, FaillTimesData.colTypes);
            // Seeds 15 rows, one per level, with the first two columns both equal to the index i
            // and zeros in the other two.
            for (int i = 0; i < 15; i++)
            {
                FaillTimesData.gameDatas = new string[] { i.ToString(), i.ToString(), 0.ToString(),0.ToString() };
                sh.InsertValues("FaillTimes", FaillTimesData.gameDatas);
            }      
        }

        //帮助
        bool returnbool1 = sh.IsExist("HelpTimes");
        if (returnbool1 == false)
        {
            sh.CreateTable("HelpTimes", new string[] { "id", "Times", "IsAdd", "UnlockTime", "todayGk" }, new string[] { "int", "int", "int", "VARCHAR(10)", "int" });
            // The date value carries its own double quotes, unlike the numeric strings beside it.
            const string StrTime = "\"0000-00-00\"";
            // One row with id 0, whose starting help count comes from GameInit.HelpTimes.
            string[] titminsert = new string[] { 0.ToString(), SingleClass<GameInit>.Instance.HelpTimes.ToString(), 0.ToString(), StrTime, 0.ToString() };
            sh.InsertValues("HelpTimes", titminsert);
        }
        

        bool gktbool = sh.IsExist("GK");
        if (gktbool == false)
        {
            //关卡数据表
            sh.CreateTable("GK", GKData.colNames, GKData.colTypes);
            for (int i = 0; i < 15; i++)
            {
                int unlock = 0;
                // Row i is for level i + 1, so with unLockLevels {1,2,3,4,5}, rows 0 to 4 are
                // seeded with unLock 1 and rows 5 to 14 with 0.
                for (int j = 0; j < unLockLevels.Length; j++)
                {
                    if (i == unLockLevels[j]-1)
                    {
                        unlock = 1;
                    }
                }
                GKData.gameDatas = new string[] { i.ToString(), i.ToString(), 0.ToString(), unlock.ToString(), 0.ToString() };

                sh.InsertValues("GK", GKData.gameDatas);
            }
            
        }
        else
        {
            // Uses only the last entry: gkid below 5 gives rows 0 to 4. This matches the seeding
            // loop only while unLockLevels runs 1..n in ascending order.
            sh.UpdateValues("GK", new string[] { "unLock" }, new string[] { 1.ToString() }, "gkid", "<", unLockLevels[unLockLevels.Length-1].ToString());
        }
      

        bool gamebool = sh.IsExist("GameData");
        if(gamebool==false)
        {
            sh.CreateTable("GameData", GameData.colNames, GameData.colTypes);
            //游戏主要数据表
            sh.InsertValues("GameData", GameData.gameDatas);
        }
    


        sh.CloseConnection();
        GameDataManager.InitGameData();
        //初始化过关数据
        GKDataManager.InitGameData();
        //闯关游戏
        FaillTimesDataManager.InitGameData();


        // For an existing GameData table, CheckTable runs after the first load, and the data is
        // then loaded a second time.
        if(gamebool==true)
        {
            GameDataManager.CheckTable();
            GameDataManager.InitGameData();
        }


        sh.CloseConnection();
        Go();
    }

    //之后再进入游戏
    public void Go()
    {
        GameObject go_Sprite_EvneNexlogo = GameObject.Find("Sprite_EvneNexlogo");
        // Requires a scene object named Sprite_EvneNexlogo carrying Sprite_EvneNexlogoCtrlSelf;
        // if the object is missing, Find returns null and this line throws.
        if (go_Sprite_EvneNexlogo.GetComponent<Sprite_EvneNexlogoCtrlSelf>().IsOverChuLiDate == false)
        {
            go_Sprite_EvneNexlogo.GetComponent<Sprite_EvneNexlogoCtrlSelf>().IsOverChuLiDate = true;
        }
        //得到存档数据结束 所以logo白底加载完成 就变成logo游戏片头
    }
    /// <summary>
    /// 解锁关卡
    /// </summary>
    public static int[] unLockLevels = new int[] { 1, 2, 3, 4, 5};//解锁关卡
}
