/*
 * Drives the Animator's "add" flag: PlayAddClip sets it and AddEnd clears it. Start must run first
 * to cache the Animator.
 */
using UnityEngine;

public class Score : MonoBehaviour 
{
    private Animator mAnimator;
	void Start () 
    {
        mAnimator = GetComponent<Animator>();
	}
    public void PlayAddClip() 
    {
        mAnimator.SetBool("add", true);
    }
    public void AddEnd() 
    {
        mAnimator.SetBool("add",false);
    }
	
}
