/*
 * Runs a mode where a white and a black character ride a pair of bars beside two static mirrored
 * stacks of alternating bars. Init computes the side positions, builds the stacks, derives the
 * column X values from the measured bar width and creates the first pair and characters. A press
 * while isTouch is set moves both bars through their managers; PlayAnimation and
 * AfterFightAnimation play a fight, then score one point and drop both bars, and CreateGun spawns
 * the next pair on random sides and sends each character to the bar on its own side. The live pair
 * is kept registered in UIRootOverCtrl.m_showShopHideObj, with old references removed before new
 * ones are added.
 */
using UnityEngine;

public class FightCtrl_4 : FightBase
{
	public GameObject WhiteRen;
	public GameObject BlackRen;
	/// <summary>
	/// The live pair; CreateGun and CreateGunAndRen replace these references.
	/// </summary>
	public GameObject WhiteGun;
	public GameObject BlackGun;
	private float GunW;
	public float GunH;

	/// <summary>
	/// Stack column X values mirrored about zero; with GKfourGunChaZhi 1 and GunW 3 they are -0.5
	/// and 0.5.
	/// </summary>
	public float LeftToGunX;
	public float RightToGunX;
	/// <summary>
	/// Bar X positions a quarter of CamareSize either side of zero, for example CamareSize 8 gives
	/// -2 and 2.
	/// </summary>
	private float LeftGunX;
	private float RightGunX;

	/// <summary>
	/// Gates input; Over clears it and Init and Again set it.
	/// </summary>
	public bool isTouch;

	public float GunUpDownSpeed { get; private set; }

	protected override void OnStart ()
	{
		Init();
	}

	protected override void OnUpdate ()
	{
		if (!isOver) {
			if (isTouch) {
				MoveRen();
			}
			if (Score > SingleClass<GameInit>.Instance.AllMoveDownScore){
			}
		}
	}

	public void PlayAnimation(){
		// Characters stop following their bars, ToNomal is cleared so the animators leave the
		// normal state, and the fight clip restarts from its start.
		BlackRen.transform.Find("RenBlack").GetComponent<GKfourRenMgr>().isFllow = false;
		WhiteRen.transform.Find("RenWhite").GetComponent<GKfourRenMgr>().isFllow = false;
		WhiteRen.transform.Find("RenWhite").GetComponent<Animator>().SetBool("ToNomal", false);
		BlackRen.transform.Find("RenBlack").GetComponent<Animator>().SetBool("ToNomal", false);
		BlackRen.transform.Find("RenBlack").GetComponent<Animator>().Play("GK4RenFight", 0, 0);
		WhiteRen.transform.Find("RenWhite").GetComponent<Animator>().Play("GK4RenFight", 0, 0);
			
	}

	public void AfterFightAnimation(){
		// Scoring first lets the speed check see the new score before both bars drop.
		AddScore();
		BlackGun.GetComponent<GKfourGunMgr>().DownGun();
		WhiteGun.GetComponent<GKfourGunMgr>().DownGun();
			
	}

	public override void Over()
	{
		// Only the white bar's self-movement is stopped, and input is disabled.
		base.Over();
		WhiteGun.GetComponent<GKfourGunMgr>().isMoveSelf = false;
		isTouch = false;
		ShakeCamare ();
	}

	public override void Again(bool a_initData, bool a_clearGameScene = true)
	{
		base.Again (a_initData, a_clearGameScene);
		// Old references leave the list before destruction. A full restart reruns Init, rebuilding
		// stacks, positions and speed; otherwise only the pair and characters are recreated,
		// keeping Score and speed.
		UIRootOverCtrl.Instance.m_showShopHideObj.Remove(WhiteGun);
		UIRootOverCtrl.Instance.m_showShopHideObj.Remove(BlackGun);
		if (a_initData) {
			Destroy(WhiteGun);
			Destroy(BlackGun);
			Destroy(WhiteRen);
			Destroy(BlackRen);
			Init();
		}
		else {
			Destroy(WhiteGun);
			Destroy(BlackGun);
			Destroy(WhiteRen);
			Destroy(BlackRen);

			CreateGunAndRen();
			isOver = false;
			isTouch = true;

		}
	}

	protected override void InitRenPos()
	{
		LeftPosX = -SingleClass<GameInit>.Instance.GKfourRenX;
		RightPosX = SingleClass<GameInit>.Instance.GKfourRenX;
	}

	private void InitGunPos()
	{
		LeftGunX = -SingleClass<GameInit>.Instance.CamareSize / 4;
		RightGunX = SingleClass<GameInit>.Instance.CamareSize / 4;
	}

	private void InitGunToPos()
	{
		// Needs GunW measured by InitGun, so Init must call this after InitGun.
		LeftToGunX = SingleClass<GameInit>.Instance.GKfourGunChaZhi - GunW / 2;
		RightToGunX = GunW / 2 - SingleClass<GameInit>.Instance.GKfourGunChaZhi;
	}

