/*
 * Base class for shop preview items. On Start it creates a mannequin if none is set and shows the
 * mannequin's texture in skinImage. It then optionally sets one animator bool to true and fires
 * one trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour 
{
	public RawImage skinImage;
	public Camera camera;

	public Transform mannequinTarget;

	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	public Mannequin mannequin;

	protected bool initialized;

	public bool setAnimationBool;
	public string animationBoolToSet;
	public bool setAnimationTrigger;
	public string animationTriggerToSet;

	public virtual void Initialize()
	{
		if (!initialized) {
			initialized = true;

			// A mannequin that a shop has already created is kept, so only the texture gets wired
			// here.
			if (mannequin == null) {
				Mannequin.CreateMannequin (this);
			}

			skinImage.texture = mannequin.texture;
		}
	}

	public void SetAnimation()
	{
		if (setAnimationBool) {
			mannequin.animator.SetBool (animationBoolToSet, true);
		}

		if (setAnimationTrigger) {
			mannequin.animator.SetTrigger (animationTriggerToSet);
		}
	}

	public void Start()
	{
		Initialize ();
		// SetAnimation uses the mannequin's animator, so it has to run after Initialize.
		SetAnimation ();
	}
}
