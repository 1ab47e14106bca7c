/*
 * Runs an archery round. It loads the saved best score, hides the HUD until enableUI is called,
 * and tracks arrows, score and stage. hitSomething scores each hit by its distance to two target
 * points, adds to the running score, saves any new best, and calls levelUp once the stage target
 * is reached. hitApple grants arrows and resets the apple. Update watches the arrow count and
 * starts game over after a short grace period with none left. Level-up and game over each slide in
 * a panel, show an interstitial or banner ad, then slide in a button panel or the menu.
 */
using UnityEngine;
using System.Collections;

public class GameMgr : MonoBehaviour {

	public GameObject targetMan;
	/// <summary>
	/// Fetched in Start; startnextlevel changes its moving flag and speed from the fifth stage on.
	/// </summary>
	Moveing targetManScript;
	public GameObject apple;
	/// <summary>
	/// The apple's starting pose, captured in Start so reloadApple can restore it after each hit.
	/// </summary>
	Vector3 appleoldpos;
	Quaternion appleoldrotation;
	public GameObject player;
	
	// Bow
	public GameObject bowobject;
	Bow bowscript;
	
	// UI
	public UISprite bownumsprite;
	public UILabel  bownum;
	public UIPanel  menuboard;
	public UIPanel  gameoverpanel;
	public UIPanel  levelupPanel;
	public UIPanel  nextbuttonPanel;
	public UILabel  bestlabel;
	public UILabel  scorelabel;
	public UILabel  stagelabel;
	public UILabel  targetlabel;
	public UISprite arrowsprite;
	public UILabel  beststring;
	public UILabel  scorestring;
	public UISprite stageboard;
	public UISprite scoreboard;
	public int      scoreofshot = 0;
	
	// Level System
	int levelindex = 0;	
	int score = 0;
	int best = 0;
	/// <summary>
	/// Starts at 3; hitMan schedules an apple reset only while at least one life remains.
	/// </summary>
	int life = 3;
	
	CreateOnDestroy applescript;
	/// <summary>
	/// Seconds Update waits with zero arrows before game over, so a shot still in flight can score;
	/// levelUp restores it to 2.
	/// </summary>
	float checkgameovertimePadding = 2.0f;
	
	// Controll Game
	public bool isgameover = false;
	public bool isgamestarted = false;
	
	// target
	public GameObject targetpointup;
	public GameObject targetpointdown;
	
	// Object
	public GameObject comboText;
	
	/// <summary>
	/// Indexed by levelindex. levelindex is clamped only to levelsscore's length, so levelsarrow
	/// must be at least as long.
	/// </summary>
	public int[] levelsscore;
	public int[] levelsarrow;

	GoogleMobileADScript GoogleADMob;
	
	void Awake()
	{
		Application.targetFrameRate = 60;
		disableUI();
	}
	
	void disableUI()
	{	
		bownumsprite.enabled = false;
		bownum.enabled       = false;
		bestlabel.enabled    = false;
		scorelabel.enabled   = false;
		stagelabel.enabled   = false;
		targetlabel.enabled  = false;
		stageboard.enabled   = false;
		scoreboard.enabled   = false;
		arrowsprite.enabled  = false;
		scorestring.enabled  = false;
		beststring.enabled   = false;
		player.SetActive(false);
	}
	
	public void enableUI()
	{	
		bownumsprite.enabled = true;
		bownum.enabled       = true;
		bestlabel.enabled    = true;
		scorelabel.enabled   = true;
		stagelabel.enabled   = true;
		targetlabel.enabled  = true;
		stageboard.enabled   = true;
		scoreboard.enabled   = true;
		arrowsprite.enabled  = true;
		scorestring.enabled  = true;
		beststring.enabled   = true;
		player.SetActive(true);
		isgamestarted = true;
	}
	
	void Start()
	{
		best              = PlayerPrefs.GetInt ("Best", 0);
		targetManScript   = targetMan.GetComponent<Moveing>();
		appleoldpos       = apple.transform.position;
		appleoldrotation  = apple.transform.rotation;
		applescript       = apple.GetComponent<CreateOnDestroy>();
		bowscript         = bowobject.GetComponent<Bow>();
		
		bestlabel.text    = best.ToString();
		scorelabel.text   = string.Empty;
		stagelabel.text   = "STAGE " + (levelindex + 1).ToString();
		// Both arrays need an entry at index 0 before the first stage starts.
		targetlabel.text  = "TARGET: " + levelsscore[levelindex].ToString();
		bownum.text       = levelsarrow[levelindex].ToString();
		bowscript.arrowCount = levelsarrow[levelindex];
		
		GoogleADMob = GameObject.Find("GoogleADMob").GetComponent<GoogleMobileADScript>();
		Invoke("hideads", 0.5f);
	}
	
	void hideads()
	{	
		GoogleADMob.GetBanner().Hide();
	}
	
	void Update()
	{	
		bownum.text = bowscript.arrowCount.ToString();
		// 게임오버
		if(isgamestarted && bowscript.arrowCount <= 0 && !isgameover)
		{
			checkgameovertimePadding -= Time.deltaTime;
			if(checkgameovertimePadding <= 0 && bowscript.arrowCount <= 0)
			{
				Gameover();
				isgameover = true;
			}
		}
	}	
	
	public void hitMan()
	{
		life--;
				
		if(life >= 1)
		{
			StartCoroutine(PrepareStandup());
		}
	}
	
