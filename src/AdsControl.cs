/*
 * Keeps one scene instance that counts down a timer outside scene index 0 and calls
 * GBNHZshow.Instance.Show once both that timer and the player's Health.lastDamage are below zero.
 * Init must run before the countdown does anything, because it reads the interval and the canCheck
 * switch from GBNHZinit. The time left is written to PlayerPrefs under "LastAds" on destroy and
 * read back by Init.
 */
using UnityEngine;

public class AdsControl : MonoBehaviour {

	int countPauses;
	int countUpgrades;
	int countWinLose;

	private static AdsControl _instance;

    public Health playerHealth;

	public GameObject totem;

	private bool inited = false;

	public static AdsControl Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<AdsControl>();
			}

			return _instance;
		}
	}

	private static float lastAds = 0.0f;

	public static float lastFreeModeAds;




	[HideInInspector]
	public float timeAdsShow = 0;
	
							


	public static float lastShow = 0.0f; 

	/// <summary>
	/// A second copy is switched off, so only the first instance counts down.
	/// </summary>
	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
		else if (_instance != this)
		{
			gameObject.SetActive(false);
		}
	}

	public void Init()
	{
		// The guard stops repeated calls from resetting the saved countdown.
		if (!inited)
		{
			inited = true;

			timeAdsShow = GBNHZinit.GetDelay("interval");

            canCheck = GBNHZinit.GetRate("interval") == 1;

            // Falls back to the full interval when nothing has been saved yet.
            lastFreeModeAds = PlayerPrefs.GetFloat("LastAds", timeAdsShow); 
		}
	}


    [HideInInspector]
    public bool canCheck = false;

	// Use this for initialization
	void Start ()
	{
		countWinLose = PlayerPrefs.GetInt("countWinLose");
        playerHealth = Player.Instance.GetAbility<Health>();
	}

	// Update is called once per frame
	public void Update ()
	{
        if (Application.loadedLevel != 0 && canCheck)
        {
            lastFreeModeAds -= Time.deltaTime;
            lastShow += Time.deltaTime;

            playerHealth.lastDamage -= Time.deltaTime;

            // Example: with an interval of 60, Show fires after 60 seconds of play once lastDamage
            // has also run out. The countdown then restarts at 60.
            if (lastFreeModeAds < 0f && playerHealth.lastDamage < 0f)
            {
                lastShow = 0;

                lastFreeModeAds = timeAdsShow;
                GBNHZshow.Instance.Show();
				print("реклама по времени" + timeAdsShow);
            }
        }

	}

	private void OnDestroy()
	{
		PlayerPrefs.SetFloat("LastAds", lastFreeModeAds);
	}
}