	public override void Init(int TheGkId = 0, int Type = 0)
	{
		base.Init(TheGkId, 0);
		GunUpDownSpeed = theGkDate.TheGkDates[Datteid].InitDownSpeed;
		InitRenPos();
		InitGunPos();
		InitGun();
		InitGunToPos();
		CreateGunAndRen();
		isOver = false;
		isTouch = true;
	}

	private void InitGun()
	{
		string typeName = string.Empty;
		float ToPos = 0;

		// Two columns; column 0 starts black and column 1 starts white, so each row holds opposite
		// colours. White in column 0 and black in column 1 are mirrored with X scale -1. Stack
		// bars are static: GunState 1, not moving, solid collider and no Rigidbody2D.
		for (int i = 0; i < 2; i++)
		{
			for (int gunnum = 0; gunnum < SingleClass<GameInit>.Instance.GKfourGunNum; gunnum++)
			{
				if (gunnum % 2 == 0)
				{
					if (i == 0)
					{
						typeName = "GunBlack";
					}
					else if (i == 1)
					{
						typeName = "GunWhite";
					}
				}
				else
				{
					if (i == 0)
					{
						typeName = "GunWhite";
					}
					else if (i == 1)
					{
						typeName = "GunBlack";
					}
				}
				
				GameObject go = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, typeName, "GK" + gkid);

				go.GetComponent<GKfourGunMgr>().GunState = 1;
				go.GetComponent<GKfourGunMgr>().isMove = false;
				go.GetComponent<GKfourGunMgr>().isMoveSelf = false;
				go.GetComponent<BoxCollider2D>().isTrigger = false;
				Destroy(go.GetComponent<Rigidbody2D>());

				go.transform.parent = ParentTransform;
				GunH = go.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
				GunW = go.GetComponent<SpriteRenderer>().sprite.bounds.size.x;

				if (i == 0)
				{
					ToPos = SingleClass<GameInit>.Instance.GKfourGunChaZhi - GunW / 2;
					if(typeName == "GunWhite")
					{
						go.transform.localScale = new Vector3(-1, 1, 1);
					}
				}
				else if (i == 1)
				{
					ToPos = GunW / 2 - SingleClass<GameInit>.Instance.GKfourGunChaZhi;
					if(typeName == "GunBlack")
					{
						go.transform.localScale = new Vector3(-1, 1, 1);
					}
				}

				// With GunH 0.5, row 0 centres at 0.25 and row 1 at 0.75.
				go.transform.localPosition = new Vector3(ToPos, GunH / 2 + gunnum * GunH, 0);
			}
		}
	}

	private void CreateGunAndRen()
	{
		// Drops any previous pair's references before new bars are registered.
		UIRootOverCtrl.Instance.m_showShopHideObj.Remove(WhiteGun);
		UIRootOverCtrl.Instance.m_showShopHideObj.Remove(BlackGun);
		WhiteRen = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "RenWhite", "GK" + gkid);
		BlackRen = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "RenBlack", "GK" + gkid);
		WhiteGun = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "GunWhite", "GK" + gkid);
		BlackGun = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "GunBlack", "GK" + gkid);
		UIRootOverCtrl.Instance.m_showShopHideObj.Add(WhiteGun);
		UIRootOverCtrl.Instance.m_showShopHideObj.Add(BlackGun);
		WhiteGun.GetComponent<GKfourGunMgr>().GunState = 0;
		WhiteGun.GetComponent<GKfourGunMgr>().GunPostionType = PostionType.Right;
		BlackGun.GetComponent<GKfourGunMgr>().GunState = 0;
		BlackGun.GetComponent<GKfourGunMgr>().GunPostionType = PostionType.Left;

		// White starts on the right at a random height between GKfourWhiteGunHmin and
		// GKfourWhiteGunHmax, black on the left at 0; each character is placed at its bar's Renpos
		// child.
		WhiteGun.transform.localPosition = new Vector3(RightGunX, Random.Range(SingleClass<GameInit>.Instance.GKfourWhiteGunHmin, SingleClass<GameInit>.Instance.GKfourWhiteGunHmax));
		BlackGun.transform.localPosition = new Vector3(LeftGunX, 0);

		WhiteRen.transform.localPosition = WhiteGun.transform.Find("Renpos").position;
		BlackRen.transform.localPosition = BlackGun.transform.Find("Renpos").position;
		WhiteRenPos = PostionType.Right;
		BlackRenPos = PostionType.Left;

	}

	public void CreateGun()
	{
		// Scrolls before spawning so the new pair uses the shifted parent.
		CheckGunPosY();
		UIRootOverCtrl.Instance.m_showShopHideObj.Remove(WhiteGun);
		UIRootOverCtrl.Instance.m_showShopHideObj.Remove(BlackGun);
		WhiteGun = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "GunWhite", "GK" + gkid);
		BlackGun = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "GunBlack", "GK" + gkid);
		UIRootOverCtrl.Instance.m_showShopHideObj.Add(WhiteGun);
		UIRootOverCtrl.Instance.m_showShopHideObj.Add(BlackGun);
		WhiteGun.GetComponent<GKfourGunMgr>().GunState = 0;
		BlackGun.GetComponent<GKfourGunMgr>().GunState = 0;
		WhiteGun.GetComponent<GKfourGunMgr>().isMoveSelf = false;
		BlackGun.GetComponent<GKfourGunMgr>().isMoveSelf = false;

		float WhiteGunX = 0;
		float BlackGunX = 0;
		// Type 0 puts white left and black right with both mirrored; type 1 puts white right and
		// black left unmirrored.
		int type = Random.Range(0, 2);

		if (type == 0)
		{
			WhiteGun.GetComponent<GKfourGunMgr>().GunPostionType = PostionType.Left;
			BlackGun.GetComponent<GKfourGunMgr>().GunPostionType = PostionType.Right;
			WhiteGunX = LeftGunX;
			BlackGunX = RightGunX;
			WhiteGun.transform.localScale = new Vector3(-1, 1, 1);
			BlackGun.transform.localScale = new Vector3(-1, 1, 1);
		}
		else if (type == 1)
		{
			WhiteGun.GetComponent<GKfourGunMgr>().GunPostionType = PostionType.Right;
			BlackGun.GetComponent<GKfourGunMgr>().GunPostionType = PostionType.Left;
			WhiteGunX = RightGunX;
			BlackGunX = LeftGunX;
		}

		WhiteGun.transform.localPosition = new Vector3(WhiteGunX, Random.Range(SingleClass<GameInit>.Instance.GKfourWhiteGunHmin, SingleClass<GameInit>.Instance.GKfourWhiteGunHmax));
		BlackGun.transform.localPosition = new Vector3(BlackGunX, 0);

		// ToNomal returns both animators from the fight state.
		WhiteRen.transform.Find("RenWhite").GetComponent<Animator>().SetBool("ToNomal", true);
		BlackRen.transform.Find("RenBlack").GetComponent<Animator>().SetBool("ToNomal", true);

		Vector3 BlackPos;
		BlackPos = new Vector3();
		Vector3 WhitePos;
		WhitePos = new Vector3();

		// Characters keep their sides: white always targets the right-side bar's Renpos and black
		// the left-side one, whatever colour that bar is.
		if (WhiteGun.GetComponent<GKfourGunMgr>().GunPostionType == PostionType.Right)
		{
			WhitePos = WhiteGun.transform.Find("Renpos").position;
			BlackPos = BlackGun.transform.Find("Renpos").position;
		}
		else if (WhiteGun.GetComponent<GKfourGunMgr>().GunPostionType == PostionType.Left)
		{
			WhitePos = BlackGun.transform.Find("Renpos").position;
			BlackPos = WhiteGun.transform.Find("Renpos").position;
		}

		WhiteRen.transform.Find("RenWhite").GetComponent<GKfourRenMgr>().GoMoveToGun(WhitePos);
		BlackRen.transform.Find("RenBlack").GetComponent<GKfourRenMgr>().GoMoveToGun(BlackPos);
	}

	private void ChangeRenDirection()
	{
		
	}

	private void AddScore()
	{
		Score += 1;
		SclorLabel.text = Score.ToString();
		ChangeGunDownSpeed();
	}

	private void ChangeGunDownSpeed()
	{
		// Raised every fifth point while below max: start 2, step 0.5 and max 3 give 2.5 at score
		// 5, 3 at 10, then no more.
		if (GunUpDownSpeed < theGkDate.TheGkDates[Datteid].DownSpeedMax && Score % 5 == 0)
		{
			GunUpDownSpeed += theGkDate.TheGkDates[Datteid].DownSpeedPerAdd;
		}
	}

	public void CheckGunPosY()
	{
		// With AllMoveDownScore 40, from score 27 on each call scrolls the stacks and characters
		// down one bar height.
		if (Score > SingleClass<GameInit>.Instance.AllMoveDownScore - 14)
		{
			ParentTransform.localPosition = new Vector3(0, ParentTransform.localPosition.y - GunH);
		}
	}

	private void MoveRen()
	{
		if (InputManager.GetMouseButtonDown(0))
		{
			// A press acts only when TouchTimes is zero; otherwise it resets TouchTimes so the
			// following press acts.
			if (TouchTimes == 0)
			{
				SingleClass<MusicMgr>.Instance.PlayMusci(WhiteRen, "ha2");
				WhiteGun.GetComponent<GKfourGunMgr>().PingPoType = -1;
				WhiteGun.GetComponent<GKfourGunMgr>().Move(0);
				BlackGun.GetComponent<GKfourGunMgr>().Move(0);
			}
			else
			{
				TouchTimes = 0;
			}
		}

	}

	private void FarFightCamare()
	{
		// Grows by a fixed 0.005 per call until the main camera size times CameraFarMax is
		// reached.
		if (FightCamera.GetComponent<Camera>().orthographicSize < Camera.main.orthographicSize * SingleClass<GameInit>.Instance.CameraFarMax)
		{
			FightCamera.GetComponent<Camera>().orthographicSize = FightCamera.GetComponent<Camera>().orthographicSize + 0.005f;
		}
	}
}