	IEnumerator PrepareStandup()
	{
		// Two waits add up to 6 seconds before the apple is reset.
		yield return new WaitForSeconds(2.5f);
		
		yield return new WaitForSeconds(3.5f);
		
		reloadApple();
	}
	
	void reloadApple()
	{	
		apple.transform.position = appleoldpos;
		apple.transform.rotation = appleoldrotation;
		applescript.killed = false;
	}
	
	public void hitApple()
	{
		// Each apple hit adds 5 arrows.
		bowscript.arrowCount += 5;
		bownum.text = bowscript.arrowCount.ToString();
		StartCoroutine(PrepareApple());
	}
	
	IEnumerator PrepareApple()
	{
		yield return new WaitForSeconds(2.5f);
		
		reloadApple();
	}
	
	// 레벨 UP
	void levelUp()
	{	
		// Clearing isgamestarted pauses the game-over countdown while the level-up screen shows.
		isgamestarted = false;
		checkgameovertimePadding = 2.0f;
		StartCoroutine(PrepareLevelUP());		
	}
	
	public void startnextlevel()
	{	
		levelindex++;
		// From index 4 (the fifth stage) on, the target moves, and its speed rises by 0.1 on each
		// later stage.
		if(levelindex>=4)
		{
			targetManScript.ismoving      = true;
			targetManScript.Speed         = targetManScript.Speed + 0.1f;
		}
		
		if(levelindex >= levelsscore.Length)
		{
			// Past the last stage the index stays on the final entry, so the final stage repeats.
			levelindex = levelsscore.Length - 1;
		}	
		levelupPanel.GetComponent<TweenPosition>().PlayReverse();
		nextbuttonPanel.GetComponent<TweenPosition>().PlayReverse();
		// score is never reset, so the target is the stage value plus the score so far. For
		// example, a value of 50 with a score of 60 gives a target of 110. A repeated final stage
		// keeps adding to its own entry.
		levelsscore[levelindex] = levelsscore[levelindex] + score;
		stagelabel.text = "STAGE " + (levelindex + 1).ToString();
		targetlabel.text = "TARGET: " + levelsscore[levelindex].ToString();
		bownum.text      = levelsarrow[levelindex].ToString();
		bowscript.arrowCount = levelsarrow[levelindex];
		// The player moves 3 units along x each stage.
		player.transform.position = new Vector3(player.transform.position.x + 3.0f, 
												player.transform.position.y, player.transform.position.z);
		isgamestarted = true;
	}
	
	// 광고
	IEnumerator PrepareAD()
	{
		gameoverpanel.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(1.5f);
		// Random.Range with ints returns 0 to 9, so an interstitial shows 30% of the time and the
		// banner otherwise.
		if(Random.Range(0, 10) < 3)
		{
			GoogleADMob.ShowInterstitial();
		}
		else
		{
			GoogleADMob.GetBanner().Show();
		}
		
		yield return new WaitForSeconds(0.5f);
		menuboard.GetComponent<TweenPosition>().PlayForward();
	}
	
	// 게임오버
	public void Gameover()
	{		
		StartCoroutine(PrepareAD());
	}
	
	IEnumerator PrepareLevelUP()
	{
		levelupPanel.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(1.3f);
		// Same choice as game over, but with a 20% interstitial chance.
		if(Random.Range(0, 10) < 2)
		{
			GoogleADMob.ShowInterstitial();
		}
		else
		{
			GoogleADMob.GetBanner().Show();
		}
		
		yield return new WaitForSeconds(0.5f);
		nextbuttonPanel.GetComponent<TweenPosition>().PlayForward();
	}
	
	public void hitSomething(Vector3 hitpoint)
	{
		float distancetoup   = Vector3.Distance(hitpoint, targetpointup.transform.position);
		float distancetodown = Vector3.Distance(hitpoint, targetpointdown.transform.position);
		// The upper point's rings are tested first. A hit 0.15 from the upper point scores 10,
		// even if it is also near the lower point. A hit 0.3 from both points scores 5.
		if(distancetoup <= 0.11f)
		{
			scoreofshot = 20;
		}
		else if(distancetoup <= 0.2f)
		{
			scoreofshot = 10;
		}
		else if(distancetoup <= 0.27f)
		{
			scoreofshot = 2;
		}
		else if(distancetodown <= 0.225f)
		{
			scoreofshot = 10;
		}
		else if(distancetodown <= 0.3725f)
		{
			scoreofshot = 5;
		}
		else if(distancetodown <= 0.55f)
		{
			scoreofshot = 1;
		}
		else
		{
			scoreofshot = 0;
		}
		
		// A zero-point shot spawns no text and leaves the score unchanged.
		if(scoreofshot != 0)
		{	
			GameObject oText = (GameObject) Instantiate(comboText, hitpoint, player.transform.rotation);
			ComboObject comboscript = oText.GetComponent<ComboObject>();
			comboscript.setText(scoreofshot);
			oText.rigidbody.AddForce(new Vector3(0,400,0));
			score += scoreofshot;
			scorelabel.text = score.ToString();
			if(score > best)
			{
				best = score;
				bestlabel.text = best.ToString();
				PlayerPrefs.SetInt("Best", best);
			}
			
			// Reaching the target triggers levelUp, which the next shot can trigger again until
			// startnextlevel raises the target.
			if(score >= levelsscore[levelindex])
			{
				levelUp();
			}
		}
	}
}
