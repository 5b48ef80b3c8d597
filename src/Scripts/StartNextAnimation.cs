/*
 * Plays the animation of one of three objects chosen by an integer ID: 0 ball, 1 token, 2 ball
 * surprise. StartAnimation enables only the matching Animator and sets which sprites show.
 * StopAnimation hides the ball sprite and raises completeAnim with this as sender and null
 * arguments.
 */
using UnityEngine;

public class StartNextAnimation : MonoBehaviour {

	public Animator ballObject;
    public Animator tokenObject;
    public Animator ballSurpriseObject;

    public event AnimationCompleted completeAnim;

    protected virtual void CompleteAnimation()
    {
        if (completeAnim != null)
        {
            completeAnim(this, null);
        }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Only the ball and ball-surprise animators are given a named state here, and the token never
    /// has one played.
    /// </summary>
    void PlayAnim(bool ball, bool ballSurprise)
    {
        if (ball)
        {
            ballObject.Play("Ball 1");
        }
        if (ballSurprise)
        {
            ballSurpriseObject.Play("BallOpen 1");
        }
    }
	
	public void StartAnimation (int objectID) {
		
        bool ball = objectID == 0;
        bool ballSurprise = objectID == 2;
        bool token = objectID == 1;

        // IDs other than 0, 1 or 2 match no branch and change nothing.
        if (ball )
        {
            ballObject.gameObject.SetActive(ball);
			ballObject.enabled = ball;
            tokenObject.enabled = token;
			ballSurpriseObject.enabled = ballSurprise;
            
            ballObject.GetComponent<UISprite>().enabled = true;

			PlayAnim(ball, ballSurprise);
		}
        else if (token)
        {
			// Both PlayAnim flags are false here, so nothing plays. The surprise object is
			// activated and the ball sprite is hidden.
			ballObject.enabled = ball;
            tokenObject.enabled = token;
			ballSurpriseObject.enabled = ballSurprise;
            PlayAnim(ball, ballSurprise);
			ballSurpriseObject.gameObject.SetActive(true);
            ballObject.GetComponent<UISprite>().enabled = false;
		}
        else if (ballSurprise)
        {
			ballObject.enabled = ball;
            tokenObject.enabled = token;
			ballSurpriseObject.enabled = ballSurprise;
            PlayAnim(ball, ballSurprise);
			ballSurpriseObject.gameObject.SetActive(true);
            ballObject.GetComponent<UISprite>().enabled = false;
            ballSurpriseObject.GetComponent<UISprite>().enabled = true;
		}
	}

	public void StopAnimation (int objectID) {

        // The animator matching objectID stays enabled and the others are turned off. The ball
        // sprite is hidden whatever the ID.
        ballObject.enabled = (objectID == 0);
        tokenObject.enabled = (objectID == 1);
        ballSurpriseObject.enabled = (objectID == 2);

        ballObject.GetComponent<UISprite>().enabled = false;

        CompleteAnimation();
	}


}
