/*
 * Base for full-screen pages. Show and Hide either play the "Show" and "Hide" animator states or
 * toggle root, and they pause or restore game time through Time.timeScale. Init runs on every
 * OnEnable and puts an animated page in "Idle" or hides a plain one.
 */
using UnityEngine;

public class PageStructure : StateBase
{
    public GameObject root;
    public Animator animator;
    public virtual void Init()
    {
        if (animator != null)
        {
            animator.Play("Idle");
            return;
        }
        Hide();
    }

    public virtual void Show()
    {
        if (animator != null)
        {
            animator.Play("Show");
        }
        else
        {
            root.SetActive(true );
        }
        // The next Hide sets the scale back to 1, even if another page is still showing.
        Time.timeScale = 0;
    }

    public virtual void Hide()
    {
        if (animator != null)
        {
            animator.Play("Hide");
        }
        else
        {
            root.SetActive(false);
        }
        Time.timeScale = 1;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        Init();
    }
}
