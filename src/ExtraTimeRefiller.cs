/*
 * TimeRefiller variant that stays off when the user has no time boosters: Start marks it filled
 * and dims the button, and ResetTimer disables the button, empties the fill and skips the base
 * reset.
 */
using UnityEngine;

public class ExtraTimeRefiller : TimeRefiller
{	
	protected override void Start ()
	{
		if(gameManager.userData.user.TimeBoosters == 0)
		{
			Filled = true;
			transform.FindChild("Button").FindChild("Background").GetComponent<UISprite>().alpha = .5f ;
		}
		base.Start ();
	}
	protected override void ResetTimer ()
	{
		if(gameManager.userData.user.TimeBoosters == 0)
		{
				
			Button.collider.enabled = false ; 
			ForgroundImage.fillAmount = 0;
			CurrentTime = 0 ;
			transform.FindChild("Button").FindChild("Background").GetComponent<UISprite>().alpha = .5f ;
			
			return ; 
		}
		base.ResetTimer ();
	}
}
