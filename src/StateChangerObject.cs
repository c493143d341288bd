/*
 * Cycles a clicked object through a list of sprites or animation clips, one step per mouse click,
 * picking the list by isSpriteBased; touchCount holds the next index and wraps to zero past the
 * end.
 */
using UnityEngine;

public class StateChangerObject : MonoBehaviour
{
    public bool isSpriteBased;

    SpriteRenderer mySpriteRenderer;
    public Sprite[] arrayOfSpritesToChangeWith = new Sprite[0];

    Animator myAnimator;
    public AnimationClip[] arrayOfAnimatioinClips = new AnimationClip[0];

    public int touchCount;

    void Start()
    {
        mySpriteRenderer = GetComponent<SpriteRenderer>();
        myAnimator = GetComponent<Animator>();
    }

    private void OnMouseDown()
    {
        if(isSpriteBased)
        {
            // Wraps before indexing, so with three sprites the clicks show 0, 1, 2, then 0 again.
            if (touchCount >= arrayOfSpritesToChangeWith.Length)
            {
                touchCount = 0;
            }
            mySpriteRenderer.sprite = arrayOfSpritesToChangeWith[touchCount];
            touchCount++;
        }
        else
        {
            if(touchCount >= arrayOfAnimatioinClips.Length)
            {
                touchCount = 0;
            }
            myAnimator.Play(arrayOfAnimatioinClips[touchCount].name);
            touchCount++;
        }
    }
}
