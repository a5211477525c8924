/*
 * Runs a press-to-swap mode where two characters stand at one height, one holding the Top role and
 * the other the Bottom role, and each round a white bar and a black bar spawn on opposite sides at
 * the Top and Bottom heights in random order. Init builds a static alternating stack and the
 * characters, Go calls CreateGun to spawn a pair, and each press in MoveRen swaps the two roles
 * with scale animations. The two pass flags are only cleared here and must be set true elsewhere;
 * AddScore polls them every Update, scores the pair, raises speed and difficulty, lifts the spawn
 * heights or scrolls the stack, and spawns the next pair. Past AllMoveDownScore, FixedUpdate
 * widens the fight camera in step with the scoring pace.
 */
using UnityEngine;
using System.Collections;

public class FightCtrl_3 : FightBase
{
	public GameObject WhiteRen;
	public GameObject BlackRen;
	private GameObject WhiteGun;
	private GameObject BlackGun;
	/// <summary>
	/// Bar height and width, measured from sprite bounds in InitGun or filled in by CreateGun while
	/// still zero; GunH is the height step for the stack, the spawn heights and the scroll.
	/// </summary>
	public float GunH;
	public float GunW;
	/// <summary>
	/// Heights at which CreateGun places the two bars; CreateOneRen sets them and AddScore raises
	/// both by 2 * GunH per scored pair until AllMoveDownScore.
	/// </summary>
	public float TopPosY;
	public float BottomPosY;
	/// <summary>
	/// Subtracted from both ends of the random X scale range in CreateGun, so as it grows the bars
	/// get narrower.
	/// </summary>
	public float GunScaleXiShu;
	/// <summary>
	/// Every method that assigns these two roles gives the characters opposite values.
	/// </summary>
	public GK3RenType BlackRenType = GK3RenType.Bottom;
	public GK3RenType WhiteRenType;

	public int GunSpeed {
		get;
		private set;
	}

	public bool isWhiteGunChangedPos {
		get;
		set;
	}

	public bool isBlackGunChangedPos {
		get;
		set;
	}

	private bool isGo;

	public bool isMove = true;
	public bool isCurrModol = true;

	/// <summary>
	/// Cap on pairs spawned in MGk mode; CreateGun counts up in willCreateTimes_jishu and
	/// OnClearGameScene counts back down.
	/// </summary>
	public int WillcreateTimes;
	public int willCreateTimes_jishu;

	private float scoreInterval;
	private float lastScoreTime;
	private float scoreTime;
	private float zoomStep;



	protected override void OnStart ()
	{
		Init ();
		// OneGo spawns the first pair at once and DeleaGo waits two seconds; any other value
		// leaves the round idle until Go or GoDeleaGo is called.
		if (SingleClass<GameInit>.Instance.InFightType == LorneLor.BlockPuzzel.InFightState.OneGo) {
			Go ();
		} else if (SingleClass<GameInit>.Instance.InFightType == LorneLor.BlockPuzzel.InFightState.DeleaGo) {
			StartCoroutine (DeleaGo (0));
		}

	}

	public void GoDeleaGo (int type)
	{
		StartCoroutine (DeleaGo (type));
	}

	IEnumerator DeleaGo (int type)
	{
		isGo = true;
		yield return new WaitForSeconds (2f);
		Go (type);
	}

	protected override void OnUpdate ()
	{
		// Input and scoring run only while this controller is the current mode and the round is
		// live.
		if (isCurrModol) {
			if (!isOver) {
				if (isMove) {
					MoveRen ();
				}
				AddScore ();
			}
		}

	}

	void FixedUpdate ()
	{
		
		if (isCurrModol) {
			// Zooming waits until zoomStep and scoreInterval have both been set by AddScore.
			// Otherwise scoreInterval is zero and the division in FarFightCamare would give an
			// infinite step.
			if (Score > SingleClass<GameInit>.Instance.AllMoveDownScore && zoomStep > 0 && scoreInterval > 0) {
				FarFightCamare ();
			}
		}
	}

