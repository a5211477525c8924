/*
 * Plays a list of PlayableDirectors one after another. OnEnable restarts from the first entry.
 * PlayNext runs the current entry's end callback, skips inactive entries, plays the next director,
 * runs its begin callback and schedules itself again after that director's duration. An entry
 * marked dontWait also starts the following entry at once, so several directors can run together.
 * Pause and Resume stop and restart both the current director and the pending PlayNext. Callbacks
 * are stored one per entry key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

[ExecuteInEditMode]
public class TimeLineSequence : MonoBehaviour
{
    /// <summary>
    /// Counts every entry, inactive ones included.
    /// </summary>
    public int Length { get { return animationSequenceDirectors.Length; } }
    [Serializable]
    public struct ConditionalDirector
    {
        public string key;
        public bool active;
        public PlayableDirector director;
        public bool dontWait;
    }

    [SerializeField]
    private ConditionalDirector[] animationSequenceDirectors;
    /// <summary>
    /// -1 means nothing has played yet. After the last entry it reaches Length.
    /// </summary>
    private int m_currentIndex = -1;
    /// <summary>
    /// The current director's time when Pause was called.
    /// </summary>
    private double stackDirectorTime;
    // controller sfx/action..  before animation playback
    private Dictionary<string, Action> beginCallback = new Dictionary<string, Action>();
    // controller sfx/action..  after animation playback
    private Dictionary<string, Action> endCallback = new Dictionary<string, Action>();

    #region MOnobehavior Function
    [ExecuteInEditMode]
    private void Reset()
    {
        // Builds one active, waiting entry per child object. The key is the child's name and the
        // director is the child's PlayableDirector, which is null when the child has none.
        List<ConditionalDirector> temp = new List<ConditionalDirector>();
        for (int i = 0; i < transform.childCount; i++)
        {
            ConditionalDirector newOptions = new ConditionalDirector();
            newOptions.director = transform.GetChild(i).GetComponent<PlayableDirector>();
            newOptions.active = true;
            newOptions.key = transform.GetChild(i).gameObject.name;
            temp.Add(newOptions);
        }
        animationSequenceDirectors = temp.ToArray();
    }

    private void Awake()
    {

    }

    [ExecuteInEditMode]
    private void OnEnable()
    {
        // Resetting the index here restarts the sequence each time the component is enabled.
        m_currentIndex = -1;
        PlayNext();
    }
    #endregion


    #region PublicMethod
    public void Stop(string a_key)
    {

        for (int i = 0; i < animationSequenceDirectors.Length; i++)
        {
            if (animationSequenceDirectors[i].key.Equals(a_key))
            {
                animationSequenceDirectors[i].director.Stop();
                break;
            }
        }
    }
    [ExecuteInEditMode]
    public void PlayNext()
    {
        Debug.Log("PlayNext");
        // Dropping any pending timed call leaves at most one scheduled advance, so an early
        // outside call does not also trigger a later duplicate.
        CancelInvoke("PlayNext");
        if (m_currentIndex != -1 && endCallback.ContainsKey(animationSequenceDirectors[m_currentIndex].key))
        {
            endCallback[animationSequenceDirectors[m_currentIndex].key]();
        }
        m_currentIndex++;
        // Example: entries A (active), B (inactive), C (active) with index 0. The index moves to
        // 1, skips B and plays C at 2.
        while (m_currentIndex < animationSequenceDirectors.Length && !animationSequenceDirectors[m_currentIndex].active)
        {
            m_currentIndex++;
        }
        // Past the last entry nothing plays and nothing more is scheduled.
        if (m_currentIndex < animationSequenceDirectors.Length)
        {
            animationSequenceDirectors[m_currentIndex].director.Play();
            if (beginCallback.ContainsKey(animationSequenceDirectors[m_currentIndex].key))
            {
                beginCallback[animationSequenceDirectors[m_currentIndex].key]();
            }
            // The director's duration in seconds becomes the delay before the next advance.
            Invoke("PlayNext", (float)animationSequenceDirectors[m_currentIndex].director.duration);
            // The recursive call cancels the invoke just scheduled and runs this entry's end
            // callback right after its begin callback. The next timed advance therefore follows
            // the later entry's duration.
            if (animationSequenceDirectors[m_currentIndex].dontWait)
            {
                PlayNext();
            }
        }
    }
    /// <summary>
    /// Sets every entry with a matching key. The change affects only entries the sequence has not
    /// yet reached.
    /// </summary>
    public void SetSwitchValue(string a_key, bool a_active)
    {
        for (int i = 0; i < animationSequenceDirectors.Length; i++)
        {
            if(a_key.Equals(animationSequenceDirectors[i].key))
            {
                animationSequenceDirectors[i].active = a_active;
            }
        }
    }
    /// <summary>
    /// Replaces any begin callback already stored under the key.
    /// </summary>
    public void AddBeginCallback(string a_key, Action a_action)
    {
        beginCallback[a_key] = a_action;
    }
    /// <summary>
    /// Replaces any end callback already stored under the key.
    /// </summary>
    public void AddEndCallback(string a_key, Action a_action)
    {
        endCallback[a_key] = a_action;
    }
    /// <summary>
    /// Stops every director and drops the pending advance. The index stays where it was, and no end
    /// callback runs.
    /// </summary>
    public void SkipAll()
    {
        CancelInvoke("PlayNext");
        for (int i = 0; i < animationSequenceDirectors.Length; i++)
        {
            animationSequenceDirectors[i].director.Stop();
        }
    }
    public void Pause()
    {
        if (m_currentIndex < 0 || m_currentIndex >= Length)
            return;
        CancelInvoke("PlayNext");
        // The time is saved before pausing so Resume can reschedule the advance.
        stackDirectorTime = animationSequenceDirectors[m_currentIndex].director.time;
        animationSequenceDirectors[m_currentIndex].director.Pause();
    }

    public void Resume()
    {
        if (m_currentIndex < 0 || m_currentIndex >= Length)
            return;
        // Schedules the next advance for the time the current director has left and resumes it.
        Invoke("PlayNext", (float)(animationSequenceDirectors[m_currentIndex].director.duration - stackDirectorTime));
        animationSequenceDirectors[m_currentIndex].director.Resume();
    }

    /// <summary>
    /// Returns the duration of the first entry with a matching key. It returns 0 when no key
    /// matches.
    /// </summary>
    public double GetTimelineDuration(string a_timelineKey)
    {
        for (int i = 0; i < animationSequenceDirectors.Length; i++)
        {
            if (animationSequenceDirectors[i].key.Equals(a_timelineKey))
            {
                return animationSequenceDirectors[i].director.duration;
            }
        }

        return 0;
    }
    #endregion
}
