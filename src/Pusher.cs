/*
 * Toggles the Animator's "push" flag; Start must run first to cache the Animator.
 */
using UnityEngine;

public class Pusher : MonoBehaviour {
    private Animator manimator;
    void Start()
    {
        manimator = GetComponent<Animator>();
    }
    public void SetPushTrue() 
    {
       // Despite its name, SetPushTrue flips the flag: a second call clears it.
       if( manimator.GetBool("push"))
       {
           manimator.SetBool("push",false);
           return;
       }
        manimator.SetBool("push",true);
    }
    public void SetPushFalse() 
    {
        manimator.SetBool("push",false);
    }
}
