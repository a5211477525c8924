/*
 * Plays sound effects by attaching an AudioSource to a given GameObject and loading its clip from
 * Resources under UIPrefab/Music. It also controls the background AudioSource on the main camera.
 * IsPlay gates every effect; OnOff toggles it together with the background track, and
 * ChangeMainMusic swaps that track.
 */
using UnityEngine;

public class MusicMgr : SingleClass<MusicMgr>
{
    int music_ha_type = 0;
    public bool IsPlay=true;
    /// <summary>
    /// 点击音效
    /// </summary>
    /// <param name="obj"></param>
    public void AddClickMusic(GameObject obj)
    {
        if (IsPlay == false)
            return;

        //获取音效AS
        AudioSource AS = obj.GetComponent<AudioSource>();

        // The hit clip is loaded only when the AudioSource is newly added; an existing AudioSource
        // replays whatever clip it already holds.
        if (AS == null)
        {
            //如果资源没有音效AS就添加
            AS = obj.AddComponent<AudioSource>();
            AS.clip = Resources.Load("UIPrefab/Music/hit", typeof(AudioClip)) as AudioClip;
        }
        AS.Play();
    }

    public void PlayMusci(GameObject obj,string MusicName)
    {
        if (IsPlay == false)
            return;

        // A null or inactive target is replaced by a new empty GameObject, which stays in the
        // scene after the sound plays.
        if (obj == null || obj.activeSelf == false)
        {
            //如果资源没有找到就自己创建
            obj = new GameObject();
        }
        //获取音效AS
        AudioSource AS = obj.GetComponent<AudioSource>();

        // MusicName is used only on the first call for an object; a later call with another name
        // on the same object replays the first clip.
        if (AS == null)
        {
            //如果资源没有音效AS就添加
            AS = obj.AddComponent<AudioSource>();
            AS.clip = Resources.Load("UIPrefab/Music/" + MusicName, typeof(AudioClip)) as AudioClip;
        }
        AS.Play();
    }
    /// <summary>
    /// 音效开关
    /// </summary>
    public void OnOff()
    {
        if (IsPlay == true)
        {
            IsPlay = false;
            Camera.main.GetComponent<AudioSource>().Stop();
        }
        else
        {
            IsPlay = true;
            Camera.main.GetComponent<AudioSource>().Play();
        }
    }

    public void PlayEffHa()
    {

       
        // music_ha_type alternates between 0 and 1, so successive calls play ha1, ha2, ha1 and so
        // on. Each call reuses a scene object with that name if one exists.
        if (music_ha_type == 0)
        {
            //找到特定的资源名称
            GameObject ha1Obj = GameObject.Find("ha1");
            if (ha1Obj != null)
            {
                PlayMusci(ha1Obj, "ha1");
            }
            else
            {
                PlayMusci(new GameObject("ha1"), "ha1");
            }
            music_ha_type = 1;
        }
        else if (music_ha_type == 1)
        {
            //找到特定的资源名称
            GameObject ha2Obj = GameObject.Find("ha2");
            if (ha2Obj != null)
            {
                PlayMusci(ha2Obj, "ha2");
            }
            else
            {
                PlayMusci(new GameObject("ha2"), "ha2");
            }
            music_ha_type = 0;
        }
      

    }

    /// <summary>
    /// 1 休闲的  2 紧张的
    /// </summary>
    /// <param name="type"></param>
    public void ChangeMainMusic(int type)
    {
        //原曲停止
        Camera.main.GetComponent<AudioSource>().Stop();
        string fineName="UIPrefab/Music/bg";
        switch (type)
        {
            case 1:
                fineName = "UIPrefab/Music/bg";
                break;
            default:
                break;
        }
        // The stopped track is always replaced, but playback resumes only while IsPlay is true, so
        // a muted state survives the change.
        Camera.main.GetComponent<AudioSource>().clip = Resources.Load(fineName, typeof(AudioClip)) as AudioClip;
        if (IsPlay)
            Camera.main.GetComponent<AudioSource>().Play();
    }
}
