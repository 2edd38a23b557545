/*
 * Each frame, shows the three buttons while any object in the menu array is active and hides them
 * when none is; null buttons are skipped.
 */
using UnityEngine;

namespace MivoNor
{
	public class ShowHide : MonoBehaviour
	{
		public GameObject[] menu;
		public GameObject btn1;
		public GameObject btn2;
		public GameObject btn3;
		bool menuOpen;
		void Update()
		{
			// Resetting every frame means that closing the last menu hides the buttons on the next
			// Update; an empty array keeps them hidden.
			menuOpen = false;
			for (int i = 0; i < menu.Length; i++)
			{
				// Null entries are ignored, and activeSelf reads only each object's own flag, not
				// its parents'.
				if (menu[i] != null && menu[i].activeSelf)
				{
					menuOpen = true;
				}
			}

			if (menuOpen)
			{
				if (btn1 != null)
				{
					if (!btn1.activeSelf)
					{
						btn1.SetActive(true);
					}
				}

				if (btn2 != null)
				{
					if (!btn2.activeSelf)
					{
						btn2.SetActive(true);
					}
				}

				if (btn3 != null)
				{
					if (!btn3.activeSelf)
					{
						btn3.SetActive(true);
					}
				}
			}
			else
			{
				if (btn1 != null)
				{
					if (btn1.activeSelf)
					{
						btn1.SetActive(false);
					}
				}

				if (btn2 != null)
				{
					if (btn2.activeSelf)
					{
						btn2.SetActive(false);
					}
				}

				if (btn3 != null)
				{
					if (btn3.activeSelf)
					{
						btn3.SetActive(false);
					}
				}
			}
		}
	}
}
