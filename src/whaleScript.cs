/*
 * Runs one play of the game for one character. Start resets the per-run flags in SaveManager,
 * keeps the score only if a continue was granted, and on even game counts preloads an interstitial
 * ad. Update turns taps into upward pushes and, for 3d characters, device tilt into sideways
 * movement. Trigger contacts add at most one point per 0.2 seconds. The first collision ends the
 * run, saves the best score, and then either shows the game-over sign with an ad or loads level 1
 * after two seconds.
 */
using UnityEngine;
using System.Collections;

public class whaleScript : MonoBehaviour
{	
	public GameObject tapjumpsign;
	public GameObject gameoversign;
	public TextMesh scoredisplay;
	public TextMesh bestscoredisplay;
    public AudioSource bell;
    public AudioSource deathsound;
    public AudioSource jumpsound;            
	private bool oktoaddscore=true;
	public float gravitycoeff=1.0f;
	public bool isSamsung = false;
	public bool isWhale=false;
	private GameCenter gameCenter;
	
	public bool is3d;	
	private float rotation;	
	
	// Use this for initialization
	void Start ()
	{
        //Default behaviours for all the whales
		//Register to Game Center for leader board
		gameCenter = new GameCenter();
		gameCenter.Initialize();
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		SaveManager.CreateAndLoadData ();
		SaveManager.Setbegin (false);
		SaveManager.SetDeath (false);
		// Kinematic holds the body still until the first tap, which clears it in Update.
		rigidbody.isKinematic = true;

		// The score carries over only when CanContinue was set. The flag is then cleared, so it
		// applies to one start only.
		if (!SaveManager.GetCanContinue ())
		{
			SaveManager.SetScore(0);
		}
		SaveManager.SetCanContinue (false);
		scoredisplay.text = "Score " + SaveManager.GetScore ();
		// Preloads on the same even counter value that OnCollisionEnter checks before showing an
		// ad, because the counter only advances after a death.
		if (isSamsung==false)			
		if (SaveManager.GetCounter() % 2 ==0)
				if (SaveManager.GetCB() == true)
					ChartboostAd.Instance().LoadInterstitialAd(null,true);
				else
					MmediaAd.Instance().LoadInterstitialAd(true);
	}
	//Directly will show the game over screen. Used when the score has to added to leaderboards
	void gotoGameOver()
	{
		Application.LoadLevel (1);
	}
	//called when the whale hits a rock
	void OnCollisionEnter()
	{
		// The death flag makes this run once, so later contacts with rocks change nothing.
		if (SaveManager.GetDeath () == false)
		{
			if (SaveManager.GetBestScore () < SaveManager.GetScore ())
			{
				SaveManager.SetBestScore (SaveManager.GetScore ());
			}
			bestscoredisplay.text = "Best " + SaveManager.GetBestScore ();
			SaveManager.SetDeath (true);
			animation.Play ("death");
			deathsound.Play();

			//For whales which are not 3d, show the game over sign and the ads
			if (is3d==false)
			{
				// Lifts the game-over sign to y 9.8 and keeps its x and z.
				gameoversign.transform.position= new Vector3(gameoversign.transform.position.x , 9.8f, gameoversign.transform.position.z);
				if (isSamsung==false)
				{
					if (SaveManager.GetCounter() % 2 ==0)
					{
						if (SaveManager.GetCB() == true)
							ChartboostAd.Instance().ShowInterstitialAd();
						else
							MmediaAd.Instance().ShowInterstitialAd();
						SaveManager.SetCB();
					}	
					// The counter advances once per death for non-Samsung builds, so ads show at
					// counts 0, 2, 4 and so on.
					SaveManager.SetCounter(SaveManager.GetCounter()+1);
				}
			}
			else
			{	
				Invoke("gotoGameOver",2.0f);//2 is the time for which the animation lasts
			}
		}
	}
	
	//allows the player to earn a point again. Called 0.2 seconds after a point was earned, so that the player earns a point only once per pass through the ducts
	void refresh()
	{
		oktoaddscore = true;
	}
		
	//called when the whale hits a duct
	void OnTriggerEnter ()
	{	
		// oktoaddscore blocks a second point while the character is still passing the same
		// trigger.
		if (SaveManager.GetDeath() == false && oktoaddscore == true)
		{	
			bell.Play();
			oktoaddscore=false;
			SaveManager.SetScore(SaveManager.GetScore() + 1);
			scoredisplay.text =  "Score " + SaveManager.GetScore();
			Invoke("refresh", 0.2f);
		}
	}
	
	//called when the animation finished. Makes sure that the whale is back to idle state after each of the above animations
	IEnumerator WaitAndCallback ( float waitTime )
	{
		yield return new WaitForSeconds(waitTime);
		AnimationFinished();
	}
	void AnimationFinished()
	{
		// Idle is skipped after death so it does not replace the death animation.
		if (SaveManager.GetDeath() == false)
		{
			animation.Play("idle");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{		
		//press back button to exit the game
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		
		if (SaveManager.GetDeath() == false)
		{
			//only for 3d whales
			if (is3d==true && SaveManager.Getbegin()==true)
			{
				//when the game has started, the 3d whale can be moved along x-axis using accelerometer
				rotation =  Input.acceleration.x * 70.0f;						
				rotation *= Time.deltaTime;			
				transform.Translate( Vector3.right* rotation);
			}
			
			//For mouse button click or finger tap on touch device
			if (Input.GetMouseButtonDown(0))
			{
				//check if its the starting of the game. If so, remove the tap to jump sign and set the begin to true
				if (SaveManager.Getbegin() == false)
				{
					SaveManager.Setbegin(true);
					// Physics and gravity only start acting from the first tap.
					rigidbody.isKinematic = false;
					Destroy(tapjumpsign.gameObject);
				}
				
				//check to ensure that the whale doesn't go out of the screen. (can't really happen since it will hit the rocks and die)
				if (transform.position.y < 12.8f)
				{
					//for characters which are not whales, play the getHit animation on each jump
					if (isWhale == false)
					{
						animation.Play("getHit");
						StartCoroutine(WaitAndCallback(animation["getHit"].length));
					}
					// The jump force subtracts 50 times the current velocity, so each tap gives a
					// similar jump. For example, falling at -2 on y gives 350 + 100 = 450 upward,
					// times gravitycoeff.
					jumpsound.Play();
					//Throw the whale up!
					rigidbody.AddForce((Vector3.up*350.0f - rigidbody.velocity*50)*gravitycoeff);
				}
			}
		}
	}
}
