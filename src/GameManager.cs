/*
 * Keeps the game state and the coin total. Coins are stored under PlayerPrefs key "coins", and
 * every set also refreshes coinsText. Start shows the saved coins, initializes SkinsShop panels
 * before the others, then starts ads. OpenShop first closes any visible panel (OnClose, then hide)
 * before showing, changing and opening the chosen one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR
{
	public class GameManager : MonoBehaviour
	{
		public enum GameState { Game, Pause, Lose, Win }

		static GameManager instance;
		public static string balanceSheetId = "balance";

		public GameState state = GameState.Game;
		public Text coinsText;
		public GameObject noMoneyScreen;
		public GameObject loseScreen;
		public GameObject pauseScreen;
		public ShopPanel[] shopPanels;

		public static GameManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<GameManager>();
				}
				return instance;
			}
		}

		public int Coins
		{
			get { return PlayerPrefs.GetInt("coins"); }
			set
			{
				PlayerPrefs.SetInt("coins", value);
				if (coinsText)
				{
					coinsText.text = value.ToString();
				}
			}
		}

		void Start()
		{
			state = GameState.Game;
			// Assigning the stored value to itself runs the setter, so the saved total appears on
			// screen.
			Coins = Coins;
			// Skins first: the abilities shop reads the selected skin.
			foreach (ShopPanel panel in shopPanels)
			{
				if (panel is SkinsShop)
					panel.Initialize();
			}
			foreach (ShopPanel panel in shopPanels)
			{
				if (!(panel is SkinsShop))
					panel.Initialize();
			}
			AdsControl.Instance.Init();
		}

		/// <summary>
		/// With 100 coins and a price of 120, nothing is deducted, the no-money screen opens, and
		/// false is returned.
		/// </summary>
		public bool Buy(int price)
		{
			if (Coins >= price)
			{
				Coins -= price;
				return true;
			}
			noMoneyScreen.SetActive(true);
			return false;
		}

		public void Lose()
		{
			state = GameState.Lose;
			loseScreen.SetActive(true);
		}

		public void Resurrect()
		{
			Player.Instance.GetAbility<Health>().Resurrect();
			loseScreen.SetActive(false);
			state = GameState.Game;
		}

		public void Pause()
		{
			state = GameState.Pause;
			pauseScreen.SetActive(true);
		}

		public void Resume()
		{
			state = GameState.Game;
			pauseScreen.SetActive(false);
		}

		public void OpenShop(int index)
		{
			CloseShop();
			// The index follows the order of shopPanels.
			ShopPanel panel = shopPanels[index];
			panel.gameObject.SetActive(true);
			panel.OnChange();
			panel.OnOpen();
		}

		public void CloseShop()
		{
			foreach (ShopPanel panel in shopPanels)
			{
				if (panel.gameObject.activeSelf)
				{
					panel.OnClose();
					panel.gameObject.SetActive(false);
				}
			}
		}
	}
}
