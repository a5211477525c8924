/*
 * Animates numeric labels on the end screen and runs the ad countdown. ScoreAnimation adds DOTween
 * tweens to one kept sequence, so each count-up is queued after the previous one. AdTime counts
 * totalTime down and updates the label and fill of OverContainerCenterCtrlSelf. When it reaches
 * zero with the end panel still open, it calls VideoTimerEnd. Update drains totalTime six times
 * faster while the screen is pressed or touched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class OverNumAnimator : MonoBehaviour
{
	#region 变量

	UILabel label;
	//渐变时间
	[SerializeField] private float duration = 1f;

	private Sequence mScoreSequence;

	public OverContainerCenterCtrlSelf overContainerCenterCtrlSelf;
	private bool ShowAd = false;
	private float totalTime = 0f;

	#endregion
	
	void Start()
	{
	    label = gameObject.GetComponent<UILabel>();
	
		mScoreSequence = DOTween.Sequence();
		mScoreSequence.SetAutoKill(false);
	}

	void Update()
	{
		int scale = 1;
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.touchCount > 0)
		{
			// Holding a press speeds up the countdown. A 5 second countdown lasts about 0.83
			// seconds if held the whole time.
			scale = 6;
		}
		else
		{
			scale = 1;
		}

		totalTime -= Time.deltaTime * scale;
	}

	public void StartAnimate(int a_start, int a_end)
	{
		ScoreAnimation(label, a_start, a_end, duration, GUIUtils.GetTermTranslation("OVER_CURRENTSCORE"));
	}

	public void CurrentScore()
	{
		// Ends 0.01 seconds before the star timelines, and is clamped to zero when no stars were
		// earned.
		double starsDuration = (OverContainerCenterCtrlSelf.Instance.StarsTimeDuration() - 0.01);
		starsDuration = Mathf.Max(0, (float)starsDuration);
		ScoreAnimation(label, 0, overContainerCenterCtrlSelf.fightCtrl.Score, (float)starsDuration, GUIUtils.GetTermTranslation("OVER_CURRENTSCORE"));
	}

	public void NextStarScores()
	{
		ScoreAnimation(label, 0, overContainerCenterCtrlSelf.starRewardNum, duration, string.Empty);
	}
	
	public void ShowAdCountDown()
	{
		StartCoroutine(AdTime(5f));
		ShowAd = true;
	}

	//一个一个出来(dota时价的动画)
	IEnumerator ScoreAnimator(UILabel label, int start, int end, string str = "")
	{
		// For example, counting from 0 to 50 with duration 1 waits 0.02 seconds per step.
		int diff = end > start ? end - start : end;
		var waitTime = duration / diff;
		for (int i = start; i <= end; i++)
		{
			if(string.IsNullOrEmpty(str))
				label.text = str + i.ToString();
			else
				label.text = string.Format(str, i.ToString());
            yield return new WaitForSeconds(waitTime);
		}
	}

	//过渡动画
	void ScoreAnimation(UILabel label, int start, int end, float duration, string str = "")
	{
		mScoreSequence.Append(DOTween.To(
			(value) =>
			{
				// Floored so that the label only shows whole numbers. An empty str shows the bare
				// number, and otherwise the number fills the {0} slot of the term.
				var number = System.Math.Floor(value);
				if(string.IsNullOrEmpty(str))
					label.text = str + number;
				else
					label.text = string.Format(str, number);
			}, start, end, duration)
		);
	}
	
	void OnDisable()
	{
		this.CancelInvoke("ScoreAnimator");
	}

	// The sequence is not auto-killed, so it goes with this object.
	void OnDestroy()
	{
		if (mScoreSequence != null)
			mScoreSequence.Kill();
	}

	IEnumerator AdTime(float a_sec)
	{
		totalTime = a_sec;
		while(totalTime > 0)
		{
			// For example, a totalTime of 4.3 shows "5" and a fill of 0.86.
			overContainerCenterCtrlSelf.AdCountdownLabel.text = ((int) totalTime + 1).ToString();
			overContainerCenterCtrlSelf.AdCountdownSprite.fillAmount = totalTime/a_sec;
			yield return new WaitForSeconds(0.01f);
		}
		if (totalTime <= 0 && overContainerCenterCtrlSelf.PanelOver.activeSelf == true)
		{
			overContainerCenterCtrlSelf.VideoTimerEnd();
		}
	}
}
