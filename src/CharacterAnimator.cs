/*
 * Maps each CharacterAnimation value to the Animator's bool parameters that drive it. Idle and Run
 * flip one bool that stays set, while the action states pulse their own bool for a single frame
 * through the PlayAnimationOnce coroutine. A table from state hashes to parameter names lets
 * InterruptAnimation clear the bool of a state being entered.
 */
using UnityEngine;
using System.Collections;

public class CharacterAnimator : MonoBehaviour
{
	
	public CharacterAnimation characterAnimation;
	public Animator AnimatedCharacter;
	
	/// <summary>
	/// Keys are Animator hashes of "Base Layer.&lt;state&gt;" paths and values are the bool
	/// parameter names for those states.
	/// </summary>
	protected Hashtable states = new Hashtable();
	
	// Use this for initialization
	void Start ()
	{
		AnimatedCharacter = GetComponent<Animator> ();
		
		//could be loaded from XML or something like that to make it very scalable
		states[Animator.StringToHash("Base Layer.Jump-Header")] = "Jump-Header";
		states[Animator.StringToHash("Base Layer.BackFlip")] = "BackFlip";
		states[Animator.StringToHash("Base Layer.Shoot")] = "Shoot";
		// The BycleKick state is keyed to the BackKick parameter, the name ChangeAnimationState
		// uses for BackKick.
		states[Animator.StringToHash("Base Layer.BycleKick")] = "BackKick";
	}
	
	void Update ()
	{
		transform.localPosition = Vector3.zero;
	}
	
	protected void InterruptAnimation ()
	{
		if (AnimatedCharacter.IsInTransition(0))
		{
			// States with no entry in the table are left untouched.
			if(states.ContainsKey(AnimatedCharacter.GetNextAnimatorStateInfo(0).nameHash))
			{
				AnimatedCharacter.SetBool((string)states [AnimatedCharacter.GetNextAnimatorStateInfo (0).nameHash], false);
			}
		}
	}
	
	public void ChangeAnimationState (CharacterAnimation newState)
	{
		characterAnimation = newState;
		switch (newState) {
				
		case CharacterAnimation.Idle:
			AnimatedCharacter.SetBool ("Run", false);
		break;
					
		case CharacterAnimation.Run:
			AnimatedCharacter.SetBool ("Run", true);
		break;
					
		case CharacterAnimation.Jump:
			StartCoroutine (PlayAnimationOnce ("Jump-Header"));
		break;
					
		case CharacterAnimation.Shoot:
			StartCoroutine (PlayAnimationOnce ("Shoot"));
		break;
					
		case CharacterAnimation.BackFlip:
			StartCoroutine (PlayAnimationOnce ("BackFlip"));
		break;
		
		case CharacterAnimation.BackKick:
			StartCoroutine (PlayAnimationOnce ("BackKick"));
		break;
			
		case CharacterAnimation.Slide:
			StartCoroutine (PlayAnimationOnce ("Slide"));
		break;
		}
	}
	
	//simple function to make it play once and stop playing
	//doesn't interrupt animation like ChangeAnimationState does
	public IEnumerator PlayAnimationOnce (string conditionName)
	{	
		AnimatedCharacter.SetBool (conditionName, true);
		print (string.Format("before condition {0} true",conditionName));
		// Holds the bool true for one frame, then clears it so the action plays once and does not
		// repeat.
		yield return null;
		AnimatedCharacter.SetBool (conditionName, false);
		print (string.Format("after condition {0} false",conditionName));
	}
}