	public override void Go (int type = 0)
	{
		// Spawning is skipped after Over, so a DeleaGo coroutine that finishes late adds no pair.
		if (!isOver)
			CreateGun ();
	}

	public override void OnClearGameScene ()
	{
		// Frees one spawn under the MGk cap so CreateGun can spawn again after a scene clear.
		willCreateTimes_jishu--;
	}

	public override void Over ()
	{
		
		// NGk freezes this mode itself; MGk marks it over and ends the round through the shared
		// FightCtrol controller; any other GKType value does nothing.
		if (SingleClass<GameInit>.Instance.GKType == (int)GkType.NGk) {
			base.Over ();
			TheOver ();
			ShakeCamare ();
		} else if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk) {
			isOver = true;
			GameObject.Find ("FightCtrl").GetComponent<FightCtrol> ().fightCtrl.Over ();
		} 
			
	}

	public void TheOver ()
	{
		// Removing the bar managers stops the live pair, and sleeping the bodies and zeroing
		// animator speed freeze the scene; the checks skip bars that are inactive or have no
		// Rigidbody2D.
		Destroy (WhiteGun.GetComponent<GKthreeGunMgr> ());
		Destroy (BlackGun.GetComponent<GKthreeGunMgr> ());
		if (WhiteGun.activeSelf && WhiteGun.GetComponent<Rigidbody2D> () != null) {
			WhiteGun.GetComponent<Rigidbody2D> ().Sleep ();
			WhiteRen.GetComponent<Animator> ().speed = 0;
		}
		if (BlackGun.activeSelf && BlackGun.GetComponent<Rigidbody2D> () != null) {
			BlackGun.GetComponent<Rigidbody2D> ().Sleep ();
			BlackRen.GetComponent<Animator> ().speed = 0;
		}
		// Cancels any pending Invoke of CreateGun so no pair appears after the round ends.
		CancelInvoke ("CreateGun");
	}

	public override void Again (bool  a_initData, bool a_clearGameScene = true)
	{
		base.Again (a_initData, a_clearGameScene);
		// A full restart clears spawned bars, rebuilds data, stack and characters and spawns;
		// otherwise the round continues with Score kept and a fresh pair.
		if (a_initData) {
			TheAgain (a_initData);
			Init ();
			Go ();
		} else {
			TheAgain (a_initData);
		}
	}

	public void TheAgain (bool a_initData)
	{
		if (a_initData) {
			// Spawned pairs are parented to RootTransform, so clearing its children removes them.
			NGUITools.DestroyChildren (RootTransform);
		} else {
			for (int i = 0; i < RootTransform.childCount; i++) {
				Destroy (WhiteGun);
				Destroy (BlackGun);
			}

			// Undoes the animator freeze applied in TheOver.
			WhiteRen.GetComponent<Animator> ().speed = 1;
			BlackRen.GetComponent<Animator> ().speed = 1;

			// A dead character has IsDead cleared and both scale animations replayed from the
			// start to match the roles they already hold.
			if (WhiteRen.GetComponent<GkthreeRenMgr> ().IsDead) {
				WhiteRen.GetComponent<GkthreeRenMgr> ().IsDead = false;
				if (WhiteRenType == GK3RenType.Top) {
					WhiteRenType = GK3RenType.Top;
					BlackRenType = GK3RenType.Bottom;

					WhiteRen.GetComponent<Animator> ().Play ("GK3RenScaleToda", 0, 0);
					BlackRen.GetComponent<Animator> ().Play ("GK3RenScaleToxiao", 0, 0);
				} else if (WhiteRenType == GK3RenType.Bottom) {
					WhiteRenType = GK3RenType.Bottom;
					BlackRenType = GK3RenType.Top;

					WhiteRen.GetComponent<Animator> ().Play ("GK3RenScaleToxiao", 0, 0);
					BlackRen.GetComponent<Animator> ().Play ("GK3RenScaleToda", 0, 0);
				}
			}

			if (BlackRen.GetComponent<GkthreeRenMgr> ().IsDead) {
				BlackRen.GetComponent<GkthreeRenMgr> ().IsDead = false;
				if (BlackRenType == GK3RenType.Top) {
					WhiteRenType = GK3RenType.Bottom;
					BlackRenType = GK3RenType.Top;

					WhiteRen.GetComponent<Animator> ().Play ("GK3RenScaleToxiao", 0, 0);
					BlackRen.GetComponent<Animator> ().Play ("GK3RenScaleToda", 0, 0);
				} else if (BlackRenType == GK3RenType.Bottom) {
					WhiteRenType = GK3RenType.Top;
					BlackRenType = GK3RenType.Bottom;

					WhiteRen.GetComponent<Animator> ().Play ("GK3RenScaleToda", 0, 0);
					BlackRen.GetComponent<Animator> ().Play ("GK3RenScaleToxiao", 0, 0);
				}
			}

			isOver = false;
			// isOver must be false before Go, or no pair would spawn.
			isGo = true;
			Go ();
		}
	}

	protected override void InitRenPos ()
	{
		// Characters stand symmetric about zero, for example RenX 1.5 gives -1.5 and 1.5.
		LeftPosX = -theGkDate.TheGkDates [Datteid].RenX;
		RightPosX = theGkDate.TheGkDates [Datteid].RenX;
	}

	public override void Init (int TheGkId = 0, int Type = 0)
	{
		// The base always gets type 0; Type here only decides whether the stack and characters are
		// rebuilt.
		base.Init (TheGkId, 0);
		GunScaleXiShu = 0;
		WhiteRenType = GK3RenType.Top;
		BlackRenType = GK3RenType.Bottom;

		isWhiteGunChangedPos = false;
		isBlackGunChangedPos = false;

		// The cast drops any fraction in the level speed, so 2.7 becomes 2.
		GunSpeed = (int)theGkDate.TheGkDates [Datteid].InitDownSpeed;
		willCreateTimes_jishu = 0;
		InitRenPos ();
		if (Type == 0) {
			InitGun ();
			CreateOneRen ();
		}
		isOver = false;
		isGo = false;
	}

	private void InitGun ()
	{
		string typeName = string.Empty;

		// Static stack alternating black on even and white on odd indices, with GunState 1 and no
		// Rigidbody2D. With GunH 0.5, bar 0 centres at 0.25 and bar 1 at 0.75, so bars touch end
		// to end. The measured GunH is what CreateOneRen uses next in Init.
		for (int gunnum = 0; gunnum < SingleClass<GameInit>.Instance.GKthreeGunNum; gunnum++) {
			if (gunnum % 2 == 0) {
				typeName = "GunBlack";
			} else {
				typeName = "GunWhite";
			}

			GameObject go = SingleClass<ResourceMgr>.Instance.LoadResource (ResourseType.NoUI, typeName, "GK" + gkid);

			go.GetComponent<GKthreeGunMgr> ().GunState = 1;
			Destroy (go.GetComponent<Rigidbody2D> ());

			go.transform.parent = ParentTransform;
			GunH = go.GetComponent<SpriteRenderer> ().sprite.bounds.size.y;
			GunW = go.GetComponent<SpriteRenderer> ().sprite.bounds.size.x;

			go.transform.localPosition = new Vector3 (0, GunH / 2 + gunnum * GunH, 0);

			go.transform.localScale = new Vector3 (Random.Range (SingleClass<GameInit>.Instance.GKthreeGunScaleXmin, SingleClass<GameInit>.Instance.GKthreeGunScaleXmax), 1, 1);
		}
	}

	public void CreateOneRen (float RenY = 0)
	{
		WhiteRen = SingleClass<ResourceMgr>.Instance.LoadResource (ResourseType.NoUI, "RenWhite", "GK" + gkid);
		BlackRen = SingleClass<ResourceMgr>.Instance.LoadResource (ResourseType.NoUI, "RenBlack", "GK" + gkid);

		RenH = WhiteRen.GetComponent<SpriteRenderer> ().sprite.bounds.size.y;

		// With Score 0, GKoneGunNum 10 and GunH 0.5 the characters start at y 5; a nonzero RenY
		// overrides this and resets white to Top.
		RenInitPosy = (Score + SingleClass<GameInit>.Instance.GKoneGunNum) * GunH;
		if (RenY != 0) {
			RenInitPosy = RenY;
			WhiteRenType = GK3RenType.Top;
			BlackRenType = GK3RenType.Bottom;
		}

		WhiteRen.transform.parent = ParentTransform;
		BlackRen.transform.parent = ParentTransform;
		WhiteRen.transform.localPosition = new Vector3 (WhiteRenPos == PostionType.Left ? LeftPosX : RightPosX, RenInitPosy, 0);
		BlackRen.transform.localPosition = new Vector3 (BlackRenPos == PostionType.Left ? LeftPosX : RightPosX, RenInitPosy, 0);

		// Spawn heights are set only when black stands on the left: TopPosY at white's Head child
		// and BottomPosY GKthreeGunChaZhi below it; otherwise earlier values are kept.
		if (BlackRenPos == PostionType.Left) {
			TopPosY = WhiteRen.transform.Find ("Head").transform.position.y;
			BottomPosY = TopPosY - SingleClass<GameInit>.Instance.GKthreeGunChaZhi;
			BlackRen.GetComponent<Animator> ().Play ("GK3RenScaleToxiao");
		}
	}

	public void DestroyRen ()
	{
		Destroy (WhiteRen);
		Destroy (BlackRen);
	}

	private void CreateGun ()
	{
		// The counter is checked before it grows, so WillcreateTimes 3 allows three pairs until
		// OnClearGameScene frees one.
		if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk) {
			if (willCreateTimes_jishu == WillcreateTimes)
				return;
			willCreateTimes_jishu++;
		}

		if (!isGo) {
			isGo = true;
		}

		WhiteGun = SingleClass<ResourceMgr>.Instance.LoadResource (ResourseType.NoUI, "GunWhite", "GK" + gkid);
		BlackGun = SingleClass<ResourceMgr>.Instance.LoadResource (ResourseType.NoUI, "GunBlack", "GK" + gkid);

		// Pairs go under RootTransform, not ParentTransform, so CheckRenPosY's scroll leaves them
		// in place.
		WhiteGun.transform.parent = RootTransform;
		BlackGun.transform.parent = RootTransform;

		if (GunW == 0) {
			GunW = WhiteGun.GetComponent<SpriteRenderer> ().sprite.bounds.size.x;
		}

		if (GunH == 0) {
			GunH = WhiteGun.GetComponent<SpriteRenderer> ().sprite.bounds.size.y;
		}

		// Type 0 puts white at the Top height and black at the Bottom height, type 1 swaps them,
		// and APK_TWO always uses 0. With GunW 2 and camera size 5, white sits at x 3.5 and black
		// at -3.5.
		int type = UnityEngine.Random.Range (0, 2);

		if (SingleClass<GameInit>.Instance.APKtype == APKType.APK_TWO) {
			type = 0;
		}

		if (type == 0) {
			WhiteGun.transform.localPosition = new Vector3 (GunW / 2 + GameObject.Find ("FightCamera").GetComponent<Camera> ().orthographicSize / 2, TopPosY);
			BlackGun.transform.localPosition = new Vector3 (-(GunW / 2 + GameObject.Find ("FightCamera").GetComponent<Camera> ().orthographicSize / 2), BottomPosY);
		} else {
			WhiteGun.transform.localPosition = new Vector3 (GunW / 2 + GameObject.Find ("FightCamera").GetComponent<Camera> ().orthographicSize / 2, BottomPosY);
			BlackGun.transform.localPosition = new Vector3 (-(GunW / 2 + GameObject.Find ("FightCamera").GetComponent<Camera> ().orthographicSize / 2), TopPosY);
		}

		// Both bars share one width; with min 1, max 2 and GunScaleXiShu 0.3 it falls between 0.7
		// and 1.7, and both take white's Y scale.
		float random = Random.Range (SingleClass<GameInit>.Instance.GKthreeGunScaleXmin - GunScaleXiShu, SingleClass<GameInit>.Instance.GKthreeGunScaleXmax - GunScaleXiShu);

		WhiteGun.transform.localScale = new Vector3 (random, WhiteGun.transform.localScale.y);
		BlackGun.transform.localScale = new Vector3 (random, WhiteGun.transform.localScale.y);
		// GunState 0 marks live bars, where the stack bars from InitGun use 1.
		WhiteGun.GetComponent<GKthreeGunMgr> ().GunState = 0;
		BlackGun.GetComponent<GKthreeGunMgr> ().GunState = 0;
	}

	private void ChangeGunDownSpeed ()
	{
		// The check runs before adding, so it can overshoot: speed 8, max 10, step 3 gives 11 and
		// then stops.
		if (GunSpeed < theGkDate.TheGkDates [Datteid].DownSpeedMax) {
			GunSpeed += (int)theGkDate.TheGkDates [Datteid].DownSpeedPerAdd;
		}
	}

	private void ChangeGunScaleXiShu ()
	{
		// Grows only on even scores; an overshoot is clamped on a later call.
		if (GunScaleXiShu < SingleClass<GameInit>.Instance.GKthreeGunScaleXiShuMax) {
			if (Score % 2 == 0) {
				GunScaleXiShu += SingleClass<GameInit>.Instance.GKthreeGunScaleXiShuPreAdd;
			}
		} else if (GunScaleXiShu > SingleClass<GameInit>.Instance.GKthreeGunScaleXiShuMax) {
			GunScaleXiShu = SingleClass<GameInit>.Instance.GKthreeGunScaleXiShuMax;
		}
	}

	private void CheckRenPosY ()
	{
		// Past the threshold the stack and characters scroll down one pair height instead of the
		// spawn heights rising.
		if (Score > SingleClass<GameInit>.Instance.AllMoveDownScore) {
			ParentTransform.localPosition = new Vector3 (0, ParentTransform.localPosition.y - 2 * GunH, 0);
		}
	}

	public void AddScore ()
	{
		// Both bars must have passed; clearing the flags below makes each pair score once.
		if (isWhiteGunChangedPos && isBlackGunChangedPos) {
			if (Score > SingleClass<GameInit>.Instance.AllMoveDownScore) {
				// Past the scroll score, scoreInterval becomes the seconds between the last two scored
				// pairs. FarFightCamare spreads zoomStep across that interval.
				scoreTime = Time.time;

				scoreInterval = scoreTime - lastScoreTime;
				lastScoreTime = scoreTime;
			}
			else {
				// Zoom step per bar pair once scrolling starts: the zoom range divided by the
				// pairs left before a score of 200. For example, with size 5, CameraFarMax 1.5,
				// AllMoveDownScore 40 and GKthreeGunNum 10, zoomStep = 2.5 / ((160 - 5) / 2) = 2.5 / 77,
				// since both divisions are integer.
				zoomStep = (mainCamareSize * SingleClass<GameInit>.Instance.CameraFarMax - mainCamareSize) /
				(((200 - SingleClass<GameInit>.Instance.AllMoveDownScore) - SingleClass<GameInit>.Instance.GKthreeGunNum / 2) / 2);
				lastScoreTime = Time.time;

			}

			// The threshold checks below see the new score: with AllMoveDownScore 40, going 38 to
			// 40 still raises the spawn heights, while 40 to 42 scrolls.
			Score += 2;

			// In MGk mode the same 2 points go to the level 9 or 13 controller, which may switch
			// mode through GoChange.
			if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk) {
				if (SingleClass<GameInit>.Instance.NowGKid == 9) {
					(GameObject.Find ("FightCtrl").GetComponent<FightCtrol> ().fightCtrl as FightCtrl_9).AddScore (2);
					if ((GameObject.Find ("FightCtrl").GetComponent<FightCtrol> ().fightCtrl as FightCtrl_9).isWillChangeNowType) {
						(GameObject.Find ("FightCtrl").GetComponent<FightCtrol> ().fightCtrl as FightCtrl_9).GoChange ();
					}
				} else if (SingleClass<GameInit>.Instance.NowGKid == 13) {
					(GameObject.Find ("FightCtrl").GetComponent<FightCtrol> ().fightCtrl as FightCtrl_13).AddScore (2);
					if ((GameObject.Find ("FightCtrl").GetComponent<FightCtrol> ().fightCtrl as FightCtrl_13).isWillChangeNowType) {
						(GameObject.Find ("FightCtrl").GetComponent<FightCtrol> ().fightCtrl as FightCtrl_13).GoChange ();
					}
				}
			}
			SuccessTime++;
			Debug.Log ("level2 成功次数 " + SuccessTime);
			SclorLabel.text = Score.ToString ();
			isWhiteGunChangedPos = false;
			isBlackGunChangedPos = false;
			ChangeGunDownSpeed ();
			CheckRenPosY ();
			if (Score <= SingleClass<GameInit>.Instance.AllMoveDownScore) {
				TopPosY += 2 * GunH;
				BottomPosY += 2 * GunH;
			}
			// The next pair spawns at the heights just updated.
			Go ();

			// Further growth is skipped while GunScaleXiShu exactly equals GKOneGunScaleXiShuMax.
			if (GunScaleXiShu == SingleClass<GameInit>.Instance.GKOneGunScaleXiShuMax) {
				return;
			}
			ChangeGunScaleXiShu ();
		}


	}

	private void MoveRen ()
	{
		// A press swaps roles only when TouchTimes is zero; otherwise it just resets TouchTimes,
		// so the following press swaps.
		if (InputManager.GetMouseButtonDown (0)) {
			if (TouchTimes == 0) {
				SingleClass<MusicMgr>.Instance.PlayMusci (WhiteRen, "move");

				if (WhiteRenType == GK3RenType.Top) {
					WhiteRenType = GK3RenType.Bottom;
					BlackRenType = GK3RenType.Top;

					WhiteRen.GetComponent<Animator> ().Play ("GK3RenScaleToxiao", 0, 0);
					BlackRen.GetComponent<Animator> ().Play ("GK3RenScaleToda", 0, 0);
				} else if (WhiteRenType == GK3RenType.Bottom) {
					WhiteRenType = GK3RenType.Top;
					BlackRenType = GK3RenType.Bottom;

					WhiteRen.GetComponent<Animator> ().Play ("GK3RenScaleToda", 0, 0);
					BlackRen.GetComponent<Animator> ().Play ("GK3RenScaleToxiao", 0, 0);
				}
			} else {
				TouchTimes = 0;
			}
		}
	}

	private void FarFightCamare ()
	{
		// Zoom stops once the size reaches the main camera size times CameraFarMax; the last step
		// may pass that cap slightly.
		if (FightCamera.GetComponent<Camera> ().orthographicSize < Camera.main.orthographicSize * SingleClass<GameInit>.Instance.CameraFarMax) {
			// scoreInterval / 0.02 is the number of fixed steps in one pair interval at the default
			// 0.02 s fixed timestep. Each step adds an equal share, so one interval grows the size by
			// about zoomStep.
			FightCamera.GetComponent<Camera> ().orthographicSize = FightCamera.GetComponent<Camera> ().orthographicSize + zoomStep / (scoreInterval / 0.02f);
		}
	}
}
